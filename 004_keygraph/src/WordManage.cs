/*
 * Keeps one process-wide set of words to drop and filters strings and collections against it,
 * backed by a typed WordManageDataSet. Words arrive through AddDelWord or InputDelWordFile.
 * DeleteWordList rebuilds a cached list of active words whenever the dataset reports changes, then
 * calls AcceptChanges, so the cache and the dataset's change tracking depend on each other.
 * CheckCSV, CheckList, IsDelWord and DelWordText all read through DeleteWordList. IsOneWordDel
 * adds a rule that drops one-character words in CheckList and IsDelWord.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MyLib.File;
using System.Data;

namespace keygraph
{
	[System.Serializable] public class WordManage
	{
		/// <summary>
		/// シングルトンパターン
		/// </summary>
		private static WordManage instance = null;

		List<string> delwordlist;
		WordManageDataSet ds = new WordManageDataSet();

		bool isOneWordDel = false;

		private WordManage()
		{
			CreateReplaceWordTable();
		}

		public static WordManage GetInstance()
		{
			if (instance == null)
			{
				// Created on the first call; later calls return this same object, so words and
				// settings are shared by all callers.
				instance = new WordManage();
			}

			return instance;
		}

		/// <summary>
		/// ワード情報の変更セット
		/// </summary>
		public WordManageDataSet WordDataSet
		{
			get
			{
				return ds;
			}
			set
			{
				// Replacing the set does not drop the cached list; the next DeleteWordList read
				// rebuilds it only if the new set has changes. A null set makes DeleteWordList
				// return an empty list.
				ds = value;
			}
		}

		/// <summary>
		/// 1文字のワードを消去するかどうか
		/// </summary>
		public bool IsOneWordDel
		{
			get
			{
				return isOneWordDel;
			}
			set
			{
				isOneWordDel = value;
			}
		}

		/// <summary>
		/// 消去ワードテーブルの作成
		/// </summary>
		private void CreateDeleteWordTable()
		{
			DataTable table = new DataTable("DeleteWord");
			DataColumn dc;

			// カラムの作成
			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.String");
			dc.ColumnName = "word";
			dc.AutoIncrement = false;
			dc.Caption = "word";
			dc.ReadOnly = false;
			dc.Unique = true;
			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.Boolean");
			dc.ColumnName = "NotUse";
			dc.AutoIncrement = false;
			dc.Caption = "使わない";
			dc.DefaultValue = false;
			dc.ReadOnly = false;
			dc.Unique = false;
			table.Columns.Add(dc);

			ds.Tables.Add(table);
		}

		/// <summary>
		/// 置換ワードテーブルの作成
		/// </summary>
		private void CreateReplaceWordTable()
		{
			DataTable table = new DataTable("ReplaceWord");
			DataColumn dc;

			// カラムの作成
			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.String");
			dc.ColumnName = "oldword";
			dc.AutoIncrement = false;
			dc.Caption = "oldword";
			dc.ReadOnly = false;
			dc.Unique = false;
			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.String");
			dc.ColumnName = "newword";
			dc.AutoIncrement = false;
			dc.Caption = "newword";
			dc.ReadOnly = false;
			dc.Unique = false;
			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.Boolean");
			dc.ColumnName = "NotUse";
			dc.AutoIncrement = false;
			dc.Caption = "使わない";
			dc.ReadOnly = false;
			dc.Unique = false;
			table.Columns.Add(dc);

			ds.Tables.Add(table);
		}

		/// <summary>
		/// 消去単語
		/// </summary>
		public void AddDelWord(string str)
		{
			try
			{
				// Empty strings are ignored; a null string throws inside the try and, like any
				// failure while adding the row, is dropped without notice.
				if (str.Length > 0)
				{
					if (!ContainDelWord(str))
					{
						ds.DelWordDataTable.AddDelWordDataTableRow(str, false);
					}
				}
			}
			catch
			{
				// 何もしない
			}
		}

		/// <summary>
		/// 削除ワードに指定した単語が含まれているか
		/// </summary>
		public bool ContainDelWord(string str)
		{
			// Scans every row that is not deleted, including rows marked NotUse, so a disabled word
			// still counts as present and cannot be added again.
			foreach (WordManageDataSet.DelWordDataTableRow row in ds.DelWordDataTable)
			{
				// The RowState test must come first because reading Word from a deleted row
				// throws, and && skips that read.
				if (row.RowState != System.Data.DataRowState.Deleted && row.Word.Equals(str))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 消去ワードリスト
		/// </summary>
		public List<string> DeleteWordList
		{
			get
			{
				if (ds == null)
				{
					return new List<string>();
				}

				// 消去ワードに変更があったか、削除ワードが設定されていない場合にDataSetにアクセス
				if (delwordlist == null || ds.HasChanges())
				{
					List<string> newlist = new List<string>();

					foreach (WordManageDataSet.DelWordDataTableRow row in ds.DelWordDataTable)
					{
						// 削除された行と、使わないになっている行は含まない
						if (row.RowState != System.Data.DataRowState.Deleted && row.NotUse == false)
						{
							newlist.Add(row.Word);
						}
					}

					delwordlist = newlist;
					// AcceptChanges commits every pending change in the whole set, the replace
					// table included, and removes deleted rows. HasChanges is then false until the
					// next edit, and the cache is reused until that edit.
					ds.AcceptChanges();

					return delwordlist;
				}

				// 変更なければすでに設定されているものを返す
				return delwordlist;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Clear()
		{
			ds.Tables["DeleteWord"].Clear();
			ds.Tables["ReplaceWord"].Clear();
			// Clear does not mark rows as changed, so the cached list is dropped here.
			delwordlist = null;
		}

		/// <summary>
		/// ファイルから消去ワードをLoadする
		/// </summary>
		public void InputDelWordFile(string filename)
		{
			try
			{
				// 消去ファイルをとりこむ
				FileReadLine file = new FileReadLine(filename);

				while (file.ExistNextLine())
				{
					// Each line is split on tabs with empty fields dropped, so "foo\t\tbar" adds
					// foo and bar.
					string[] vals = file.ReadLine().Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					foreach (string val in vals)
					{
						this.AddDelWord(val);
					}
				}

				file.Close();
			}
			catch
			{
				// Any failure while opening, reading or adding surfaces as this one exception.
				throw new Exception("ファイル読み込みに失敗");
			}
		}

		/// <summary>
		/// 消去ワードリストをテキスト型(改行区切り)にして返す
		/// </summary>
		public string DelWordText()
		{
			List<string> list = this.DeleteWordList;

			String buff = "";

			foreach (string item in list)
			{
				// Every word, the last included, is followed by CRLF; an empty list gives an empty
				// string.
				buff += item + "\r\n";
			}

			return buff;
		}


		/// <summary>
		/// CSV形式の文字列から指定した単語を取り除く
		/// </summary>
		public string CheckCSV(string str)
		{
			string[] split = str.Split(',');
			List<string> tlist = new List<string>();

			List<string> delwordlist = this.DeleteWordList;


			//Buffer除去ワード除去
			foreach (string word in split)
			{
				// Matching is exact and ignores IsOneWordDel. The result keeps input order and
				// ends with a comma, so "a,b,c" with b deleted gives "a,c,", and "a," gives "a,,".
				if (!delwordlist.Contains(word))
				{
					tlist.Add(word);
				}
			}

			StringBuilder buff = new StringBuilder();
			foreach (string word in tlist)
			{
				buff.Append(word);
				buff.Append(",");
			}

			return buff.ToString();
		}


		/// <summary>
		/// リストから指定した単語を取り除い
		/// </summary>
		public List<string> CheckList(System.Collections.ICollection list)
		{
			// With IsOneWordDel on, items of length 0 or 1 are dropped as well: "x", "ab" and ""
			// give only "ab" unless "ab" is a delete word. Items that are not strings throw
			// InvalidCastException in the foreach.
			List<string> tlist = new List<string>();




			List<string> delwordlist = this.DeleteWordList;

			//Buffer除去ワード除去
			foreach (string item in list)
			{
				// 一文字ドキュメントを削除し、
				if (this.isOneWordDel)
				{
                    // 指定された文字(１文字)の場合は削除する
                    // ２文字のとき入力文字列"さくらんぼ"を"さくら"にしてでてくるのを(とりあえず)だめ文字に入れない
					if (item.Length > 1)
					{
						if (!delwordlist.Contains(item))
						{
							tlist.Add(item);
						}
					}
				}
				else
				{
					// 指定された文字を削除する
					if (!delwordlist.Contains(item))
					{
						tlist.Add(item);
					}
				}
				
			}

			return tlist;
		}

		/// <summary>
		/// 消去ワードリストに指定文字があるか調べる
		/// </summary>
		public bool IsDelWord(string str)
		{
			//消去ワードファイルにあったらfalse
			//一単語の場合はfalse

			// チェックボックスが有効のとき
			if (this.isOneWordDel)
			{
				// 指定された文字(１文字)の場合はやめる
				// ２文字のとき入力文字列"さくらんぼ"を"さくら"にしてでてくるのを(とりあえず)だめ文字に入れない

				if (str.Length == 1)
				{
					// An empty string does not meet this rule and is checked against the list.
					return true;
				}
			}

			return this.DeleteWordList.Contains(str);
		}
	}
}
