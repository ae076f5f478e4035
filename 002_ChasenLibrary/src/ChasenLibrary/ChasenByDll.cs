/*
 * Calls ChaSen inside the process through chasen.dll. The constructor passes the argv "chasen.exe
 * -r <rc path>" to set_argument_parameters. Analyze then sends a null-terminated code page 932
 * string to analyze and turns the returned pointer back into a string. constructIntPtr and
 * constructString do this marshalling by hand. The second Analyze overload reduces the
 * tab-separated result to comma-separated words, filtered by part of speech.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections;
using System.Windows.Forms;

namespace ChasenLibrary {
    public class ChasenByDll {

        /// <summary>
        /// chasen.dllの初期化
        /// </summary>
        public ChasenByDll(string chasenrcPath) {

            IntPtr p_chasenexe = constructIntPtr("chasen.exe");
            IntPtr p_r = constructIntPtr("-r");
            IntPtr p_chasenrcPath = constructIntPtr(chasenrcPath);

            int argc = 3;
            IntPtr[] argv = { p_chasenexe, p_r, p_chasenrcPath };

            // The three buffers are freed as soon as this call returns, so they are not kept alive
            // for later analyze calls.
            set_argument_parameters(argc, argv);

            Marshal.FreeHGlobal(p_chasenexe);
            Marshal.FreeHGlobal(p_r);
            Marshal.FreeHGlobal(p_chasenrcPath);

        }

        /// <summary>
        /// Converts a native null-terminated code page 932 string into a .NET string by reading one
        /// byte at a time from the pointer.
        /// </summary>
        private string constructString(IntPtr ptr) {

            int i = 0;
            long p = ptr.ToInt64();
            byte b = 0;
            ArrayList list = new ArrayList();
            // Reads bytes until the first zero. That zero is also kept in the array, but it is
            // left out of the returned string.
            while ((b = Marshal.ReadByte(new IntPtr(p + i))) != 0) {
                i++;
                list.Add(b);
            }
            list.Add((byte)0);
            byte[] result = new byte[list.Count];
            list.CopyTo(0, result, 0, result.Length);
            return Encoding.GetEncoding(932).GetString(result, 0, result.Length - 1);

        }

        private IntPtr constructIntPtr(string str) {

            // For example, "テスト" is 6 bytes in code page 932, so 7 bytes are allocated and the
            // last one is the terminating zero. The caller must free the buffer with FreeHGlobal.
            byte[] b_str_in = Encoding.GetEncoding(932).GetBytes(str);
            IntPtr p_str_in = Marshal.AllocHGlobal(b_str_in.Length + 1);
            Marshal.Copy(b_str_in, 0, p_str_in, b_str_in.Length);
            Marshal.WriteByte(p_str_in, b_str_in.Length, 0);
            return p_str_in;

        }

        /// <summary>
        /// 与えられた文の分析結果を返す。
        /// </summary>
        public string Analyze(string str) {

            string result = "";
            IntPtr p_str_in = constructIntPtr(str);
            IntPtr p_str_out = analyze(p_str_in);
            // Only the input buffer is released here; the returned pointer is read but not freed.
            result = constructString(p_str_out);
            Marshal.FreeHGlobal(p_str_in);
            return result;

        }

        /// <summary>
        /// Chasenのdllが動いているかどうか
        /// </summary>
        public bool Test() {

            bool result = false;
            try {
                // Any exception from marshalling or the DLL call makes Test return false.
                this.Analyze("テスト");
                result = true;
            }
            catch {
                result = false;
            }
            return result;

        }

        /// <summary>
        /// Chasenによって与えられた文を分析する
        /// </summary>
        public string Analyze(string statement, ChasenAnalyizeSetting setting) {

            //文の分析
            string analysis = this.Analyze(statement);
            // Each line is one morpheme with tab-separated columns. Column 0 is the surface form,
            // column 2 the base form, and column 3 the part of speech checked against setting.
            string[] lines = analysis.Split('\n');
            string words = "";
            foreach (string line in lines) {
                //文の分析のEOSの処理
                if (line.Equals("EOS")) {
                    words += "\r\n";
                }
                else {
                    //文の分析の各IDの処理
                    string[] columns = line.Split('\t');
                    // Lines with fewer than four columns, such as a trailing empty line, are
                    // skipped.
                    if (columns.Length > 3) {
                        if (setting.IsChoice(columns[3])) {
                            // An empty base form falls back to the surface. For example,
                            // "走った\tハシッタ\t走る\t動詞-自立" with 動詞-自立 chosen adds "走る,", and a later EOS
                            // line adds CRLF.
                            if(columns[2].Equals("")){
                                words+=columns[0];
                            }else{
                                words += columns[2];
                            }
                            words += ",";
                        }

                    }
                }
            }

            return words;

        }

        [DllImport("chasen.dll", EntryPoint = "analyze")]
        static extern IntPtr analyze(IntPtr ptr);

        [DllImport("chasen.dll", EntryPoint = "set_argument_parameters")]
        static extern void set_argument_parameters(int argc, IntPtr[] argv);
    }
}
