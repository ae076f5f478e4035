/*
 * Tests the node image set: loading a word-to-image list, saving and reloading it, reading a
 * folder, and the error text for bad entries. It also checks the size an ItemNodeControl takes
 * when the mouse enters a node with a picture. ImageSet is one shared instance, so each test
 * clears it before and after use. NewDir makes a temp folder holding a 4 by 3 PNG at sub/b.png.
 */
using System.Drawing;
using System.IO;
using KeyGraph.NodeImage;
using Xunit;

public class NodeImageTests
{
	static string NewDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(dir, "sub"));
		using (Bitmap b = new Bitmap(4, 3))
		{
			b.Save(Path.Combine(dir, "sub", "b.png"), System.Drawing.Imaging.ImageFormat.Png);
		}
		return dir;
	}

	[Fact]
	public void ListFileLoadsSavesAndReloads()
	{
		string dir = NewDir();
		ImageSet set = ImageSet.GetInstance();
		set.AllClear();
		try
		{
			File.WriteAllText(Path.Combine(dir, "list.txt"), "犬,sub/b.png\r\n猫\r\n", MyLib.IO.ShiftJIS);
			// Image paths are relative to the list file, and a line without a path, like 猫, adds
			// nothing.
			set.InputData(Path.Combine(dir, "list.txt"));
			Assert.True(set.ContainsItem("犬"));
			Assert.False(set.ContainsItem("猫"));
			Assert.Equal(4, set.GetImageData("犬").Image.Width);
			// The table holds one row per word that has an image.
			Assert.Equal(1, set.DataSet.Tables["アイテム画像対応表"].Rows.Count);
			Assert.Equal("", set.ErrText);

			// グラフのノードがまだ持っている画像は、消したあとも描ける
			ImageData shown = set.GetImageData("犬");
			set.Save(Path.Combine(dir, "saved.txt"));
			set.AllClear();
			// The ImageData taken before AllClear still holds a usable image.
			Assert.Equal(3, shown.Image.Height);
			set.InputData(Path.Combine(dir, "saved.txt"));
			// After a save and reload, the entry holds the full path of the image.
			Assert.Equal(Path.Combine(dir, "sub", "b.png"), set.GetImageData("犬").FullFileName);

			// フォルダから：単語はフォルダからの相対パス
			set.FolderInput(dir);
			Assert.True(set.ContainsItem(Path.Combine("sub", "b.png")));
		}
		finally
		{
			set.AllClear();
			Directory.Delete(dir, true);
		}
	}

	// マウスが画像のノードに乗ると、長い辺を120にして縦横比を保つ
	[Fact]
	public void HoveredNodeShowsItsPictureWithTheLongerSideAt120()
	{
		string dir = NewDir();
		using (Bitmap b = new Bitmap(180, 90))
		{
			b.Save(Path.Combine(dir, "wide.png"), System.Drawing.Imaging.ImageFormat.Png);
		}
		keygraph.ItemNode node = new keygraph.ItemNode("犬");
		node.ImageData = new ImageData("犬", dir, "wide.png");
		keygraph.ItemNodeControl control = new keygraph.ItemNodeControl();
		control.SetGraphStyle(new keygraph.GraphStyle());
		control.Node = node;
		// OnMouseEnter is protected, so reflection invokes it to act as the mouse entering.
		typeof(System.Windows.Forms.Control).GetMethod("OnMouseEnter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { System.EventArgs.Empty });
		// A 180 by 90 image scaled so its longer side is 120 gives 120 by 60.
		Assert.Equal(new Size(120, 60), control.Size);
		// The image is disposed first so its file can be deleted with the folder.
		node.ImageData.Image.Dispose();
		Directory.Delete(dir, true);
	}

	[Fact]
	public void MissingFilesAndDuplicatesGoToErrText()
	{
		string dir = NewDir();
		ImageSet set = ImageSet.GetInstance();
		set.AllClear();
		try
		{
			File.WriteAllText(Path.Combine(dir, "list.txt"), "犬,sub/b.png\r\n犬,sub/b.png\r\n猫,none.png\r\n", MyLib.IO.ShiftJIS);
			File.WriteAllText(Path.Combine(dir, "bad.png"), "not an image", MyLib.IO.ShiftJIS);
			// A missing list file adds a message to ErrText instead of throwing, so the following
			// calls still run.
			set.InputData(Path.Combine(dir, "nolist.txt"));
			set.InputData(Path.Combine(dir, "list.txt"));
			set.AddImageSet("鳥", Path.Combine(dir, "bad.png"));
			string err = set.ErrText;
			Assert.Contains("nolist.txt」は存在しません", err);
			Assert.Contains("「犬,sub/b.png」は重複しました", err);
			Assert.Contains("none.png」のファイルは存在しません", err);
			Assert.Contains("bad.png」のファイルの形式がおかしいです", err);
			// Entries that fail are not added.
			Assert.False(set.ContainsItem("猫") || set.ContainsItem("鳥"));
			set.ErrClear();
			Assert.Equal("", set.ErrText);
		}
		finally
		{
			set.AllClear();
			Directory.Delete(dir, true);
		}
	}
}
