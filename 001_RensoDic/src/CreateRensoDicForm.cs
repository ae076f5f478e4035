/*
 * Shows a CreateRensoDicControl docked to fill a 402x512 client area, so the form's contents and
 * resizing come from that control; the form itself only builds and disposes it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RensoDic
{
	/// <summary>
	/// CreateRensoDicForm の概要の説明です。
	/// </summary>
	public class CreateRensoDicForm : System.Windows.Forms.Form
	{
		private CreateRensoDicControl createRensoDicControl1;
		private System.ComponentModel.IContainer components = null;

		public CreateRensoDicForm()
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
			// Designer components are released only when disposing is true, meaning a call through
			// Dispose() rather than the finalizer; the base call then disposes child controls.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void CreateRensoDicForm_Load(object sender, System.EventArgs e)
		{

		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.createRensoDicControl1 = new RensoDic.CreateRensoDicControl();
			this.SuspendLayout();
			// 
			// createRensoDicControl1
			// 
			this.createRensoDicControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.createRensoDicControl1.Location = new System.Drawing.Point(0, 0);
			this.createRensoDicControl1.Name = "createRensoDicControl1";
			this.createRensoDicControl1.Size = new System.Drawing.Size(402, 512);
			this.createRensoDicControl1.TabIndex = 0;
			// 
			// CreateRensoDicForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 12);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(402, 512);
			this.Controls.Add(this.createRensoDicControl1);
			this.Name = "CreateRensoDicForm";
			this.Text = "CreateRensoDicForm";
			this.Load += new System.EventHandler(this.CreateRensoDicForm_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
