// WordManage and ImageSet are single instances for the whole process, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// テストが共に使う一時フォルダと削除語の表
/// </summary>
static class TestSupport
{
	public static string TempDir()
	{
		string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
		System.IO.Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>
	/// 削除語の表を空にして、1文字の語を消さないようにする
	/// </summary>
	public static keygraph.WordManage ResetWordManage()
	{
		keygraph.WordManage wm = keygraph.WordManage.GetInstance();
		wm.Clear();
		wm.IsOneWordDel = false;
		return wm;
	}
}
