/*
 * Starts the application: it creates the main form, then reads command-line options to load a
 * delete-word file, show help, close windows or open an analysed data file, and finally runs the
 * form. Options are handled in a fixed order, so the delete-word file is applied before any data
 * file is opened. Help returns early, before the form is ever run.
 */
using System;
using System.Windows.Forms;
using MyLib.Console;
namespace keygraph {
    /// <summary>
    /// メインクラス「keygraph」のアプリケーションメソッド
    /// メイン処理（アプリケーションのエントリポイント）を含みます．
    /// </summary>
    static class Program {
        /// <summary>
        /// KeyGraph 用の SW コードが含まれています．
        /// </summary>
        private static MainForm mainForm = null;

        /// <summary>
        /// KeyGraph の起動メソッドです．
        /// ここから起動します．
        /// 引数によってズラーっと解析します．
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            bool isOpen = false;
            if(mainForm == null)   {
                // The static field is still null when Main starts, so this branch runs and isOpen
                // stays false.
                mainForm = new MainForm();  // 一意性
            }
            else  {
                isOpen = true;
                mainForm.Activate();
            }

            //KeyGraph.exe [options] file
            if (args.Length > 0)  {
                GetOpt opt = new GetOpt(args);
                try {
                    // On a parse error a message is printed, but processing goes on and the option
                    // checks below still run.
                    opt.SetOpts("f=?","p=?","h","help","hide","d=?","CloseAll");
                    opt.Parse();
                }
                catch (System.ArgumentException){
                    System.Console.WriteLine("パラメータが不正です");
                }
                
                // デリートファイルのみを指定した場合
                if (opt.IsDefined("d") && opt.HasArgument("d"))  {
                    // Handled before help and data loading, so the delete list is in place before
                    // a data file is opened.
                    mainForm.OpenDelWordFile(opt.GetOptionArg("d"));
                }

                 // ヘルプの場合
                if (opt.IsDefined("h") || opt.IsDefined("help")) {
                    System.Console.WriteLine("HELPです");
                    // Returning here skips Application.Run, so no window is shown.
                    return;
                }
                
                // KeyGraphを閉じる
                if (opt.IsDefined("CloseAll")) {
                    mainForm.CloseAll();
                }
                
                // Chasenファイル（形態素解析済）の場合
                if (opt.IsDefined("f") && opt.HasArgument("f"))  {
                    // パラメーターがある場合
                    if (opt.IsDefined("p") && opt.HasArgument("p")) {
                        String qarg = opt.GetOptionArg("p"); 
                        // The -p argument is split on "-". Example: "10-20-30" gives three parts
                        // and calls DataOpen with 10, 20, 30, 5, 1; five or more parts use the
                        // first five; one, two or four parts open nothing.
                        string[] param = qarg.Split("-".ToCharArray());
                        try {
                            if (param.Length == 3){
                                mainForm.DataOpen(opt.GetOptionArg("f"),
                                int.Parse(param[0]),int.Parse(param[1]),int.Parse(param[2]),5,1);
                            }
                            if (param.Length >= 5){
                                mainForm.DataOpen(opt.GetOptionArg("f"),
                                int.Parse(param[0]),int.Parse(param[1]),int.Parse(param[2]),int.Parse(param[3]),int.Parse(param[4]));
                            }
                        }
                        catch  {
                            // Catches any exception from either DataOpen call as well as from
                            // int.Parse, reporting all of them as a number error.
                            System.Console.WriteLine("パラメータが不正です。数字でなければなりません");
                        }
                    }
                    else {
                        mainForm.DataOpen(opt.GetOptionArg("f"));
                    }
                }
            } 
            
            if(!isOpen) {
                // Runs the message loop that keeps the form open until it is closed.
                Application.Run(mainForm);
             }
        }
    }
}
