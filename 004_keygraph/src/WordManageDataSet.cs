/*
 * Typed DataSet with a single delete-word table. Each row has a unique, non-null Word and a NotUse
 * flag that defaults to false. The overridden row factory makes every row a DelWordDataTableRow,
 * so the typed Word and NotUse properties read the columns by the names set in the constructor.
 */
using System;
using System.Collections;
using System.Data;

namespace keygraph
{
	/// <summary>
	/// WordManage の型付き DataSet。削除語のテーブル（"DeleteWord"：Word と NotUse）を持つ。
	/// </summary>
	[Serializable]
	public class WordManageDataSet : DataSet
	{
		private DelWordDataTableDataTable tableDelWord;

		public WordManageDataSet()
		{
			tableDelWord = new DelWordDataTableDataTable();
			Tables.Add(tableDelWord);
		}

		public DelWordDataTableDataTable DelWordDataTable
		{
			get { return tableDelWord; }
		}

		public class DelWordDataTableDataTable : DataTable, IEnumerable
		{
			public DelWordDataTableDataTable() : base("DeleteWord")
			{
				DataColumn word = Columns.Add("Word", typeof(string));
				word.Unique = true;
				word.AllowDBNull = false;
				DataColumn notUse = Columns.Add("NotUse", typeof(bool));
				notUse.Caption = "使わない";
				notUse.DefaultValue = false;
				notUse.AllowDBNull = false;
			}

			public DelWordDataTableRow AddDelWordDataTableRow(string word, bool notUse)
			{
				DelWordDataTableRow row = (DelWordDataTableRow)NewRow();
				row.Word = word;
				row.NotUse = notUse;
				// Adding a row runs the unique check on Word, so a word already in the table
				// throws a ConstraintException here and the row is not added.
				Rows.Add(row);
				return row;
			}

			public IEnumerator GetEnumerator()
			{
				// Enumerates the Rows collection, so foreach over the table yields the row
				// objects.
				return Rows.GetEnumerator();
			}

			protected override Type GetRowType()
			{
				return typeof(DelWordDataTableRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new DelWordDataTableRow(builder);
			}
		}

		public class DelWordDataTableRow : DataRow
		{
			internal DelWordDataTableRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Word
			{
				get { return (string)this["Word"]; }
				set { this["Word"] = value; }
			}

			public bool NotUse
			{
				get { return (bool)this["NotUse"]; }
				set { this["NotUse"] = value; }
			}
		}
	}
}
