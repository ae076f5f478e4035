/*
 * Keeps the list of open data forms that the main window and the batch window share.
 */
using System.Collections.Generic;

namespace keygraph
{
	/// <summary>
	/// 開いているデータフォームの一覧
	/// </summary>
	public class DataFormManage
	{
		private List<DataForm> list = new List<DataForm>();

		public List<DataForm> List
		{
			get { return list; }
		}
	}
}
