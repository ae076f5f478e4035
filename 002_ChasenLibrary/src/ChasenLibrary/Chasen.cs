/*
 * Runs an external ChaSen executable through two temporary files in the current directory.
 * SetInputText writes Shift_JIS text to the input file, Start launches the process with "-o output
 * input" and blocks until it exits, and GetOutput reads the output file back as Shift_JIS. Start
 * and Test share the ProcessStartInfo built by initChasenProcess, and InputFileName rewrites its
 * arguments, so a new input name must be set before Start. Static helpers list part-of-speech
 * names from a resource and split text into CRLF-ended lines.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace ChasenLibrary
{
    public class Chasen
    {
        //chasen.exeの引数
        private string chasenArgs_;
        //chasenの実行ファイル
        private Process chasenProcess_;

        //入力ファイルと出力ファイルの名前
        //入力は上書きされるので再利用できない
        private string inputFileTmp;
        private string outputFileTmp;

        //実行するプロセス情報
        private ProcessStartInfo psi;


        //chasen.exeが入っているパス
        private string chasenHomePath_ = @"C:\Program Files\ChaSen";
        //chasenの実行ファイル名
        private string chasenExeFileName_ = "chasen.exe";

        public Chasen()
        {
            initChasenProcess();

        }

        public Chasen(string fullpathexe)
        {
            // Splits the full path so initChasenProcess can join the parts back with one
            // backslash; for example, C:\ChaSen\chasen.exe gives C:\ChaSen and chasen.exe.
            this.chasenHomePath_ = System.IO.Path.GetDirectoryName(fullpathexe);
            this.chasenExeFileName_ = System.IO.Path.GetFileName(fullpathexe);
            initChasenProcess();
        }


        /// <summary>
        /// This is public, so calling it again restores the default file names and drops any name
        /// set through InputFileName.
        /// </summary>
        public void initChasenProcess()
        {

            inputFileTmp = "chasen_input.tmp";
            outputFileTmp = "chasen_output.tmp";
            // Setting InputFileName later builds the arguments again with the new file.
            chasenArgs_ = "-o " + outputFileTmp + " " + inputFileTmp;

            psi = new ProcessStartInfo();
            psi.FileName = chasenHomePath_ + "\\" + chasenExeFileName_;
            psi.Arguments = chasenArgs_;
            // Stream redirection requires UseShellExecute to be false; the analysis result is read
            // from the -o file, not from standard output.
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardInput = true;
            psi.CreateNoWindow = true;
        }

        /// <summary>
        /// プロセスを実行する
        /// </summary>
        public void Start()
        {

            try
            {
                // WaitForExit blocks until ChaSen ends, so the output file is complete before
                // GetOutput reads it.
                chasenProcess_ = Process.Start(psi);
                chasenProcess_.WaitForExit();
            }
            catch (Exception _e)
            {
                // Any start failure, including a missing executable, is rethrown as a plain
                // Exception that only appends the original message.
                throw new System.Exception("茶筅プログラムが起動に失敗しました。" + _e.Message);
            }

        }
        /// <summary>
        /// 出力ファイル名
        /// </summary>
        public String OutputFileName
        {
            get
            {
                return outputFileTmp;
            }
        }

        /// <summary>
        /// 入力ファイル名
        /// </summary>
        public String InputFileName
        {
            get
            {
                return inputFileTmp;
            }
            set
            {
                // Only the input name can change; the output file stays chasen_output.tmp.
                this.inputFileTmp = value;
                chasenArgs_ = "-o " + outputFileTmp + " " + inputFileTmp;
                psi.Arguments = chasenArgs_;
            }
        }

        /// <summary>
        /// 入力ファイルにテキストを書き込む
        /// </summary>
        /// <param name="str"></param>
        public void SetInputText(string str)
        {
            // Overwrites any previous content; characters that Shift_JIS cannot encode are
            // replaced by the encoder's fallback character.
            File.WriteAllText(inputFileTmp, str, Encoding.GetEncoding("Shift_JIS"));
        }
        /// <summary>
        /// 出力ファイルからテキストを読み込む
        /// </summary>
        /// <returns></returns>
        public String GetOutput()
        {

            string s_tmp;
            // This throws if the output file does not exist yet, for example when Start has never
            // run.
            StreamReader sr = new StreamReader(outputFileTmp, Encoding.GetEncoding("Shift_JIS"));
            s_tmp = sr.ReadToEnd();
            sr.Close();
            return s_tmp;

        }

        /// <summary>
        /// Chasenが動いているかどうか
        /// </summary>
        /// <returns></returns>
        public bool Test()
        {

            bool result = false;

            //プロセスの起動
            try
            {
                // Test runs a full analysis of the current input file, so it also rewrites the
                // output file; it reports false only when starting or waiting throws, not on a
                // failing exit code.
                chasenProcess_ = Process.Start(psi);
                chasenProcess_.WaitForExit();
                result = true;
            }
            catch
            {
                result = false;
            }

            return result;

        }

        /// <summary>
        /// Chasenで使われる品詞群を返す
        /// </summary>
        public static List<string> HinsiList
        {
            get
            {

                List<string> list_t = new List<string>();
                // Split() with no arguments splits on any whitespace, so CRLF line ends produce
                // empty entries, which the length check drops. A new list is built on each get.
                foreach (string str in ChasenResource.HinsiTextFile.Split())
                {
                    if (str.Length > 0)
                    {
                        list_t.Add(str);
                    }
                }

                return list_t;
            }
        }

        /// <summary>
        /// 指定された文字で文章を区切る
        /// '，'区切りにしたい場合は、SeparateStatement(文章,"，")のように指定する。
        /// 半角文字で区切りたいときは、SeparateStatement(文章," ")のよう
        /// </summary>
        /// <param name="statement"></param>
        /// <param name="separter"></param>
        /// <returns></returns>
        public static string[] SeparateStatement(string statement, string separter)
        {

            //半角文字は取り除く
            if (!separter.Equals(" "))
            {
                // Only half-width spaces are removed; full-width spaces stay.
                statement = statement.Replace(" ", "");
            }

            // Each character of separter is a separate delimiter, so "，。" splits on both.
            string[] array = statement.Split(separter.ToCharArray());
            for (int i = 0; i < array.Length; ++i)
            {
                // For example, "今日は，晴れ。" with "，" gives "今日は\r\n" and "晴れ。\r\n"; a trailing
                // separator yields a last element of just "\r\n".
                array[i] = array[i].Replace("\r\n", "") + "\r\n";
            }
            return array;
        }
    }

}
