/*
 * Shows a borderless progress bar while a spring layout runs over the key graphs of every DataForm
 * in a DataFormManage. Start resizes each form and turns off its control's ReLayout. StartSpring
 * then builds a fresh KamisibaNodes from the stored manager, size and force parameters and calls
 * CalculateStart. StartReoulsive does the same setup without resizing and calls ReoulsiveOnlyStart
 * instead. backgroundWorker1 is handed to each KamisibaNodes, and its progress reports drive the
 * bar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace keygraph.kamisibai
{
	/// <summary>
	/// KamisaibaSpringForm の概要の説明です。
	/// </summary>
	public class KamisaibaSpringForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.ProgressBar progressBar1;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

        private DataFormManage dataFormManage;

        private System.Threading.Thread workThread;
		
		//力学モデルのパラメータ
        public int BlackLinkAttractivePower = 150;
		public int RedLinkAttractivePower = 120;
		public int ReoulsivePower = 90;
		
		/// <summary>
		/// Start or StartReoulsive sets these; StartSpring reads them and dataFormManage, so one of
		/// those methods must run first, including before DoWork calls StartSpring.
		/// </summary>
		private int width;
		private int height;

        private System.ComponentModel.BackgroundWorker backgroundWorker1;


		public KamisaibaSpringForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(8, 8);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(288, 23);
            this.progressBar1.TabIndex = 0;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            // 
            // KamisaibaSpringForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(304, 40);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "KamisaibaSpringForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "KamisaibaSpringForm";
            this.Load += new System.EventHandler(this.KamisaibaSpringForm_Load);
            this.ResumeLayout(false);

		}
		#endregion

		private void KamisaibaSpringForm_Load(object sender, System.EventArgs e)
		{

		}

        public void SetDataFormManage(DataFormManage dfm)
        {
            this.dataFormManage = dfm;
        }

		//力学モデルによるレイアウトスタート
		public void Start( DataFormManage dfm, int width,int height )
		{
            dataFormManage = dfm; //データフォームマネージャの取得

            this.width = width;
            this.height = height;

            //form サイズ変更
            foreach (DataForm form in dataFormManage.List)
            {
                // Each form gets 30 pixels more height than the layout area, and ReLayout is
                // switched off before the layout runs.
                form.Height = height + 30;
                form.Width = width;
                form.mixKeyGraphControl1.ReLayout = false;
            }

            StartSpring();
		}

        private void StartSpring()
        {
            KamisibaNodes kamisibaNodes = new KamisibaNodes();

            //backgroundworker をセット
            kamisibaNodes.backgroundWorker = backgroundWorker1;

            foreach (DataForm form in dataFormManage.List)
            {
                kamisibaNodes.AddKGA(
                    form.KeyGraph
                 );
            }
            // The size and all three powers are applied only after every form's graph has been
            // added, and just before CalculateStart.
            kamisibaNodes.SetSize(width,height);
            kamisibaNodes.ReoulsivePower = ReoulsivePower;
            kamisibaNodes.RedLinkAttractivePower = RedLinkAttractivePower;
            kamisibaNodes.BlackLinkAttractivePower = BlackLinkAttractivePower;

            kamisibaNodes.CalculateStart();
        }

        //再配置
		public void StartReoulsive( DataFormManage dfm, int width,int height )
		{
			dataFormManage = dfm; //データフォームマネージャの取得

			this.width = width;
			this.height = height;

			KamisibaNodes kamisibaNodes = new KamisibaNodes();

			kamisibaNodes.backgroundWorker = backgroundWorker1;

			foreach( DataForm form in dataFormManage.List)
			{
				kamisibaNodes.AddKGA( 
					form.KeyGraph                    
					);
			}
			kamisibaNodes.SetSize(width,height);
            kamisibaNodes.ReoulsivePower = ReoulsivePower;
            kamisibaNodes.RedLinkAttractivePower = RedLinkAttractivePower;
			kamisibaNodes.BlackLinkAttractivePower = BlackLinkAttractivePower;

			// Unlike Start, this leaves form sizes and ReLayout as they are, and it calls
			// ReoulsiveOnlyStart instead of CalculateStart.
			kamisibaNodes.ReoulsiveOnlyStart();
		}

		private void SetHeightWidth(int height,int width)
		{
		}

        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            StartSpring();
        }

        private void backgroundWorker1_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // ProgressBar's range defaults to 0–100, so a reported percentage outside that range
            // makes this assignment throw ArgumentOutOfRangeException.
            progressBar1.Value = e.ProgressPercentage;
        }
	}
}
