/*
 * Renames a chosen set of files in one folder on a Windows CE device, across three tab pages: list
 * the files that match a wildcard mask, pick a rule and preview old and new names, then apply.
 * bSearch_Click fills lvFiles with bare names and icons. bModify_Click copies the chosen names
 * into al, sets modifyingType from the radio buttons, runs one rule method to build alNew, and
 * shows both lists in lvPreview. bConfirmChanges_Click moves each changed file through a temporary
 * subfolder and back, so a search must come before a preview and a preview before a confirm. The
 * replaced flag becomes the dialog result on close, and a resize handler swaps between fixed
 * portrait and landscape layouts.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

using System.Runtime.InteropServices; // DLLImport
using System.IO;

namespace WellaNo
{
	/// <summary>
	/// Neither com nor Address is assigned inside this class, so the caller sets both before the
	/// user taps the search button.
	/// </summary>
	public class frmReplaceFileNames : System.Windows.Forms.Form
	{
		#region "Класс функций win32 чтобы взять иконку файла с системы"
		/// <summary>
		/// Managed copy of the structure that SHGetFileInfo writes into. Sequential layout keeps
		/// the fields in declaration order, and bSearch_Click passes Marshal.SizeOf of it as the
		/// buffer size.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct SHFILEINFO
		{	
			/// <summary>
			/// Only hIcon is read in this form; it receives an icon handle when SHGFI_ICON is among
			/// the flags.
			/// </summary>
			public IntPtr hIcon; 
			public IntPtr iIcon; 
			public uint dwAttributes;
			/// <summary>
			/// ByValTStr with SizeConst stores each string inline as a fixed array of 260 or 80
			/// characters instead of a pointer, which fixes the structure's size.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=80)]
			public string szTypeName;
		};

		/// <summary>
		/// P/Invoke declarations into coredll.dll, the Windows CE system library. bSearch_Click ORs
		/// SHGFI_ICON with SHGFI_SMALLICON; SHGFI_LARGEICON is zero, so large icons are what a call
		/// gets without SHGFI_SMALLICON.
		/// </summary>
		private class Win32 {
			public const uint SHGFI_ICON     = 0x000000100;      // get icon
			public const uint SHGFI_LARGEICON   = 0x000000000;      // get large icon
			public const uint SHGFI_SMALLICON   = 0x000000001;      // get small icon

			/// <summary>
			/// Fills psfi in place for the given path. The caller in this file ignores the return
			/// value.
			/// </summary>
			[DllImport("coredll.dll", EntryPoint = "SHGetFileInfo")]
			public static extern IntPtr SHGetFileInfo(string pszPath, // pointer to path name
			   uint dwFileAttributes,	// file attributes
			   ref SHFILEINFO psfi,	// pointer to file info
			   uint cbSizeFileInfo,   // size of psfi
			   uint uFlags);		// flags

			// The icon belongs to the caller; the image list keeps its own copy.
			[DllImport("coredll.dll")]
			public static extern bool DestroyIcon(IntPtr hIcon);
		}
		#endregion

		/// <summary>
		/// Used only by the search, whose file list passes through its Filter_Files before sorting.
		/// </summary>
		public Commander com;
		/// <summary>
		/// The folder being worked on, expected without a trailing backslash, because every path
		/// here is Address plus a backslash plus a bare file name: "\Temp" and "a.txt" give
		/// "\Temp\a.txt".
		/// </summary>
		public string Address;
		/// <summary>
		/// Set by bConfirmChanges_Click and never cleared, so once any batch has been applied the
		/// form closes with OK.
		/// </summary>
		private bool replaced=false;

		#region "Интерфейс создания формы"
        #region "Необходимые члены компонентов Designer'а"

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mm;
        private System.Windows.Forms.MenuItem miCancel;
        private InputPanel inputPanel;
        /// <summary>
        /// Shared with lvFiles as its SmallImageList; bSearch_Click refills it so that image i is
        /// the icon of row i.
        /// </summary>
        private System.Windows.Forms.ImageList imageList;
        private TabControl tbMain;
        private TabPage tpChooseFiles;
        private Button bUnCheckAll;
        private Button bCheckAll;
        private Label lSelection;
        private CheckBox cbManualCheck;
        /// <summary>
        /// Holds bare file names, not full paths; check boxes appear only while manual selection is
        /// on.
        /// </summary>
        private ListView lvFiles;
        private Button bSearch;
        private Label lMask;
        private TextBox tbMask;
        private TabPage tpMethod;
		private Button bModify;
		private TextBox tbSecond;
		private TextBox tbFirst;
		private Label lSecond;
		private Label lFirst;
		private Label lRenameSettings;
		private RadioButton rbFileExtention;
		private RadioButton rbFilesName;
		private TabPage tpResult;
		private Label lChooseMethod;
		private ComboBox cbMethod;
		private Button bConfirmChanges;
		/// <summary>
		/// Details view with an old-name column and a new-name column; its rows are rebuilt on
		/// every preview.
		/// </summary>
		private ListView lvPreview;
		private ColumnHeader chPrevious;
		private ColumnHeader chNew;
		private RadioButton rbNameExtension;
        #endregion														

        public frmReplaceFileNames()
        { InitializeComponent(); }
		#region "Used resources"
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{components.Dispose();}
			base.Dispose(disposing);
		}
		#endregion

		#region "Construction of form"
		// Обязательный метод для поддержки конструктора - не изменяйте
        // содержимое данного метода при помощи редактора кода.
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReplaceFileNames));
			this.mm = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.imageList = new System.Windows.Forms.ImageList();
			this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			tbMain = new TabControl();
			tpChooseFiles = new TabPage();
			bUnCheckAll = new Button();
			bCheckAll = new Button();
			lSelection = new Label();
			cbManualCheck = new CheckBox();
			lvFiles = new ListView();
			bSearch = new Button();
			lMask = new Label();
			tbMask = new TextBox();
			tpMethod = new TabPage();
			rbNameExtension = new RadioButton();
			bModify = new Button();
			cbMethod = new ComboBox();
			lChooseMethod = new Label();
			tbSecond = new TextBox();
			tbFirst = new TextBox();
			lSecond = new Label();
			lFirst = new Label();
			lRenameSettings = new Label();
			rbFileExtention = new RadioButton();
			rbFilesName = new RadioButton();
			tpResult = new TabPage();
			bConfirmChanges = new Button();
			lvPreview = new ListView();
			chPrevious = new ColumnHeader();
			chNew = new ColumnHeader();
			this.tbMain.SuspendLayout();
			this.tpChooseFiles.SuspendLayout();
			this.tpMethod.SuspendLayout();
			this.tpResult.SuspendLayout();
			this.SuspendLayout();
			// 
			// mm
			// 
			this.mm.MenuItems.Add(this.miCancel);
			// 
			// miCancel
			// 
			this.miCancel.Text = "Exit";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList.Images.Clear();
			this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
			// 
			// tbMain
			// 
			this.tbMain.Controls.Add(this.tpChooseFiles);
			this.tbMain.Controls.Add(this.tpMethod);
			this.tbMain.Controls.Add(this.tpResult);
			this.tbMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbMain.Location = new System.Drawing.Point(0, 0);
			this.tbMain.Name = "tbMain";
			this.tbMain.SelectedIndex = 0;
			this.tbMain.Size = new System.Drawing.Size(480, 536);
			this.tbMain.TabIndex = 0;
			// 
			// tpChooseFiles
			// 
			this.tpChooseFiles.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.tpChooseFiles.Controls.Add(this.bUnCheckAll);
			this.tpChooseFiles.Controls.Add(this.bCheckAll);
			this.tpChooseFiles.Controls.Add(this.lSelection);
			this.tpChooseFiles.Controls.Add(this.cbManualCheck);
			this.tpChooseFiles.Controls.Add(this.lvFiles);
			this.tpChooseFiles.Controls.Add(this.bSearch);
			this.tpChooseFiles.Controls.Add(this.lMask);
			this.tpChooseFiles.Controls.Add(this.tbMask);
			this.tpChooseFiles.Location = new System.Drawing.Point(0, 0);
			this.tpChooseFiles.Name = "tpChooseFiles";
			this.tpChooseFiles.Size = new System.Drawing.Size(480, 492);
			this.tpChooseFiles.Text = "Choose files";
			// 
			// bUnCheckAll
			// 
			this.bUnCheckAll.BackColor = System.Drawing.Color.Beige;
			this.bUnCheckAll.Enabled = false;
			this.bUnCheckAll.ForeColor = System.Drawing.Color.Gray;
			this.bUnCheckAll.Location = new System.Drawing.Point(387, 54);
			this.bUnCheckAll.Name = "bUnCheckAll";
			this.bUnCheckAll.Size = new System.Drawing.Size(86, 36);
			this.bUnCheckAll.TabIndex = 4;
			this.bUnCheckAll.Text = "[ ] all";
			this.bUnCheckAll.Click += new System.EventHandler(this.bUnCheckAll_Click);
			// 
			// bCheckAll
			// 
			this.bCheckAll.BackColor = System.Drawing.Color.Beige;
			this.bCheckAll.Enabled = false;
			this.bCheckAll.ForeColor = System.Drawing.Color.Gray;
			this.bCheckAll.Location = new System.Drawing.Point(295, 54);
			this.bCheckAll.Name = "bCheckAll";
			this.bCheckAll.Size = new System.Drawing.Size(86, 36);
			this.bCheckAll.TabIndex = 3;
			this.bCheckAll.Text = "[v] all";
			this.bCheckAll.Click += new System.EventHandler(this.bCheckAll_Click);
			// 
			// lSelection
			// 
			this.lSelection.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
			this.lSelection.ForeColor = System.Drawing.Color.Indigo;
			this.lSelection.Location = new System.Drawing.Point(4, 56);
			this.lSelection.Name = "lSelection";
			this.lSelection.Size = new System.Drawing.Size(110, 32);
			this.lSelection.Text = "Selection";
			// 
			// cbManualCheck
			// 
			this.cbManualCheck.Enabled = false;
			this.cbManualCheck.ForeColor = System.Drawing.Color.Black;
			this.cbManualCheck.Location = new System.Drawing.Point(132, 56);
			this.cbManualCheck.Name = "cbManualCheck";
			this.cbManualCheck.Size = new System.Drawing.Size(138, 30);
			this.cbManualCheck.TabIndex = 2;
			this.cbManualCheck.Text = "manual";
			this.cbManualCheck.CheckStateChanged += new System.EventHandler(this.cbManualCheck_CheckStateChanged);
			// 
			// lvFiles
			// 
			this.lvFiles.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lvFiles.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
			this.lvFiles.ForeColor = System.Drawing.Color.Black;
			this.lvFiles.FullRowSelect = true;
			this.lvFiles.Location = new System.Drawing.Point(6, 92);
			this.lvFiles.Name = "lvFiles";
			this.lvFiles.Size = new System.Drawing.Size(467, 396);
			this.lvFiles.SmallImageList = this.imageList;
			this.lvFiles.TabIndex = 5;
			this.lvFiles.View = System.Windows.Forms.View.List;
			this.lvFiles.ItemActivate += new System.EventHandler(this.lvFiles_ItemActivate);
			// 
			// bSearch
			// 
			this.bSearch.BackColor = System.Drawing.Color.Green;
			this.bSearch.ForeColor = System.Drawing.Color.FromArgb(192, 255, 192);
			this.bSearch.Location = new System.Drawing.Point(408, 7);
			this.bSearch.Name = "bSearch";
			this.bSearch.Size = new System.Drawing.Size(64, 42);
			this.bSearch.TabIndex = 1;
			this.bSearch.Text = "ok";
			this.bSearch.Click += new System.EventHandler(this.bSearch_Click);
			// 
			// lMask
			// 
			this.lMask.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lMask.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.lMask.Location = new System.Drawing.Point(4, 14);
			this.lMask.Name = "lMask";
			this.lMask.Size = new System.Drawing.Size(128, 32);
			this.lMask.Text = "The mask";
			// 
			// tbMask
			// 
			this.tbMask.BackColor = System.Drawing.Color.White;
			this.tbMask.ForeColor = System.Drawing.Color.Black;
			this.tbMask.Location = new System.Drawing.Point(138, 6);
			this.tbMask.Name = "tbMask";
			this.tbMask.Size = new System.Drawing.Size(267, 41);
			this.tbMask.TabIndex = 0;
			this.tbMask.Text = "*.*";
			this.tbMask.LostFocus += new System.EventHandler(this.tbMask_LostFocus);
			this.tbMask.GotFocus += new System.EventHandler(this.tbMask_GotFocus);
			// 
			// tpMethod
			// 
			this.tpMethod.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.tpMethod.Controls.Add(this.rbNameExtension);
			this.tpMethod.Controls.Add(this.bModify);
			this.tpMethod.Controls.Add(this.cbMethod);
			this.tpMethod.Controls.Add(this.lChooseMethod);
			this.tpMethod.Controls.Add(this.tbSecond);
			this.tpMethod.Controls.Add(this.tbFirst);
			this.tpMethod.Controls.Add(this.lSecond);
			this.tpMethod.Controls.Add(this.lFirst);
			this.tpMethod.Controls.Add(this.lRenameSettings);
			this.tpMethod.Controls.Add(this.rbFileExtention);
			this.tpMethod.Controls.Add(this.rbFilesName);
			this.tpMethod.Location = new System.Drawing.Point(0, 0);
			this.tpMethod.Name = "tpMethod";
			this.tpMethod.Size = new System.Drawing.Size(480, 492);
			this.tpMethod.Text = "Modification settings";
			// 
			// rbNameExtension
			// 
			this.rbNameExtension.ForeColor = System.Drawing.Color.Black;
			this.rbNameExtension.Location = new System.Drawing.Point(205, 79);
			this.rbNameExtension.Name = "rbNameExtension";
			this.rbNameExtension.Size = new System.Drawing.Size(270, 38);
			this.rbNameExtension.TabIndex = 42;
			this.rbNameExtension.TabStop = false;
			this.rbNameExtension.Text = "name and extension";
			// 
			// bModify
			// 
			this.bModify.BackColor = System.Drawing.Color.Green;
			this.bModify.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.bModify.ForeColor = System.Drawing.Color.FromArgb(192, 255, 192);
			this.bModify.Location = new System.Drawing.Point(337, 304);
			this.bModify.Name = "bModify";
			this.bModify.Size = new System.Drawing.Size(136, 42);
			this.bModify.TabIndex = 37;
			this.bModify.Text = "modify";
			this.bModify.Visible = false;
			this.bModify.Click += new System.EventHandler(this.bModify_Click);
			// 
			// cbMethod
			// 
			this.cbMethod.BackColor = System.Drawing.Color.Beige;
			this.cbMethod.ForeColor = System.Drawing.Color.Black;
			this.cbMethod.Items.Add("1. lower case letters");
			this.cbMethod.Items.Add("2. UPPER CASE LETTERS");
			this.cbMethod.Items.Add("3. Starting with the capital letter");
			this.cbMethod.Items.Add("4. Capital Letter In All Words");
			this.cbMethod.Items.Add("5. Add at the beginning");
			this.cbMethod.Items.Add("6. Add at the end");
			this.cbMethod.Items.Add("7. Letter replacing");
			this.cbMethod.Items.Add("8. Letter removing");
			this.cbMethod.Location = new System.Drawing.Point(6, 158);
			this.cbMethod.Name = "cbMethod";
			this.cbMethod.Size = new System.Drawing.Size(468, 41);
			this.cbMethod.TabIndex = 2;
			this.cbMethod.SelectedIndexChanged += new System.EventHandler(this.cbMethod_SelectedIndexChanged);
			// 
			// lChooseMethod
			// 
			this.lChooseMethod.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
			this.lChooseMethod.ForeColor = System.Drawing.Color.Indigo;
			this.lChooseMethod.Location = new System.Drawing.Point(4, 124);
			this.lChooseMethod.Name = "lChooseMethod";
			this.lChooseMethod.Size = new System.Drawing.Size(462, 32);
			this.lChooseMethod.Text = "Select the modification type";
			// 
			// tbSecond
			// 
			this.tbSecond.BackColor = System.Drawing.Color.Beige;
			this.tbSecond.ForeColor = System.Drawing.Color.Black;
			this.tbSecond.Location = new System.Drawing.Point(211, 254);
			this.tbSecond.Name = "tbSecond";
			this.tbSecond.Size = new System.Drawing.Size(262, 41);
			this.tbSecond.TabIndex = 4;
			this.tbSecond.Visible = false;
			this.tbSecond.LostFocus += new System.EventHandler(this.tbMask_LostFocus);
			this.tbSecond.GotFocus += new System.EventHandler(this.tbSecond_GotFocus);
			// 
			// tbFirst
			// 
			this.tbFirst.BackColor = System.Drawing.Color.Beige;
			this.tbFirst.ForeColor = System.Drawing.Color.Black;
			this.tbFirst.Location = new System.Drawing.Point(211, 208);
			this.tbFirst.Name = "tbFirst";
			this.tbFirst.Size = new System.Drawing.Size(262, 41);
			this.tbFirst.TabIndex = 3;
			this.tbFirst.Visible = false;
			this.tbFirst.LostFocus += new System.EventHandler(this.tbMask_LostFocus);
			this.tbFirst.GotFocus += new System.EventHandler(this.tbFirst_GotFocus);
			// 
			// lSecond
			// 
			this.lSecond.ForeColor = System.Drawing.Color.Maroon;
			this.lSecond.Location = new System.Drawing.Point(9, 260);
			this.lSecond.Name = "lSecond";
			this.lSecond.Size = new System.Drawing.Size(194, 32);
			this.lSecond.Text = "New value";
			this.lSecond.Visible = false;
			// 
			// lFirst
			// 
			this.lFirst.ForeColor = System.Drawing.Color.Maroon;
			this.lFirst.Location = new System.Drawing.Point(9, 214);
			this.lFirst.Name = "lFirst";
			this.lFirst.Size = new System.Drawing.Size(194, 32);
			this.lFirst.Text = "Removable ";
			this.lFirst.Visible = false;
			// 
			// lRenameSettings
			// 
			this.lRenameSettings.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
			this.lRenameSettings.ForeColor = System.Drawing.Color.Indigo;
			this.lRenameSettings.Location = new System.Drawing.Point(3, 4);
			this.lRenameSettings.Name = "lRenameSettings";
			this.lRenameSettings.Size = new System.Drawing.Size(158, 32);
			this.lRenameSettings.Text = "Rename file\'s";
			// 
			// rbFileExtention
			// 
			this.rbFileExtention.ForeColor = System.Drawing.Color.Black;
			this.rbFileExtention.Location = new System.Drawing.Point(205, 41);
			this.rbFileExtention.Name = "rbFileExtention";
			this.rbFileExtention.Size = new System.Drawing.Size(154, 38);
			this.rbFileExtention.TabIndex = 1;
			this.rbFileExtention.TabStop = false;
			this.rbFileExtention.Text = "extension";
			// 
			// rbFilesName
			// 
			this.rbFilesName.Checked = true;
			this.rbFilesName.ForeColor = System.Drawing.Color.Black;
			this.rbFilesName.Location = new System.Drawing.Point(205, 3);
			this.rbFilesName.Name = "rbFilesName";
			this.rbFilesName.Size = new System.Drawing.Size(120, 38);
			this.rbFilesName.TabIndex = 0;
			this.rbFilesName.Text = "name";
			// 
			// tpResult
			// 
			this.tpResult.AutoScroll = true;
			this.tpResult.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.tpResult.Controls.Add(this.bConfirmChanges);
			this.tpResult.Controls.Add(this.lvPreview);
			this.tpResult.Location = new System.Drawing.Point(0, 0);
			this.tpResult.Name = "tpResult";
			this.tpResult.Size = new System.Drawing.Size(480, 492);
			this.tpResult.Text = "Result";
			// 
			// bConfirmChanges
			// 
			this.bConfirmChanges.BackColor = System.Drawing.Color.Green;
			this.bConfirmChanges.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.bConfirmChanges.ForeColor = System.Drawing.Color.FromArgb(192, 255, 192);
			this.bConfirmChanges.Location = new System.Drawing.Point(271, 445);
			this.bConfirmChanges.Name = "bConfirmChanges";
			this.bConfirmChanges.Size = new System.Drawing.Size(204, 42);
			this.bConfirmChanges.TabIndex = 38;
			this.bConfirmChanges.Text = "confirm changes";
			this.bConfirmChanges.Visible = false;
			this.bConfirmChanges.Click += new System.EventHandler(this.bConfirmChanges_Click);
			// 
			// lvPreview
			// 
			this.lvPreview.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lvPreview.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
			this.lvPreview.Columns.Add(this.chPrevious);
			this.lvPreview.Columns.Add(this.chNew);
			this.lvPreview.ForeColor = System.Drawing.Color.Black;
			this.lvPreview.FullRowSelect = true;
			this.lvPreview.Location = new System.Drawing.Point(6, 6);
			this.lvPreview.Name = "lvPreview";
			this.lvPreview.Size = new System.Drawing.Size(470, 435);
			this.lvPreview.TabIndex = 6;
			this.lvPreview.View = System.Windows.Forms.View.Details;
			// 
			// chPrevious
			// 
			this.chPrevious.Text = "Previous file";
			this.chPrevious.Width = 313;
			// 
			// chNew
			// 
			this.chNew.Text = "New file";
			this.chNew.Width = 313;
			// 
			// frmReplaceFileNames
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.ClientSize = new System.Drawing.Size(480, 536);
			this.ControlBox = false;
			this.Controls.Add(this.tbMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = new System.Drawing.Point(0, 52);
			this.Menu = this.mm;
			this.MinimizeBox = false;
			this.Name = "frmReplaceFileNames";
			this.Text = "File\'s modification";
			this.Resize += new System.EventHandler(this.frmReplaceFileNames_Resize);
			this.Load += new System.EventHandler(this.frmReplaceFileNames_Load);
			this.tbMain.ResumeLayout(false);
			this.tpChooseFiles.ResumeLayout(false);
			this.tpMethod.ResumeLayout(false);
			this.tpResult.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

		#region "Поведение формы"
		/// <summary>
		/// Bound to the only menu item, labelled Exit. Because ControlBox is false, this is how the
		/// form closes.
		/// </summary>
		private void miCancel_Click(object sender, System.EventArgs e)
		{
			// OK tells the caller that at least one rename batch was applied, so it can refresh
			// its view; otherwise the result is Cancel.
			if(this.replaced)
				this.DialogResult=DialogResult.OK;
			else
				this.DialogResult=DialogResult.Cancel;
			// Hides the on-screen keyboard in case a text box left it enabled.
			this.inputPanel.Enabled=false;
			this.Close();
		}

		/// <summary>
		/// Puts focus on the mask box and the caret after its default "*.*", so typed text is
		/// appended. The Focus call also runs tbMask_GotFocus, which shows the keyboard.
		/// </summary>
		private void frmReplaceFileNames_Load(object sender, System.EventArgs e)
		{
			tbMask.Focus();
			tbMask.SelectionStart=tbMask.Text.Length;
		}

		/// <summary>
		/// Shown only for rules 4 to 7, so this box holds the letters to add, replace or remove. A
		/// square screen fails the Width &lt; Height test and gets the dialog.
		/// </summary>
		private void tbFirst_GotFocus(object sender, System.EventArgs e)
		{
			// In portrait the on-screen keyboard is shown. In landscape a separate entry dialog is
			// used instead.
			if(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width < System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
				this.inputPanel.Enabled=true;
			else
			{
				// The handler is unhooked while the dialog is open, because returning focus to
				// this box would otherwise open the dialog again. Moving focus to bModify before
				// rehooking prevents a repeat open.
				this.tbFirst.GotFocus-=new EventHandler(tbFirst_GotFocus);
				// FolderName carries the text both ways: it is seeded with the box's current text
				// and read back after ShowDialog without checking the dialog result.
				frmCreateUpdate frmCreateUpdate=new frmCreateUpdate();
				frmCreateUpdate.dlgTitle="Enter letters";
				frmCreateUpdate.FolderName=this.tbFirst.Text;
				// The indices match the order of the cbMethod items: 4 and 5 add letters, 6
				// replaces, 7 removes.
				switch(cbMethod.SelectedIndex)
				{
					case 4:
					case 5:
						frmCreateUpdate.lCaption="Adding letters";
						break;
					case 6:
						frmCreateUpdate.lCaption="Replacing letters";
						break;
					case 7:
						frmCreateUpdate.lCaption="Removing letters";
						break;
				}
				frmCreateUpdate.createUpdate=true;
				frmCreateUpdate.ShowDialog();
				this.tbFirst.Text=frmCreateUpdate.FolderName;
				frmCreateUpdate.Dispose();
				this.bModify.Focus();
				this.tbFirst.GotFocus+=new EventHandler(tbFirst_GotFocus);
			}
		}

		/// <summary>
		/// Same pattern as tbFirst_GotFocus with a fixed caption, since tbSecond is shown only for
		/// letter replacing, where it holds the new letters.
		/// </summary>
		private void tbSecond_GotFocus(object sender, System.EventArgs e)
		{
			if(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width < System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
				this.inputPanel.Enabled=true;
			else
			{
				this.tbSecond.GotFocus-=new EventHandler(tbSecond_GotFocus);
				frmCreateUpdate frmCreateUpdate=new frmCreateUpdate();
				frmCreateUpdate.dlgTitle="Enter letters";
				frmCreateUpdate.dlgTitle="Enter letters";
				frmCreateUpdate.FolderName=this.tbSecond.Text;
				frmCreateUpdate.lCaption="New letters:";
				frmCreateUpdate.createUpdate=true;
				frmCreateUpdate.ShowDialog();
				this.tbSecond.Text=frmCreateUpdate.FolderName;
				frmCreateUpdate.Dispose();
				this.bModify.Focus();
				this.tbSecond.GotFocus+=new EventHandler(tbSecond_GotFocus);
			}
		}

		/// <summary>
		/// Unlike tbFirst and tbSecond, the mask box enables the keyboard in every orientation.
		/// </summary>
		private void tbMask_GotFocus(object sender, System.EventArgs e)
		{ this.inputPanel.Enabled=true; }

		/// <summary>
		/// Also wired as the LostFocus handler of tbFirst and tbSecond, so leaving any of the three
		/// boxes hides the keyboard.
		/// </summary>
		private void tbMask_LostFocus(object sender, System.EventArgs e)
		{ this.inputPanel.Enabled=false; }

		/// <summary>
		/// The test is Width &gt; Height, so a square screen takes the portrait branch here, while
		/// the two GotFocus handlers treat the same screen as landscape. Only positions and sizes
		/// change; visibility and contents stay as they are.
		/// </summary>
		private void frmReplaceFileNames_Resize(object sender, System.EventArgs e)
		{ 
			// Landscape and portrait each use fixed coordinates. The portrait values match those
			// set in InitializeComponent.
			if(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width > System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
			{
				// Landscape
				this.bUnCheckAll.Location=new System.Drawing.Point(384,54);
				this.bUnCheckAll.Size=new System.Drawing.Size(86,36);

				this.bCheckAll.Location=new System.Drawing.Point(292,54);
				this.bCheckAll.Size=new System.Drawing.Size(86,36);

				this.lSelection.Location=new System.Drawing.Point(4,56);
				this.lSelection.Size=new System.Drawing.Size(110,32);

				this.cbManualCheck.Location=new System.Drawing.Point(132,56);
				this.cbManualCheck.Size=new System.Drawing.Size(138,30);

				this.lvFiles.Location=new System.Drawing.Point(6,92);
				this.lvFiles.Size=new System.Drawing.Size(630,234);

				this.bSearch.Location=new System.Drawing.Point(570,6);
				this.bSearch.Size=new System.Drawing.Size(64,42);

				this.lMask.Location=new System.Drawing.Point(4,14);
				this.lMask.Size=new System.Drawing.Size(128,32);

				this.tbMask.Location=new System.Drawing.Point(138,6);
				this.tbMask.Size=new System.Drawing.Size(426,41);

				this.rbNameExtension.Location=new System.Drawing.Point(250,52);
				this.rbNameExtension.Size=new System.Drawing.Size(274,38);

				this.bModify.Location=new System.Drawing.Point(418,276);
				this.bModify.Size=new System.Drawing.Size(136,42);

				this.cbMethod.Location=new System.Drawing.Point(88,124);
				this.cbMethod.Size=new System.Drawing.Size(468,42);

				this.lChooseMethod.Location=new System.Drawing.Point(86,90);
				this.lChooseMethod.Size=new System.Drawing.Size(462,32);

				this.tbSecond.Location=new System.Drawing.Point(292,220);
				this.tbSecond.Size=new System.Drawing.Size(262,41);

				this.tbFirst.Location=new System.Drawing.Point(292,174);
				this.tbFirst.Size=new System.Drawing.Size(262,41);

				this.lSecond.Location=new System.Drawing.Point(90,226);
				this.lSecond.Size=new System.Drawing.Size(194,32);

				this.lFirst.Location=new System.Drawing.Point(90,180);
				this.lFirst.Size=new System.Drawing.Size(194,32);

				this.lRenameSettings.Location=new System.Drawing.Point(84,14);
				this.lRenameSettings.Size=new System.Drawing.Size(158,32);

				this.rbFileExtention.Location=new System.Drawing.Point(398,14);
				this.rbFileExtention.Size=new System.Drawing.Size(158,38);

				this.rbFilesName.Location=new System.Drawing.Point(250,14);
				this.rbFilesName.Size=new System.Drawing.Size(124,38);

				this.bConfirmChanges.Location=new System.Drawing.Point(429,284);
				this.bConfirmChanges.Size=new System.Drawing.Size(204,42);

				this.lvPreview.Location=new System.Drawing.Point(6,6);
				this.lvPreview.Size=new System.Drawing.Size(629,272);

				// Two 310-pixel columns take 620 of the 629-pixel landscape list width.
				this.chPrevious.Width=310;
				this.chNew.Width=310;
			}
			else
			{
				// Portrait
				this.bUnCheckAll.Location=new System.Drawing.Point(387,54);
				this.bUnCheckAll.Size=new System.Drawing.Size(86,36);

				this.bCheckAll.Location=new System.Drawing.Point(295,54);
				this.bCheckAll.Size=new System.Drawing.Size(86,36);

				this.lSelection.Location=new System.Drawing.Point(4,56);
				this.lSelection.Size=new System.Drawing.Size(110,32);

				this.cbManualCheck.Location=new System.Drawing.Point(132,56);
				this.cbManualCheck.Size=new System.Drawing.Size(138,30);

				this.lvFiles.Location=new System.Drawing.Point(6,92);
				this.lvFiles.Size=new System.Drawing.Size(467,396);

				this.bSearch.Location=new System.Drawing.Point(408,7);
				this.bSearch.Size=new System.Drawing.Size(64,42);

				this.lMask.Location=new System.Drawing.Point(4,14);
				this.lMask.Size=new System.Drawing.Size(128,32);

				this.tbMask.Location=new System.Drawing.Point(138,6);
				this.tbMask.Size=new System.Drawing.Size(267,41);

				this.rbNameExtension.Location=new System.Drawing.Point(205,79);
				this.rbNameExtension.Size=new System.Drawing.Size(270,38);

				this.bModify.Location=new System.Drawing.Point(337,304);
				this.bModify.Size=new System.Drawing.Size(136,42);

				this.cbMethod.Location=new System.Drawing.Point(6,158);
				this.cbMethod.Size=new System.Drawing.Size(468,42);

				this.lChooseMethod.Location=new System.Drawing.Point(4,124);
				this.lChooseMethod.Size=new System.Drawing.Size(462,32);

				this.tbSecond.Location=new System.Drawing.Point(211,254);
				this.tbSecond.Size=new System.Drawing.Size(262,41);

				this.tbFirst.Location=new System.Drawing.Point(211,208);
				this.tbFirst.Size=new System.Drawing.Size(262,41);

				this.lSecond.Location=new System.Drawing.Point(9,260);
				this.lSecond.Size=new System.Drawing.Size(194,32);

				this.lFirst.Location=new System.Drawing.Point(9,214);
				this.lFirst.Size=new System.Drawing.Size(194,32);

				this.lRenameSettings.Location=new System.Drawing.Point(3,4);
				this.lRenameSettings.Size=new System.Drawing.Size(158,32);

				this.rbFileExtention.Location=new System.Drawing.Point(205,41);
				this.rbFileExtention.Size=new System.Drawing.Size(154,38);

				this.rbFilesName.Location=new System.Drawing.Point(205,3);
				this.rbFilesName.Size=new System.Drawing.Size(120,38);

				this.bConfirmChanges.Location=new System.Drawing.Point(271,445);
				this.bConfirmChanges.Size=new System.Drawing.Size(204,42);

				this.lvPreview.Location=new System.Drawing.Point(6,6);
				this.lvPreview.Size=new System.Drawing.Size(470,435);

				// Two 230-pixel columns take 460 of the 470-pixel portrait list width.
				this.chPrevious.Width=230;
				this.chNew.Width=230;
			}
		}
		#endregion

		#region "Choose files"
		/// <summary>
		/// Lists the files in Address that match the mask, such as "*.*" or "*.txt", with
		/// Directory.GetFiles doing the wildcard matching, and gives each row its shell icon. Each
		/// search discards the previous rows and icons.
		/// </summary>
		private void bSearch_Click(object sender, System.EventArgs e)
		{
			lvFiles.Items.Clear();

			ListViewItem item;
			SHFILEINFO shfi=new SHFILEINFO();
			imageList.Images.Clear();
			Icon ico;

			// Counts icons added. Each row gets exactly one icon, so this equals the row index.
			int j=0;
			lvFiles.BeginUpdate();
			// The wait cursor is reset on both the early return and the normal end.
			Cursor.Current=Cursors.WaitCursor;
			NumericComparer ncmp=new NumericComparer();
			try
			{
				// Filter sorting
				string[] files=Directory.GetFiles(this.Address,this.tbMask.Text);
				// With no matches the method returns early, leaving bModify hidden and manual
				// selection disabled.
				if(files.Length==0)
				{
					lvFiles.EndUpdate();
					Cursor.Current=Cursors.Default;
					return;
				}
				// Directory.GetFiles returns full paths. Each is cut to the file name, because the
				// list, the rules and the rename all take bare names joined to Address.
				for(short i=0;i<files.Length;i++)
					files[i]=Path.GetFileName(files[i]);

				// Only the names com.Filter_Files returns for this folder are sorted and listed,
				// and the icon lookup below uses those returned names.
				files=this.com.Filter_Files(files, this.Address);
				ncmp=new NumericComparer();
				Array.Sort(files,ncmp);

				//  Adding files in list	
				for(short i=0;i<files.Length;i++)
				{
					item=new ListViewItem(files[i]);
					// The icon index follows the item index. The image list is cleared above, so
					// both lists start at zero together.
					Win32.SHGetFileInfo(this.Address+@"\"+files[i].ToLower(),
						0,ref shfi,(uint)Marshal.SizeOf(shfi),(Win32.SHGFI_ICON |Win32.SHGFI_SMALLICON));

					// shfi is reused for every file, so each call overwrites hIcon before it is
					// wrapped and added.
					ico=Icon.FromHandle(shfi.hIcon); 
					imageList.Images.Add(ico);
					Win32.DestroyIcon(shfi.hIcon);
					item.ImageIndex=j++;

					lvFiles.Items.Add(item);
				}
			}
			catch(System.IO.IOException ioexc)
			{
				MessageBox.Show(ioexc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			catch(System.Exception exc)
			{
				MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// Manual selection becomes available only when rows exist. bModify is shown even when
			// an exception left the list empty, and cbMethod_SelectedIndexChanged then refuses any
			// rule because lvFiles has no items.
			if(lvFiles.Items.Count > 0)
				this.cbManualCheck.Enabled=true;
			lvFiles.EndUpdate();
			Cursor.Current=Cursors.Default;
			this.bModify.Visible=true;
		}

		/// <summary>
		/// bModify_Click reads the Checked state only in manual mode; otherwise it takes every row.
		/// </summary>
		private void cbManualCheck_CheckStateChanged(object sender, System.EventArgs e)
		{
			Button b=bCheckAll;
			Button u=bUnCheckAll;
			// The check boxes and both "all" buttons are enabled only while manual selection is
			// on.
			b.Enabled=u.Enabled=lvFiles.CheckBoxes = this.cbManualCheck.Checked;
			// Repaints the list right after CheckBoxes changes.
			lvFiles.Refresh();
		}

		/// <summary>
		/// Checks every row. The button is enabled only in manual mode, where these marks decide
		/// which files are renamed.
		/// </summary>
		private void bCheckAll_Click(object sender, System.EventArgs e)
		{
			for(short i=0;i<lvFiles.Items.Count;i++)
				lvFiles.Items[i].Checked=true;
		}

		/// <summary>
		/// Clears every mark. Unchecked rows stay in the list but are left out of the next preview.
		/// </summary>
		private void bUnCheckAll_Click(object sender, System.EventArgs e)
		{
			for(short i=0;i<lvFiles.Items.Count;i++)
				lvFiles.Items[i].Checked=false;
		}

		private void lvFiles_ItemActivate(object sender, System.EventArgs e)
		{
			if(!this.cbManualCheck.Checked)
				return;
			// With OneClick activation a tap toggles the check box of the tapped row, but only in
			// manual mode.
			lvFiles.Items[lvFiles.SelectedIndices[0]].Checked= !lvFiles.Items[lvFiles.SelectedIndices[0]].Checked;
		}
		#endregion

		#region "Modification settings"
		/// <summary>
		/// Shows or hides the two text rows to fit the chosen rule, and refuses a rule while no
		/// files are listed.
		/// </summary>
		private void cbMethod_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Setting SelectedIndex to -1 in code raises this event again, and this return makes
			// that a no-op.
			if(this.cbMethod.SelectedIndex == (-1))
				return;

			// Only the row count is tested, so in manual mode a rule can be chosen with nothing
			// checked; bModify_Click catches that case later.
			if(lvFiles.Items.Count==0)
			{
				MessageBox.Show("First of all you need to select files which you want to modify.","Attention",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				this.cbMethod.SelectedIndex=(-1);
			}
			else
			{
				this.bModify.Enabled=true;
				switch(this.cbMethod.SelectedIndex)
				{
					case 0:
					case 1:
					case 2:
					// The case rules need no text input, so both input rows are hidden.
					case 3:
						this.lFirst.Visible=this.tbFirst.Visible=this.lSecond.Visible=this.tbSecond.Visible=false;
						break;
					case 4:
					case 5:
						// The box is cleared on every rule change, so letters typed for one rule
						// are not carried into the next.
						this.lFirst.Text="Adding letters";
						this.tbFirst.Text="";
						this.lFirst.Visible=this.tbFirst.Visible=true;
						this.lSecond.Visible=this.tbSecond.Visible=false;
						break;
					// tbFirst holds the letters to find, tbSecond what replaces each match.
					case 6:
						this.lFirst.Text="Replacing letters";
						this.tbFirst.Text="";
						this.lSecond.Text="New letters";
						this.tbSecond.Text="";
						this.lFirst.Visible=this.lSecond.Visible=this.tbFirst.Visible=this.tbSecond.Visible=true;
						break;
					// Removal has no second row; bModify_Click passes an empty string as the new
					// letters to LetterReplacing.
					case 7:
						this.lFirst.Text="Removing letters";
						this.tbFirst.Text="";
						this.lFirst.Visible=this.tbFirst.Visible=true;
						this.lSecond.Visible=this.tbSecond.Visible=false;
						break;
				}
			}
		}

		/// <summary>
		/// Each rule method returns a new list with one entry per input name, in the same order,
		/// and leaves the input list as it is. It switches on modifyingType and joins Address to
		/// the name only so that Path can split name and extension. On any exception it shows a
		/// message and adds the unchanged name. Example for "Report.TXT": type 0 gives
		/// "report.TXT", 1 gives "Report.txt", 2 gives "report.txt".
		/// </summary>
		private ArrayList LowerCaseLetter(ArrayList al)
		{
			ArrayList returned=new ArrayList(al.Count);
			foreach(string s in al)
			{
				try
				{
					switch(this.modifyingType)
					{
						case 0:
							returned.Add(System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s).ToLower()+System.IO.Path.GetExtension(this.Address+@"\"+s));
							break;
						case 1:
							// Path.GetExtension takes only the text from the last dot on, so
							// "a.b.TXT" with type 1 gives "a.b.txt".
							returned.Add(System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s)+System.IO.Path.GetExtension(this.Address+@"\"+s).ToLower());
							break;
						case 2:
							// Lowercasing the whole string covers name and extension at once, so
							// this case needs no split.
							returned.Add( (s.ToLower()) );
							break;
					}
				}
				catch(System.IO.IOException ioexc)
				{
					MessageBox.Show("File:"+s+"; Error:"+ioexc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					returned.Add(s);
				}
				catch(System.Exception exc)
				{
					MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					returned.Add(s);
				}
			}
			return returned;
		}

		/// <summary>
		/// Same shape as LowerCaseLetter using ToUpper: "Report.txt" gives "REPORT.txt",
		/// "Report.TXT" and "REPORT.TXT" for types 0, 1 and 2.
		/// </summary>
		private ArrayList UpperCaseLetter(ArrayList al)
		{
			ArrayList returned=new ArrayList(al.Count);
			foreach(string s in al)
			{
				try
				{
					switch(this.modifyingType)
					{
						case 0:
							returned.Add(System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s).ToUpper()+System.IO.Path.GetExtension(this.Address+@"\"+s));
							break;
						case 1:
							returned.Add(System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s)+System.IO.Path.GetExtension(this.Address+@"\"+s).ToUpper());
							break;
						case 2:
							returned.Add(s.ToUpper());
							break;
					}
				}
				catch(System.IO.IOException ioexc)
				{
					MessageBox.Show("File:"+s+"; Error:"+ioexc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					returned.Add(s);
				}
				catch(System.Exception exc)
				{
					MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					returned.Add(s);
				}
			}
			return returned;
		}

		/// <summary>
		/// Lowercases the chosen part, then uppercases only its first letter: "mY FILE.TXT" with
		/// type 0 gives "My file.TXT".
		/// </summary>
		private ArrayList CapitalLetter(ArrayList al)
		{
			ArrayList returned=new ArrayList(al.Count);
			string temp;
			string temp2;
			foreach(string s in al)
			{
				try
				{
					switch(this.modifyingType)
					{
						case 0:
							temp=System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s).ToLower();
							// For a name of one letter, Substring(1, 0) returns "", so "a.txt"
							// gives "A.txt". An empty name throws, is reported in the catch, and
							// keeps its name.
							returned.Add(temp.Substring(0,1).ToUpper()+temp.Substring(1,temp.Length-1)
								+System.IO.Path.GetExtension(this.Address+@"\"+s));
							break;
						case 1:
							temp=System.IO.Path.GetExtension(this.Address+@"\"+s).ToLower();
							// temp includes the leading dot, so a length over 2 means at least two
							// letters: ".txt" gives ".Txt". Shorter extensions such as ".c" are
							// simply uppercased to ".C". An empty extension stays empty.
							if(temp.Length > 2)
								returned.Add(System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s)+"."+temp.Substring(1,1).ToUpper()+
									temp.Substring(2,temp.Length-2));
							else
								returned.Add(System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s)+(temp.ToUpper()));
							break;
						case 2:
							// Unlike case 0, a name of length 0 or 1 is just uppercased, so an
							// empty name cannot throw here. Example: "my FILE.TXT" gives "My
							// file.Txt".
							temp=System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s).ToLower();
							temp2=System.IO.Path.GetExtension(this.Address+@"\"+s).ToLower();
							//Name
							if(temp.Length > 1)
								temp=temp.Substring(0,1).ToUpper()+temp.Substring(1,temp.Length-1);
							else
								temp=temp.ToUpper();
							//Extension
							if(temp2.Length > 2)
								temp2="."+temp2.Substring(1,1).ToUpper()+temp2.Substring(2,temp2.Length-2);
							else
								temp2=temp2.ToUpper();
							returned.Add(temp+temp2);
							break;
					}
				}
				catch(System.IO.IOException ioexc)
				{
					MessageBox.Show("File:"+s+"; Error:"+ioexc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					returned.Add(s);
				}
				catch(System.Exception exc)
				{
					MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					returned.Add(s);
				}
			}
			return returned;
		}

		/// <summary>
		/// Like CapitalLetter, but in the name each space-separated word gets its own capital. The
		/// extension is never split on spaces and is capitalised as in CapitalLetter.
		/// </summary>
		private ArrayList CapitalLetterInAllWords(ArrayList al)
		{
			ArrayList returned=new ArrayList(al.Count);
			string temp;
			string temp2;
			string[] temp3;
			foreach(string s in al)
			{
				try
				{
					switch(this.modifyingType)
					{
						case 0:
							temp="";
							// Only spaces separate words. Each word is capitalised and followed by
							// a space, and the final Substring removes the trailing space.
							// Example: "my file" gives "My File". Repeated spaces give empty
							// words, which stay empty.
							temp3=System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s).ToLower().Split(' ');
							foreach(string s2 in temp3)
							{
								if(s2.Length > 1)
									temp=temp+s2.Substring(0,1).ToUpper()+s2.Substring(1,s2.Length-1)+" ";
								else
									temp=temp+s2.ToUpper()+" ";
							}
							// Split always returns at least one element, so temp ends in a space
							// and is never empty here. An empty name, as in ".profile", comes back
							// empty and the extension is kept unchanged.
							returned.Add(temp.Substring(0,temp.Length-1)+System.IO.Path.GetExtension(this.Address+@"\"+s));
							break;
						case 1:
							temp=System.IO.Path.GetExtension(this.Address+@"\"+s).ToLower();
							if(temp.Length > 2)
								returned.Add(System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s)+"."+temp.Substring(1,1).ToUpper()+
									temp.Substring(2,temp.Length-2));
							else
								returned.Add(System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s)+(temp.ToUpper()));
							break;
						// Example: "my report.PDF" gives "My Report.Pdf".
						case 2:
							//Extension
							temp2=System.IO.Path.GetExtension(this.Address+@"\"+s).ToLower();
							if(temp2.Length > 2)
								temp2="."+temp2.Substring(1,1).ToUpper()+temp2.Substring(2,temp2.Length-2);
							else
								temp2=temp2.ToUpper();
							//Name
							temp="";
							temp3=System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s).ToLower().Split(' ');
							foreach(string s2 in temp3)
							{
								if(s2.Length > 1)
									temp=temp+s2.Substring(0,1).ToUpper()+s2.Substring(1,s2.Length-1)+" ";
								else
									temp=temp+s2.ToUpper()+" ";
							}
							returned.Add(temp.Substring(0,temp.Length-1)+temp2);
							break;
					}
				}
				catch(System.IO.IOException ioexc)
				{
					MessageBox.Show("File:"+s+"; Error:"+ioexc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					returned.Add(s);
				}
				catch(System.Exception exc)
				{
					MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					returned.Add(s);
				}
			}
			return returned;
		}

		/// <summary>
		/// Puts letters in front of or after the chosen part, depending on beginning. For "a.txt"
		/// and "x": type 0 gives "xa.txt" or "ax.txt", type 1 gives "a.xtxt" or "a.txtx", type 2
		/// gives "xa.xtxt" or "ax.txtx".
		/// </summary>
		private  ArrayList AddingLetters(ArrayList al, string letters, bool beginning)
		{
			ArrayList returned=new ArrayList(al.Count);
			string temp;
			string temp2;
			foreach(string s in al)
			{
				try
				{
					switch(this.modifyingType)
					{
						// With empty letters every name comes back unchanged, and
						// bConfirmChanges_Click then skips all of them.
						case 0:
							if(beginning)
								returned.Add(letters+s);
							else
								returned.Add(System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s)+letters+System.IO.Path.GetExtension(this.Address+@"\"+s));
							break;
						case 1:
							temp=System.IO.Path.GetExtension(this.Address+@"\"+s);
							// For a file without an extension temp is "", so Substring(1, -1)
							// throws; the catch reports it and the name stays unchanged. The same
							// holds for case 2 at the beginning.
							if(beginning)
								returned.Add(System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s)+"."+letters+temp.Substring(1,temp.Length-1));
							else
								returned.Add(System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s)+temp+letters);
							break;
						case 2:
							temp=System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s);
							temp2=System.IO.Path.GetExtension(this.Address+@"\"+s);
							if(beginning)
								returned.Add(letters+temp+@"."+letters+temp2.Substring(1,temp2.Length-1));
							else
								returned.Add(temp+letters+temp2+letters);
							break;
					}
				}
				catch(System.IO.IOException ioexc)
				{
					MessageBox.Show("File:"+s+"; Error:"+ioexc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					returned.Add(s);
				}
				catch(System.Exception exc)
				{
					MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					returned.Add(s);
				}
			}
			return returned;
		}
		/// <summary>
		/// String.Replace swaps every occurrence and matches case exactly, so "Aba.txt" with "a" to
		/// "o" and type 0 gives "Abo.txt". An empty old_letters makes Replace throw, so every file
		/// is reported and keeps its name.
		/// </summary>
		private  ArrayList LetterReplacing(ArrayList al, string old_letters, string new_letters)
		{
			ArrayList returned=new ArrayList(al.Count);
			string temp;
			string temp2;
			foreach(string s in al)
			{
				try
				{
					switch(this.modifyingType)
					{
						case 0:
							temp=System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s).Replace(old_letters, new_letters);
							// An empty result, such as removing every letter of the name, keeps
							// the old name so the file is never renamed to just its extension.
							// Example: "abc.txt" with "abc" removed stays "abc.txt".
							returned.Add(temp==""?s:temp+System.IO.Path.GetExtension(this.Address+@"\"+s));
							break;
						case 1:
							// The extension text still starts with its dot, so old letters that
							// include a dot can match it.
							temp=System.IO.Path.GetExtension(this.Address+@"\"+s).Replace(old_letters,new_letters);
							// The new extension is kept only if it still has a dot and at least
							// one letter after it. Otherwise the old name is kept, so removing "."
							// or all letters cannot strip the extension. Example: ".txt" with
							// "txt" removed gives ".", which is rejected.
							returned.Add(temp.Length >= 2 && temp.IndexOf(".") != -1 ?
								System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s)+temp :s);
							break;
						case 2:
							// Example: "a.b" with type 2, removing "b", gives name "a" but
							// extension ".", which fails the check, so "a.b" is kept.
							temp=System.IO.Path.GetFileNameWithoutExtension(this.Address+@"\"+s).Replace(old_letters, new_letters);
							temp2=System.IO.Path.GetExtension(this.Address+@"\"+s).Replace(old_letters, new_letters);
							// Both parts must pass the same checks as the single-part cases, or
							// the whole name stays unchanged.
							if(temp!="" && (temp2.Length >= 2 && temp2.IndexOf(".") != -1))
								returned.Add(temp+temp2);
							else
								returned.Add(s);
							break;
					}
				}
				catch(System.IO.IOException ioexc)
				{
					MessageBox.Show("File:"+s+"; Error:"+ioexc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					returned.Add(s);
				}
				catch(System.Exception exc)
				{
					MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					returned.Add(s);
				}
			}
			return returned;
		}

		private byte modifyingType;
		/// <summary>
		/// Old names in list order from the last preview; alNew holds the rule's results at the
		/// same indices. bConfirmChanges_Click renames from these two lists, not from the rows on
		/// screen.
		/// </summary>
		private ArrayList al;
		private ArrayList alNew;
		/// <summary>
		/// Builds the preview: collects names, runs the rule, fills lvPreview and switches to the
		/// result page. Nothing on disk changes here.
		/// </summary>
		private void bModify_Click(object sender, System.EventArgs e)
		{
			// If not selected error
			if(this.cbMethod.SelectedIndex==(-1))
				return;
            
			// Rebuilt on each tap, so a rule is always applied to the names as currently listed,
			// not to a previous preview's output.
			al=new ArrayList();
			// Getting the file's names
			if(!cbManualCheck.Checked)
			{
				// Without manual selection every listed file is renamed, whether or not it is
				// checked.
				for(short j=0; j<this.lvFiles.Items.Count; j++)
					al.Add(this.lvFiles.Items[j].Text);
			}
			else
			{
				for(short j=0; j<this.lvFiles.Items.Count; j++)
				{
					if(this.lvFiles.Items[j].Checked)
						al.Add(this.lvFiles.Items[j].Text);
				}
				if(al.Count==0)
				{
					MessageBox.Show("If you use manual selection, you need to select files which you want to modify before tapping the \"Modify\" button.", 
						"Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					// Resetting the method also clears the first and second inputs' purpose, so
					// the user picks the rule again after checking files.
					this.cbMethod.SelectedIndex=(-1);
					return;
				}
			}

			// bModify becomes visible again only in bSearch_Click, so a second batch needs a fresh
			// search, which reloads the names from disk.
			this.bModify.Visible=false;
			this.bConfirmChanges.Visible=true;
			this.lFirst.Visible=this.lSecond.Visible=this.tbFirst.Visible=this.tbSecond.Visible=false;

			// modifyingType selects the part the rules change: 0 is the name only, 1 is the
			// extension only, 2 is both. Every rule method reads this field, so it must be set
			// before the rule runs.
			if(this.rbFilesName.Checked)
				this.modifyingType=0;
			else
			{
				if(this.rbFileExtention.Checked)
					this.modifyingType=1;
				else
					this.modifyingType=2;
			}

			this.alNew=new ArrayList(al.Count);
			// Редактирование файлов
			switch(cbMethod.SelectedIndex)
			{
				case 0:
					alNew=this.LowerCaseLetter(al);
					break;
				case 1:
					alNew=this.UpperCaseLetter(al);
					break;
				case 2:
					alNew=this.CapitalLetter(al);
					break;
				case 3:
					alNew=this.CapitalLetterInAllWords(al);
					break;
				case 4:
					alNew=this.AddingLetters(al,this.tbFirst.Text,true);
					break;
				case 5:
					alNew=this.AddingLetters(al,this.tbFirst.Text,false);
					break;
				case 6:
					alNew=this.LetterReplacing(al,this.tbFirst.Text,this.tbSecond.Text);
					break;
				case 7:
					alNew=this.LetterReplacing(al,this.tbFirst.Text,"");
					break;
			}

			// Отображение результата
			this.lvPreview.Items.Clear();
			this.lvPreview.BeginUpdate();
			// Alternates row colours: even rows use the list's own background, odd rows a slightly
			// darker green.
			bool t=false;
			for(short j=0; j<al.Count; j++)
			{
				ListViewItem item=new ListViewItem();
				// al and alNew are read by the same index: each rule adds exactly one entry per
				// input, the old name where it fails.
				item.SubItems[0].Text=(string)al[j];
				item.SubItems.Add((string)alNew[j]);

				if(t)
					item.BackColor=Color.FromArgb(182,255,182);
				else
					item.BackColor=Color.FromArgb(192,255,192);
				t=!t;

				this.lvPreview.Items.Add(item);
			}
			this.lvPreview.EndUpdate();
			// Отображение страницы с результатом
			cbMethod.SelectedIndex=-1;
			// Index 2 is the third page, tpResult, where the confirm button now shows.
			this.tbMain.SelectedIndex=2;
		}
		#endregion

		#region "Applying new settings"
		/// <summary>
		/// Applies the preview in two passes through the subfolder phpv_temp_folder inside Address,
		/// then deletes that folder. lvFiles is not refreshed, so its rows keep the old names.
		/// </summary>
		private void bConfirmChanges_Click(object sender, System.EventArgs e)
		{
			// создаем временную папку, файлы все туди перемещаются, потом из этих файлов уже назад
			try
			{
				// The temporary subfolder sits inside the working folder, so the moves stay on one
				// volume. A failure here is reported, and no file is renamed.
				Directory.CreateDirectory(this.Address+@"\phpv_temp_folder");
			}
			catch(IOException ioexc)
			{
				MessageBox.Show(ioexc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return;
			}
			catch(Exception exc)
			{
				MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return;
			}
			// перемещение файлов
			for(int i=0;i<al.Count;i++)
			{
				// Names that the rule leaves unchanged are skipped, so they are never moved;
				// moving onto the same path would fail for every untouched file.
				if((string)al[i]==(string)alNew[i])
					continue;
				try
				{
					// Renamed files go into the temporary subfolder first and come back in a
					// second pass, so swapping names within the batch (a→b while b→a) never
					// collides with a file still carrying its old name. A move that fails leaves
					// that file under its old name in place.
					File.Move(this.Address+@"\"+(string)al[i],this.Address+@"\phpv_temp_folder\"+((string)alNew[i]));
				}
				catch(IOException ioexc)
				{
					MessageBox.Show("File:"+(string)al[i]+"["+(string)alNew[i]+"]; Error:"+ioexc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
				}
				catch(Exception exc)
				{
					MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
				}
			}
			// из временной папки перемещаем обратно
			string[] tempFiles=Directory.GetFiles(this.Address+@"\phpv_temp_folder");
			// Everything found in the temporary folder is moved back under its own file name,
			// including anything already in that folder before this run. A file whose new name
			// another file in the folder already has is reported as a failed move above and goes
			// back under its old name.
			foreach(string s in tempFiles)
			{
				// index recovers which old name became this file, for the error text and the
				// fallback move. IndexOf returns the first match, and a name not found in alNew
				// falls back to itself.
				string name=Path.GetFileName(s);
				int index=alNew.IndexOf(name);
				string old=(index==-1)?name:(string)al[index];
				try
				{
					File.Move(s, this.Address+@"\"+name);
				}
				catch(IOException ioexc)
				{
					MessageBox.Show("File:"+old+"["+name+"]; Error:"+ioexc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
					File.Move(s, this.Address+@"\"+old);
				}
			}
			// удаляем за собой следы :)
			Directory.Delete(this.Address+@"\phpv_temp_folder");
			// Hiding the button stops the same al and alNew from being applied a second time.
			this.bConfirmChanges.Visible=false;
			this.replaced=true;
		}
		#endregion
	}
}
