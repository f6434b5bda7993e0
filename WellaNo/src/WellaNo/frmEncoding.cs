/*
 * A Windows CE form that encrypts or decrypts a list of files and folders, with the mode taken
 * from the public encryption flag. The caller fills comm, Address and alObjects before showing the
 * form, and the Settings tab collects the destination, the password and the delete option. The
 * action button checks that input, then counts the files to size the progress step. It walks
 * alObjects, handling single files inline and passing folders to the recursive EncryptFolder or
 * DecryptFolder, and each file produces one result row plus one alItems entry. The fields current,
 * pr, pr2 and alItems carry row numbering, progress and error messages through the recursion, and
 * the closing handler turns the encoding flag into the dialog result.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace WellaNo
{
	public class frmEncoding : System.Windows.Forms.Form
	{
        #region Variables

        /// <summary>
        /// Does the file work. Its EncryptionKey is set from the password in bEncDec_Click before
        /// any call, and LastError is read right after a call returns false.
        /// </summary>
        Crypto.Encryption encr = new Crypto.Encryption();
        /// <summary>
        /// Holds one message per result row, at the same index as the row in lvResult. An empty
        /// string means the row succeeded.
        /// </summary>
        ArrayList alItems = new System.Collections.ArrayList();

        /// <summary>
        /// Path helper supplied by the caller. GetFullRoot builds the destination text shown to the
        /// user, and GetFullIOPath2 turns that text back into a path for writing output files.
        /// </summary>
        public Commander comm;
        /// <summary>
        /// Paths chosen by the caller. Each entry is tested as a file first and then as a folder,
        /// and an entry that is neither adds no count and no row.
        /// </summary>
        public System.Collections.ArrayList alObjects;

        /// <summary>
        /// Selects encryption when true and decryption when false. It is read in the Load handler
        /// and on every click, so it must be set before the form is shown.
        /// </summary>
        public bool encryption;
        /// <summary>
        /// Becomes true only at the end of a run that counted at least one file. The Closing
        /// handler reads it to choose OK or Cancel.
        /// </summary>
        private bool encoding;

        /// <summary>
        /// Source location passed to comm.GetFullRoot on load to give the default destination.
        /// </summary>
        public string Address;

        /// <summary>
        /// Row number shown in the first column, shared by bEncDec_Click and both recursive folder
        /// methods and reset to 0 at the start of each run.
        /// </summary>
        private int current = 0;

        /// <summary>
        /// Share of the bar for one file: 96 divided by the file count.
        /// </summary>
        private float pr;
        /// <summary>
        /// Running float total of pr, so progress is truncated to an integer only when it is
        /// displayed.
        /// </summary>
        private float pr2;
        #endregion

        #region Delete Controls
        private System.Windows.Forms.TabControl tc;
		private System.Windows.Forms.TabPage tpOption;
		private System.Windows.Forms.Label lDestFolder;
		private System.Windows.Forms.TabPage tpResult;
		private System.Windows.Forms.Button bChooseDestFolder;
		private System.Windows.Forms.TextBox tbDestFolder;
		private System.Windows.Forms.CheckBox cbDelete;
		private System.Windows.Forms.Label lPassowd;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.Label lConfirmPassword;
		private System.Windows.Forms.TextBox tbConfirmPassword;
		private System.Windows.Forms.CheckBox cbSecureInput;
		private System.Windows.Forms.Button bEncDec;
		private System.Windows.Forms.ListView lvResult;
		private System.Windows.Forms.ColumnHeader chNumber;
		private System.Windows.Forms.ColumnHeader chLog;
		private System.Windows.Forms.ColumnHeader chObject;
		private System.Windows.Forms.ColumnHeader chObjectEnc;
		private System.Windows.Forms.ProgressBar prbProcess;
		private System.Windows.Forms.MainMenu mm;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
		private System.Windows.Forms.Label lProcents;
		private System.ComponentModel.IContainer components = null;
		#endregion

		public frmEncoding()
		{
			InitializeComponent();

            // Starts false so that closing the form without a completed run gives
            // DialogResult.Cancel.
            encoding = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tc = new System.Windows.Forms.TabControl();
            this.tpOption = new System.Windows.Forms.TabPage();
            this.bEncDec = new System.Windows.Forms.Button();
            this.cbSecureInput = new System.Windows.Forms.CheckBox();
            this.tbConfirmPassword = new System.Windows.Forms.TextBox();
            this.lConfirmPassword = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.lPassowd = new System.Windows.Forms.Label();
            this.cbDelete = new System.Windows.Forms.CheckBox();
            this.bChooseDestFolder = new System.Windows.Forms.Button();
            this.tbDestFolder = new System.Windows.Forms.TextBox();
            this.lDestFolder = new System.Windows.Forms.Label();
            this.tpResult = new System.Windows.Forms.TabPage();
            this.lProcents = new System.Windows.Forms.Label();
            this.prbProcess = new System.Windows.Forms.ProgressBar();
            this.lvResult = new System.Windows.Forms.ListView();
            this.chNumber = new System.Windows.Forms.ColumnHeader();
            this.chLog = new System.Windows.Forms.ColumnHeader();
            this.chObject = new System.Windows.Forms.ColumnHeader();
            this.chObjectEnc = new System.Windows.Forms.ColumnHeader();
            this.mm = new System.Windows.Forms.MainMenu();
            this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            this.tc.SuspendLayout();
            this.tpOption.SuspendLayout();
            this.tpResult.SuspendLayout();
            this.SuspendLayout();
            // 
            // tc
            // 
            this.tc.Controls.Add(this.tpOption);
            this.tc.Controls.Add(this.tpResult);
            this.tc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc.Location = new System.Drawing.Point(0, 0);
            this.tc.Name = "tc";
            this.tc.SelectedIndex = 0;
            this.tc.Size = new System.Drawing.Size(480, 536);
            this.tc.TabIndex = 0;
            // 
            // tpOption
            // 
            this.tpOption.AutoScroll = true;
            this.tpOption.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.tpOption.Controls.Add(this.bEncDec);
            this.tpOption.Controls.Add(this.cbSecureInput);
            this.tpOption.Controls.Add(this.tbConfirmPassword);
            this.tpOption.Controls.Add(this.lConfirmPassword);
            this.tpOption.Controls.Add(this.tbPassword);
            this.tpOption.Controls.Add(this.lPassowd);
            this.tpOption.Controls.Add(this.cbDelete);
            this.tpOption.Controls.Add(this.bChooseDestFolder);
            this.tpOption.Controls.Add(this.tbDestFolder);
            this.tpOption.Controls.Add(this.lDestFolder);
            this.tpOption.Location = new System.Drawing.Point(0, 0);
            this.tpOption.Name = "tpOption";
            this.tpOption.Size = new System.Drawing.Size(480, 492);
            this.tpOption.Text = "Settings";
            // 
            // bEncDec
            // 
            this.bEncDec.BackColor = System.Drawing.Color.Green;
            this.bEncDec.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.bEncDec.Location = new System.Drawing.Point(328, 282);
            this.bEncDec.Name = "bEncDec";
            this.bEncDec.Size = new System.Drawing.Size(144, 42);
            this.bEncDec.TabIndex = 10;
            this.bEncDec.Text = "Decrypt";
            this.bEncDec.Click += new System.EventHandler(this.bEncDec_Click);
            // 
            // cbSecureInput
            // 
            this.cbSecureInput.ForeColor = System.Drawing.Color.Black;
            this.cbSecureInput.Location = new System.Drawing.Point(7, 285);
            this.cbSecureInput.Name = "cbSecureInput";
            this.cbSecureInput.Size = new System.Drawing.Size(194, 30);
            this.cbSecureInput.TabIndex = 3;
            this.cbSecureInput.Text = "secure input";
            this.cbSecureInput.CheckStateChanged += new System.EventHandler(this.cbSecureInput_CheckStateChanged);
            // 
            // tbConfirmPassword
            // 
            this.tbConfirmPassword.BackColor = System.Drawing.Color.Linen;
            this.tbConfirmPassword.ForeColor = System.Drawing.Color.Black;
            this.tbConfirmPassword.Location = new System.Drawing.Point(7, 230);
            this.tbConfirmPassword.MaxLength = 32;
            this.tbConfirmPassword.Name = "tbConfirmPassword";
            this.tbConfirmPassword.Size = new System.Drawing.Size(465, 41);
            this.tbConfirmPassword.TabIndex = 5;
            this.tbConfirmPassword.LostFocus += new System.EventHandler(this.tbPassword_LostFocus);
            this.tbConfirmPassword.GotFocus += new System.EventHandler(this.tbPassword_GotFocus);
            // 
            // lConfirmPassword
            // 
            this.lConfirmPassword.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lConfirmPassword.ForeColor = System.Drawing.Color.Navy;
            this.lConfirmPassword.Location = new System.Drawing.Point(7, 198);
            this.lConfirmPassword.Name = "lConfirmPassword";
            this.lConfirmPassword.Size = new System.Drawing.Size(244, 28);
            this.lConfirmPassword.Text = "Confirm password:";
            // 
            // tbPassword
            // 
            this.tbPassword.BackColor = System.Drawing.Color.Linen;
            this.tbPassword.ForeColor = System.Drawing.Color.Black;
            this.tbPassword.Location = new System.Drawing.Point(7, 152);
            this.tbPassword.MaxLength = 32;
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(465, 41);
            this.tbPassword.TabIndex = 4;
            this.tbPassword.LostFocus += new System.EventHandler(this.tbPassword_LostFocus);
            this.tbPassword.GotFocus += new System.EventHandler(this.tbPassword_GotFocus);
            // 
            // lPassowd
            // 
            this.lPassowd.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lPassowd.ForeColor = System.Drawing.Color.Navy;
            this.lPassowd.Location = new System.Drawing.Point(7, 122);
            this.lPassowd.Name = "lPassowd";
            this.lPassowd.Size = new System.Drawing.Size(138, 28);
            this.lPassowd.Text = "Password:";
            // 
            // cbDelete
            // 
            this.cbDelete.ForeColor = System.Drawing.Color.Black;
            this.cbDelete.Location = new System.Drawing.Point(6, 78);
            this.cbDelete.Name = "cbDelete";
            this.cbDelete.Size = new System.Drawing.Size(466, 30);
            this.cbDelete.TabIndex = 2;
            this.cbDelete.Text = "delete file(s) after ";
            // 
            // bChooseDestFolder
            // 
            this.bChooseDestFolder.BackColor = System.Drawing.Color.Green;
            this.bChooseDestFolder.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.bChooseDestFolder.Location = new System.Drawing.Point(411, 31);
            this.bChooseDestFolder.Name = "bChooseDestFolder";
            this.bChooseDestFolder.Size = new System.Drawing.Size(64, 42);
            this.bChooseDestFolder.TabIndex = 1;
            this.bChooseDestFolder.Text = "...";
            this.bChooseDestFolder.Click += new System.EventHandler(this.bChooseDestFolder_Click);
            // 
            // tbDestFolder
            // 
            this.tbDestFolder.BackColor = System.Drawing.Color.White;
            this.tbDestFolder.ForeColor = System.Drawing.Color.Black;
            this.tbDestFolder.Location = new System.Drawing.Point(6, 32);
            this.tbDestFolder.Name = "tbDestFolder";
            this.tbDestFolder.ReadOnly = true;
            this.tbDestFolder.Size = new System.Drawing.Size(400, 41);
            this.tbDestFolder.TabIndex = 2;
            // 
            // lDestFolder
            // 
            this.lDestFolder.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lDestFolder.ForeColor = System.Drawing.Color.Indigo;
            this.lDestFolder.Location = new System.Drawing.Point(6, 2);
            this.lDestFolder.Name = "lDestFolder";
            this.lDestFolder.Size = new System.Drawing.Size(348, 26);
            this.lDestFolder.Text = "Choose destination folder:";
            // 
            // tpResult
            // 
            this.tpResult.AutoScroll = true;
            this.tpResult.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.tpResult.Controls.Add(this.lProcents);
            this.tpResult.Controls.Add(this.prbProcess);
            this.tpResult.Controls.Add(this.lvResult);
            this.tpResult.Location = new System.Drawing.Point(0, 0);
            this.tpResult.Name = "tpResult";
            this.tpResult.Size = new System.Drawing.Size(480, 492);
            this.tpResult.Text = "Result";
            // 
            // lProcents
            // 
            this.lProcents.BackColor = System.Drawing.Color.Gainsboro;
            this.lProcents.ForeColor = System.Drawing.Color.Black;
            this.lProcents.Location = new System.Drawing.Point(195, 448);
            this.lProcents.Name = "lProcents";
            this.lProcents.Size = new System.Drawing.Size(85, 32);
            this.lProcents.Text = "0%";
            this.lProcents.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // prbProcess
            // 
            this.prbProcess.Location = new System.Drawing.Point(4, 439);
            this.prbProcess.Name = "prbProcess";
            this.prbProcess.Size = new System.Drawing.Size(472, 50);
            // 
            // lvResult
            // 
            this.lvResult.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvResult.BackColor = System.Drawing.Color.Beige;
            this.lvResult.Columns.Add(this.chNumber);
            this.lvResult.Columns.Add(this.chLog);
            this.lvResult.Columns.Add(this.chObject);
            this.lvResult.Columns.Add(this.chObjectEnc);
            this.lvResult.ForeColor = System.Drawing.Color.Black;
            this.lvResult.FullRowSelect = true;
            this.lvResult.Location = new System.Drawing.Point(4, 2);
            this.lvResult.Name = "lvResult";
            this.lvResult.Size = new System.Drawing.Size(473, 434);
            this.lvResult.TabIndex = 0;
            this.lvResult.View = System.Windows.Forms.View.Details;
            this.lvResult.ItemActivate += new System.EventHandler(this.lvResult_SelectedIndexChanged);
            // 
            // chNumber
            // 
            this.chNumber.Text = "No";
            this.chNumber.Width = 50;
            // 
            // chLog
            // 
            this.chLog.Text = "Info";
            this.chLog.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chLog.Width = 70;
            // 
            // chObject
            // 
            this.chObject.Text = "File";
            this.chObject.Width = 250;
            // 
            // chObjectEnc
            // 
            this.chObjectEnc.Text = "Directory";
            this.chObjectEnc.Width = 255;
            // 
            // frmEncoding
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.ClientSize = new System.Drawing.Size(480, 536);
            this.Controls.Add(this.tc);
            this.Location = new System.Drawing.Point(0, 52);
            this.Menu = this.mm;
            this.MinimizeBox = false;
            this.Name = "frmEncoding";
            this.Resize += new System.EventHandler(this.frmEncoding_Resize);
            this.Load += new System.EventHandler(this.frmEncoding_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmEncoding_Closing);
            this.tc.ResumeLayout(false);
            this.tpOption.ResumeLayout(false);
            this.tpResult.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        private void frmEncoding_Load(object sender, System.EventArgs e)
		{
            // Sets the captions by mode. Columns[3] is the fourth column, which holds the output
            // file name.
            if (encryption)
            {
                this.Text = "Encryption";
                bEncDec.Text = "Encryption";
                // Appends to the designer text "delete file(s) after ", so loading the form twice
                // would append the word twice.
                cbDelete.Text += "encryption";
                lvResult.Columns[3].Text = "Encrypted file";
            }
            else
            {
                this.Text = "Decryption";
                bEncDec.Text = "Decryption";
                cbDelete.Text += "decryption";
                lvResult.Columns[3].Text = "Decrypted file";
            }
            
            // comm and Address must be set by the caller before the form loads; the destination
            // defaults to the source location.
            tbDestFolder.Text = comm.GetFullRoot(Address);
		}

        /// <summary>
        /// Maps whether any work ran to the dialog result.
        /// </summary>
        private void frmEncoding_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing fires however the form is closed, so the result depends only on whether a
            // run counted any files, not on how many succeeded.
            if (!encoding)
                DialogResult = DialogResult.Cancel;
            else
                DialogResult = DialogResult.OK;
        }

        private void cbSecureInput_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (cbSecureInput.Checked)
            {
                // Both boxes are masked together so the password and its confirmation always look
                // the same.
                tbPassword.PasswordChar = '*';
                tbConfirmPassword.PasswordChar = '*';
            }
            else
            {
                // The null character turns masking off and shows the typed text.
                tbPassword.PasswordChar = '\0';
                tbConfirmPassword.PasswordChar = '\0';
            }
        }

        private void tbPassword_LostFocus(object sender, System.EventArgs e)
        {
            // The soft keyboard is shown only while a password box has focus. Both password boxes
            // share these two handlers.
            inputPanel.Enabled = false;

        }

        private void tbPassword_GotFocus(object sender, System.EventArgs e)
        {
            inputPanel.Enabled = true;
        }

        private void bChooseDestFolder_Click(object sender, System.EventArgs e)
        {
            // The folder picker starts at "." and shares this form's comm.
            frmChooseFolder f = new frmChooseFolder();
            f.Address = ".";
            f.comm = this.comm;

            // On cancel the picker is released and the current destination is kept.
            if (f.ShowDialog() == DialogResult.Cancel)
            {
                f.Dispose();
                return;
            }

            // The picked address is stored as display text. bEncDec_Click converts it with
            // GetFullIOPath2 before writing files.
            tbDestFolder.Text = comm.GetFullRoot(f.Address);
            f.Dispose();
        }

        private void lvResult_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Returns when nothing is selected, so the index used below is valid.
            if (lvResult.SelectedIndices.Count == 0)
                return;
            // An empty string in alItems marks a successful row, so only failed rows open the
            // error box with the stored message. The handler is wired to ItemActivate, which fires
            // on a single tap.
            if ((string)alItems[lvResult.SelectedIndices[0]] != "")
                MessageBox.Show(alItems[lvResult.SelectedIndices[0]].ToString(),"Error",MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
              
        }

        private void frmEncoding_Resize(object sender, System.EventArgs e)
        {
            // Landscape is decided by the primary screen's width and height rather than the form
            // size. Each branch sets absolute positions for both tabs' controls, and the portrait
            // branch repeats the designer values.
            if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height)
            {
                //tpOption
                bEncDec.Location = new System.Drawing.Point(486, 196);
                bEncDec.Size = new System.Drawing.Size(144, 42);
                
                cbSecureInput.Location = new System.Drawing.Point(6, 194);
                cbSecureInput.Size = new System.Drawing.Size(194, 30);
                
                tbConfirmPassword.Location = new System.Drawing.Point(330, 148);
                tbConfirmPassword.Size = new System.Drawing.Size(300, 41);
                
                lConfirmPassword.Location = new System.Drawing.Point(330, 118);
                lConfirmPassword.Size = new System.Drawing.Size(244, 28);

                tbPassword.Location = new System.Drawing.Point(10, 148);
                tbPassword.Size = new System.Drawing.Size(300, 41);
                
                
                lPassowd.Location = new System.Drawing.Point(10, 118);
                lPassowd.Size = new System.Drawing.Size(138, 28);
                
                cbDelete.Location = new System.Drawing.Point(6, 78);
                cbDelete.Size = new System.Drawing.Size(466, 30);
                
                bChooseDestFolder.Location = new System.Drawing.Point(566, 32);
                bChooseDestFolder.Size = new System.Drawing.Size(64, 42);
                
                tbDestFolder.Location = new System.Drawing.Point(10, 32);
                tbDestFolder.Size = new System.Drawing.Size(550, 41);
                
                lDestFolder.Location = new System.Drawing.Point(8, 2);
                lDestFolder.Size = new System.Drawing.Size(348, 26);
                
                lProcents.Location = new System.Drawing.Point(284, 289);
                lProcents.Size = new System.Drawing.Size(76, 32);

                prbProcess.Location = new System.Drawing.Point(4, 279);
                prbProcess.Size = new System.Drawing.Size(632, 50);


                lvResult.Location = new System.Drawing.Point(4, 2);
                lvResult.Size = new System.Drawing.Size(632, 274);
                // Column widths are the same in both orientations, so only the list view's own
                // size changes.
                chNumber.Width = 55;
                chLog.Width = 70;
                chObject.Width = 252;
                chObjectEnc.Width = 252;


            }
            else
            {
                //tpOption
                bEncDec.Location = new System.Drawing.Point(328, 282);
                bEncDec.Size = new System.Drawing.Size(144, 42);

                cbSecureInput.Location = new System.Drawing.Point(7, 285);
                cbSecureInput.Size = new System.Drawing.Size(194, 30);

                tbConfirmPassword.Location = new System.Drawing.Point(7, 230);
                tbConfirmPassword.Size = new System.Drawing.Size(465, 41);

                lConfirmPassword.Location = new System.Drawing.Point(7, 198);
                lConfirmPassword.Size = new System.Drawing.Size(244, 28);

                tbPassword.Location = new System.Drawing.Point(7, 152);
                tbPassword.Size = new System.Drawing.Size(465, 41);


                lPassowd.Location = new System.Drawing.Point(7, 122);
                lPassowd.Size = new System.Drawing.Size(138, 28);

                cbDelete.Location = new System.Drawing.Point(6, 78);
                cbDelete.Size = new System.Drawing.Size(466, 30);

                bChooseDestFolder.Location = new System.Drawing.Point(411, 31);
                bChooseDestFolder.Size = new System.Drawing.Size(64, 42);

                tbDestFolder.Location = new System.Drawing.Point(6, 32);
                tbDestFolder.Size = new System.Drawing.Size(400, 41);

                lDestFolder.Location = new System.Drawing.Point(6, 2);
                lDestFolder.Size = new System.Drawing.Size(348, 26);

                lProcents.Location = new System.Drawing.Point(195, 448);
                lProcents.Size = new System.Drawing.Size(85, 32);

                prbProcess.Location = new System.Drawing.Point(4, 439);
                prbProcess.Size = new System.Drawing.Size(472, 50);


                lvResult.Location = new System.Drawing.Point(4, 2);
                lvResult.Size = new System.Drawing.Size(473, 434);
                chNumber.Width = 55;
                chLog.Width = 70;
                chObject.Width = 252;
                chObjectEnc.Width = 252;


            }
        }

        /// <summary>
        /// Counts files in Folder and all subfolders recursively. With encr true only "*.encr"
        /// files are counted, which is the set DecryptFolder processes. The count feeds the
        /// progress step in bEncDec_Click.
        /// </summary>
        private int FilesCount(string Folder, bool encr)
        {
            int r = 0;

            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(Folder);
            string search = "*.*";
            if (encr)
                search = "*.encr";
            // GetFiles counts only this folder's files. Deeper levels are added by the recursion
            // below.
            r += di.GetFiles(search).Length;

            System.IO.DirectoryInfo[] diar = di.GetDirectories();
            foreach (System.IO.DirectoryInfo item in diar)
            {
                // Adds the full count of each subfolder at any depth. Example: a folder with 2
                // files and one subfolder with 3 gives 5.
                r += FilesCount(item.FullName, encr);
            }

            return r;
        }


        /// <summary>
        /// Mirrors Folder under DestFolder, encrypting each file into the matching destination
        /// folder and recursing into subfolders with a destination of the same name. Numbering
        /// example: if the caller has advanced current to 2 for this folder and it holds 2 files,
        /// the pre-decrement makes it 1, and the files become rows 2 and 3.
        /// </summary>
        private void EncryptFolder(string Folder, string DestFolder)
        {
            // Creates each level of the output tree before any file is written into it.
            if (!System.IO.Directory.Exists(DestFolder))
                System.IO.Directory.CreateDirectory(DestFolder);

            ListViewItem lvi;
            bool b;

            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(Folder);
            // Takes every file without a pattern, so files that already end in ".encr" are
            // encrypted again and get a second suffix.
            System.IO.FileInfo[] fil = di.GetFiles();

            // Pre-decrement cancels the increment at the top of the first loop pass, so the first
            // file in this folder reuses the number the caller already advanced to. Without a
            // file, the number moves on only through the subfolder loop below.
            current--;

            foreach (System.IO.FileInfo fi in fil)
            {
                current++;

                // The output name is the source file name plus ".encr", written into DestFolder;
                // DecryptFolder strips that suffix again, so the two must stay in step.
                string destpath = DestFolder + "\\" + fi.Name + ".encr";

                // A false return means the file failed. The method then records encr.LastError,
                // and the same row and progress steps still run.
                b = encr.EncryptFile(fi.FullName, destpath);
                if (b)
                {
                    // Copies the source attributes onto the new file; the file must exist, so this
                    // runs only after EncryptFile returned true.
                    new System.IO.FileInfo(destpath).Attributes = fi.Attributes;

                    // The source is deleted only after a successful write, so a failed encryption
                    // never loses the original.
                    if (cbDelete.Checked)
                        fi.Delete();
                    // alItems gets exactly one entry per row added to lvResult, in the same order;
                    // lvResult_SelectedIndexChanged indexes alItems by the selected row, so every
                    // path that adds a row must also add an entry here. An empty string marks
                    // success.
                    alItems.Add("");
                }
                else
                    alItems.Add(encr.LastError);


                // The row number comes from the shared counter, so rows from nested folders carry
                // on the numbering of the whole run.
                lvi = new ListViewItem(current.ToString());
                if (b)
                {
                    lvi.SubItems.Add("ok");
                    lvi.SubItems.Add(fi.Name);
                    lvi.SubItems.Add(fi.Name + ".encr");
                }
                else
                {
                    lvi.SubItems.Add("err");
                    lvi.SubItems.Add(fi.Name);
                    // Failed rows have no fourth column, and the red text marks them as the rows
                    // that open an error box when tapped.
                    lvi.ForeColor = Color.Red;
                }

                // Alternating row colours are keyed on the displayed number, not on the row index,
                // so they follow the numbering scheme above.
                lvi.BackColor = (current % 2) == 1 ? Color.LightGoldenrodYellow : Color.Beige;
                lvResult.Items.Add(lvi);


                // pr is the share of the bar for one file, worked out in bEncDec_Click; pr2
                // accumulates it as a float so rounding is applied only when it is shown. Example:
                // 7 files give pr = 96/7 ≈ 13.71, so after three files the bar shows 41.
                pr2 += pr;
                // The truncated value never exceeds 96 here, because pr times the counted files is
                // 96 and the bar is set to 100 only at the end of the run.
                prbProcess.Value = (int)pr2;
                lProcents.Text = prbProcess.Value.ToString() + "%";
                // The UI thread is busy in this loop, so Refresh is needed to repaint the
                // percentage after each file.
                lProcents.Refresh();
            }

            // Subfolders are handled after every file of this folder, so a folder's own files are
            // numbered before its children.
            System.IO.DirectoryInfo[] diar = di.GetDirectories();
            foreach (System.IO.DirectoryInfo item in diar)
            {
                // Each subfolder advances the row number once before recursing; together with the
                // pre-decrement inside the call, the first file in that subfolder gets this
                // number.
                current++;
                EncryptFolder(item.FullName, DestFolder + @"\" + item.Name);
            }
        }

        /// <summary>
        /// Works like EncryptFolder in reverse: it decrypts each ".encr" file into the matching
        /// destination folder, numbers rows the same way, and recurses into subfolders.
        /// </summary>
        private void DecryptFolder(string Folder, string DestFolder)
        {
            // Creates each level of the output tree before any file is written into it.
            if (!System.IO.Directory.Exists(DestFolder))
                System.IO.Directory.CreateDirectory(DestFolder);
            bool b;
            System.Windows.Forms.ListViewItem lvi;

            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(Folder);
            // Only "*.encr" files are taken from subfolders, matching FilesCount with encr true,
            // so the progress total and the files processed agree.
            System.IO.FileInfo[] fil = di.GetFiles("*.encr");

            // Same pre-decrement as in EncryptFolder, so the first file here takes the number the
            // caller advanced to.
            current--;

            foreach (System.IO.FileInfo fi in fil)
            {
                current++;

                string tmpstr = fi.Name;

                // LastIndexOf is used so a name such as "a.encr.encr" loses only the final suffix.
                // The search pattern guarantees the suffix is present, in any case, so the index
                // is never -1 here.
                string destpath = DestFolder + @"\" + tmpstr.Substring(0, tmpstr.LastIndexOf(".encr", StringComparison.OrdinalIgnoreCase));

                // Failure is handled as in EncryptFolder: LastError is stored, and a red row
                // without an output name is added.
                b = encr.DecryptFile(fi.FullName, destpath);

                if (b)
                {
                    // Runs only after a successful decrypt, so the output file exists. The source
                    // is then deleted only if the option is checked.
                    new System.IO.FileInfo(destpath).Attributes = fi.Attributes;
                    if (cbDelete.Checked)
                        fi.Delete();
                    alItems.Add("");
                }
                else
                    alItems.Add(encr.LastError);

                lvi = new System.Windows.Forms.ListViewItem(current.ToString());
                if (b)
                {
                    lvi.SubItems.Add("ok");
                    lvi.SubItems.Add(fi.Name);
                    // Shows the output name. Example: "report.txt.encr" is shown as "report.txt",
                    // which matches the name built for destpath.
                    lvi.SubItems.Add(System.IO.Path.GetFileNameWithoutExtension(fi.FullName));
                }
                else
                {
                    lvi.SubItems.Add("err");
                    lvi.SubItems.Add(fi.Name);
                    lvi.ForeColor = Color.Red;
                }

                lvi.BackColor = (current % 2) == 1 ? Color.LightGoldenrodYellow : Color.Beige;
                lvResult.Items.Add(lvi);

                // Advances the shared progress exactly as EncryptFolder does, so both modes fill
                // the bar at the same rate.
                pr2 += pr;
                prbProcess.Value = (int)pr2;
                lProcents.Text = prbProcess.Value.ToString() + "%";
                lProcents.Refresh();
            }


            System.IO.DirectoryInfo[] diar = di.GetDirectories();
            foreach (System.IO.DirectoryInfo item in diar)
            {
                current++;
                // The subfolder name is kept, so the decrypted tree has the same shape as the
                // source tree.
                DecryptFolder(item.FullName, DestFolder + @"\" + item.Name);
            }
        }


        /// <summary>
        /// Runs one whole job on the UI thread. It validates the settings, resets the result state,
        /// counts files to size the progress step, processes each selected item, and then fills the
        /// bar and marks the form as having run.
        /// </summary>
        private void bEncDec_Click(object sender, System.EventArgs e)
        {
            #region Проверка 
            // The destination box is read-only, so it can be empty only if neither the Load
            // handler nor the folder picker filled it.
            if (tbDestFolder.Text == "")
            {
                MessageBox.Show("First of all you need to choose the destination folder.", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            if (tbPassword.Text == "")
            {
                MessageBox.Show("Please enter the password.", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            if (tbConfirmPassword.Text == "")
            {
                MessageBox.Show("Please confirm the password.", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            // The comparison is exact and case-sensitive, so the two entries must match character
            // for character.
            if (tbPassword.Text != tbConfirmPassword.Text)
            {
                MessageBox.Show("Password check – up failed.", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            #endregion


            // Both lists are cleared together so row indexes and alItems indexes stay aligned for
            // the new run.
            lvResult.Items.Clear();
            alItems.Clear();
            // pr2 is reset to 0 below, before any step is added.
            prbProcess.Value = 0;

            // A fixed suffix is appended to the password to form the key, so files encrypted here
            // can be decrypted only with the same suffix.
            encr.EncryptionKey = tbPassword.Text + "wellano";
            // Switches to the Result tab and repaints it before the long loop, which runs on the
            // UI thread and blocks further painting. The explicit Refresh calls on lProcents are
            // what keep the percentage visible.
            tc.SelectedIndex = 1;
            tc.Refresh();

            System.IO.FileInfo fi;
            System.IO.DirectoryInfo di;

            pr2 = 0;

            #region количество файлов
            int count = 0;
            // Counts a selected file as one, whatever its extension. This matches the loops below,
            // which add a row for every selected file, including the non-".encr" error rows when
            // decrypting.
            foreach (string item in alObjects)
            {
                fi = new System.IO.FileInfo(item);
                di = new System.IO.DirectoryInfo(item);

                if (fi.Exists)
                {
                    ++count;
                }
                else if (di.Exists)
                {
                    // The negated flag means folders are counted by "*.encr" only when decrypting,
                    // and fully when encrypting, matching what the folder methods process.
                    count += FilesCount(di.FullName, !encryption);
                }
            }

            // Files advance the bar to 96 in total, and the last steps jump straight to 100 once
            // all files are done. If count is zero the float division gives infinity, but no
            // per-file step runs then.
            pr = 96f / count;
            #endregion

            // Starting at 0 means the first selected item is row 1.
            current = 0;
            string DestNewFileName = "";

            // BeginUpdate is matched by EndUpdate at the end of the method; an exception in
            // between leaves the list view suspended and the wait cursor shown.
            lvResult.BeginUpdate();
            // The wait cursor stays until the end of the method, where it is restored.
            Cursor.Current = Cursors.WaitCursor;

            
            
            if (encryption)
            {
                #region enc algo

                foreach (string item in alObjects)
                {
                    // The top-level counter advances once per selected item, including folders;
                    // EncryptFolder and DecryptFolder pre-decrement so a folder's first file takes
                    // this number.
                    current++;

                    fi = new System.IO.FileInfo(item);
                    di = new System.IO.DirectoryInfo(item);

                    if (fi.Exists)
                    {
                        // The output goes straight into the chosen destination folder, named as
                        // the source name plus ".encr". Example: "a.txt" becomes "a.txt.encr".
                        DestNewFileName = comm.GetFullIOPath2(tbDestFolder.Text) + @"\" + fi.Name + ".encr";

                        bool b = encr.EncryptFile(fi.FullName, DestNewFileName);

                        if (b)
                        {
                            // Copies attributes only after a successful write, when the output
                            // file exists.
                            new System.IO.FileInfo(DestNewFileName).Attributes = fi.Attributes;

                            if (cbDelete.Checked)
                                fi.Delete();
                            alItems.Add("");
                        }
                        else
                            alItems.Add(encr.LastError);


                        ListViewItem lvi = new ListViewItem(current.ToString());
                        if (b)
                        {
                            lvi.SubItems.Add("ok");
                            lvi.SubItems.Add(fi.Name);
                            lvi.SubItems.Add(fi.Name + ".encr");
                        }
                        else
                        {
                            lvi.SubItems.Add("err");
                            lvi.SubItems.Add(fi.Name);
                            lvi.ForeColor = Color.Red;
                        }

                        lvi.BackColor = (current % 2) == 1 ? Color.LightGoldenrodYellow : Color.Beige;
                        lvResult.Items.Add(lvi);


                        // A single selected file advances the bar by one step, the same as a file
                        // found inside a folder.
                        pr2 += pr;
                        prbProcess.Value = (int)pr2;
                        lProcents.Text = prbProcess.Value.ToString() + "%";
                        lProcents.Refresh();

                    }
                    else if (di.Exists)
                    {
                        // The selected folder is recreated by name under the destination, and
                        // EncryptFolder builds the rest of the tree.
                        EncryptFolder(di.FullName, comm.GetFullIOPath2(tbDestFolder.Text) + @"\" + di.Name);
                    }
                }
                #endregion
            }
            else
            {
                System.Windows.Forms.ListViewItem lvi;
                string encryptedName = "";
                foreach (string item in alObjects)
                {
                    current++;

                    fi = new System.IO.FileInfo(item);
                    di = new System.IO.DirectoryInfo(item);
                    if (fi.Exists)
                    {
                        // A chosen file without the ".encr" extension still gets an error row and
                        // an alItems entry, and it still advances the progress, because it was
                        // counted as one file above.
                        if (System.IO.Path.GetExtension(fi.FullName).ToLower() != ".encr")
                        {
                            alItems.Add("This is not the encrypted file");
                            lvi = new System.Windows.Forms.ListViewItem(current.ToString());
                            lvi.SubItems.Add("err");
                            lvi.SubItems.Add(fi.Name);
                            lvi.ForeColor = Color.Red;
                            lvi.BackColor = (current % 2) == 1 ? Color.LightGoldenrodYellow : Color.Beige;
                            lvResult.Items.Add(lvi);

                            pr2 += pr;
                            prbProcess.Value = (int)pr2;
                            lProcents.Text = prbProcess.Value.ToString() + "%";
                            lProcents.Refresh();

                        }
                        else
                        {
                            encryptedName = fi.Name;
                            // Strips the final ".encr" regardless of case. Example: "Photo.ENCR"
                            // passes the lowercase extension test above and becomes "Photo".
                            DestNewFileName = comm.GetFullIOPath2(tbDestFolder.Text) + @"\" + encryptedName.Substring(0, encryptedName.LastIndexOf(".encr", StringComparison.OrdinalIgnoreCase));

                            bool b = encr.DecryptFile(fi.FullName, DestNewFileName);

                            if (b)
                            {
                                // Attributes are copied and the source is deleted only after a
                                // successful decrypt.
                                new System.IO.FileInfo(DestNewFileName).Attributes = fi.Attributes;
                                if (cbDelete.Checked)
                                    fi.Delete();
                                alItems.Add("");
                            }
                            else
                                alItems.Add(encr.LastError);

                            lvi = new System.Windows.Forms.ListViewItem(current.ToString());
                            if (b)
                            {
                                lvi.SubItems.Add("ok");
                                lvi.SubItems.Add(fi.Name);
                                // Shows the output name, which matches the name built above by
                                // removing the ".encr" suffix.
                                lvi.SubItems.Add(System.IO.Path.GetFileNameWithoutExtension(fi.FullName));
                            }
                            else
                            {
                                lvi.SubItems.Add("err");
                                lvi.SubItems.Add(fi.Name);
                                lvi.ForeColor = Color.Red;
                            }

                            lvi.BackColor = (current % 2) == 1 ? Color.LightGoldenrodYellow : Color.Beige;
                            lvResult.Items.Add(lvi);

                            pr2 += pr;
                            prbProcess.Value = (int)pr2;
                            lProcents.Text = prbProcess.Value.ToString() + "%";
                            lProcents.Refresh();
                        }
                    }
                    else if (di.Exists)
                    {
                        // The selected folder is recreated by name under the destination, and
                        // DecryptFolder processes only its ".encr" files.
                        DecryptFolder(di.FullName, comm.GetFullIOPath2(tbDestFolder.Text) + @"\" + di.Name);
                    }
                }



            }

            // Sets the bar to 100 after every file, including when no files were counted and no
            // step ran.
            prbProcess.Value = 100;
            lProcents.Text = prbProcess.Value.ToString() + "%";
            lProcents.Refresh();
            // Depends only on the count, so a run where every file failed still ends with
            // DialogResult.OK.
            if (count > 0)
                encoding = true;

            Cursor.Current = Cursors.Default;

            // Matches BeginUpdate above and paints all the rows added during the run at once.
            lvResult.EndUpdate();
        }
	}
}
