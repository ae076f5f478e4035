/*
 * Pairs a word with an image file, given as folder and file name, and loads the image on first
 * use. The Image getter calls SetImage, which makes one load attempt and records it in readTry, so
 * later reads do not repeat a failed load. ChangeImage takes an image from another file and
 * updates folder and name only when that load succeeds. Dispose frees a held image and clears
 * readTry, so the next Image read loads the file again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace KeyGraph.NodeImage
{
	/// <summary>
	/// KJのimageindex属性（0から７の値）から、表示する画像とノード単語リストを対応づける
	/// 単語リストと、ノード画像はxmlファイルに保存されている。
	/// imageindex属性で表現していたものを、新たにクラスで表現する方式へ移行中（test0616）
	/// </summary>
	[System.Serializable]
	public class ImageData : IDisposable
	{
		private string itemName;

		/// <summary>
		/// 単語
		/// </summary>
		public string ItemName
		{
			get { return this.itemName; }
		}

		private string path;

		private string fileName;

		/// <summary>
		/// 画像のファイル名
		/// </summary>
		public string FileName
		{
			get
			{
				return this.fileName;
			}
		}

		/// <summary>
		/// 画像のファイルのフォルダ名
		/// </summary>
		public string Path
		{
			get
			{
				return this.path;
			}
		}

		/// <summary>
		/// 画像ファイルのフォルダ名を含んだ形
		/// </summary>
		public string FullFileName
		{
			get
			{
				// Path.Combine throws ArgumentNullException when path or fileName is null, as it
				// is after the parameterless constructor.
				return System.IO.Path.Combine(path, this.fileName);
			}
		}

		/// <summary>
		/// ファイルが存在するかどうかチェックする
		/// </summary>
		public bool ExistFile
		{
			get
			{
				return System.IO.File.Exists(this.FullFileName);
			}
		}

		private bool readTry = false;

		private Image imageData = null;

		public ImageData()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="item">単語</param>
		/// <param name="path">画像が存在するパス（都道府県のみは空）</param>
		/// <param name="file">画像のファイル名</param>
		public ImageData(string item, string path, string file)
		{
			this.itemName = item;
			this.path = path;
			this.fileName = file;
			this.readTry = false;
		}

		/// <summary>
		/// 画像を返す
		/// 画像読み込みがうまく行かなかったら、ファイルが存在しなかったら、nullを返す
		/// </summary>
		public Image Image
		{
			get
			{
				if (!this.readTry)
				{
					this.SetImage();
				}

				return this.imageData;
			}
		}

		/// <summary>
		/// 指定されたファイルの画像を取得し
		/// </summary>
		public void SetImage()
		{
			if (!this.readTry)
			{
				this.imageData = MyLib.Draw.GetImageFromFile(this.FullFileName);
				readTry = true;
			}
		}


		/// <summary>
		/// 指定されたファイルの画像を原画像として設定しなおす
		/// </summary>
		/// <param name="fullfilename"></param>
		/// <returns></returns>
		public bool ChangeImage(string fullfilename)
		{
			bool result = false;

			// エラーが起こったら、読まず終わり
			Image src = MyLib.Draw.GetImageFromFile(fullfilename);

			if (src != null)
			{
				// 元データを破棄し、保持しているファイル名と元データを置き換える
				if (this.imageData != null)
				{
					// The old image is disposed before replacement, so any caller still holding it
					// now holds a disposed object.
					this.imageData.Dispose();
				}
				this.imageData = src;
				this.fileName = System.IO.Path.GetFileName(fullfilename);
				this.path = System.IO.Path.GetDirectoryName(fullfilename);
				readTry = true;
				result = true;
			}

			return result;
		}

		/// <summary>
		///  itemの文字列を返す
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.itemName;
		}

		#region IDisposable メンバ

		/// <summary>
		/// 画像を捨てる。まだこの画像を描くノードがあれば、Image はファイルから読みなおす
		/// </summary>
		public void Dispose()
		{
			// When no image is held, readTry is left as it is, so after a failed load Image keeps
			// returning null.
			if (this.imageData != null)
			{
				this.imageData.Dispose();
				this.imageData = null;
				this.readTry = false;
			}
		}



		#endregion
	}
}
