/*
 * Defines a small tool window of five buttons, each of which opens another form through the MDI
 * parent. Every handler casts MdiParent to MainForm and calls one of its open methods, so the
 * window works only when it is shown as an MDI child of MainForm.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace keygraph
{
	/// <summary>
	/// ToolForm の概要の説明です。
	/// </summary>
	public class ToolForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button button1;
        public MainForm mainform;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button2;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ToolForm()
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
				if (components != null) 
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
		private void InitializeComponent() {
            this.button1 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(6, 6);
            this.button1.Name = "button1";
            this.button1.TabIndex = 0;
            this.button1.Text = "データを開く";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(359, 6);
            this.button3.Name = "button3";
            this.button3.TabIndex = 2;
            this.button3.Text = "削除／置換";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(88, 6);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(65, 23);
            this.button5.TabIndex = 3;
            this.button5.Text = "紙芝居";
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(160, 6);
            this.button4.Name = "button4";
            this.button4.TabIndex = 5;
            this.button4.Text = "データ分割";
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(240, 6);
            this.button2.Name = "button2";
            this.button2.TabIndex = 6;
            this.button2.Text = "一括処理";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // ToolForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(441, 36);
            this.ControlBox = false;
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button5);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ToolForm";
            this.Text = "ToolForm";
            this.ResumeLayout(false);

		}
		#endregion

        private void button1_Click(object sender, System.EventArgs e) {
            // The cast throws unless the parent is a MainForm; with no parent the call then fails
            // on null.
            MainForm mform = (MainForm)MdiParent;
            mform.OpenFileFormOpen();
        }

        private void button3_Click(object sender, System.EventArgs e) {
            MainForm mform = (MainForm)MdiParent;
            mform.WordManageOpen();
        }

        private void button5_Click(object sender, System.EventArgs e) {
            MainForm mform = (MainForm)MdiParent;
            mform.KamisibaiFormOpen();
        }

        private void button2_Click_1(object sender, System.EventArgs e) {
            MainForm mform = (MainForm)MdiParent;
            mform.ChasenFormOpen();
        }

        private void button4_Click(object sender, System.EventArgs e) {
            MainForm mform = (MainForm)MdiParent;
            mform.PartitionFormOpen();
        }

        /// <summary>
        /// The button labelled for batch processing is wired to this handler, which opens the data
        /// form manager.
        /// </summary>
        private void button2_Click(object sender, System.EventArgs e) {
            MainForm mform = (MainForm)MdiParent;
            mform.DataFormManageFormOpen();
        }
	}
}
