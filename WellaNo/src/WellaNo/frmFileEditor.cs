/*
 * Shows a text file in a multiline text box on Windows CE and lets the user edit, search, reformat
 * and save it. The caller sets FilePath, FileName, EditorType and Caption before showing the form.
 * The Load handler reads the file in EDIT and VIEW modes; any other mode starts empty and asks for
 * a name only when saving. Menu items and toolbar picture boxes share the same handlers, and most
 * picture boxes repeat the enable checks that the menu Popup applies. Close leaves DialogResult as
 * Cancel, while a successful save sets OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.IO;


namespace WellaNo
	{
	public class frmFileEditor : System.Windows.Forms.Form
		{
		private System.Windows.Forms.MainMenu		mainMenu;
		private System.Windows.Forms.TextBox		tbEditor;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
		private System.Windows.Forms.MenuItem		miClose;
		private System.Windows.Forms.MenuItem		miMenu;
		private System.Windows.Forms.MenuItem		miWordWrap;
		private System.Windows.Forms.MenuItem		miFont;
		private System.Windows.Forms.Panel			pTools;
		private System.Windows.Forms.PictureBox		pbCopy;
		private System.Windows.Forms.PictureBox		pbFont;
		private System.Windows.Forms.PictureBox		pbWordWrap;
		private System.Windows.Forms.PictureBox		pbFindNext;
		private System.Windows.Forms.PictureBox		pbFind;
		private System.Windows.Forms.PictureBox		pbUndo;
		private System.Windows.Forms.PictureBox		pbPaste;
		private System.Windows.Forms.PictureBox		pbCut;
		private System.Windows.Forms.MenuItem		miCopy;
		private System.Windows.Forms.MenuItem		miCut;
		private System.Windows.Forms.MenuItem		miPaste;
		private System.Windows.Forms.MenuItem		miSeparator2;
		private System.Windows.Forms.MenuItem		miUndo;
		private System.Windows.Forms.MenuItem		miSeparator3;
		private System.Windows.Forms.MenuItem		miFind;
		private System.Windows.Forms.MenuItem		miFindNext;
		private System.Windows.Forms.MenuItem		miSeparator4;
		/// <summary>
		/// Bare name of the file, joined with filePath by FullFilePath; in CREATE mode it is
		/// replaced by the name typed at save time.
		/// </summary>
		private string								fileName;
		private string								filePath;
		/// <summary>
		/// Mode chosen by the caller. Load may downgrade EDIT to VIEW for a read-only file, which
		/// then blocks every editing command and hides the input panel.
		/// </summary>
		private EditorTypes							editorType;
		private System.Windows.Forms.MenuItem		miSeparator1;
		private System.Windows.Forms.MenuItem		miSave;
		private System.ComponentModel.IContainer	components					= null;
		/// <summary>
		/// Text length recorded after loading, or 0 for a new file. Close compares against it to
		/// decide whether to offer saving.
		/// </summary>
		private int									prevFileLength;
		/// <summary>
		/// Stored by the Caption setter and copied to the form title in Load, so it must be set
		/// before the form is shown.
		/// </summary>
		private string								strCaption;

		public string FileName
			{
			get { return fileName; }
			set { fileName = value; }
			}

		public string FilePath
			{
			get { return filePath; }
			set { filePath = value; }
			}

		/// <summary>
		/// Path.Combine inserts a separator only when filePath lacks one, so both "\\Docs" and
		/// "\\Docs\\" work.
		/// </summary>
		public string FullFilePath
			{
			get { return Path.Combine(filePath, fileName); }
			}

		public EditorTypes EditorType
			{
			set { editorType = value; }
			}

		public string Caption
			{
			set { strCaption = value; }
			}

		public frmFileEditor()
			{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			}

		/// <summary>
		/// Replaces the whole text box content with the file's text. Any failure is reported in a
		/// message box and yields false, so callers only need the bool; the read-only/in-use
		/// message is shown only for access denial.
		/// </summary>
		bool OpenFile()
			{
			try
				{
				using ( StreamReader sr = new StreamReader(FullFilePath) )
					tbEditor.Text	= sr.ReadToEnd();							//слава Богу оно читает все!
				}
			catch (IOException se)
				{
				MessageBox.Show(se.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return false;
				}
			catch ( UnauthorizedAccessException ue )
				{
				MessageBox.Show("Can't open '" + fileName + "'.\n Be certain that the file is not write-protected and is not currently in use.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return false;
				}
			catch ( Exception e )
				{
				MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return false;
				}
			return true;
			}

		/// <summary>
		/// Overwrites the file (append is false) with the whole text box content and reports
		/// failure the same way as OpenFile. The callers leave the form open when it returns false.
		/// </summary>
		bool SaveFile()
			{
			try
				{
				using ( StreamWriter sw = new StreamWriter(FullFilePath, false) )
					sw.Write(tbEditor.Text);
				}
			catch ( IOException e )
				{
				MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return false;
				}
			catch ( UnauthorizedAccessException ue )
				{
				MessageBox.Show("Can't save '" + fileName + "'.\n Be certain that the file is not write-protected and is not currently in use.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return false;
				}
			catch ( Exception e )
				{
				MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return false;
				}
			return true;
			}

		/// <summary>
		/// Last search string, shared by Find, the Find dialog and Find next. Empty means no search
		/// is active.
		/// </summary>
		string findLetters = "";

		/// <summary>
		/// Matches case-insensitively by lowering both the text and the search string. On a hit it
		/// selects the match and scrolls to it; the bool tells the caller whether Find next may
		/// stay enabled.
		/// </summary>
		bool Find(bool next)
			{
			// Find next starts one past the current selection so the match already selected is
			// skipped. With "abcabc" and "bc" selected at 1, the search resumes at 2 and finds 4.
			// The search never wraps back to the start; from the end of the text it finds nothing.
			int			index	= next ? Math.Min(tbEditor.SelectionStart + 1, tbEditor.TextLength) : tbEditor.SelectionStart;
			index		= tbEditor.Text.ToLower().IndexOf(findLetters.ToLower(), index);
			if ( index == -1 )
				{
				if ( ! next )
					MessageBox.Show("The text wasn't found.", "", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
				else
					MessageBox.Show("The find reached the ending point of the search", "", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
				return false;
				}
			tbEditor.SelectionStart	= index;
			tbEditor.SelectionLength= findLetters.Length;
			tbEditor.ScrollToCaret();
			return true;
			}

		/// <summary>
		/// Runs once before the form appears, so a load failure sets Cancel and closes the form
		/// before the user can edit.
		/// </summary>
		private void frmFileEditor_Load(object sender, System.EventArgs e)
			{
			this.Text = strCaption;
			switch ( editorType )
				{
				case EditorTypes.EDIT:
				// The FileInfo is created before reading but its attributes are checked only after
				// a successful read.
				FileInfo	fi = new FileInfo(FullFilePath);
				bool		t  = OpenFile();
				if ( ! t )
					{
					DialogResult		= DialogResult.Cancel;
					this.Close();
					// The input panel is turned off explicitly because closing from Load still
					// leaves it showing otherwise.
					inputPanel.Enabled	= false;
					}
				else
					{
					prevFileLength		= tbEditor.TextLength;
					// FileAttributes.ToString lists the set flags by name, e.g. "ReadOnly,
					// Archive", so finding "readonly" in the lowered string means the read-only
					// flag is set.
					t					= fi.Attributes.ToString().ToLower().IndexOf("readonly") == -1;
					if ( ! t )
						{
						MessageBox.Show("You can't edit this file, because it is meant only for reading.", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						// Switching to VIEW here, not just making the box read-only, makes the
						// menu, toolbar and Close handlers treat the file as view-only.
						editorType					= EditorTypes.VIEW;
						tbEditor.ReadOnly	= true;
						}
					else
						tbEditor.ReadOnly = false;
					}
				break;

				case EditorTypes.VIEW:
				t = OpenFile();
				if ( ! t )
					{
					DialogResult		= DialogResult.Cancel;
					this.Close();
					inputPanel.Enabled	= false;
					}
				else
					{
					tbEditor.ReadOnly	= true;
					inputPanel.Enabled	= false;
					}
				break;

				// New file (CREATE): nothing is read, and a baseline of 0 means any typed text
				// counts as a change on Close.
				default:
				prevFileLength			= 0;
				break;
				}
			}

		/// <summary>
		/// Draws a one-pixel frame; Width - 1 and Height - 1 keep the right and bottom edges inside
		/// the panel.
		/// </summary>
		private void pTools_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
			{
			using ( Pen pen = new Pen(Color.Black, 1) )
				e.Graphics.DrawRectangle(pen, 0, 0, pTools.Width - 1, pTools.Height - 1);
			}


		/// <summary>
		/// Lays controls out at fixed pixel positions for one of two orientations. VIEW mode gets a
		/// taller text box (529 vs 370 in portrait) because the soft input panel is disabled and
		/// leaves that space free.
		/// </summary>
		private void frmFileEditor_Resize(object sender, System.EventArgs e)
			{
			// A square screen counts as portrait. The toolbar becomes one column of eight buttons
			// in portrait and two columns of four in landscape.
			if ( Screen.PrimaryScreen.Bounds.Width <= Screen.PrimaryScreen.Bounds.Height )		//портретная ориентация
				{
				tbEditor.Location	= new Point(4, 4);
				if ( editorType == EditorTypes.VIEW )
					{
					tbEditor.Size	= new Size(430, 529);
					inputPanel.Enabled = false;
					}
				else
					{
					tbEditor.Size	= new Size(430, 370);
					inputPanel.Enabled = true;
					}
				pTools.Location		= new Point(436, 6);
				pTools.Size			= new Size(42, 368);

				pbFont.Location		= new Point(4, 330);
				pbFont.Size			= new Size(32, 32);

				pbWordWrap.Location	= new Point(4, 294);
				pbWordWrap.Size		= new Size(32, 32);

				pbFindNext.Location	= new Point(4, 234);
				pbFindNext.Size		= new Size(32, 32);

				pbFind.Location		= new Point(4, 200);
				pbFind.Size			= new Size(32, 32);

				pbUndo.Location		= new Point(4, 136);
				pbUndo.Size			= new Size(32, 32);

				pbPaste.Location	= new Point(4, 76);
				pbPaste.Size		= new Size(32, 32);

				pbCut.Location		= new Point(4, 40);
				pbCut.Size			= new Size(32, 32);

				pbCopy.Location		= new Point(4, 4);
				pbCopy.Size			= new Size(32, 32);
				}
			else
				{
				tbEditor.Location	= new Point(4, 4);
				if ( editorType == EditorTypes.VIEW )
					{
					tbEditor.Size	= new Size(552, 369);
					inputPanel.Enabled = false;
					}
				else
					{
					tbEditor.Size	= new Size(552, 210);
					inputPanel.Enabled = true;
					}
				pTools.Location		= new Point(559, 5);
				pTools.Size			= new Size(78, 148);

				pbFont.Location		= new Point(42, 112);
				pbFont.Size			= new Size(32, 32);

				pbWordWrap.Location	= new Point(42, 76);
				pbWordWrap.Size		= new Size(32, 32);

				pbFindNext.Location	= new Point(42, 40);
				pbFindNext.Size		= new Size(32, 32);

				pbFind.Location		= new Point(42, 4);
				pbFind.Size			= new Size(32, 32);

				pbUndo.Location		= new Point(4, 112);
				pbUndo.Size			= new Size(32, 32);

				pbPaste.Location	= new Point(4, 76);
				pbPaste.Size		= new Size(32, 32);

				pbCut.Location		= new Point(4, 40);
				pbCut.Size			= new Size(32, 32);

				pbCopy.Location		= new Point(4, 4);
				pbCopy.Size			= new Size(32, 32);
				}
			}

		private void frmFileEditor_Closed(object sender, System.EventArgs e)
			{
			inputPanel.Enabled = false;
			}

		/// <summary>
		/// Recomputed each time the menu opens, so the items reflect the current selection,
		/// clipboard and undo state. In VIEW mode even Copy is disabled.
		/// </summary>
		private void miMenu_Popup(object sender, System.EventArgs e)
			{
			miCopy.Enabled	= tbEditor.SelectionLength > 0 && editorType != EditorTypes.VIEW;
			miCut.Enabled	= tbEditor.SelectionLength > 0 && editorType != EditorTypes.VIEW;
			miPaste.Enabled	= Clipboard.GetDataObject().GetDataPresent(DataFormats.Text) && editorType != EditorTypes.VIEW;
			miUndo.Enabled	= tbEditor.CanUndo && editorType != EditorTypes.VIEW;
			miSave.Enabled	= editorType != EditorTypes.VIEW;
			}

		private void miCopy_Click(object sender, System.EventArgs e)
			{
			Clipboard.SetDataObject(tbEditor.SelectedText);
			}

		/// <summary>
		/// Setting Text resets the selection, so the start is saved first and the caret is put back
		/// where the cut text began.
		/// </summary>
		private void miCut_Click(object sender, System.EventArgs e)
			{
			Clipboard.SetDataObject(tbEditor.SelectedText);
			int	ss			= tbEditor.SelectionStart;
			tbEditor.Text	= tbEditor.Text.Remove(tbEditor.SelectionStart, tbEditor.SelectionLength);
			tbEditor.SelectionStart = ss;
			}

		/// <summary>
		/// With a selection, the user chooses to replace it or, on No, to insert right after it.
		/// The caret ends just past the pasted text; e.g. "hello" with the caret at 2 and "XY"
		/// pasted gives "heXYllo" with the caret at 4.
		/// </summary>
		private void miPaste_Click(object sender, System.EventArgs e)
			{
			if ( Clipboard.GetDataObject().GetDataPresent(DataFormats.Text) )
				{
				if ( tbEditor.SelectionLength > 0 )
					{
					if ( MessageBox.Show("Do you want to paste over current selection?", "Paste", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No )
						tbEditor.SelectionStart	= tbEditor.SelectionStart + tbEditor.SelectionLength;
					else
						{
						int	ss1			= tbEditor.SelectionStart;
						tbEditor.Text	= tbEditor.Text.Remove(tbEditor.SelectionStart, tbEditor.SelectionLength);
						tbEditor.SelectionStart = ss1;
						}
					}

				string s				= (string) Clipboard.GetDataObject().GetData(DataFormats.Text);
				// The caret target is computed before Text is replaced, because assigning Text
				// moves the caret.
				int	ss					= tbEditor.SelectionStart + s.Length;
				tbEditor.Text			= tbEditor.Text.Insert(tbEditor.SelectionStart, s);
				tbEditor.SelectionStart	= ss;
				tbEditor.ScrollToCaret();
				}
			}

		private void miUndo_Click(object sender, System.EventArgs e)
			{
			tbEditor.Undo();
			}

		/// <summary>
		/// Reuses the create/rename dialog, with its FolderName field carrying the search string in
		/// both directions. Cancel clears the search.
		/// </summary>
		private void miFind_Click(object sender, System.EventArgs e)
			{
			frmCreateUpdate frm		= new frmCreateUpdate();
			frm.dlgTitle			= "Find";
			frm.FolderName			= findLetters;
			frm.lCaption			= "Enter letters to find";
			frm.createUpdate		= true;
			if ( frm.ShowDialog() == DialogResult.Cancel )
				{
				findLetters			= "";
				miFindNext.Enabled	= false;
				}
			else
				findLetters			= frm.FolderName;
			frm.Dispose();

			// The dialog may have changed the input panel, so it is restored to match the mode.
			inputPanel.Enabled = editorType == EditorTypes.VIEW ? false : true;

			// Find next stays enabled only while the last search found something. Once the end is
			// reached, it stays off until a new Find succeeds. After Cancel, or with no letters,
			// nothing is searched.
			miFindNext.Enabled		= findLetters != "" && Find(false);
			}

		private void miFindNext_Click(object sender, System.EventArgs e)
			{
			// A failed Find next disables the command until a new Find succeeds.
			miFindNext.Enabled = Find(true);
			}

		private void miWordWrap_Click(object sender, System.EventArgs e)
			{
			// The chained assignment flips the menu check mark and applies the same value to the
			// text box.
			tbEditor.WordWrap		= miWordWrap.Checked = ! miWordWrap.Checked;
			tbEditor.ScrollToCaret();
			}

		/// <summary>
		/// Passes a copy of the current font to the dialog and applies a new copy only on OK, so
		/// the dialog never shares the text box's Font object. The input panel is hidden while the
		/// dialog is open.
		/// </summary>
		private void miFont_Click(object sender, System.EventArgs e)
			{
			PelroRa.frmFont frm	= new PelroRa.frmFont();
			frm.font				= new Font(tbEditor.Font.Name, tbEditor.Font.Size, tbEditor.Font.Style);
			inputPanel.Enabled		= false;
			if ( frm.ShowDialog() == DialogResult.Cancel )
				inputPanel.Enabled = editorType == EditorTypes.VIEW ? false : true;
			else
				{
				tbEditor.Font		= new Font(frm.font.Name, frm.font.Size, frm.font.Style);
				inputPanel.Enabled	= editorType == EditorTypes.VIEW ? false : true;
				}
			frm.Dispose();
			}

		/// <summary>
		/// A change is detected only by comparing the length with the Load baseline. On Yes the
		/// save path takes over and closes the form only if it succeeds, so cancelling the name
		/// dialog leaves the editor open.
		/// </summary>
		private void miClose_Click(object sender, System.EventArgs e)
			{
			if ( prevFileLength != tbEditor.TextLength && editorType != EditorTypes.VIEW )
				if ( MessageBox.Show("The file content was modified. Do you want to save file before exit editing?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes )
					{
					miSave_Click(sender, e);
					return;
					}
			inputPanel.Enabled	= false;
			DialogResult		= DialogResult.Cancel;
			this.Close();
			}

		/// <summary>
		/// In CREATE mode this first asks for a name: an empty name becomes "temp.txt" and a name
		/// without a dot gets ".txt", e.g. "notes" becomes "notes.txt". Answering No to the
		/// overwrite prompt aborts without writing.
		/// </summary>
		private void miSave_Click(object sender, System.EventArgs e)
			{
			if ( editorType == EditorTypes.CREATE )
				{
				frmCreateUpdate frm	= new frmCreateUpdate();
				frm.dlgTitle		= "File's name and extesion";
				frm.FolderName		= "file_name.txt";
				frm.lCaption		= "Enter file's name and extension";
				frm.createUpdate	= true;
				if ( frm.ShowDialog() == DialogResult.Cancel )
					{
					frm.Dispose();
					return;
					}
				fileName			= frm.FolderName;
				frm.Dispose();

				if ( fileName		== "" ) fileName += "temp.txt";
				if ( fileName.IndexOf(".") == -1 ) fileName += ".txt";

				if ( File.Exists(FullFilePath) && MessageBox.Show("The file \"" + fileName + "\" already exists. Do you want to rewrite it?\n", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No )
					return;
				}

			// Returning on failure keeps the form open with the text intact.
			if ( ! SaveFile() ) return;
			inputPanel.Enabled	= false;
			this.DialogResult	= DialogResult.OK;
			this.Close();
			}

		/// <summary>
		/// The toolbar handlers repeat the Popup conditions because picture boxes have no enabled
		/// state of their own that tracks the menu.
		/// </summary>
		private void pbCopy_Click(object sender, System.EventArgs e)
			{
			if ( tbEditor.SelectionLength > 0 && editorType != EditorTypes.VIEW )
				Clipboard.SetDataObject(tbEditor.SelectedText);
			}

		private void pbCut_Click(object sender, System.EventArgs e)
			{
			if ( tbEditor.SelectionLength > 0 && editorType != EditorTypes.VIEW )
				miCut_Click(sender, e);
			}

		private void pbPaste_Click(object sender, System.EventArgs e)
			{
			if ( Clipboard.GetDataObject().GetDataPresent(DataFormats.Text) && editorType != EditorTypes.VIEW )
				miPaste_Click(sender, e);
			}

		private void pbUndo_Click(object sender, System.EventArgs e)
			{
			if ( tbEditor.CanUndo && editorType != EditorTypes.VIEW )
				tbEditor.Undo();
			}

		/// <summary>
		/// Find and Find next defer to the menu items' Enabled flags, which are kept current by
		/// miFind_Click and miFindNext_Click.
		/// </summary>
		private void pbFind_Click(object sender, System.EventArgs e)
			{
			if ( miFind.Enabled )
				miFind_Click(sender, e);
			}

		private void pbFindNext_Click(object sender, System.EventArgs e)
			{
			if ( miFindNext.Enabled )
				miFindNext_Click(sender, e);
			}

		private void pbWordWrap_Click(object sender, System.EventArgs e)
			{
			miWordWrap_Click(sender, e);
			}

		private void pbFont_Click(object sender, System.EventArgs e)
			{
			miFont_Click(sender, e);
			}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		protected override void Dispose( bool disposing )
			{
			// components is never assigned here and stays null, so only base.Dispose releases the
			// controls.
			if( disposing && (components != null) )
				{
				components.Dispose();
				}
			base.Dispose( disposing );
			}

		/// <summary>
		/// Builds the menu tree and toolbar with landscape coordinates. The Resize handler
		/// repositions everything afterwards, and most menu items start disabled until Popup
		/// evaluates them.
		/// </summary>
		private void InitializeComponent()
			{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFileEditor));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miMenu = new System.Windows.Forms.MenuItem();
			this.miCopy = new System.Windows.Forms.MenuItem();
			this.miCut = new System.Windows.Forms.MenuItem();
			this.miPaste = new System.Windows.Forms.MenuItem();
			this.miSeparator2 = new System.Windows.Forms.MenuItem();
			this.miUndo = new System.Windows.Forms.MenuItem();
			this.miSeparator3 = new System.Windows.Forms.MenuItem();
			this.miFind = new System.Windows.Forms.MenuItem();
			this.miFindNext = new System.Windows.Forms.MenuItem();
			this.miSeparator4 = new System.Windows.Forms.MenuItem();
			this.miWordWrap = new System.Windows.Forms.MenuItem();
			this.miFont = new System.Windows.Forms.MenuItem();
			this.miSeparator1 = new System.Windows.Forms.MenuItem();
			this.miSave = new System.Windows.Forms.MenuItem();
			this.miClose = new System.Windows.Forms.MenuItem();
			this.tbEditor = new System.Windows.Forms.TextBox();
			this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.pTools = new System.Windows.Forms.Panel();
			this.pbFont = new System.Windows.Forms.PictureBox();
			this.pbWordWrap = new System.Windows.Forms.PictureBox();
			this.pbFindNext = new System.Windows.Forms.PictureBox();
			this.pbFind = new System.Windows.Forms.PictureBox();
			this.pbUndo = new System.Windows.Forms.PictureBox();
			this.pbPaste = new System.Windows.Forms.PictureBox();
			this.pbCut = new System.Windows.Forms.PictureBox();
			this.pbCopy = new System.Windows.Forms.PictureBox();
			this.pTools.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miMenu);
			this.mainMenu.MenuItems.Add(this.miClose);
			// 
			// miMenu
			// 
			this.miMenu.MenuItems.Add(this.miCopy);
			this.miMenu.MenuItems.Add(this.miCut);
			this.miMenu.MenuItems.Add(this.miPaste);
			this.miMenu.MenuItems.Add(this.miSeparator2);
			this.miMenu.MenuItems.Add(this.miUndo);
			this.miMenu.MenuItems.Add(this.miSeparator3);
			this.miMenu.MenuItems.Add(this.miFind);
			this.miMenu.MenuItems.Add(this.miFindNext);
			this.miMenu.MenuItems.Add(this.miSeparator4);
			this.miMenu.MenuItems.Add(this.miWordWrap);
			this.miMenu.MenuItems.Add(this.miFont);
			this.miMenu.MenuItems.Add(this.miSeparator1);
			this.miMenu.MenuItems.Add(this.miSave);
			this.miMenu.Text = "Menu";
			this.miMenu.Popup += new System.EventHandler(this.miMenu_Popup);
			// 
			// miCopy
			// 
			this.miCopy.Enabled = false;
			this.miCopy.Text = "Copy";
			this.miCopy.Click += new System.EventHandler(this.miCopy_Click);
			// 
			// miCut
			// 
			this.miCut.Enabled = false;
			this.miCut.Text = "Cut";
			this.miCut.Click += new System.EventHandler(this.miCut_Click);
			// 
			// miPaste
			// 
			this.miPaste.Enabled = false;
			this.miPaste.Text = "Paste";
			this.miPaste.Click += new System.EventHandler(this.miPaste_Click);
			// 
			// miSeparator2
			// 
			this.miSeparator2.Text = "-";
			// 
			// miUndo
			// 
			this.miUndo.Enabled = false;
			this.miUndo.Text = "Undo";
			this.miUndo.Click += new System.EventHandler(this.miUndo_Click);
			// 
			// miSeparator3
			// 
			this.miSeparator3.Text = "-";
			// 
			// miFind
			// 
			this.miFind.Text = "Find";
			this.miFind.Click += new System.EventHandler(this.miFind_Click);
			// 
			// miFindNext
			// 
			this.miFindNext.Enabled = false;
			this.miFindNext.Text = "Find next";
			this.miFindNext.Click += new System.EventHandler(this.miFindNext_Click);
			// 
			// miSeparator4
			// 
			this.miSeparator4.Text = "-";
			// 
			// miWordWrap
			// 
			this.miWordWrap.Checked = true;
			this.miWordWrap.Text = "WordWrap";
			this.miWordWrap.Click += new System.EventHandler(this.miWordWrap_Click);
			// 
			// miFont
			// 
			this.miFont.Text = "Font";
			this.miFont.Click += new System.EventHandler(this.miFont_Click);
			// 
			// miSeparator1
			// 
			this.miSeparator1.Text = "-";
			// 
			// miSave
			// 
			this.miSave.Text = "Save";
			this.miSave.Click += new System.EventHandler(this.miSave_Click);
			// 
			// miClose
			// 
			this.miClose.Text = "Close";
			this.miClose.Click += new System.EventHandler(this.miClose_Click);
			// 
			// tbEditor
			// 
			this.tbEditor.AcceptsReturn = true;
			this.tbEditor.AcceptsTab = true;
			this.tbEditor.BackColor = System.Drawing.Color.Honeydew;
			this.tbEditor.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.tbEditor.ForeColor = System.Drawing.Color.Black;
			this.tbEditor.Location = new System.Drawing.Point(4, 4);
			this.tbEditor.MaxLength = 10000000;
			this.tbEditor.Multiline = true;
			this.tbEditor.Name = "tbEditor";
			this.tbEditor.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbEditor.Size = new System.Drawing.Size(552, 369);
			this.tbEditor.TabIndex = 0;
			// 
			// inputPanel
			// 
			this.inputPanel.Enabled = true;
			// 
			// pTools
			// 
			this.pTools.BackColor = System.Drawing.Color.DarkKhaki;
			this.pTools.Controls.Add(this.pbFont);
			this.pTools.Controls.Add(this.pbWordWrap);
			this.pTools.Controls.Add(this.pbFindNext);
			this.pTools.Controls.Add(this.pbFind);
			this.pTools.Controls.Add(this.pbUndo);
			this.pTools.Controls.Add(this.pbPaste);
			this.pTools.Controls.Add(this.pbCut);
			this.pTools.Controls.Add(this.pbCopy);
			this.pTools.Location = new System.Drawing.Point(559, 5);
			this.pTools.Name = "pTools";
			this.pTools.Size = new System.Drawing.Size(78, 148);
			this.pTools.Paint += new System.Windows.Forms.PaintEventHandler(this.pTools_Paint);
			// 
			// pbFont
			// 
			this.pbFont.Image = ((System.Drawing.Image)(resources.GetObject("pbFont.Image")));
			this.pbFont.Location = new System.Drawing.Point(42, 112);
			this.pbFont.Name = "pbFont";
			this.pbFont.Size = new System.Drawing.Size(32, 32);
			this.pbFont.Click += new System.EventHandler(this.pbFont_Click);
			// 
			// pbWordWrap
			// 
			this.pbWordWrap.Image = ((System.Drawing.Image)(resources.GetObject("pbWordWrap.Image")));
			this.pbWordWrap.Location = new System.Drawing.Point(42, 76);
			this.pbWordWrap.Name = "pbWordWrap";
			this.pbWordWrap.Size = new System.Drawing.Size(32, 32);
			this.pbWordWrap.Click += new System.EventHandler(this.pbWordWrap_Click);
			// 
			// pbFindNext
			// 
			this.pbFindNext.Image = ((System.Drawing.Image)(resources.GetObject("pbFindNext.Image")));
			this.pbFindNext.Location = new System.Drawing.Point(42, 40);
			this.pbFindNext.Name = "pbFindNext";
			this.pbFindNext.Size = new System.Drawing.Size(32, 32);
			this.pbFindNext.Click += new System.EventHandler(this.pbFindNext_Click);
			// 
			// pbFind
			// 
			this.pbFind.Image = ((System.Drawing.Image)(resources.GetObject("pbFind.Image")));
			this.pbFind.Location = new System.Drawing.Point(42, 4);
			this.pbFind.Name = "pbFind";
			this.pbFind.Size = new System.Drawing.Size(32, 32);
			this.pbFind.Click += new System.EventHandler(this.pbFind_Click);
			// 
			// pbUndo
			// 
			this.pbUndo.Image = ((System.Drawing.Image)(resources.GetObject("pbUndo.Image")));
			this.pbUndo.Location = new System.Drawing.Point(4, 112);
			this.pbUndo.Name = "pbUndo";
			this.pbUndo.Size = new System.Drawing.Size(32, 32);
			this.pbUndo.Click += new System.EventHandler(this.pbUndo_Click);
			// 
			// pbPaste
			// 
			this.pbPaste.Image = ((System.Drawing.Image)(resources.GetObject("pbPaste.Image")));
			this.pbPaste.Location = new System.Drawing.Point(4, 76);
			this.pbPaste.Name = "pbPaste";
			this.pbPaste.Size = new System.Drawing.Size(32, 32);
			this.pbPaste.Click += new System.EventHandler(this.pbPaste_Click);
			// 
			// pbCut
			// 
			this.pbCut.Image = ((System.Drawing.Image)(resources.GetObject("pbCut.Image")));
			this.pbCut.Location = new System.Drawing.Point(4, 40);
			this.pbCut.Name = "pbCut";
			this.pbCut.Size = new System.Drawing.Size(32, 32);
			this.pbCut.Click += new System.EventHandler(this.pbCut_Click);
			// 
			// pbCopy
			// 
			this.pbCopy.Image = ((System.Drawing.Image)(resources.GetObject("pbCopy.Image")));
			this.pbCopy.Location = new System.Drawing.Point(4, 4);
			this.pbCopy.Name = "pbCopy";
			this.pbCopy.Size = new System.Drawing.Size(32, 32);
			this.pbCopy.Click += new System.EventHandler(this.pbCopy_Click);
			// 
			// frmFileEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.ClientSize = new System.Drawing.Size(640, 376);
			this.ControlBox = false;
			this.Controls.Add(this.pTools);
			this.Controls.Add(this.tbEditor);
			this.Location = new System.Drawing.Point(0, 52);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmFileEditor";
			this.Closed += new System.EventHandler(this.frmFileEditor_Closed);
			this.Resize += new System.EventHandler(this.frmFileEditor_Resize);
			this.Load += new System.EventHandler(this.frmFileEditor_Load);
			this.pTools.ResumeLayout(false);
			this.ResumeLayout(false);

			}
		#endregion

		}
	}
