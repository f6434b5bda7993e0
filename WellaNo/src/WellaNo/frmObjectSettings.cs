/*
 * Shows the name, location, size, times and, for folders, the contents of one file or folder, and
 * lets the user change its Archive, Hidden, System and ReadOnly flags. Load checks whether path is
 * a file or a folder, fills the labels from the string array com returns, and ticks the checkboxes
 * from the current attributes. Save writes the checkbox states back, to a folder alone or, if the
 * user agrees, through ChangeNestedObject to everything below it. Save ends with DialogResult OK
 * and Close ends with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace WellaNo
{
	public class frmObjectSettings : System.Windows.Forms.Form
	{
		/// <summary>
		/// Tested first as a file, then as a folder; Load and Save both read it, so it must be set
		/// before the form loads.
		/// </summary>
		public string path;		//open file/folder path
		/// <summary>
		/// Shown as the location; Load appends a backslash to it on each run.
		/// </summary>
		public string fullPath;
		/// <summary>
		/// Supplies the detail arrays that Load reads for any path that exists.
		/// </summary>
		public Commander com;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miSave;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.Panel pMainTab;
		private System.Windows.Forms.TextBox lLocationData;
		private System.Windows.Forms.TextBox tbObjectName;
		private System.Windows.Forms.Label lLastWriteTimeData;
		private System.Windows.Forms.Label lLastAccessTimeData;
		private System.Windows.Forms.Label lCreationTimeData;
		private System.Windows.Forms.Label lContentsData;
		private System.Windows.Forms.Label lSizeData;
		private System.Windows.Forms.Label lAttributes;
		private System.Windows.Forms.Label lContents;
		private System.Windows.Forms.Label lLastWriteTime;
		private System.Windows.Forms.Label lLastAccessTime;
		private System.Windows.Forms.Label lCreationTime;
		private System.Windows.Forms.Label lSize;
		private System.Windows.Forms.CheckBox cbReadonly;
		private System.Windows.Forms.CheckBox cbSystem;
		private System.Windows.Forms.CheckBox cbHidden;
		private System.Windows.Forms.CheckBox cbArchive;
		private System.Windows.Forms.Label lLocation;
		private System.Windows.Forms.Label lTitle;
		private System.ComponentModel.IContainer components = null;

		public frmObjectSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			path="";
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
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

		//Needed by designer
		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miSave = new System.Windows.Forms.MenuItem();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.pMainTab = new System.Windows.Forms.Panel();
			this.lLocationData = new System.Windows.Forms.TextBox();
			this.tbObjectName = new System.Windows.Forms.TextBox();
			this.lLastWriteTimeData = new System.Windows.Forms.Label();
			this.lLastAccessTimeData = new System.Windows.Forms.Label();
			this.lCreationTimeData = new System.Windows.Forms.Label();
			this.lContentsData = new System.Windows.Forms.Label();
			this.lSizeData = new System.Windows.Forms.Label();
			this.lAttributes = new System.Windows.Forms.Label();
			this.lContents = new System.Windows.Forms.Label();
			this.lLastWriteTime = new System.Windows.Forms.Label();
			this.lLastAccessTime = new System.Windows.Forms.Label();
			this.lCreationTime = new System.Windows.Forms.Label();
			this.lSize = new System.Windows.Forms.Label();
			this.cbReadonly = new System.Windows.Forms.CheckBox();
			this.cbSystem = new System.Windows.Forms.CheckBox();
			this.cbHidden = new System.Windows.Forms.CheckBox();
			this.cbArchive = new System.Windows.Forms.CheckBox();
			this.lLocation = new System.Windows.Forms.Label();
			this.lTitle = new System.Windows.Forms.Label();
			this.pMainTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miSave);
			this.mainMenu.MenuItems.Add(this.miCancel);
			// 
			// miSave
			// 
			this.miSave.Text = "Save";
			this.miSave.Click += new System.EventHandler(this.miSave_Click);
			// 
			// miCancel
			// 
			this.miCancel.Text = "Close";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			// 
			// pMainTab
			// 
			this.pMainTab.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.pMainTab.Controls.Add(this.lLocationData);
			this.pMainTab.Controls.Add(this.tbObjectName);
			this.pMainTab.Controls.Add(this.lLastWriteTimeData);
			this.pMainTab.Controls.Add(this.lLastAccessTimeData);
			this.pMainTab.Controls.Add(this.lCreationTimeData);
			this.pMainTab.Controls.Add(this.lContentsData);
			this.pMainTab.Controls.Add(this.lSizeData);
			this.pMainTab.Controls.Add(this.lAttributes);
			this.pMainTab.Controls.Add(this.lContents);
			this.pMainTab.Controls.Add(this.lLastWriteTime);
			this.pMainTab.Controls.Add(this.lLastAccessTime);
			this.pMainTab.Controls.Add(this.lCreationTime);
			this.pMainTab.Controls.Add(this.lSize);
			this.pMainTab.Controls.Add(this.cbReadonly);
			this.pMainTab.Controls.Add(this.cbSystem);
			this.pMainTab.Controls.Add(this.cbHidden);
			this.pMainTab.Controls.Add(this.cbArchive);
			this.pMainTab.Controls.Add(this.lLocation);
			this.pMainTab.Controls.Add(this.lTitle);
			this.pMainTab.Location = new System.Drawing.Point(0, 2);
			this.pMainTab.Name = "pMainTab";
			this.pMainTab.Size = new System.Drawing.Size(478, 532);
			// 
			// lLocationData
			// 
			this.lLocationData.BackColor = System.Drawing.Color.LemonChiffon;
			this.lLocationData.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lLocationData.ForeColor = System.Drawing.Color.Black;
			this.lLocationData.Location = new System.Drawing.Point(138, 58);
			this.lLocationData.MaxLength = 32666;
			this.lLocationData.Multiline = true;
			this.lLocationData.Name = "lLocationData";
			this.lLocationData.ReadOnly = true;
			this.lLocationData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.lLocationData.Size = new System.Drawing.Size(334, 80);
			this.lLocationData.TabIndex = 34;
			this.lLocationData.Text = "10";
			// 
			// tbObjectName
			// 
			this.tbObjectName.BackColor = System.Drawing.Color.White;
			this.tbObjectName.ForeColor = System.Drawing.Color.Black;
			this.tbObjectName.Location = new System.Drawing.Point(138, 10);
			this.tbObjectName.Name = "tbObjectName";
			this.tbObjectName.ReadOnly = true;
			this.tbObjectName.Size = new System.Drawing.Size(334, 41);
			this.tbObjectName.TabIndex = 33;
			this.tbObjectName.Text = "textBox1";
			// 
			// lLastWriteTimeData
			// 
			this.lLastWriteTimeData.ForeColor = System.Drawing.Color.Black;
			this.lLastWriteTimeData.Location = new System.Drawing.Point(230, 334);
			this.lLastWriteTimeData.Name = "lLastWriteTimeData";
			this.lLastWriteTimeData.Size = new System.Drawing.Size(234, 32);
			this.lLastWriteTimeData.Text = "label3";
			// 
			// lLastAccessTimeData
			// 
			this.lLastAccessTimeData.ForeColor = System.Drawing.Color.Black;
			this.lLastAccessTimeData.Location = new System.Drawing.Point(230, 294);
			this.lLastAccessTimeData.Name = "lLastAccessTimeData";
			this.lLastAccessTimeData.Size = new System.Drawing.Size(234, 32);
			this.lLastAccessTimeData.Text = "label2";
			// 
			// lCreationTimeData
			// 
			this.lCreationTimeData.ForeColor = System.Drawing.Color.Black;
			this.lCreationTimeData.Location = new System.Drawing.Point(230, 252);
			this.lCreationTimeData.Name = "lCreationTimeData";
			this.lCreationTimeData.Size = new System.Drawing.Size(234, 32);
			this.lCreationTimeData.Text = "label1";
			// 
			// lContentsData
			// 
			this.lContentsData.ForeColor = System.Drawing.Color.Black;
			this.lContentsData.Location = new System.Drawing.Point(164, 198);
			this.lContentsData.Name = "lContentsData";
			this.lContentsData.Size = new System.Drawing.Size(304, 52);
			this.lContentsData.Text = "label1";
			// 
			// lSizeData
			// 
			this.lSizeData.ForeColor = System.Drawing.Color.Black;
			this.lSizeData.Location = new System.Drawing.Point(164, 160);
			this.lSizeData.Name = "lSizeData";
			this.lSizeData.Size = new System.Drawing.Size(302, 38);
			this.lSizeData.Text = "label1";
			// 
			// lAttributes
			// 
			this.lAttributes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lAttributes.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.lAttributes.Location = new System.Drawing.Point(10, 392);
			this.lAttributes.Name = "lAttributes";
			this.lAttributes.Size = new System.Drawing.Size(200, 40);
			this.lAttributes.Text = "Attributes";
			// 
			// lContents
			// 
			this.lContents.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lContents.ForeColor = System.Drawing.Color.Maroon;
			this.lContents.Location = new System.Drawing.Point(10, 198);
			this.lContents.Name = "lContents";
			this.lContents.Size = new System.Drawing.Size(120, 32);
			this.lContents.Text = "Contents";
			// 
			// lLastWriteTime
			// 
			this.lLastWriteTime.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lLastWriteTime.ForeColor = System.Drawing.Color.DarkGreen;
			this.lLastWriteTime.Location = new System.Drawing.Point(10, 334);
			this.lLastWriteTime.Name = "lLastWriteTime";
			this.lLastWriteTime.Size = new System.Drawing.Size(200, 34);
			this.lLastWriteTime.Text = "Last write date";
			// 
			// lLastAccessTime
			// 
			this.lLastAccessTime.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lLastAccessTime.ForeColor = System.Drawing.Color.DarkGreen;
			this.lLastAccessTime.Location = new System.Drawing.Point(10, 294);
			this.lLastAccessTime.Name = "lLastAccessTime";
			this.lLastAccessTime.Size = new System.Drawing.Size(212, 34);
			this.lLastAccessTime.Text = "Last access date";
			// 
			// lCreationTime
			// 
			this.lCreationTime.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lCreationTime.ForeColor = System.Drawing.Color.DarkGreen;
			this.lCreationTime.Location = new System.Drawing.Point(10, 254);
			this.lCreationTime.Name = "lCreationTime";
			this.lCreationTime.Size = new System.Drawing.Size(200, 34);
			this.lCreationTime.Text = "Creation date";
			// 
			// lSize
			// 
			this.lSize.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lSize.ForeColor = System.Drawing.Color.Maroon;
			this.lSize.Location = new System.Drawing.Point(10, 160);
			this.lSize.Name = "lSize";
			this.lSize.Size = new System.Drawing.Size(104, 32);
			this.lSize.Text = "Size";
			// 
			// cbReadonly
			// 
			this.cbReadonly.ForeColor = System.Drawing.Color.Black;
			this.cbReadonly.Location = new System.Drawing.Point(242, 474);
			this.cbReadonly.Name = "cbReadonly";
			this.cbReadonly.Size = new System.Drawing.Size(200, 40);
			this.cbReadonly.TabIndex = 32;
			this.cbReadonly.Text = "Read only";
			// 
			// cbSystem
			// 
			this.cbSystem.ForeColor = System.Drawing.Color.Black;
			this.cbSystem.Location = new System.Drawing.Point(242, 432);
			this.cbSystem.Name = "cbSystem";
			this.cbSystem.Size = new System.Drawing.Size(200, 40);
			this.cbSystem.TabIndex = 31;
			this.cbSystem.Text = "System";
			// 
			// cbHidden
			// 
			this.cbHidden.ForeColor = System.Drawing.Color.Black;
			this.cbHidden.Location = new System.Drawing.Point(30, 474);
			this.cbHidden.Name = "cbHidden";
			this.cbHidden.Size = new System.Drawing.Size(200, 40);
			this.cbHidden.TabIndex = 30;
			this.cbHidden.Text = "Hidden";
			// 
			// cbArchive
			// 
			this.cbArchive.ForeColor = System.Drawing.Color.Black;
			this.cbArchive.Location = new System.Drawing.Point(30, 432);
			this.cbArchive.Name = "cbArchive";
			this.cbArchive.Size = new System.Drawing.Size(200, 40);
			this.cbArchive.TabIndex = 29;
			this.cbArchive.Text = "Archive";
			// 
			// lLocation
			// 
			this.lLocation.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lLocation.ForeColor = System.Drawing.Color.Black;
			this.lLocation.Location = new System.Drawing.Point(10, 56);
			this.lLocation.Name = "lLocation";
			this.lLocation.Size = new System.Drawing.Size(116, 42);
			this.lLocation.Text = "Location";
			// 
			// lTitle
			// 
			this.lTitle.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lTitle.ForeColor = System.Drawing.Color.Navy;
			this.lTitle.Location = new System.Drawing.Point(10, 10);
			this.lTitle.Name = "lTitle";
			this.lTitle.Size = new System.Drawing.Size(116, 36);
			this.lTitle.Text = "label1";
			// 
			// frmObjectSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.ClientSize = new System.Drawing.Size(480, 536);
			this.ControlBox = false;
			this.Controls.Add(this.pMainTab);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 52);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmObjectSettings";
			this.Text = "Object details";
			this.Resize += new System.EventHandler(this.frmObjectSettings_Resize);
			this.Load += new System.EventHandler(this.frmObjectSettings_Load);
			this.pMainTab.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Local methods

		/// <summary>
		/// Brings each flag in line with its checkbox. A flag is ORed in only when it is missing
		/// and subtracted only when it is present, so the subtraction clears just that bit:
		/// Archive|Hidden (0x22) minus Hidden (0x2) leaves Archive (0x20). Each assignment to
		/// Attributes writes to the file system at once, so a failure part-way leaves the earlier
		/// flags changed.
		/// </summary>
		private void ChangeAttributes(FileInfo fi)
		{
			if(cbArchive.Checked==true)
			{//archive
				if((FileAttributes.Archive&fi.Attributes)!=FileAttributes.Archive)
					fi.Attributes|=FileAttributes.Archive;
			}
			else
			{
				if((FileAttributes.Archive&fi.Attributes)==FileAttributes.Archive)
					fi.Attributes-=(int)FileAttributes.Archive;
			}
			if(cbHidden.Checked==true)
			{//hidden
				if((FileAttributes.Hidden&fi.Attributes)!=FileAttributes.Hidden)
					fi.Attributes|=FileAttributes.Hidden;
			}
			else
			{
				if((FileAttributes.Hidden&fi.Attributes)==FileAttributes.Hidden)
					fi.Attributes-=(int)FileAttributes.Hidden;
			}
			if(cbSystem.Checked==true)
			{//system
				if((FileAttributes.System&fi.Attributes)!=FileAttributes.System)
					fi.Attributes|=FileAttributes.System;
			}
			else
			{
				if((FileAttributes.System&fi.Attributes)==FileAttributes.System)
					fi.Attributes-=(int)FileAttributes.System;
			}
			if(cbReadonly.Checked==true)
			{//readonly
				if((FileAttributes.ReadOnly&fi.Attributes)!=FileAttributes.ReadOnly)
					fi.Attributes|=FileAttributes.ReadOnly;
			}
			else
			{
				if((FileAttributes.ReadOnly&fi.Attributes)==FileAttributes.ReadOnly)
					fi.Attributes-=(int)FileAttributes.ReadOnly;
			}
		}

		/// <summary>
		/// Same four-flag update as the FileInfo overload, applied to the folder itself and not to
		/// its contents.
		/// </summary>
		private void ChangeAttributes(DirectoryInfo di)
		{
			if(cbArchive.Checked==true)
			{//archive
				if((FileAttributes.Archive&di.Attributes)!=FileAttributes.Archive)
					di.Attributes|=FileAttributes.Archive;
			}
			else
			{
				if((FileAttributes.Archive&di.Attributes)==FileAttributes.Archive)
					di.Attributes-=(int)FileAttributes.Archive;
			}
			if(cbHidden.Checked==true)
			{//hidden
				if((FileAttributes.Hidden&di.Attributes)!=FileAttributes.Hidden)
					di.Attributes|=FileAttributes.Hidden;
			}
			else
			{
				if((FileAttributes.Hidden&di.Attributes)==FileAttributes.Hidden)
					di.Attributes-=(int)FileAttributes.Hidden;
			}
			if(cbSystem.Checked==true)
			{//system
				if((FileAttributes.System&di.Attributes)!=FileAttributes.System)
					di.Attributes|=FileAttributes.System;
			}
			else
			{
				if((FileAttributes.System&di.Attributes)==FileAttributes.System)
					di.Attributes-=(int)FileAttributes.System;
			}
			if(cbReadonly.Checked==true)
			{//readonly
				if((FileAttributes.ReadOnly&di.Attributes)!=FileAttributes.ReadOnly)
					di.Attributes|=FileAttributes.ReadOnly;
			}
			else
			{
				if((FileAttributes.ReadOnly&di.Attributes)==FileAttributes.ReadOnly)
					di.Attributes-=(int)FileAttributes.ReadOnly;
			}
		}

		/// <summary>
		/// Applies the flags to the folder, its files, then recurses into each subfolder; an
		/// IOException or a refused access anywhere stops the walk, leaving earlier objects already
		/// changed.
		/// </summary>
		private void ChangeNestedObject(string Folder)
		{
			DirectoryInfo mother=new DirectoryInfo(Folder);
			ChangeAttributes(mother);
			FileInfo[] files=mother.GetFiles();
			foreach(FileInfo fi in files)
				ChangeAttributes(fi);

			DirectoryInfo[] folders=mother.GetDirectories();
			foreach(DirectoryInfo di in folders)
				ChangeNestedObject(di.FullName);
		}

		#endregion //Local methods

		#region Menu methods

		/// <summary>
		/// Builds both views because path may name either. The file test comes first; if neither
		/// exists, the method returns with nothing changed and the dialog still open.
		/// </summary>
		private void miSave_Click(object sender, System.EventArgs e)
		{
			FileInfo fi=new FileInfo(path);
			DirectoryInfo di=new DirectoryInfo(path);
			try
			{
				if(fi.Exists==true)
				{
					ChangeAttributes(fi);
				}
				else if(di.Exists==true)
				{
					// No is the default choice, so accepting the default changes only the folder
					// itself.
					if(MessageBox.Show("Do you want to save these attributes with all enclosed objects?","Question",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.Yes)
						ChangeNestedObject(path);
					else
						ChangeAttributes(di);
				}
				else
					return;
				// Reached only after every change succeeded; on an IOException or a refused access
				// the dialog stays open for another try.
				DialogResult=DialogResult.OK;
				Close();
			}
			catch(IOException ex)
			{
				// Both caught exception types get the same message; other exceptions pass on
				// uncaught.
				MessageBox.Show("Process failed: "+ex.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
			}
			catch(UnauthorizedAccessException ex)
			{
				MessageBox.Show("Process failed: "+ex.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Closes without writing anything.
		/// </summary>
		private void miCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult=DialogResult.Cancel;
			Close();
		}

		#endregion //Menu methods

		/// <summary>
		/// Fills the form for path and mirrors the current attributes into the checkboxes, which
		/// Save later reads back.
		/// </summary>
		private void frmObjectSettings_Load(object sender, System.EventArgs e)
		{
			this.tbObjectName.BackColor=Color.FromArgb(221,255,211);
			FileAttributes Attributes;
			FileInfo FI=new FileInfo(this.path);		//filename
			DirectoryInfo DI=new DirectoryInfo(this.path);	//foldername
			string[] Info;
			// Both normal exits below restore the default cursor.
			Cursor.Current=Cursors.WaitCursor;
			fullPath+="\\";
			
			//the path is a file
			if(FI.Exists==true)
			{
				// Files have no contents count, so that row is hidden; the folder branch shows it
				// again.
				lContents.Visible=lContentsData.Visible=false;
				lTitle.Text="File: ";
				this.tbObjectName.Text=" "+FI.Name;
				Attributes=FI.Attributes;
				// File details are read by position: 1 creation, 2 last access, 3 last write, 4
				// size.
				Info=com.GetFileInfo(path);
				lLocationData.Text=fullPath;
				lSizeData.Text=Info[4];				//size
				lCreationTimeData.Text=Info[1];		//create
				lLastAccessTimeData.Text=Info[2];	//last access
				lLastWriteTimeData.Text=Info[3];	//last write
			}
			//the path is a folder
			else if(DI.Exists==true)
			{
				lContents.Visible=lContentsData.Visible=true;
				lTitle.Text="Folder: ";
				this.tbObjectName.Text=" "+DI.Name;
				Attributes=DI.Attributes;
				// Folder details keep the times at 1 to 3 but put the size at 5 and the contents
				// at 6.
				Info=com.GetDirectoryInfo(path);
				lLocationData.Text=fullPath;
				lSizeData.Text=Info[5];				//size
				lCreationTimeData.Text=Info[1];		//create
				lLastAccessTimeData.Text=Info[2];	//last access
				lLastWriteTimeData.Text=Info[3];	//last write
				lContentsData.Text=Info[6];			//contents
			}
			else
			{
				// Path names nothing that exists, so the form closes unfilled.
				Cursor.Current=Cursors.Default;
				this.Close();
				return;
			}
			// Each checkbox copies one attribute bit, so Save starts from the object's current
			// flags.
			if((FileAttributes.Archive&Attributes)==FileAttributes.Archive)		//archive
				cbArchive.Checked=true;
			else
				cbArchive.Checked=false;
			if((FileAttributes.Hidden&Attributes)==FileAttributes.Hidden)		//hidden
				cbHidden.Checked=true;
			else
				cbHidden.Checked=false;
			if((FileAttributes.System&Attributes)==FileAttributes.System)		//system
				cbSystem.Checked=true;
			else
				cbSystem.Checked=false;
			if((FileAttributes.ReadOnly&Attributes)==FileAttributes.ReadOnly)	//readonly
				cbReadonly.Checked=true;
			else
				cbReadonly.Checked=false;

			Cursor.Current=Cursors.Default;
			lSizeData.Focus();
		}

		/// <summary>
		/// On a primary screen wider than tall, the panel moves 48 pixels right; otherwise it sits
		/// at the left edge.
		/// </summary>
		private void frmObjectSettings_Resize(object sender, System.EventArgs e)
		{
			if(Screen.PrimaryScreen.Bounds.Width>Screen.PrimaryScreen.Bounds.Height)
			{
				this.pMainTab.Location=new Point(48,0);
			}
			else{
				this.pMainTab.Location=new Point(0,0);
			}
		}
	}
}
