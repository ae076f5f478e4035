using System.ComponentModel;
using System.IO;
using System.Text;
using System.Diagnostics;
using System;

namespace ChasenLibrary
{
    public class ChasenComponent : Component 
    {
        private string inputFileTmp;
        private string outputFileTmp;
        private System.Diagnostics.Process process1;
        /// <summary>

        /// 必要なデザイナ変数です。
        /// </summary>

        private IContainer components = null;

        public ChasenComponent()
        {
            InitializeComponent();

            initChasenProcess();

        }

        public ChasenComponent(IContainer container)
        {
            ///
            /// Windows.Forms クラス　コンポジション デザイナ サポートに必要です
            ///

            container.Add(this);

            InitializeComponent();

            initChasenProcess();

        }

        public void initChasenProcess() {

            inputFileTmp = System.IO.Path.GetTempPath() +"chasen_input";
            outputFileTmp = System.IO.Path.GetTempPath() + "chasen_out";
            process1.StartInfo.Arguments = "-o \"" + outputFileTmp + "\" \"" + inputFileTmp + "\"";
            process1.StartInfo.UseShellExecute = false;
            process1.StartInfo.RedirectStandardOutput = true;
            process1.StartInfo.RedirectStandardInput = true;
            process1.StartInfo.CreateNoWindow = true;

        }

        public void Start() {

            try {
                process1.Start();
                process1.WaitForExit();
            }
            catch {
                throw new Exception("茶筅プログラムが起動に失敗しました");
            }

        }

        public String OutputFileName {
            get {
                return outputFileTmp;
            }
        }


        public String InputFileName {
            get {
                return inputFileTmp;
            }
            set {
                this.inputFileTmp = value;
                process1.StartInfo.Arguments = "-o \"" + outputFileTmp + "\" \"" + inputFileTmp + "\"";
            }
        }

        public void SetInputFile(string str) {

            File.WriteAllText(inputFileTmp, str, Encoding.GetEncoding("Shift_JIS"));

        }

        public String GetOutput() {

            return File.ReadAllText(outputFileTmp, Encoding.GetEncoding("Shift_JIS"));

        }

        /// <summary>

        /// 使用されているすべてのリソースをクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>

        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を

        /// コード エディタで変更しないでください。

        /// </summary>
        private void InitializeComponent() {
            this.process1 = new System.Diagnostics.Process();
            this.process1.StartInfo.Domain = "";
            this.process1.StartInfo.FileName = "C:\\Program Files\\ChaSen\\chasen.exe";
            this.process1.StartInfo.LoadUserProfile = false;
            this.process1.StartInfo.Password = null;
            this.process1.StartInfo.StandardErrorEncoding = null;
            this.process1.StartInfo.StandardOutputEncoding = null;
            this.process1.StartInfo.UserName = "";
            this.process1.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

        }

        #endregion
    }
}
