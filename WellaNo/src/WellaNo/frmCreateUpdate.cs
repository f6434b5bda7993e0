/*
 * Shows a prompt over a one-line text box. Load copies dlgTitle, lCaption and FolderName into the
 * title, the label and the box. OK closes with DialogResult.OK and copies the box back into
 * FolderName only when createUpdate is true. Cancel closes with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WellaNo
{
	/// <summary>
	/// Asks for one line of text, such as a name or the letters to find. The caller sets dlgTitle,
	/// lCaption and FolderName before showing it; with createUpdate set, OK puts the edited text back
	/// into FolderName, and Cancel leaves FolderName as it was given.
	/// </summary>
	public class frmCreateUpdate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miOK;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.Label lPrompt;
		private System.Windows.Forms.TextBox tbName;
		private System.ComponentModel.IContainer components = null;

		public string dlgTitle = "";
		public string lCaption = "";
		public string FolderName = "";
		public bool createUpdate = false;

		public frmCreateUpdate()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void frmCreateUpdate_Load(object sender, System.EventArgs e)
		{
			this.Text = dlgTitle;
			lPrompt.Text = lCaption;
			tbName.Text = FolderName;
			tbName.Focus();
			// Setting SelectionStart to the text's length puts the caret after the given text with
			// nothing selected, so typing adds to the text instead of replacing it.
			tbName.SelectionStart = tbName.Text.Length;
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			// Without createUpdate, OK still reports OK but FolderName keeps the value it was
			// given, whatever the user typed.
			if (createUpdate) FolderName = tbName.Text;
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
			this.lPrompt = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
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
			// lPrompt
			// 
			this.lPrompt.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lPrompt.ForeColor = System.Drawing.Color.Navy;
			this.lPrompt.Location = new System.Drawing.Point(6, 12);
			this.lPrompt.Name = "lPrompt";
			this.lPrompt.Size = new System.Drawing.Size(468, 34);
			// 
			// tbName
			// 
			this.tbName.BackColor = System.Drawing.Color.White;
			this.tbName.ForeColor = System.Drawing.Color.Black;
			this.tbName.Location = new System.Drawing.Point(6, 52);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(468, 41);
			this.tbName.TabIndex = 0;
			// 
			// frmCreateUpdate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.ClientSize = new System.Drawing.Size(480, 536);
			this.ControlBox = false;
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.lPrompt);
			this.Location = new System.Drawing.Point(0, 52);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmCreateUpdate";
			this.Load += new System.EventHandler(this.frmCreateUpdate_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
