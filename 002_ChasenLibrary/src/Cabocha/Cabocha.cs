/*
 * Runs an external CaboCha executable through two temporary files and pulls person names out of
 * its tab-separated output. Cabocha builds one ProcessStartInfo when it is constructed. A caller
 * writes input with SetInputText or SetInputFile, calls Start, which blocks until the process
 * exits, and then reads the result file with GetOutput, so these calls must come in that order.
 * The temporary file names are relative, so they resolve against the current directory.
 * CabochaAnalyize works only on text that has already been produced, reading the tag in column 6
 * row by row.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Cabocha
{
    /// <summary>
    /// CaboChaの起動と入出力を扱うクラス
    /// </summary>
    public class Cabocha
    {
        /// <summary>
        /// Default install folder; the one-argument constructor replaces both this and the file
        /// name with the two halves of a full executable path, and initCabochaProcess joins them
        /// again with a backslash.
        /// </summary>
        private string cabochaHomePath_ = @"C:\Program Files\CaboCha\bin";
        private string cabochaExeFileName_ = "cabocha.exe";
        private string cabochaArgs_;
        /// <summary>
        /// Replaced on every Start call; each run creates a new process object.
        /// </summary>
        private Process cabochaProcess_;
        //テンポラリーファイルパス保存用
        private string inputFileTmp;
        private string outputFileTmp;
        private ProcessStartInfo psi;

        public Cabocha()
        {
            initCabochaProcess();
        }

        public Cabocha(string fullpathexe)
        {
            cabochaHomePath_ = Path.GetDirectoryName(fullpathexe);
            cabochaExeFileName_ = Path.GetFileName(fullpathexe);
            initCabochaProcess();

        }
        /// <summary>
        /// Resets both temporary names to their defaults and builds a fresh start info, so calling
        /// it again discards any InputFileName set before. The arguments are "-f1 -o", the output
        /// name, then the input name, and the process runs with no window and with redirected
        /// standard input and output.
        /// </summary>
        public void initCabochaProcess()
        {
            //一時ファイルパス保存用
            inputFileTmp = "cabocha_input.tmp";
            outputFileTmp = "cabocha_out.tmp";
            // Setting InputFileName later builds the command line again with the new file.
            cabochaArgs_ = "-f1 -o " + outputFileTmp + " " + inputFileTmp;
            psi = new ProcessStartInfo();
            psi.FileName = cabochaHomePath_ + "\\" + cabochaExeFileName_;
            psi.Arguments = cabochaArgs_;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardInput = true;
            psi.CreateNoWindow = true;
        }
        //////////////////////////////////
        //茶筅を起動する
        /// <summary>
        /// 茶筅を起動する
        /// </summary>
        public void Start()
        {
            //chasenプロセスを起動
            try
            {
                // WaitForExit makes Start synchronous, so a GetOutput call afterwards reads the
                // finished output file.
                cabochaProcess_ = Process.Start(psi);
                cabochaProcess_.WaitForExit();
                
            }
            catch
            {
                // Any exception from starting or waiting is replaced by a plain Exception with a
                // fixed message, and the original exception is not attached.
                throw new Exception("茶筅プログラムが起動に失敗しました");
            }
        }
        //////////////////////////////////
        //プログラムパラメタ
        //////////////////////////////////
        /// <summary>
        /// 茶筅出力ファイル名
        /// </summary>
        public string OutputFileName
        {
            get { return outputFileTmp; }
        }
        //
        /// <summary>
        /// 茶筅入力ファイル名(Shift_JISで作成)
        /// </summary>
        public string InputFileName
        {
            get { return inputFileTmp; }
            // Only the input name can change; the output name stays as initCabochaProcess set it.
            set
            {
                inputFileTmp = value;
                cabochaArgs_ = "-f1 -o " + outputFileTmp + " " + inputFileTmp;
                psi.Arguments = cabochaArgs_;
            }
        }
        //
        /// <summary>
        /// 入力をファイルからの変わりに文字列で行う
        /// </summary>
        /// <param name="str">入力文字列</param>
        public void SetInputText(string str)
        {
            // Overwrites the input file (append is false) in Shift_JIS; the process reads this
            // file on the next Start.
            StreamWriter sw = new StreamWriter(inputFileTmp, false, Encoding.GetEncoding("Shift_JIS"));
            sw.Write(str);
            sw.Close();
        }
        //
        /// <summary>
        /// 入力ファイル名の設定
        /// </summary>
        /// <param name="filename"></param>
        public void SetInputFile(string filename)
        {
            // Copies the given Shift_JIS file's text into the fixed input file instead of pointing
            // the arguments at it, so the command line does not change.
            StreamReader sr = new StreamReader(filename, Encoding.GetEncoding("Shift_JIS"));
            SetInputText(sr.ReadToEnd());
            sr.Close();
        }
        /// <summary>
        /// 出力を文字列で受け取る
        /// </summary>
        /// <returns></returns>
        public string GetOutput()
        {
            //出力ファイルから読み込む
            string	str;
            // Reads the output file as Shift_JIS, so Start must have run first for the file to
            // exist.
            StreamReader	sr = new StreamReader(outputFileTmp, Encoding.GetEncoding("Shift_JIS"));
            str = sr.ReadToEnd();
            sr.Close();
            return str;
        }
        /// <summary>
        /// 指定した文字列で文を分割する。文字列の後ろに\r\nを付加する物とし、分割した時に最後に\rが分離する物は特別も処理する
        /// </summary>
        /// <param name="statement">分割する文章</param>
        /// <param name="separter">切て文区切り文字</param>
        /// <returns>区切られた文が格納された配列</returns>
		public static string[] SeparateStatement(string statement, string separter)
        {
            //////////////////////////////
            //分割
            if (!separter.Equals(" "))
            {	//スペース以外の区切りの時
                //物によってはスペースを区切り文字に登録しているときがあるので、その場合は文章中のスペースを消す
                statement = statement.Replace(" ", "");
            }
            //実際に分割を行の分割を行う

            string[] strarray = statement.Split(separter.ToCharArray());
            //////////////////////////////
            //分割した行に\r\nを付加する
            for (int i = 0; i < strarray.Length; i++)
            {
                // Every character of separter is its own split point, so "\r\n" splits on '\r' and
                // on '\n' separately: "a\r\nb" becomes "a", "", "b" and then "a\r\n", "\r\n",
                // "b\r\n".
                strarray[i] = strarray[i].Replace("\r\n", "") + "\r\n";
            }
            return strarray;
        }

    }
    /// <summary>
    /// 解析結果から各深層格を取得するクラス
    /// </summary>
    public class CabochaAnalyize
    {
        public CabochaAnalyize()
        {
        }

        /// <summary>
        /// Returns the names in the order found, one string per name, duplicates included.
        /// Splitting on '\r' and '\n' separately leaves blank pieces with one column, and these are
        /// skipped like any row of seven or fewer columns; such rows neither extend nor end a name.
        /// </summary>
        public System.Collections.ArrayList GetPersonList(string text)
        {
            string[] lines = text.Split("\r\n".ToCharArray());
            System.Collections.ArrayList alPersons = new System.Collections.ArrayList();

            bool _bPERSON = false;
            string _strPerson = "";

            //1行づつの処理
            foreach (string _line in lines)
            {
                //列毎の処理
                string[] columns = _line.Split('\t');

                if (columns.Length > 6)
                {
                    //人名
                    if (_bPERSON)
                    {
                        // I-PERSON rows extend the current name. Any other tag ends it, and a new
                        // B-PERSON then starts the next name below.
                        if (columns[6].Equals("I-PERSON"))
                        {
                            _strPerson += columns[0];
                        }
                        else
                        {
                            alPersons.Add(_strPerson);
                            _strPerson = "";
                            _bPERSON = false;
                        }
                    }
                    // Checked after the block above so that the row which ended one name can start
                    // the next: rows "X" and "Y" both tagged B-PERSON add "X" here and later "Y".
                    if (!_bPERSON)
                    {
                        if (columns[6].Equals("B-PERSON"))
                        {
                            _strPerson = columns[0];
                            _bPERSON = true;
                        }
                    }
                }
            }
            // Flushes a name still open at the end, e.g. last rows "X" B-PERSON and "Y" I-PERSON
            // give "XY".
            if (_bPERSON)
            {
                alPersons.Add(_strPerson);
            }
            return alPersons;
        }
    }

}
