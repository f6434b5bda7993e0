/*
 * Lets the user pick a font by name, size and bold, italic or underline style. On Load the name
 * list is filled with every installed family and the controls take their values from font, or from
 * the form's own font when the caller gave none. OK builds a new Font from the controls into font
 * and closes with OK. Cancel closes without touching font. The size box allows 4 to 72 in steps
 * shown to one decimal place.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelroRa
{
	/// <summary>
	/// Chooses a font: name, size and style. The caller sets font before showing it and reads it
	/// back after OK; after Cancel it is unchanged.
	/// </summary>
	public class frmFont : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miOK;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.Label lName;
		private System.Windows.Forms.ComboBox cbName;
		private System.Windows.Forms.Label lSize;
		private System.Windows.Forms.NumericUpDown nudSize;
		private System.Windows.Forms.CheckBox cbBold;
		private System.Windows.Forms.CheckBox cbItalic;
		private System.Windows.Forms.CheckBox cbUnderline;
		private System.ComponentModel.IContainer components = null;

		public Font font;

		public frmFont()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void frmFont_Load(object sender, System.EventArgs e)
		{
			foreach (FontFamily ff in FontFamily.Families)
				cbName.Items.Add(ff.Name);
			// With no font given, the dialog starts from its own font, so after Cancel font holds
			// that font instead of null.
			if (font == null) font = this.Font;
			cbName.Text = font.Name;
			nudSize.Value = (decimal)font.Size;
			// Each style bit is tested on its own, so a bold italic font checks both boxes.
			cbBold.Checked = (font.Style & FontStyle.Bold) != 0;
			cbItalic.Checked = (font.Style & FontStyle.Italic) != 0;
			cbUnderline.Checked = (font.Style & FontStyle.Underline) != 0;
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			// Regular has no bits set, and each checked box ORs its flag in; for example, Bold and
			// Underline checked give Bold | Underline.
			FontStyle style = FontStyle.Regular;
			if (cbBold.Checked) style |= FontStyle.Bold;
			if (cbItalic.Checked) style |= FontStyle.Italic;
			if (cbUnderline.Checked) style |= FontStyle.Underline;
			// cbName.Text is taken as typed or picked, so a name that is not in the list still
			// reaches the Font constructor.
			font = new Font(cbName.Text, (float)nudSize.Value, style);
			DialogResult = DialogResult.OK;
			Close();
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		#region Windows Form Designer generated code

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

		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.lName = new System.Windows.Forms.Label();
			this.cbName = new System.Windows.Forms.ComboBox();
			this.lSize = new System.Windows.Forms.Label();
			this.nudSize = new System.Windows.Forms.NumericUpDown();
			this.cbBold = new System.Windows.Forms.CheckBox();
			this.cbItalic = new System.Windows.Forms.CheckBox();
			this.cbUnderline = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miOK);
			this.mainMenu.MenuItems.Add(this.miCancel);
			// 
			// miOK
			// 
			this.miOK.Text = "OK";
			this.miOK.Click += new System.EventHandler(this.miOK_Click);
			// 
			// miCancel
			// 
			this.miCancel.Text = "Cancel";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			// 
			// lName
			// 
			this.lName.ForeColor = System.Drawing.Color.Navy;
			this.lName.Location = new System.Drawing.Point(6, 12);
			this.lName.Name = "lName";
			this.lName.Size = new System.Drawing.Size(120, 34);
			this.lName.Text = "Font:";
			// 
			// cbName
			// 
			this.cbName.BackColor = System.Drawing.Color.Ivory;
			this.cbName.Location = new System.Drawing.Point(130, 8);
			this.cbName.Name = "cbName";
			this.cbName.Size = new System.Drawing.Size(344, 41);
			this.cbName.TabIndex = 0;
			// 
			// lSize
			// 
			this.lSize.ForeColor = System.Drawing.Color.Navy;
			this.lSize.Location = new System.Drawing.Point(6, 64);
			this.lSize.Name = "lSize";
			this.lSize.Size = new System.Drawing.Size(120, 34);
			this.lSize.Text = "Size:";
			// 
			// nudSize
			// 
			this.nudSize.BackColor = System.Drawing.Color.Ivory;
			this.nudSize.DecimalPlaces = 1;
			this.nudSize.Location = new System.Drawing.Point(130, 60);
			this.nudSize.Maximum = new decimal(72);
			this.nudSize.Minimum = new decimal(4);
			this.nudSize.Name = "nudSize";
			this.nudSize.Size = new System.Drawing.Size(120, 41);
			this.nudSize.TabIndex = 1;
			this.nudSize.Value = new decimal(8);
			// 
			// cbBold
			// 
			this.cbBold.ForeColor = System.Drawing.Color.Black;
			this.cbBold.Location = new System.Drawing.Point(6, 116);
			this.cbBold.Name = "cbBold";
			this.cbBold.Size = new System.Drawing.Size(150, 40);
			this.cbBold.TabIndex = 2;
			this.cbBold.Text = "Bold";
			// 
			// cbItalic
			// 
			this.cbItalic.ForeColor = System.Drawing.Color.Black;
			this.cbItalic.Location = new System.Drawing.Point(160, 116);
			this.cbItalic.Name = "cbItalic";
			this.cbItalic.Size = new System.Drawing.Size(150, 40);
			this.cbItalic.TabIndex = 3;
			this.cbItalic.Text = "Italic";
			// 
			// cbUnderline
			// 
			this.cbUnderline.ForeColor = System.Drawing.Color.Black;
			this.cbUnderline.Location = new System.Drawing.Point(314, 116);
			this.cbUnderline.Name = "cbUnderline";
			this.cbUnderline.Size = new System.Drawing.Size(160, 40);
			this.cbUnderline.TabIndex = 4;
			this.cbUnderline.Text = "Underline";
			// 
			// frmFont
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.ClientSize = new System.Drawing.Size(480, 536);
			this.ControlBox = false;
			this.Controls.Add(this.cbUnderline);
			this.Controls.Add(this.cbItalic);
			this.Controls.Add(this.cbBold);
			this.Controls.Add(this.nudSize);
			this.Controls.Add(this.lSize);
			this.Controls.Add(this.cbName);
			this.Controls.Add(this.lName);
			this.Location = new System.Drawing.Point(0, 52);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmFont";
			this.Text = "Font";
			this.Load += new System.EventHandler(this.frmFont_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
