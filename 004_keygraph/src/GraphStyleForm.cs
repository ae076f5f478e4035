/*
 * Edits a GraphStyle through a modal dialog. SetGraphStyle must be called first, to bind the
 * instance and fill the controls; the user then changes the font, colours and radii, and OK copies
 * every value back into that same instance. Until OK, the chosen font lives in the font dialog and
 * each colour in the BackColor of its button. Cancel or the close box therefore leaves the style
 * untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace keygraph
{
	/// <summary>
	/// グラフのスタイル：ラベルの文字と色、ノードとリンクの色、ノードの半径を変える（OK で GraphStyle に書く）
	/// </summary>
	public class GraphStyleForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelFont;
		private System.Windows.Forms.Button buttonFont;
		private System.Windows.Forms.Label labelFontColor;
		private System.Windows.Forms.Button buttonFontColor;
		private System.Windows.Forms.Label labelFrontBlack;
		private System.Windows.Forms.Button buttonFrontBlack;
		private System.Windows.Forms.Label labelFrontRed;
		private System.Windows.Forms.Button buttonFrontRed;
		private System.Windows.Forms.Label labelBackBlack;
		private System.Windows.Forms.Button buttonBackBlack;
		private System.Windows.Forms.Label labelBackRed;
		private System.Windows.Forms.Button buttonBackRed;
		private System.Windows.Forms.Label labelBlackRadius;
		/// <summary>
		/// Both radius boxes accept 1 to 50, so SetGraphStyle throws ArgumentOutOfRangeException if
		/// the style holds a radius outside that range.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericBlackRadius;
		private System.Windows.Forms.Label labelRedRadius;
		private System.Windows.Forms.NumericUpDown numericRedRadius;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.FontDialog fontDialog1;
		private System.Windows.Forms.ColorDialog colorDialog1;

		private GraphStyle graphStyle;

		public GraphStyleForm()
		{
			InitializeComponent();
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.labelFont = new System.Windows.Forms.Label();
			this.buttonFont = new System.Windows.Forms.Button();
			this.labelFontColor = new System.Windows.Forms.Label();
			this.buttonFontColor = new System.Windows.Forms.Button();
			this.labelFrontBlack = new System.Windows.Forms.Label();
			this.buttonFrontBlack = new System.Windows.Forms.Button();
			this.labelFrontRed = new System.Windows.Forms.Label();
			this.buttonFrontRed = new System.Windows.Forms.Button();
			this.labelBackBlack = new System.Windows.Forms.Label();
			this.buttonBackBlack = new System.Windows.Forms.Button();
			this.labelBackRed = new System.Windows.Forms.Label();
			this.buttonBackRed = new System.Windows.Forms.Button();
			this.labelBlackRadius = new System.Windows.Forms.Label();
			this.numericBlackRadius = new System.Windows.Forms.NumericUpDown();
			this.labelRedRadius = new System.Windows.Forms.Label();
			this.numericRedRadius = new System.Windows.Forms.NumericUpDown();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.fontDialog1 = new System.Windows.Forms.FontDialog();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.SuspendLayout();
			// 
			// font
			// 
			this.labelFont.Location = new System.Drawing.Point(8, 12);
			this.labelFont.Size = new System.Drawing.Size(150, 16);
			this.labelFont.Text = "ラベルの文字";
			this.buttonFont.Location = new System.Drawing.Point(160, 8);
			this.buttonFont.Size = new System.Drawing.Size(160, 22);
			this.buttonFont.Click += new System.EventHandler(this.buttonFont_Click);
			// 
			// colors
			// 
			this.labelFontColor.Location = new System.Drawing.Point(8, 40);
			this.labelFontColor.Size = new System.Drawing.Size(150, 16);
			this.labelFontColor.Text = "ラベルの文字の色";
			this.buttonFontColor.Location = new System.Drawing.Point(160, 36);
			this.buttonFontColor.Size = new System.Drawing.Size(60, 22);
			this.buttonFontColor.Click += new System.EventHandler(this.buttonColor_Click);
			this.labelFrontBlack.Location = new System.Drawing.Point(8, 68);
			this.labelFrontBlack.Size = new System.Drawing.Size(150, 16);
			this.labelFrontBlack.Text = "黒ノードと黒リンクの色";
			this.buttonFrontBlack.Location = new System.Drawing.Point(160, 64);
			this.buttonFrontBlack.Size = new System.Drawing.Size(60, 22);
			this.buttonFrontBlack.Click += new System.EventHandler(this.buttonColor_Click);
			this.labelFrontRed.Location = new System.Drawing.Point(8, 96);
			this.labelFrontRed.Size = new System.Drawing.Size(150, 16);
			this.labelFrontRed.Text = "赤ノードと赤リンクの色";
			this.buttonFrontRed.Location = new System.Drawing.Point(160, 92);
			this.buttonFrontRed.Size = new System.Drawing.Size(60, 22);
			this.buttonFrontRed.Click += new System.EventHandler(this.buttonColor_Click);
			this.labelBackBlack.Location = new System.Drawing.Point(8, 124);
			this.labelBackBlack.Size = new System.Drawing.Size(150, 16);
			this.labelBackBlack.Text = "後ろのグラフの黒の色";
			this.buttonBackBlack.Location = new System.Drawing.Point(160, 120);
			this.buttonBackBlack.Size = new System.Drawing.Size(60, 22);
			this.buttonBackBlack.Click += new System.EventHandler(this.buttonColor_Click);
			this.labelBackRed.Location = new System.Drawing.Point(8, 152);
			this.labelBackRed.Size = new System.Drawing.Size(150, 16);
			this.labelBackRed.Text = "後ろのグラフの赤の色";
			this.buttonBackRed.Location = new System.Drawing.Point(160, 148);
			this.buttonBackRed.Size = new System.Drawing.Size(60, 22);
			this.buttonBackRed.Click += new System.EventHandler(this.buttonColor_Click);
			// 
			// radius
			// 
			this.labelBlackRadius.Location = new System.Drawing.Point(8, 180);
			this.labelBlackRadius.Size = new System.Drawing.Size(150, 16);
			this.labelBlackRadius.Text = "黒ノードの半径";
			this.numericBlackRadius.Location = new System.Drawing.Point(160, 176);
			this.numericBlackRadius.Minimum = 1;
			this.numericBlackRadius.Maximum = 50;
			this.labelRedRadius.Location = new System.Drawing.Point(8, 206);
			this.labelRedRadius.Size = new System.Drawing.Size(150, 16);
			this.labelRedRadius.Text = "赤ノードの半径";
			this.numericRedRadius.Location = new System.Drawing.Point(160, 202);
			this.numericRedRadius.Minimum = 1;
			this.numericRedRadius.Maximum = 50;
			// 
			// buttons
			// 
			this.buttonOK.Location = new System.Drawing.Point(164, 236);
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(245, 236);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.Text = "キャンセル";
			// 
			// GraphStyleForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(328, 268);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelFont, this.buttonFont, this.labelFontColor, this.buttonFontColor,
				this.labelFrontBlack, this.buttonFrontBlack, this.labelFrontRed, this.buttonFrontRed,
				this.labelBackBlack, this.buttonBackBlack, this.labelBackRed, this.buttonBackRed,
				this.labelBlackRadius, this.numericBlackRadius, this.labelRedRadius, this.numericRedRadius,
				this.buttonOK, this.buttonCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GraphStyleForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "グラフのスタイル";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 変えるスタイルを渡し、今の値をフォームに出す
		/// </summary>
		public void SetGraphStyle(GraphStyle gs)
		{
			// Kept so that buttonOK_Click can write into the caller's object; without this call
			// that handler has nothing to write to.
			graphStyle = gs;
			fontDialog1.Font = gs.LabelFont;
			// For example, a 9 point MS UI Gothic font is shown as "MS UI Gothic 9pt".
			buttonFont.Text = gs.LabelFont.Name + " " + gs.LabelFont.SizeInPoints + "pt";
			buttonFontColor.BackColor = gs.LabelFontColor;
			buttonFrontBlack.BackColor = gs.FrontBlackNodeLinkColor;
			buttonFrontRed.BackColor = gs.FrontRedNodeLinkColor;
			buttonBackBlack.BackColor = gs.BackBlackNodeLinkColor;
			buttonBackRed.BackColor = gs.BackRedNodeLinkColor;
			numericBlackRadius.Value = gs.BlackNodeRadius;
			numericRedRadius.Value = gs.RedNodeRadius;
		}

		private void buttonFont_Click(object sender, EventArgs e)
		{
			if (fontDialog1.ShowDialog(this) == DialogResult.OK)
			{
				buttonFont.Text = fontDialog1.Font.Name + " " + fontDialog1.Font.SizeInPoints + "pt";
			}
		}

		/// <summary>
		/// 色のボタン：ボタンの背景色を選んだ色にする
		/// </summary>
		private void buttonColor_Click(object sender, EventArgs e)
		{
			// All five colour buttons share this handler, so the clicked button comes from sender
			// and the dialog opens on that button's current colour.
			Button button = (Button)sender;
			colorDialog1.Color = button.BackColor;
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				button.BackColor = colorDialog1.Color;
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			graphStyle.LabelFont = fontDialog1.Font;
			graphStyle.LabelFontColor = buttonFontColor.BackColor;
			graphStyle.FrontBlackNodeLinkColor = buttonFrontBlack.BackColor;
			graphStyle.FrontRedNodeLinkColor = buttonFrontRed.BackColor;
			graphStyle.BackBlackNodeLinkColor = buttonBackBlack.BackColor;
			graphStyle.BackRedNodeLinkColor = buttonBackRed.BackColor;
			graphStyle.BlackNodeRadius = (int)numericBlackRadius.Value;
			graphStyle.RedNodeRadius = (int)numericRedRadius.Value;
			// Setting DialogResult closes the modal dialog and reports OK to whoever showed it.
			DialogResult = DialogResult.OK;
		}
	}
}
