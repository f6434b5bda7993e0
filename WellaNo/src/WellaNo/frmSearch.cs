/*
 * Runs a file search dialog on Windows CE. The user picks a mask, a search direction and optional
 * size, date and attribute filters. bSearch_Click copies those choices into fields and calls
 * SearchFiles, which recurses from root. For each folder it lists the files that match the mask,
 * narrows them with EnhancedFilter, sorts them and adds one row per file to lvResult with its
 * shell icon, then descends into the subfolders that com.Filter_Dirs returns. Clicking a column
 * re-sorts the rows through SortWrapper, and Choose writes the selected row's folder back into
 * root before closing with OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace WellaNo
{
	/// <summary>
	/// When the dialog closes through Choose, root holds the chosen row's folder converted by
	/// FullIOPath; Cancel leaves root as it was, unless a search everywhere already set it to ".".
	/// </summary>
	public class frmSearch : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tcMain;
		private System.Windows.Forms.TabPage tpSearchOptions;
		private System.Windows.Forms.Panel pTabFirst;
		private System.Windows.Forms.CheckBox cbAttributes;
		private System.Windows.Forms.CheckBox cbReadonly;
		private System.Windows.Forms.CheckBox cbSystem;
		private System.Windows.Forms.CheckBox cbHidden;
		private System.Windows.Forms.CheckBox cbArchive;
		private System.Windows.Forms.DateTimePicker dtpTo;
		private System.Windows.Forms.Label lDateTimeAnd;
		private System.Windows.Forms.DateTimePicker dtpFrom;
		private System.Windows.Forms.Label lDateTime;
		private System.Windows.Forms.ComboBox cbTimeOptions;
		private System.Windows.Forms.CheckBox cbTime;
		private System.Windows.Forms.NumericUpDown tbSize;
		private System.Windows.Forms.ComboBox cbSizeOption;
		private System.Windows.Forms.CheckBox cbSize;
		private System.Windows.Forms.Label lEnhancedOptions;
		private System.Windows.Forms.Label lSearchDirection;
		private System.Windows.Forms.Button bSearch;
		private System.Windows.Forms.RadioButton rbFromCurrent;
		private System.Windows.Forms.Label lMask;
		private System.Windows.Forms.RadioButton rbEverywhere;
		private System.Windows.Forms.TextBox tbMask;
		private System.Windows.Forms.TabPage tpSearchResult;
		private System.Windows.Forms.ListView lvResult;
		private System.Windows.Forms.ImageList imgLst;
		private System.Windows.Forms.MainMenu mm;
		private System.Windows.Forms.MenuItem miChoose;
		private System.Windows.Forms.MenuItem miCancel;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The caller sets com and root before the form loads. Load and the search read both.
		/// </summary>
		public Commander com;
		/// <summary>
		/// Attribute flags in the order archive, hidden, system, readonly, matching the order of
		/// the checks in EnhancedFilter; stays null until a search runs with Attributes checked.
		/// </summary>
		private bool[] vwFiles = null;
		public string root;
		private string mask;
		/// <summary>
		/// The index that the next icon in imgLst will get, so it must stay equal to
		/// imgLst.Images.Count.
		/// </summary>
		private int icnIndex = 0;
		private bool line;
		/// <summary>
		/// One struct is reused for every SHGetFileInfo call, and only its hIcon is read
		/// afterwards.
		/// </summary>
		private SHFILEINFO shinfo = new SHFILEINFO();
		/// <summary>
		/// Both bounds are inclusive and are rebuilt from the pickers on each search.
		/// </summary>
		private System.DateTime From;
		private System.DateTime To;

		/// <summary>
		/// Setting both combos to index 0 gives EnhancedFilter's switches a valid case and, through
		/// cbSizeOption_SelectedIndexChanged, leaves tbSize disabled.
		/// </summary>
		public frmSearch()
		{
			InitializeComponent();
			cbSizeOption.SelectedIndex = 0;
			cbTimeOptions.SelectedIndex = 0;
			lvResult.Columns.Add(new ColHeader("Object",300,HorizontalAlignment.Left,true));
			lvResult.Columns.Add(new ColHeader("Size",140,HorizontalAlignment.Left,true));
			lvResult.Columns.Add(new ColHeader("Root",500,HorizontalAlignment.Left,true));
			lvResult.ColumnClick +=new ColumnClickEventHandler(lv_ColumnClick);
		}

		/// <summary>
		/// Each item is wrapped with the clicked column index so SortComparer can compare that
		/// column's LVSubItem keys, and the sorted wrappers are then used to rebuild the list.
		/// </summary>
		private void lv_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			ListView lv = sender as ListView;
			// Sorting is done only when items exist and carry LVSubItem sort keys.
			if(lv.Items.Count == 0 || lv.Items[0].SubItems[0] as LVSubItem == null)
			{
				Cursor.Current = Cursors.Default;
				return;
			}
			ColHeader header = (ColHeader)lv.Columns[e.Column];
			// The direction flips on every click, so clicking the same column again reverses the
			// order.
			header.ascending = !header.ascending;
			int itemCount = lv.Items.Count;
			lv.BeginUpdate();
			ArrayList wraps = new ArrayList();
			for(int i=0; i<itemCount; i++)
				wraps.Add(new SortWrapper(lv.Items[i],e.Column));
			wraps.Sort(0,wraps.Count,new SortWrapper.SortComparer(header.ascending));
			// The items are cleared and re-added in sorted order.
			lv.Items.Clear();
			for(int i=0; i<itemCount; i++)
				lv.Items.Add(((SortWrapper)wraps[i]).sortItem);
			lv.EndUpdate();
			Cursor.Current = Cursors.Default;
		}        

		/// <summary>
		/// Returns a new array holding the names that pass every enabled filter, in their input
		/// order. It is called only when at least one filter box is checked; with none checked,
		/// comp would stay 0 and no file would be kept.
		/// </summary>
		private string[] EnhancedFilter(string dirName, string[] files)
		{
			ArrayList newFiles = new ArrayList();
			FileInfo fi;
			bool[] eq = new bool[3];
			byte comp;
			string name,meta;
			int n;
			foreach(string file in files)
			{
				name = file;
				comp = 0;
				eq[0] = eq[1] = eq[2] = false;
				// The path is rebuilt from dirName because SearchFiles passes bare file names.
				fi = new FileInfo(dirName+"\\"+name);
				if(cbSize.Checked)
				{
					comp++;
					// Indices follow the cbSizeOption items. 0-2 use fixed limits, and 3-6
					// multiply tbSize by Kb or Mb, e.g. 3 with "Mb" gives 3 * 1048576 = 3145728
					// bytes.
					switch(cbSizeOption.SelectedIndex)
					{
						case 0:
							if(fi.Length < 1024)
								eq[comp-1] = true;
							else
								eq[comp-1] = false;
							break;
						case 1:
							if(fi.Length < 1048576)
								eq[comp-1] = true;
							else
								eq[comp-1] = false;
							break;
						case 2:
							if(fi.Length > 1048576)
								eq[comp-1] = true;
							else
								eq[comp-1] = false;
							break;
						case 3:
							// Limits are strict: with tbSize 5 the limit is 5 * 1024 = 5120 bytes,
							// so a file of exactly 5120 bytes fails both "less" and "more".
							if(fi.Length < System.Convert.ToDecimal(tbSize.Value) * 1024)
								eq[comp-1] = true;
							else
								eq[comp-1]=false;
							break;
						case 4:
							if(fi.Length > System.Convert.ToDecimal(tbSize.Value) * 1024)
								eq[comp-1] = true;
							else
								eq[comp-1]=false;
							break;
						case 5:
							if(fi.Length < System.Convert.ToDecimal(tbSize.Value) * 1048576)
								eq[comp-1] = true;
							else
								eq[comp-1]=false;
							break;
						case 6:
							if(fi.Length > System.Convert.ToDecimal(tbSize.Value) * 1048576)
								eq[comp-1] = true;
							else
								eq[comp-1]=false;
							break;
					}
				}
				if(cbTime.Checked)
				{
					comp++;
					// Indices follow the cbTimeOptions items: creation, last access, last write.
					switch(cbTimeOptions.SelectedIndex)
					{
						case 0:
							// Both ends count, so a file created at 23:59:59 on the To day still
							// matches.
							if((From <= fi.CreationTime) && (fi.CreationTime <= To))
								eq[comp-1] = true;
							else
								eq[comp-1] = false;
							break;
						case 1:
							if((From <= fi.LastAccessTime) && (fi.LastAccessTime <= To))
								eq[comp-1] = true;
							else
								eq[comp-1] = false;
							break;
						case 2:
							if((From <= fi.LastWriteTime) && (fi.LastWriteTime <= To))
								eq[comp-1] = true;
							else
								eq[comp-1] = false;
							break;
					}
				}
				if(cbAttributes.Checked)
				{
					comp++;
					meta = com.GetFileAttributes(dirName+"\\"+name).ToString().ToLower();

					// All four flags must match exactly, so an unchecked box means the file must
					// not have that attribute. The flags are found by substring search in the
					// lower-cased attribute text.
					if(((meta.IndexOf("archive") != -1) == vwFiles[0]) && 
						((meta.IndexOf("hidden") != -1) == vwFiles[1]) && 
						((meta.IndexOf("system") != -1) == vwFiles[2]) && 
						((meta.IndexOf("readonly") != -1) == vwFiles[3]))
						eq[comp-1] = true;
					else
						eq[comp-1] = false;
				}
				// comp counts the enabled filters, in order size, time, attributes. A file is kept
				// only if every enabled filter matched, and eq has room for all three.
				switch(comp)
				{
					case 1:
						if(eq[0])
							newFiles.Add(name);
						break;
					case 2:
						if(eq[0] && eq[1])
							newFiles.Add(name);
						break;
					case 3:
						if(eq[0] && eq[1] && eq[2])
							newFiles.Add(name);
						break;
				}
			}
			// The parameter is reused to hold the result.
			files = new string[newFiles.Count];
			for(n=0;n<newFiles.Count;n++)
				files[n] = newFiles[n].ToString();
			return files;
		}

		/// <summary>
		/// Searches depth first: the files of dirName are added before any subfolder is entered,
		/// and rows accumulate in lvResult across all recursive calls.
		/// </summary>
		private void SearchFiles(string dirName)
		{
			NumericComparer numComp = new NumericComparer();
			string fileName;
			// The mask filters files only. Every subfolder is still searched below.
			string[] files = Directory.GetFiles(dirName,mask);
			short i;
			if(files.Length != 0)
			{
				for(i=0;i<files.Length;i++)
				{
					// Keep only the file name. EnhancedFilter and the loop below rebuild the full
					// path from dirName.
					files[i] = Path.GetFileName(files[i]);
				}
				if(cbSize.Checked || cbTime.Checked || cbAttributes.Checked)
					files = EnhancedFilter(dirName,files);
				numComp = new NumericComparer();
				// Each folder's names are sorted with NumericComparer before their rows are added,
				// so rows appear folder by folder in that order.
				Array.Sort(files,numComp);
				FileInfo fi;
				ListViewItem item;
				Icon ico;
				foreach(string file in files)
				{
					// The returned icon handle is added to imgLst before DestroyIcon releases it,
					// so the two calls must stay in this order.
					Win32.SHGetFileInfo(dirName+"\\"+file,0,ref shinfo,(uint)Marshal.SizeOf(shinfo),Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON);
					ico = Icon.FromHandle(shinfo.hIcon);
					imgLst.Images.Add(ico);
					Win32.DestroyIcon(shinfo.hIcon);
					fi = new FileInfo(dirName+"\\"+file);
					item = new ListViewItem();
					// The second argument is the sort key: the name, the length in bytes so Size
					// sorts by number rather than by text, and the lower-cased root.
					item.SubItems[0] = 
						new LVSubItem(file,file, 1);
					// The shown size text comes from com.GetFileSize, while the raw byte count is
					// the sort key.
					item.SubItems.Add(new LVSubItem(com.GetFileSize(fi.FullName),fi.Length,1));
					item.SubItems.Add(new LVSubItem(com.GetFullRoot(dirName),com.GetFullRoot(dirName).ToLower(),1));
					// The image index works only because icnIndex advances once per
					// imgLst.Images.Add. bSearch_Click resets both together before each search.
					item.ImageIndex = icnIndex++;
					// Rows alternate between two greens. line is reset at the start of each
					// search.
					if(line)
						item.BackColor = Color.FromArgb(182,255,182);
					else
						item.BackColor = Color.FromArgb(192,255,192);
					line=!line;
                    lvResult.Items.Add(item);
				}
			}
			
			bool onFlashDrive, rootOnFlashDrive;
            // files is reused for the subfolder list.
            files = Directory.GetDirectories(dirName);
			// Each subfolder's path is joined to dirName, as the file paths are.
			for(i=0;i<files.Length;i++)
				files[i] = dirName+"\\"+Path.GetFileName(files[i]);
			// Only the folders that Filter_Dirs returns are sorted and searched.
			files = com.Filter_Dirs(files,dirName);
			numComp = new NumericComparer();
			Array.Sort(files,numComp);
			ArrayList tmpNames = new ArrayList(files);
			rootOnFlashDrive = false;
			// A root under a flash drive path (".\" + drive) marks this search as inside that
			// drive.
			foreach(string drive in com.FlashDrives)
			{
				// IndexOf(...) == 0 is a case-insensitive prefix test; for example, a root of
				// ".\card\docs" matches a drive named "Card".
				if(root.ToLower().IndexOf(".\\"+drive.ToLower()) == 0)
				{
					rootOnFlashDrive = true;
					break;
				}
			}
			// Each kept subfolder gets its own recursive call, which again lists its files first.
			foreach(string tmpName in tmpNames)
			{
				onFlashDrive = false;
				foreach(string drive in com.FlashDrives)
				{
					if(tmpName.ToLower().IndexOf(".\\"+drive.ToLower()) == 0)
					{
						onFlashDrive = true;
						break;
					}
				}
				// When searching from the current root outside a flash drive, subfolders that are
				// flash drives are skipped. In everywhere mode they are searched.
				if(rbFromCurrent.Checked && !rootOnFlashDrive && onFlashDrive)
					continue;
				SearchFiles(tmpName);
			}
		}

		/// <summary>
		/// Copies every option into fields first, because SearchFiles and EnhancedFilter read those
		/// fields and not the controls during the recursion.
		/// </summary>
		private void bSearch_Click(object sender, System.EventArgs e)
		{
			mask = tbMask.Text;
			// From is midnight of the first picked day and To is 23:59:59 of the last, so both
			// days count in full. Picking the same day twice covers that whole day.
			From = new DateTime(dtpFrom.Value.Year,dtpFrom.Value.Month,dtpFrom.Value.Day,0,0,0);
			To = new DateTime(dtpTo.Value.Year,dtpTo.Value.Month,dtpTo.Value.Day,23,59,59);
			line = false;
			if(cbAttributes.Checked)
			{
				// vwFiles is built only here, and EnhancedFilter reads it only when cbAttributes
				// is checked.
				vwFiles = new bool[4];
				vwFiles[0] = cbArchive.Checked;
				vwFiles[1] = cbHidden.Checked;
				vwFiles[2] = cbSystem.Checked;
				vwFiles[3] = cbReadonly.Checked;
			}
			Cursor.Current = Cursors.WaitCursor;
			// "." is the top of the search everywhere.
			if(rbEverywhere.Checked)
				root = ".";
			lvResult.Items.Clear();
			// BeginUpdate is paired with EndUpdate below, and imgLst and icnIndex are reset
			// together so the image indexes restart at 0.
			lvResult.BeginUpdate();
			imgLst.Images.Clear();
			icnIndex = 0;
			// An exception stops the whole search. Items found so far stay listed, and EndUpdate
			// still runs after the message.
			try
			{
				SearchFiles(root);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			lvResult.EndUpdate();
			Cursor.Current = Cursors.Default;
			// Index 1 is the Result tab, which is shown even when the search failed or found
			// nothing.
			tcMain.SelectedIndex = 1;
		}

		/// <summary>
		/// Closes with Cancel and leaves root unchanged by Choose.
		/// </summary>
		private void miCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
	
		}

		/// <summary>
		/// com and root must already be set, since both are read here.
		/// </summary>
		private void frmSearch_Load(object sender, System.EventArgs e)
		{
			// At the device root there is no current folder, so only searching everywhere is
			// allowed.
			if(root == com.DeviceName)
			{
				rbFromCurrent.Enabled = false;
				rbEverywhere.Checked = true;
			}
			tbMask.Focus();
			// Puts the caret after the default "*.*" text.
			tbMask.SelectionStart = tbMask.Text.Length;
		}

		/// <summary>
		/// Converts a display root into a path for file IO: a leading "INTERNAL" becomes ".", a
		/// path that starts with a flash drive name gets ".\" in front, and any other path is
		/// returned unchanged.
		/// </summary>
		private string FullIOPath(string fp)
		{
			if(fp.IndexOf(@"INTERNAL") == 0)
			{
				// "INTERNAL" is 8 characters and is replaced by ".", so "INTERNAL\Docs" becomes
				// ".\Docs". Flash drive paths get ".\" in front.
				return "." + fp.Substring(8);
			}
			else
			{
				foreach(string drive in com.FlashDrives)
				{
					// fp is upper-cased but drive is not, so only a FlashDrives entry stored in
					// capitals can match here.
					if(fp.ToUpper().IndexOf(drive) == 0)
						return ".\\"+fp;
				}
				return fp;
			}
		}

		private void miChoose_Click(object sender, System.EventArgs e)
		{
			// With no row selected the dialog stays open.
			if(lvResult.SelectedIndices.Count == 0) return;	
			// Column 2 holds the display root from GetFullRoot. FullIOPath turns it back into a
			// path for the file system.
			root = FullIOPath(lvResult.Items[lvResult.SelectedIndices[0]].SubItems[2].Text);			
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Only the four options that take a number enable the numeric box. The combo itself is
		/// enabled only while Size is checked, so this runs only with that box checked.
		/// </summary>
		private void cbSizeOption_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(cbSizeOption.SelectedIndex)
			{
				case 3:
					tbSize.Enabled = true;
					break;
				case 4:
					tbSize.Enabled = true;
					break;
				case 5:
					tbSize.Enabled = true;
					break;
				case 6:
					tbSize.Enabled = true;
					break;
				default:
					tbSize.Enabled = false;
					break;
			}
		}

		private void cbSize_CheckStateChanged(object sender, System.EventArgs e)
		{
			cbSizeOption.Enabled = cbSize.Checked;
			// Only options 3-6 take a number, so tbSize follows the check box just for them.
			if(cbSizeOption.SelectedIndex > 2)
				tbSize.Enabled = cbSize.Checked;
		}

		/// <summary>
		/// The whole date group follows the Time check box.
		/// </summary>
		private void cbTime_CheckStateChanged(object sender, System.EventArgs e)
		{
			dtpFrom.Enabled = dtpTo.Enabled = cbTimeOptions.Enabled = lDateTime.Enabled = lDateTimeAnd.Enabled = cbTime.Checked;
		}

		/// <summary>
		/// The four attribute boxes can be changed only while Attributes is checked.
		/// </summary>
		private void cbAttributes_CheckStateChanged(object sender, System.EventArgs e)
		{
			cbArchive.Enabled = cbHidden.Enabled = cbReadonly.Enabled = cbSystem.Enabled = cbAttributes.Checked;
		}

		/// <summary>
		/// The soft keyboard shows only while the mask box has focus.
		/// </summary>
		private void tbMask_GotFocus(object sender, System.EventArgs e)
		{
			inputPanel.Enabled = true;
		}

		/// <summary>
		/// Hides the soft keyboard again once the mask box loses focus.
		/// </summary>
		private void tbMask_LostFocus(object sender, System.EventArgs e)
		{
			inputPanel.Enabled = false;
		}

		/// <summary>
		/// Uses the primary screen's bounds, not the form's size, to decide between landscape and
		/// portrait.
		/// </summary>
		private void frmSearch_Resize(object sender, System.EventArgs e)
		{
			// In landscape the panel moves 48 pixels right.
			if(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width > System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
			{
				pTabFirst.Location = new System.Drawing.Point(48,0);
			}
			else
			{
				pTabFirst.Location = new System.Drawing.Point(0,0);
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// The designer sets the defaults the code relies on: Search from the current root is
		/// checked, the mask is "*.*", and every filter control starts disabled until its check box
		/// is ticked.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSearch));
			this.tcMain = new System.Windows.Forms.TabControl();
			this.tpSearchOptions = new System.Windows.Forms.TabPage();
			this.pTabFirst = new System.Windows.Forms.Panel();
			this.cbAttributes = new System.Windows.Forms.CheckBox();
			this.cbReadonly = new System.Windows.Forms.CheckBox();
			this.cbSystem = new System.Windows.Forms.CheckBox();
			this.cbHidden = new System.Windows.Forms.CheckBox();
			this.cbArchive = new System.Windows.Forms.CheckBox();
			this.dtpTo = new System.Windows.Forms.DateTimePicker();
			this.lDateTimeAnd = new System.Windows.Forms.Label();
			this.dtpFrom = new System.Windows.Forms.DateTimePicker();
			this.lDateTime = new System.Windows.Forms.Label();
			this.cbTimeOptions = new System.Windows.Forms.ComboBox();
			this.cbTime = new System.Windows.Forms.CheckBox();
			this.tbSize = new System.Windows.Forms.NumericUpDown();
			this.cbSizeOption = new System.Windows.Forms.ComboBox();
			this.cbSize = new System.Windows.Forms.CheckBox();
			this.lEnhancedOptions = new System.Windows.Forms.Label();
			this.lSearchDirection = new System.Windows.Forms.Label();
			this.bSearch = new System.Windows.Forms.Button();
			this.rbFromCurrent = new System.Windows.Forms.RadioButton();
			this.lMask = new System.Windows.Forms.Label();
			this.rbEverywhere = new System.Windows.Forms.RadioButton();
			this.tbMask = new System.Windows.Forms.TextBox();
			this.tpSearchResult = new System.Windows.Forms.TabPage();
			this.lvResult = new System.Windows.Forms.ListView();
			this.imgLst = new System.Windows.Forms.ImageList();
			this.mm = new System.Windows.Forms.MainMenu();
			this.miChoose = new System.Windows.Forms.MenuItem();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.tcMain.SuspendLayout();
			this.tpSearchOptions.SuspendLayout();
			this.pTabFirst.SuspendLayout();
			this.tpSearchResult.SuspendLayout();
			this.SuspendLayout();
			// 
			// tcMain
			// 
			this.tcMain.Controls.Add(this.tpSearchOptions);
			this.tcMain.Controls.Add(this.tpSearchResult);
			this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tcMain.Location = new System.Drawing.Point(0, 0);
			this.tcMain.Name = "tcMain";
			this.tcMain.SelectedIndex = 0;
			this.tcMain.Size = new System.Drawing.Size(480, 536);
			this.tcMain.TabIndex = 17;
			// 
			// tpSearchOptions
			// 
			this.tpSearchOptions.AutoScroll = true;
			this.tpSearchOptions.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.tpSearchOptions.Controls.Add(this.pTabFirst);
			this.tpSearchOptions.Location = new System.Drawing.Point(0, 0);
			this.tpSearchOptions.Name = "tpSearchOptions";
			this.tpSearchOptions.Size = new System.Drawing.Size(480, 492);
			this.tpSearchOptions.Text = "Options";
			// 
			// pTabFirst
			// 
			this.pTabFirst.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.pTabFirst.Controls.Add(this.cbAttributes);
			this.pTabFirst.Controls.Add(this.cbReadonly);
			this.pTabFirst.Controls.Add(this.cbSystem);
			this.pTabFirst.Controls.Add(this.cbHidden);
			this.pTabFirst.Controls.Add(this.cbArchive);
			this.pTabFirst.Controls.Add(this.dtpTo);
			this.pTabFirst.Controls.Add(this.lDateTimeAnd);
			this.pTabFirst.Controls.Add(this.dtpFrom);
			this.pTabFirst.Controls.Add(this.lDateTime);
			this.pTabFirst.Controls.Add(this.cbTimeOptions);
			this.pTabFirst.Controls.Add(this.cbTime);
			this.pTabFirst.Controls.Add(this.tbSize);
			this.pTabFirst.Controls.Add(this.cbSizeOption);
			this.pTabFirst.Controls.Add(this.cbSize);
			this.pTabFirst.Controls.Add(this.lEnhancedOptions);
			this.pTabFirst.Controls.Add(this.lSearchDirection);
			this.pTabFirst.Controls.Add(this.bSearch);
			this.pTabFirst.Controls.Add(this.rbFromCurrent);
			this.pTabFirst.Controls.Add(this.lMask);
			this.pTabFirst.Controls.Add(this.rbEverywhere);
			this.pTabFirst.Controls.Add(this.tbMask);
			this.pTabFirst.Location = new System.Drawing.Point(4, 0);
			this.pTabFirst.Name = "pTabFirst";
			this.pTabFirst.Size = new System.Drawing.Size(473, 490);
			// 
			// cbAttributes
			// 
			this.cbAttributes.ForeColor = System.Drawing.Color.FromArgb(0, 64, 64);
			this.cbAttributes.Location = new System.Drawing.Point(2, 400);
			this.cbAttributes.Name = "cbAttributes";
			this.cbAttributes.Size = new System.Drawing.Size(164, 40);
			this.cbAttributes.TabIndex = 32;
			this.cbAttributes.Text = "Attributes";
			this.cbAttributes.CheckStateChanged += new System.EventHandler(this.cbAttributes_CheckStateChanged);
			// 
			// cbReadonly
			// 
			this.cbReadonly.Enabled = false;
			this.cbReadonly.ForeColor = System.Drawing.Color.Black;
			this.cbReadonly.Location = new System.Drawing.Point(306, 444);
			this.cbReadonly.Name = "cbReadonly";
			this.cbReadonly.Size = new System.Drawing.Size(161, 40);
			this.cbReadonly.TabIndex = 36;
			this.cbReadonly.Text = "Read only";
			// 
			// cbSystem
			// 
			this.cbSystem.Enabled = false;
			this.cbSystem.ForeColor = System.Drawing.Color.Black;
			this.cbSystem.Location = new System.Drawing.Point(306, 402);
			this.cbSystem.Name = "cbSystem";
			this.cbSystem.Size = new System.Drawing.Size(136, 40);
			this.cbSystem.TabIndex = 35;
			this.cbSystem.Text = "System";
			// 
			// cbHidden
			// 
			this.cbHidden.Enabled = false;
			this.cbHidden.ForeColor = System.Drawing.Color.Black;
			this.cbHidden.Location = new System.Drawing.Point(170, 444);
			this.cbHidden.Name = "cbHidden";
			this.cbHidden.Size = new System.Drawing.Size(140, 40);
			this.cbHidden.TabIndex = 34;
			this.cbHidden.Text = "Hidden";
			// 
			// cbArchive
			// 
			this.cbArchive.Enabled = false;
			this.cbArchive.ForeColor = System.Drawing.Color.Black;
			this.cbArchive.Location = new System.Drawing.Point(170, 402);
			this.cbArchive.Name = "cbArchive";
			this.cbArchive.Size = new System.Drawing.Size(140, 40);
			this.cbArchive.TabIndex = 33;
			this.cbArchive.Text = "Archive";
			// 
			// dtpTo
			// 
			this.dtpTo.CustomFormat = "";
			this.dtpTo.Enabled = false;
			this.dtpTo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpTo.Location = new System.Drawing.Point(312, 344);
			this.dtpTo.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
			this.dtpTo.Name = "dtpTo";
			this.dtpTo.Size = new System.Drawing.Size(153, 33);
			this.dtpTo.TabIndex = 31;
			// 
			// lDateTimeAnd
			// 
			this.lDateTimeAnd.Enabled = false;
			this.lDateTimeAnd.ForeColor = System.Drawing.Color.Black;
			this.lDateTimeAnd.Location = new System.Drawing.Point(288, 346);
			this.lDateTimeAnd.Name = "lDateTimeAnd";
			this.lDateTimeAnd.Size = new System.Drawing.Size(26, 32);
			this.lDateTimeAnd.Text = "&&";
			// 
			// dtpFrom
			// 
			this.dtpFrom.CustomFormat = "";
			this.dtpFrom.Enabled = false;
			this.dtpFrom.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpFrom.Location = new System.Drawing.Point(128, 344);
			this.dtpFrom.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
			this.dtpFrom.Name = "dtpFrom";
			this.dtpFrom.Size = new System.Drawing.Size(160, 33);
			this.dtpFrom.TabIndex = 30;
			// 
			// lDateTime
			// 
			this.lDateTime.Enabled = false;
			this.lDateTime.ForeColor = System.Drawing.Color.Black;
			this.lDateTime.Location = new System.Drawing.Point(20, 346);
			this.lDateTime.Name = "lDateTime";
			this.lDateTime.Size = new System.Drawing.Size(106, 32);
			this.lDateTime.Text = "between";
			// 
			// cbTimeOptions
			// 
			this.cbTimeOptions.BackColor = System.Drawing.Color.Ivory;
			this.cbTimeOptions.Enabled = false;
			this.cbTimeOptions.ForeColor = System.Drawing.Color.Black;
			this.cbTimeOptions.Items.Add("creation");
			this.cbTimeOptions.Items.Add("last access");
			this.cbTimeOptions.Items.Add("last write");
			this.cbTimeOptions.Location = new System.Drawing.Point(186, 294);
			this.cbTimeOptions.Name = "cbTimeOptions";
			this.cbTimeOptions.Size = new System.Drawing.Size(279, 41);
			this.cbTimeOptions.TabIndex = 29;
			// 
			// cbTime
			// 
			this.cbTime.ForeColor = System.Drawing.Color.FromArgb(0, 64, 64);
			this.cbTime.Location = new System.Drawing.Point(2, 296);
			this.cbTime.Name = "cbTime";
			this.cbTime.Size = new System.Drawing.Size(180, 40);
			this.cbTime.TabIndex = 28;
			this.cbTime.Text = "The day of";
			this.cbTime.CheckStateChanged += new System.EventHandler(this.cbTime_CheckStateChanged);
			// 
			// tbSize
			// 
			this.tbSize.BackColor = System.Drawing.Color.Ivory;
			this.tbSize.Enabled = false;
			this.tbSize.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.tbSize.ForeColor = System.Drawing.Color.Black;
			this.tbSize.Increment = new System.Decimal(new int[] {
																	 5,
																	 0,
																	 0,
																	 0});
			this.tbSize.Location = new System.Drawing.Point(352, 230);
			this.tbSize.Name = "tbSize";
			this.tbSize.Size = new System.Drawing.Size(112, 40);
			this.tbSize.TabIndex = 27;
			// 
			// cbSizeOption
			// 
			this.cbSizeOption.BackColor = System.Drawing.Color.Ivory;
			this.cbSizeOption.Enabled = false;
			this.cbSizeOption.ForeColor = System.Drawing.Color.Black;
			this.cbSizeOption.Items.Add("small       (< 1 Kb)");
			this.cbSizeOption.Items.Add("medium  (< 1 Mb)");
			this.cbSizeOption.Items.Add("big         (> 1 Mb)");
			this.cbSizeOption.Items.Add("less  then      (Kb)");
			this.cbSizeOption.Items.Add("more then     (Kb)");
			this.cbSizeOption.Items.Add("less  then      (Mb)");
			this.cbSizeOption.Items.Add("more then     (Mb)");
			this.cbSizeOption.Location = new System.Drawing.Point(104, 230);
			this.cbSizeOption.Name = "cbSizeOption";
			this.cbSizeOption.Size = new System.Drawing.Size(244, 41);
			this.cbSizeOption.TabIndex = 26;
			this.cbSizeOption.SelectedIndexChanged += new System.EventHandler(this.cbSizeOption_SelectedIndexChanged);
			// 
			// cbSize
			// 
			this.cbSize.ForeColor = System.Drawing.Color.FromArgb(0, 64, 64);
			this.cbSize.Location = new System.Drawing.Point(2, 230);
			this.cbSize.Name = "cbSize";
			this.cbSize.Size = new System.Drawing.Size(100, 40);
			this.cbSize.TabIndex = 25;
			this.cbSize.Text = "Size";
			this.cbSize.CheckStateChanged += new System.EventHandler(this.cbSize_CheckStateChanged);
			// 
			// lEnhancedOptions
			// 
			this.lEnhancedOptions.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
			this.lEnhancedOptions.ForeColor = System.Drawing.Color.Indigo;
			this.lEnhancedOptions.Location = new System.Drawing.Point(6, 194);
			this.lEnhancedOptions.Name = "lEnhancedOptions";
			this.lEnhancedOptions.Size = new System.Drawing.Size(218, 32);
			this.lEnhancedOptions.Text = "Enhanced options";
			// 
			// lSearchDirection
			// 
			this.lSearchDirection.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
			this.lSearchDirection.ForeColor = System.Drawing.Color.Indigo;
			this.lSearchDirection.Location = new System.Drawing.Point(6, 58);
			this.lSearchDirection.Name = "lSearchDirection";
			this.lSearchDirection.Size = new System.Drawing.Size(186, 32);
			this.lSearchDirection.Text = "Search direction";
			// 
			// bSearch
			// 
			this.bSearch.BackColor = System.Drawing.Color.Green;
			this.bSearch.ForeColor = System.Drawing.Color.FromArgb(192, 255, 192);
			this.bSearch.Location = new System.Drawing.Point(405, 6);
			this.bSearch.Name = "bSearch";
			this.bSearch.Size = new System.Drawing.Size(64, 42);
			this.bSearch.TabIndex = 22;
			this.bSearch.Text = "ok";
			this.bSearch.Click += new System.EventHandler(this.bSearch_Click);
			// 
			// rbFromCurrent
			// 
			this.rbFromCurrent.Checked = true;
			this.rbFromCurrent.ForeColor = System.Drawing.Color.Black;
			this.rbFromCurrent.Location = new System.Drawing.Point(6, 136);
			this.rbFromCurrent.Name = "rbFromCurrent";
			this.rbFromCurrent.Size = new System.Drawing.Size(460, 40);
			this.rbFromCurrent.TabIndex = 24;
			this.rbFromCurrent.Text = "Search from the current root";
			// 
			// lMask
			// 
			this.lMask.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lMask.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.lMask.Location = new System.Drawing.Point(6, 12);
			this.lMask.Name = "lMask";
			this.lMask.Size = new System.Drawing.Size(134, 32);
			this.lMask.Text = "The mask";
			// 
			// rbEverywhere
			// 
			this.rbEverywhere.ForeColor = System.Drawing.Color.Black;
			this.rbEverywhere.Location = new System.Drawing.Point(6, 96);
			this.rbEverywhere.Name = "rbEverywhere";
			this.rbEverywhere.Size = new System.Drawing.Size(368, 40);
			this.rbEverywhere.TabIndex = 23;
			this.rbEverywhere.TabStop = false;
			this.rbEverywhere.Text = "Search everywhere";
			// 
			// tbMask
			// 
			this.tbMask.BackColor = System.Drawing.Color.White;
			this.tbMask.ForeColor = System.Drawing.Color.Black;
			this.tbMask.Location = new System.Drawing.Point(140, 6);
			this.tbMask.Name = "tbMask";
			this.tbMask.Size = new System.Drawing.Size(263, 41);
			this.tbMask.TabIndex = 21;
			this.tbMask.Text = "*.*";
			this.tbMask.LostFocus += new System.EventHandler(this.tbMask_LostFocus);
			this.tbMask.GotFocus += new System.EventHandler(this.tbMask_GotFocus);
			// 
			// tpSearchResult
			// 
			this.tpSearchResult.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.tpSearchResult.Controls.Add(this.lvResult);
			this.tpSearchResult.Location = new System.Drawing.Point(0, 0);
			this.tpSearchResult.Name = "tpSearchResult";
			this.tpSearchResult.Size = new System.Drawing.Size(480, 492);
			this.tpSearchResult.Text = "Result";
			// 
			// lvResult
			// 
			this.lvResult.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
			this.lvResult.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvResult.ForeColor = System.Drawing.Color.Black;
			this.lvResult.FullRowSelect = true;
			this.lvResult.Location = new System.Drawing.Point(0, 0);
			this.lvResult.Name = "lvResult";
			this.lvResult.Size = new System.Drawing.Size(480, 492);
			this.lvResult.SmallImageList = this.imgLst;
			this.lvResult.TabIndex = 5;
			this.lvResult.View = System.Windows.Forms.View.Details;
			// 
			// imgLst
			// 
			this.imgLst.ImageSize = new System.Drawing.Size(32, 32);
			// 
			// mm
			// 
			this.mm.MenuItems.Add(this.miChoose);
			this.mm.MenuItems.Add(this.miCancel);
			// 
			// miChoose
			// 
			this.miChoose.Text = "Choose";
			this.miChoose.Click += new System.EventHandler(this.miChoose_Click);
			// 
			// miCancel
			// 
			this.miCancel.Text = "Cancel";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			// 
			// inputPanel
			// 
			this.inputPanel.Enabled = true;
			// 
			// frmSearch
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.ClientSize = new System.Drawing.Size(480, 536);
			this.ControlBox = false;
			this.Controls.Add(this.tcMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = new System.Drawing.Point(0, 52);
			this.Menu = this.mm;
			this.MinimizeBox = false;
			this.Name = "frmSearch";
			this.Text = "Search files";
			this.Resize += new System.EventHandler(this.frmSearch_Resize);
			this.Load += new System.EventHandler(this.frmSearch_Load);
			this.tcMain.ResumeLayout(false);
			this.tpSearchOptions.ResumeLayout(false);
			this.pTabFirst.ResumeLayout(false);
			this.tpSearchResult.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Frees the designer container's components before the base form is disposed.
		/// </summary>
		protected override void Dispose(bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Declarations for the coredll.dll shell calls that supply the row icons.
		/// </summary>
		private class Win32
		{
			public const uint SHGFI_ICON = 0x100;
			public const uint SHGFI_LARGEICON = 0x0;
			public const uint SHGFI_SMALLICON = 0x1;

			//to get the Icon
			[DllImport("coredll.dll")]
			public static extern IntPtr SHGetFileInfo(string pszPath, 
				uint dwFileAttributes,
				ref SHFILEINFO psfi,
				uint cbSizeFileInfo,
				uint uFlags);

			//the Icon belongs to the caller; the image list keeps its own copy
			[DllImport("coredll.dll")]
			public static extern bool DestroyIcon(IntPtr hIcon);
		}

		/// <summary>
		/// Field order and the fixed string sizes (260, 80) give the layout SHGetFileInfo fills.
		/// </summary>
		public struct SHFILEINFO
		{
			/// <summary>
			/// The only field SearchFiles reads; the icon it refers to is released with DestroyIcon
			/// after each use.
			/// </summary>
			public IntPtr hIcon;
			public IntPtr iIcon;
			public uint dwAttributes;
			[MarshalAs( UnmanagedType.ByValTStr, SizeConst = 260 )]
			public string szDisplayName;
			[MarshalAs( UnmanagedType.ByValTStr, SizeConst = 80 )]
			public string szTypeName;
		};
	}
}
