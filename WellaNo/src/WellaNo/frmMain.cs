/*
 * Runs a two-panel file manager in which each panel is an address line over a list. Both lists are
 * filled and navigated through one Commander, with a bool side (true for the upper panel) passed
 * to every call. activeLeft follows the list that last had focus or opened the context menu. The
 * menu handlers act on that panel's checked or selected items, and most of them refuse to act
 * while the panel shows the device list. After any file-changing operation that succeeds, both
 * lists are refreshed. Settings are applied at start and after the Settings dialog; they may
 * register hardware buttons as hot keys, whose presses arrive at ButtonPressed and click an item
 * of operations.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LorroNix;

namespace WellaNo
{
	/// <summary>
	/// The main window: two panels, upper/left and lower/right, each an address line over a list,
	/// browsing the device through one Commander. The upper panel is Commander's left one.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		private LorroNix.SplitContainer sc;
		private LorroNix.AddressTextBox atbUpper;
		private LorroNix.AddressTextBox atbLower;
		private System.Windows.Forms.ListView lvUpper;
		private System.Windows.Forms.ListView lvLower;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miFile;
		private System.Windows.Forms.MenuItem miNewFolder;
		private System.Windows.Forms.MenuItem miCopy;
		private System.Windows.Forms.MenuItem miCopyTo;
		private System.Windows.Forms.MenuItem miRename;
		private System.Windows.Forms.MenuItem miMove;
		private System.Windows.Forms.MenuItem miMoveTo;
		private System.Windows.Forms.MenuItem miDelete;
		private System.Windows.Forms.MenuItem miDetails;
		private System.Windows.Forms.MenuItem miSeparator1;
		private System.Windows.Forms.MenuItem miCreateShortcut;
		private System.Windows.Forms.MenuItem miSelection;
		private System.Windows.Forms.MenuItem miSingleSelection;
		private System.Windows.Forms.MenuItem miMaskSelection;
		private System.Windows.Forms.MenuItem miMaskDeselection;
		private System.Windows.Forms.MenuItem miCompareFolders;
		private System.Windows.Forms.MenuItem miView;
		private System.Windows.Forms.MenuItem miChooseFolder;
		private System.Windows.Forms.MenuItem miMakeSameAddress;
		private System.Windows.Forms.MenuItem miSeparator2;
		private System.Windows.Forms.MenuItem miTab;
		private System.Windows.Forms.MenuItem miListDetails;
		private System.Windows.Forms.MenuItem miOneTwoWindows;
		private System.Windows.Forms.MenuItem miContextMenu;
		private System.Windows.Forms.MenuItem miTools;
		private System.Windows.Forms.MenuItem miSearchFiles;
		private System.Windows.Forms.MenuItem miRenameFiles;
		private System.Windows.Forms.MenuItem miEncryption;
		private System.Windows.Forms.MenuItem miDecryption;
		private System.Windows.Forms.MenuItem miSeparator3;
		private System.Windows.Forms.MenuItem miCreateNewFile;
		private System.Windows.Forms.MenuItem miEditFile;
		private System.Windows.Forms.MenuItem miViewFile;
		private System.Windows.Forms.MenuItem miOpenWith;
		private System.Windows.Forms.MenuItem miSendIrDA;
		private System.Windows.Forms.MenuItem miSendBluetooth;
		private System.Windows.Forms.MenuItem miOptions;
		private System.Windows.Forms.MenuItem miSettings;
		private System.Windows.Forms.MenuItem miUpdate;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The single Commander that keeps both panels' current folders and filters; every list and
		/// address call goes through it with the panel's side.
		/// </summary>
		private Commander comm;
		/// <summary>
		/// Indexed by a button's operation number from hwButtons; ButtonPressed checks the index
		/// against this array's length.
		/// </summary>
		private MenuItem[] operations;
		/// <summary>
		/// Receives the hardware buttons' hot keys while they are enabled.
		/// </summary>
		private MsgWindow msgWindow;
		/// <summary>
		/// For each button, the index of its operation in operations; hot key id i reads
		/// hwButtons[i].
		/// </summary>
		private byte[] hwButtons;
		/// <summary>
		/// For each button, its key code. Count gives the hot key ids 0 to Count-1, both to
		/// register and to unregister.
		/// </summary>
		private ArrayList hwButtonAddress;

		private class Win32
		{
			/// <summary>
			/// RegisterHotKey and UnregisterHotKey from the Windows CE core library, used with
			/// msgWindow's handle and ids 0 to Count-1.
			/// </summary>
			[DllImport("coredll.dll")]
			public static extern bool RegisterHotKey(IntPtr hWnd, int id, KeyModifiers fsModifiers, int vk);
			[DllImport("coredll.dll")]
			public static extern bool UnregisterHotKey(IntPtr hWnd, int id);
		}
		/// <summary>
		/// True while the upper/left list is the active panel, the list that last had focus.
		/// </summary>
		private bool activeLeft = true;
		/// <summary>The right button is down, from its press to its release.</summary>
		private bool rightPress;

		/// <summary>
		/// The order matters. InitializeComponent creates the controls, then the columns and menus
		/// are set up. ApplySettings then sets the views and may register buttons, and only after
		/// that does InitView fill each list.
		/// </summary>
		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			comm = new Commander();
			// 0 memory card, 1 internal storage, 2 up; the file icons are added after them.
			comm.baseLst = imageList;
			// Both lists get the same four columns as ColHeader, whose ascending flag
			// lv_ColumnClick flips on every click.
			foreach (ListView lv in new ListView[] { lvUpper, lvLower })
			{
				lv.Columns.Add(new ColHeader("Name", 200, HorizontalAlignment.Left, true));
				lv.Columns.Add(new ColHeader("Size", 100, HorizontalAlignment.Left, true));
				lv.Columns.Add(new ColHeader("Date", 120, HorizontalAlignment.Left, true));
				lv.Columns.Add(new ColHeader("Attributes", 160, HorizontalAlignment.Left, true));
			}
			// The context menu offers the operations of the main menu.
			foreach (MenuItem mi in new MenuItem[] { miFile, miSelection, miView, miTools })
				contextMenu.MenuItems.Add(mi.CloneMenu());
			// In the order of the Buttons page's list of operations (frmSettings), which a
			// hardware button's setting indexes.
			operations = new MenuItem[] { miNewFolder, miCopy, miCopyTo, miRename, miMove, miMoveTo, miDelete, miDetails,
				miChooseFolder, miMakeSameAddress, miSearchFiles, miSingleSelection, miMaskSelection, miMaskDeselection,
				miCompareFolders, miRenameFiles, miEncryption, miDecryption, miSendIrDA, miCreateNewFile, miEditFile,
				miViewFile, miCreateShortcut, miOpenWith, miTab, miListDetails, miOneTwoWindows, miContextMenu };
			// A settings form is created only to read the values it holds; it is disposed without
			// being shown.
			frmSettings settings = new frmSettings();
			ApplySettings(settings);
			settings.Dispose();
			string address;
			// InitView fills the list and gives out the address, which the address line then
			// shows.
			comm.InitView(out address, lvUpper, true);
			atbUpper.InitAddressLine(address);
			comm.InitView(out address, lvLower, false);
			atbLower.InitAddressLine(address);
		}

		/// <summary>
		/// Takes on the saved settings: filters, views, item activation, one or two windows and the
		/// hardware buttons. The panels are filled again by the caller.
		/// </summary>
		private void ApplySettings(frmSettings settings)
		{
			// The filter covers both panels, but the lists show it only when they are filled
			// again, which the caller does.
			comm.InitFilter(settings.vwFiles, settings.vwDirs, settings.dirSize, settings.DisplayFileNameExtention);
			lvUpper.View = settings.UpperWindow;
			lvLower.View = settings.LowerWindow;
			lvUpper.Activation = settings.UpperActivation;
			lvLower.Activation = settings.LowerActivation;
			sc.OneWindow = !settings.DisplayTwoWindows;
			sc.RefreshView(this, EventArgs.Empty);
			// With one window only the upper panel shows, so it becomes the active one.
			if (sc.OneWindow) activeLeft = true;
			// Unregistering must come before hwButtonAddress is replaced, because
			// UnregisterButtons frees ids 0 to Count-1 of the list that was registered.
			UnregisterButtons();
			hwButtons = settings.hwButtons;
			hwButtonAddress = settings.hwButtonAddress;
			if (settings.HardwareButtonsEnabled)
			{
				// Hot key id i is button i, whose key code is hwButtonAddress[i].
				msgWindow = new MsgWindow(this);
				// With two buttons, for example, ids 0 and 1 are registered with the Windows
				// modifier and key codes hwButtonAddress[0] and hwButtonAddress[1].
				for (int i = 0; i < hwButtonAddress.Count; i++)
					Win32.RegisterHotKey(msgWindow.Hwnd, i, KeyModifiers.Windows, (int)hwButtonAddress[i]);
			}
		}

		private void UnregisterButtons()
		{
			// A null msgWindow means no buttons are registered. It is set to null at the end, so a
			// second call, such as on close after ApplySettings, returns at once.
			if (msgWindow == null) return;
			for (int i = 0; i < hwButtonAddress.Count; i++)
				Win32.UnregisterHotKey(msgWindow.Hwnd, i);
			msgWindow = null;
		}

		/// <summary>
		/// A hardware button registered as hot key id was pressed: it runs the operation that the
		/// settings assign to it.
		/// </summary>
		public void ButtonPressed(int id)
		{
			// An id beyond the settings' list or an operation number past operations does nothing.
			// For example, hwButtons[0] = 1 clicks miCopy.
			if (id < hwButtons.Length && hwButtons[id] < operations.Length)
				operations[hwButtons[id]].PerformClick();
		}

		/// <summary>
		/// Sends the active panel's files, and the files in its folders, to a device in range.
		/// </summary>
		private void Send(bool irda)
		{
			ArrayList objects = Objects();
			// Nothing is sent from the device list or with no objects.
			if (AtDeviceList(activeLeft) || objects.Count == 0) return;
			// irda true picks IrDA; false picks Bluetooth.
			PelroRa.frmSending frm = new PelroRa.frmSending(irda);
			frm.alObjects = new ArrayList();
			foreach (string name in objects)
				comm.GetDirFiles(comm.GetFullDiscRoot(activeLeft) + "\\" + name, frm.alObjects);
			frm.ShowDialog();
			frm.Dispose();
		}

		private void miSendIrDA_Click(object sender, System.EventArgs e)
		{
			Send(true);
		}

		private void miSendBluetooth_Click(object sender, System.EventArgs e)
		{
			Send(false);
		}

		private void miSettings_Click(object sender, System.EventArgs e)
		{
			frmSettings settings = new frmSettings();
			// Only OK saves and applies the settings. Both panels are then filled again, since
			// their filters and views may have changed.
			if (settings.ShowDialog() == DialogResult.OK)
			{
				settings.SaveSettings();
				ApplySettings(settings);
				Reload(true);
				Reload(false);
			}
			settings.Dispose();
		}

		/// <summary>
		/// A downloaded update (update.cab beside the program) goes to the device's installer, as a
		/// file of the lists is started, and the program closes for it.
		/// </summary>
		private void miUpdate_Click(object sender, System.EventArgs e)
		{
			frmUpdate frm = new frmUpdate();
			if (frm.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// The path is update.cab in the folder of the running program's first module.
					// Process.Start opens it as a document, as the lists do.
					Process.Start(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + "\\update.cab", "");
				}
				catch
				{
					MessageBox.Show("The process failed: unknown file format", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				// The window closes even when the start failed, once the message has been shown.
				Close();
			}
			frm.Dispose();
		}

		private void frmMain_Closed(object sender, System.EventArgs e)
		{
			// Frees the registered hot key ids when the window closes.
			UnregisterButtons();
		}

		private void lv_ItemActivate(object sender, System.EventArgs e)
		{
			// The release of the right button, after its context menu, activates no item.
			if (rightPress) return;
			// The sender decides the side: the upper list is the left panel in Commander.
			bool left = (sender == lvUpper);
			string address;
			// The address line changes only when ChooseDirectory returns true.
			if (comm.ChooseDirectory(out address, (ListView)sender, left))
				(left ? atbUpper : atbLower).InitAddressLine(address);
		}

		private void lv_GotFocus(object sender, System.EventArgs e)
		{
			// Every operation reads activeLeft, so focus decides which panel they act on.
			activeLeft = (sender == lvUpper);
		}

		/// <summary>
		/// A click in the list folds an address line that ".." expanded.
		/// </summary>
		private void lv_Click(object sender, System.EventArgs e)
		{
			AddressTextBox atb = (sender == lvUpper) ? atbUpper : atbLower;
			if (atb.Open) atb.ResetAddressOpen();
		}

		/// <summary>
		/// A press of the right button (the device's tap and hold) selects the item under it, for
		/// the context menu it opens.
		/// </summary>
		private void lv_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ListViewItem item = ((ListView)sender).GetItemAt(e.X, e.Y);
			// The item is looked up before the button test, but it is used only for the right
			// button.
			if (e.Button != MouseButtons.Right) return;
			// Only the right button sets rightPress: a left click that closes the context menu
			// comes before the right button's release.
			rightPress = true;
			// Selecting the item lets Objects and GetObjectSelection see it when an operation is
			// picked from the menu.
			if (item != null) item.Selected = true;
		}

		private void lv_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The release of any button clears the flag, so item activation works again
			// afterwards.
			rightPress = false;
		}

		private void lv_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			ListView lv = sender as ListView;
			// The device list carries no sort values.
			if (lv.Items.Count == 0 || lv.Items[0].SubItems[0] as LVSubItem == null)
				return;
			Cursor.Current = Cursors.WaitCursor;
			ColHeader header = (ColHeader)lv.Columns[e.Column];
			// The flag flips before the sort, so a second click on the same column reverses the
			// order of the first.
			header.ascending = !header.ascending;
			// ".." stays on top; its empty sort values are not of the column's type.
			ListViewItem up = null;
			// Each SortWrapper pairs an item with its value in the clicked column, and
			// SortComparer orders them in the flag's direction.
			ArrayList wraps = new ArrayList();
			foreach (ListViewItem item in lv.Items)
			{
				if ((string)item.Tag == "..") up = item;
				else wraps.Add(new SortWrapper(item, e.Column));
			}
			wraps.Sort(new SortWrapper.SortComparer(header.ascending));
			// BeginUpdate holds off drawing while all items are removed and added back in the
			// sorted order.
			lv.BeginUpdate();
			lv.Items.Clear();
			if (up != null) lv.Items.Add(up);
			foreach (SortWrapper wrap in wraps)
				lv.Items.Add(wrap.sortItem);
			lv.EndUpdate();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Each link of an address line also goes to the folder it names, after the line itself
		/// has taken the click.
		/// </summary>
		private void atbUpper_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			// The handler is attached as each link is added, so links added at any time to the
			// line are covered.
			if (e.Control is LinkLabel) e.Control.Click += new System.EventHandler(this.atbUpperLink_Click);
		}

		private void atbLower_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			if (e.Control is LinkLabel) e.Control.Click += new System.EventHandler(this.atbLowerLink_Click);
		}

		private void atbUpperLink_Click(object sender, System.EventArgs e)
		{
			GoToAddress(true);
		}

		private void atbLowerLink_Click(object sender, System.EventArgs e)
		{
			GoToAddress(false);
		}

		/// <summary>
		/// Goes to the folder of the address link just clicked; ".." only expands the line.
		/// </summary>
		private void GoToAddress(bool left)
		{
			AddressTextBox atb = left ? atbUpper : atbLower;
			// Open means ".." expanded the line, and an empty NewAddr means no folder was chosen;
			// in both cases the list stays as it is.
			if (atb.Open || atb.NewAddr == "") return;
			string address;
			// GetFullIOPath converts the line's NewAddr before ChooseDirectoryByAddress opens it,
			// and the call gives back the address to show.
			comm.ChooseDirectoryByAddress(out address, comm.GetFullIOPath(atb.NewAddr), left ? lvUpper : lvLower, left);
			atb.InitAddressLine(address);
		}

		/// <summary>
		/// The split goes back to the middle whenever the panels change size.
		/// </summary>
		private void sc_Resize(object sender, System.EventArgs e)
		{
			// RefreshView must follow the reset so that the panels are laid out with the new
			// splitter place.
			sc.splitterLocation = new Point(-1, -1);
			sc.RefreshView(sender, e);
		}

		#region Operations

		private ListView ActiveList
		{
			get { return activeLeft ? lvUpper : lvLower; }
		}

		private ListView OtherList
		{
			get { return activeLeft ? lvLower : lvUpper; }
		}

		/// <summary>
		/// True when the panel shows the device list rather than a folder.
		/// </summary>
		private bool AtDeviceList(bool left)
		{
			// GetFullDiscRoot gives the panel's folder path, and at the device list it equals
			// DeviceName.
			return comm.GetFullDiscRoot(left) == comm.DeviceName;
		}

		/// <summary>
		/// The names of the active list's checked items or, when none is checked, of its selected
		/// item; ".." is never one of them.
		/// </summary>
		private ArrayList Objects()
		{
			// Checked items win: the selection is used only when nothing is checked, so checking
			// one file and selecting another acts on the checked one.
			ArrayList objects = new ArrayList();
			foreach (ListViewItem item in ActiveList.Items)
				if (item.Checked && (string)item.Tag != "..") objects.Add(item.Tag);
			if (objects.Count == 0 && comm.GetObjectSelection(ActiveList))
				objects.Add(ActiveList.Items[ActiveList.SelectedIndices[0]].Tag);
			return objects;
		}

		private void RefreshPanels()
		{
			// Both panels are refreshed, because a copy, move or shortcut also changes the other
			// panel's folder.
			comm.RefreshRoot(lvUpper, true);
			comm.RefreshRoot(lvLower, false);
		}

		/// <summary>
		/// Fills the panel's list again, as its view now asks.
		/// </summary>
		private void Reload(bool left)
		{
			string address;
			// At the device list there is no folder to refresh, so InitView fills the list again;
			// its address is not shown, as the panel has not moved.
			if (AtDeviceList(left)) comm.InitView(out address, left ? lvUpper : lvLower, left);
			else comm.RefreshRoot(left ? lvUpper : lvLower, left);
		}

		private void ShowAddress(bool left, string address)
		{
			(left ? atbUpper : atbLower).InitAddressLine(address);
		}

		/// <summary>
		/// Asks for one line of text; null when the user cancels.
		/// </summary>
		private string AskText(string title, string caption, string text)
		{
			frmCreateUpdate frm = new frmCreateUpdate();
			frm.dlgTitle = title;
			frm.lCaption = caption;
			frm.FolderName = text;
			// Without createUpdate, OK would hand back the starting text instead of the user's.
			frm.createUpdate = true;
			string result = (frm.ShowDialog() == DialogResult.OK) ? frm.FolderName : null;
			frm.Dispose();
			return result;
		}

		/// <summary>
		/// Lets the user pick a folder, starting from the active panel's; gives its path, or null
		/// when the user cancels.
		/// </summary>
		private string ChooseFolder()
		{
			frmChooseFolder frm = new frmChooseFolder();
			frm.comm = comm;
			// At the device list the chooser starts from DeviceName, and otherwise from the active
			// folder given by GetFullRoot.
			frm.Address = AtDeviceList(activeLeft) ? comm.DeviceName : comm.GetFullRoot(activeLeft);
			string result = (frm.ShowDialog() == DialogResult.OK) ? frm.Address : null;
			frm.Dispose();
			return result;
		}

		/// <summary>
		/// Copies or moves the objects of the active panel into dest, a display path.
		/// </summary>
		private void CopyOrMove(bool move, string dest)
		{
			ArrayList objects = Objects();
			if (objects.Count == 0) return;
			bool done;
			if (move)
			{
				// One object and several go through different Commander calls; for example, two
				// checked files take MoveSeveralObject with the whole list.
				if (objects.Count == 1) done = comm.MoveObject(activeLeft, dest, (string)objects[0]);
				else done = comm.MoveSeveralObject(activeLeft, dest, objects);
			}
			else
			{
				if (objects.Count == 1) done = comm.CopyObject(activeLeft, dest, (string)objects[0]);
				else done = comm.CopySeveralObject(activeLeft, dest, objects);
			}
			// The panels are refreshed only when Commander reports true.
			if (done) RefreshPanels();
		}

		private void miNewFolder_Click(object sender, System.EventArgs e)
		{
			if (AtDeviceList(activeLeft)) return;
			string name = AskText("New folder", "Enter the folder's name", "New folder");
			// A null name means Cancel. The panels are refreshed only after CreateNewFolder
			// succeeds.
			if (name != null && comm.CreateNewFolder(activeLeft, name)) RefreshPanels();
		}

		private void miRename_Click(object sender, System.EventArgs e)
		{
			ArrayList objects = Objects();
			if (AtDeviceList(activeLeft) || objects.Count == 0) return;
			string name = AskText("Rename", "Enter the new name", (string)objects[0]);
			// Cancel or an unchanged name does nothing. Only the first object is renamed, even
			// when several are checked.
			if (name == null || name == (string)objects[0]) return;
			if (comm.RenameFolder(activeLeft, (string)objects[0], name)) RefreshPanels();
		}

		/// <summary>
		/// One item asks for itself; several are confirmed once, with their count and total size.
		/// </summary>
		private void miDelete_Click(object sender, System.EventArgs e)
		{
			ArrayList objects = Objects();
			if (AtDeviceList(activeLeft) || objects.Count == 0) return;
			if (objects.Count == 1)
			{
				// A false result from DeleteObject ends here without a refresh.
				if (!comm.DeleteObject(activeLeft, (string)objects[0])) return;
			}
			else
			{
				// Full paths in the active folder let GetObjectsSize total the objects for the
				// question.
				ArrayList paths = new ArrayList();
				foreach (string name in objects)
					paths.Add(comm.GetFullDiscRoot(activeLeft) + "\\" + name);
				// The default button is the second one, No.
				if (MessageBox.Show("Do you really want to delete " + objects.Count.ToString() + " objects (" + comm.GetSize(comm.GetObjectsSize(paths)) + ")?", "Attention", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No) return;
				foreach (string name in objects)
					comm.DeleteObjectNonMessages(activeLeft, name);
			}
			RefreshPanels();
		}

		private void miCopy_Click(object sender, System.EventArgs e)
		{
			// Both panels must show folders: the active one gives the objects and the other gives
			// the destination.
			if (AtDeviceList(activeLeft) || AtDeviceList(!activeLeft)) return;
			CopyOrMove(false, comm.GetFullRoot(!activeLeft));
		}

		private void miMove_Click(object sender, System.EventArgs e)
		{
			if (AtDeviceList(activeLeft) || AtDeviceList(!activeLeft)) return;
			CopyOrMove(true, comm.GetFullRoot(!activeLeft));
		}

		private void miCopyTo_Click(object sender, System.EventArgs e)
		{
			// Objects is checked before the chooser so that nothing is asked when there is nothing
			// to copy; CopyOrMove reads the objects again.
			if (AtDeviceList(activeLeft) || Objects().Count == 0) return;
			string path = ChooseFolder();
			if (path != null) CopyOrMove(false, comm.GetFullRoot(path));
		}

		private void miMoveTo_Click(object sender, System.EventArgs e)
		{
			if (AtDeviceList(activeLeft) || Objects().Count == 0) return;
			string path = ChooseFolder();
			if (path != null) CopyOrMove(true, comm.GetFullRoot(path));
		}

		/// <summary>
		/// An item's properties, or at the device list the free space of INTERNAL or a card.
		/// </summary>
		private void miDetails_Click(object sender, System.EventArgs e)
		{
			// Nothing happens without a selection. The panels are refreshed only when
			// ModifingAttributes returns true.
			if (!comm.GetObjectSelection(ActiveList)) return;
			if (comm.ModifingAttributes(ActiveList, activeLeft)) RefreshPanels();
		}

		private void miChooseFolder_Click(object sender, System.EventArgs e)
		{
			string path = ChooseFolder();
			if (path == null) return;
			string address;
			// ChooseDirectoryByAddress opens the chosen path in the active list and gives out the
			// address for its line.
			comm.ChooseDirectoryByAddress(out address, path, ActiveList, activeLeft);
			ShowAddress(activeLeft, address);
		}

		/// <summary>
		/// The other panel goes to the active panel's folder.
		/// </summary>
		private void miMakeSameAddress_Click(object sender, System.EventArgs e)
		{
			string address;
			// At the device list the other panel shows the device list too; otherwise it opens the
			// active panel's folder path.
			if (AtDeviceList(activeLeft)) comm.InitView(out address, OtherList, !activeLeft);
			else comm.ChooseDirectoryByAddress(out address, comm.GetFullDiscRoot(activeLeft), OtherList, !activeLeft);
			ShowAddress(!activeLeft, address);
		}

		private void miSingleSelection_Click(object sender, System.EventArgs e)
		{
			ListView lv = ActiveList;
			if (AtDeviceList(activeLeft) || !comm.GetObjectSelection(lv)) return;
			ListViewItem item = lv.Items[lv.SelectedIndices[0]];
			// The check marks the item for Objects. Yellow shows the mark, and the list's own back
			// colour clears it.
			item.Checked = !item.Checked;
			item.BackColor = item.Checked ? Color.Yellow : lv.BackColor;
		}

		private void SelectByMask(bool select)
		{
			if (AtDeviceList(activeLeft)) return;
			string mask = AskText(select ? "Mask selection" : "Mask deselection", "Enter the mask", "*.*");
			// A null mask means Cancel; select tells ObjectsSelection whether to check or uncheck
			// the items it matches.
			if (mask != null) comm.ObjectsSelection(mask, ActiveList, activeLeft, select);
		}

		private void miMaskSelection_Click(object sender, System.EventArgs e)
		{
			SelectByMask(true);
		}

		private void miMaskDeselection_Click(object sender, System.EventArgs e)
		{
			SelectByMask(false);
		}

		private void miCompareFolders_Click(object sender, System.EventArgs e)
		{
			// Both panels must show folders, whichever one is active.
			if (AtDeviceList(true) || AtDeviceList(false)) return;
			comm.CompareFolders(lvUpper, lvLower);
		}

		/// <summary>
		/// A Windows CE shortcut to each object in the other panel's folder: the length of the
		/// quoted target, '#', then the quoted target, the object's path on the device (its path
		/// here without the leading ".").
		/// </summary>
		private void miCreateShortcut_Click(object sender, System.EventArgs e)
		{
			ArrayList objects = Objects();
			if (AtDeviceList(activeLeft) || AtDeviceList(!activeLeft) || objects.Count == 0) return;
			try
			{
				foreach (string name in objects)
				{
					// Substring(1) drops the leading "."; for example, ".\Card\a.txt" gives the
					// quoted target "\Card\a.txt", 13 characters, and the file holds
					// 13#"\Card\a.txt".
					string target = "\"" + (comm.GetFullDiscRoot(activeLeft) + "\\" + name).Substring(1) + "\"";
					// The shortcut is the name plus ".lnk" in the other folder, and a file already
					// there is overwritten.
					StreamWriter sw = new StreamWriter(comm.GetFullDiscRoot(!activeLeft) + "\\" + name + ".lnk", false);
					sw.Write(target.Length.ToString() + "#" + target);
					sw.Close();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("The process failed:" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			RefreshPanels();
		}

		private void miTab_Click(object sender, System.EventArgs e)
		{
			// Focus raises the list's GotFocus, which sets activeLeft again to the same side.
			activeLeft = !activeLeft;
			ActiveList.Focus();
		}

		private void miListDetails_Click(object sender, System.EventArgs e)
		{
			ListView lv = ActiveList;
			// The view toggles between List and Details only; any other view becomes List.
			lv.View = (lv.View == View.List) ? View.Details : View.List;
			// The items are made again, with the columns' values for Details.
			Reload(activeLeft);
		}

		private void miOneTwoWindows_Click(object sender, System.EventArgs e)
		{
			sc.OneWindow = !sc.OneWindow;
			sc.RefreshView(sender, e);
			// Only the upper panel shows in one window.
			if (sc.OneWindow) activeLeft = true;
		}

		private void miContextMenu_Click(object sender, System.EventArgs e)
		{
			ListView lv = ActiveList;
			Point p = new Point(0, 0);
			// The menu opens at the selected item's top-left corner, or at the list's corner when
			// nothing is selected.
			if (lv.SelectedIndices.Count > 0) p = lv.GetItemRect(lv.SelectedIndices[0]).Location;
			contextMenu.Show(lv, p);
		}

		private void contextMenu_Popup(object sender, System.EventArgs e)
		{
			// Both lists share this menu, so the list it opened on becomes the active panel before
			// an item is picked.
			activeLeft = (contextMenu.SourceControl == lvUpper);
		}

		private void miSearchFiles_Click(object sender, System.EventArgs e)
		{
			frmSearch frm = new frmSearch();
			frm.com = comm;
			// At the device list this is the device name, and the search runs everywhere.
			frm.root = comm.GetFullDiscRoot(activeLeft);
			if (frm.ShowDialog() == DialogResult.OK)
			{
				string address;
				// frm.root is read back after OK, and the active panel goes to that folder.
				comm.ChooseDirectoryByAddress(out address, frm.root, ActiveList, activeLeft);
				ShowAddress(activeLeft, address);
			}
			frm.Dispose();
		}

		private void miRenameFiles_Click(object sender, System.EventArgs e)
		{
			if (AtDeviceList(activeLeft)) return;
			frmReplaceFileNames frm = new frmReplaceFileNames();
			frm.com = comm;
			frm.Address = comm.GetFullDiscRoot(activeLeft);
			// The panels are refreshed only when the dialog ends with OK.
			if (frm.ShowDialog() == DialogResult.OK) RefreshPanels();
			frm.Dispose();
		}

		private void EncryptOrDecrypt(bool encryption)
		{
			ArrayList objects = Objects();
			if (AtDeviceList(activeLeft) || objects.Count == 0) return;
			frmEncoding frm = new frmEncoding();
			frm.comm = comm;
			frm.encryption = encryption;
			frm.Address = comm.GetFullDiscRoot(activeLeft);
			frm.alObjects = new ArrayList();
			// Each object is passed as a full path in the active folder; frmEncoding does the
			// work, and encryption decides which way.
			foreach (string name in objects)
				frm.alObjects.Add(frm.Address + "\\" + name);
			if (frm.ShowDialog() == DialogResult.OK) RefreshPanels();
			frm.Dispose();
		}

		private void miEncryption_Click(object sender, System.EventArgs e)
		{
			EncryptOrDecrypt(true);
		}

		private void miDecryption_Click(object sender, System.EventArgs e)
		{
			EncryptOrDecrypt(false);
		}

		/// <summary>
		/// Opens the editor in the active panel's folder, on its item unless it creates a file.
		/// </summary>
		private void Edit(EditorTypes type)
		{
			ArrayList objects = Objects();
			// Creating needs no item, while editing and viewing need one; only the first object is
			// opened.
			if (AtDeviceList(activeLeft) || (type != EditorTypes.CREATE && objects.Count == 0)) return;
			frmFileEditor frm = new frmFileEditor();
			frm.EditorType = type;
			frm.FilePath = comm.GetFullDiscRoot(activeLeft);
			frm.FileName = (type == EditorTypes.CREATE) ? "" : (string)objects[0];
			frm.Caption = (type == EditorTypes.CREATE) ? "New file" : frm.FileName;
			if (frm.ShowDialog() == DialogResult.OK) RefreshPanels();
			frm.Dispose();
		}

		private void miCreateNewFile_Click(object sender, System.EventArgs e)
		{
			Edit(EditorTypes.CREATE);
		}

		private void miEditFile_Click(object sender, System.EventArgs e)
		{
			Edit(EditorTypes.EDIT);
		}

		private void miViewFile_Click(object sender, System.EventArgs e)
		{
			Edit(EditorTypes.VIEW);
		}

		/// <summary>
		/// Starts the program the user picks with the item's full path.
		/// </summary>
		private void miOpenWith_Click(object sender, System.EventArgs e)
		{
			ArrayList objects = Objects();
			if (AtDeviceList(activeLeft) || objects.Count == 0) return;
			// "*.exe" is passed to the chooser together with the Commander.
			frmOpenWith frm = new frmOpenWith(comm, "*.exe");
			frm.FileName = (string)objects[0];
			if (frm.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// The file's full path is quoted so that a name with spaces stays one
					// argument.
					Process.Start(frm.ApplicationPath, "\"" + comm.GetFullDiscRoot(activeLeft) + "\\" + frm.FileName + "\"");
				}
				catch (Exception ex)
				{
					MessageBox.Show("The process failed:" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				}
			}
			frm.Dispose();
		}

		#endregion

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.sc = new LorroNix.SplitContainer();
			this.atbUpper = new LorroNix.AddressTextBox();
			this.atbLower = new LorroNix.AddressTextBox();
			this.lvUpper = new System.Windows.Forms.ListView();
			this.lvLower = new System.Windows.Forms.ListView();
			this.imageList = new System.Windows.Forms.ImageList();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miNewFolder = new System.Windows.Forms.MenuItem();
			this.miCopy = new System.Windows.Forms.MenuItem();
			this.miCopyTo = new System.Windows.Forms.MenuItem();
			this.miRename = new System.Windows.Forms.MenuItem();
			this.miMove = new System.Windows.Forms.MenuItem();
			this.miMoveTo = new System.Windows.Forms.MenuItem();
			this.miDelete = new System.Windows.Forms.MenuItem();
			this.miDetails = new System.Windows.Forms.MenuItem();
			this.miSeparator1 = new System.Windows.Forms.MenuItem();
			this.miCreateShortcut = new System.Windows.Forms.MenuItem();
			this.miSelection = new System.Windows.Forms.MenuItem();
			this.miSingleSelection = new System.Windows.Forms.MenuItem();
			this.miMaskSelection = new System.Windows.Forms.MenuItem();
			this.miMaskDeselection = new System.Windows.Forms.MenuItem();
			this.miCompareFolders = new System.Windows.Forms.MenuItem();
			this.miView = new System.Windows.Forms.MenuItem();
			this.miChooseFolder = new System.Windows.Forms.MenuItem();
			this.miMakeSameAddress = new System.Windows.Forms.MenuItem();
			this.miSeparator2 = new System.Windows.Forms.MenuItem();
			this.miTab = new System.Windows.Forms.MenuItem();
			this.miListDetails = new System.Windows.Forms.MenuItem();
			this.miOneTwoWindows = new System.Windows.Forms.MenuItem();
			this.miContextMenu = new System.Windows.Forms.MenuItem();
			this.miTools = new System.Windows.Forms.MenuItem();
			this.miSearchFiles = new System.Windows.Forms.MenuItem();
			this.miRenameFiles = new System.Windows.Forms.MenuItem();
			this.miEncryption = new System.Windows.Forms.MenuItem();
			this.miDecryption = new System.Windows.Forms.MenuItem();
			this.miSeparator3 = new System.Windows.Forms.MenuItem();
			this.miCreateNewFile = new System.Windows.Forms.MenuItem();
			this.miEditFile = new System.Windows.Forms.MenuItem();
			this.miViewFile = new System.Windows.Forms.MenuItem();
			this.miOpenWith = new System.Windows.Forms.MenuItem();
			this.miSendIrDA = new System.Windows.Forms.MenuItem();
			this.miSendBluetooth = new System.Windows.Forms.MenuItem();
			this.miOptions = new System.Windows.Forms.MenuItem();
			this.miSettings = new System.Windows.Forms.MenuItem();
			this.miUpdate = new System.Windows.Forms.MenuItem();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.SuspendLayout();
			// 
			// sc
			// 
			this.sc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sc.First.Controls.Add(this.lvUpper);
			this.sc.First.Controls.Add(this.atbUpper);
			this.sc.Second.Controls.Add(this.lvLower);
			this.sc.Second.Controls.Add(this.atbLower);
			this.sc.Location = new System.Drawing.Point(0, 0);
			this.sc.Name = "sc";
			this.sc.Size = new System.Drawing.Size(480, 536);
			this.sc.Resize += new System.EventHandler(this.sc_Resize);
			// 
			// atbUpper
			// 
			this.atbUpper.Dock = System.Windows.Forms.DockStyle.Top;
			this.atbUpper.Name = "atbUpper";
			this.atbUpper.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.atbUpper_ControlAdded);
			// 
			// atbLower
			// 
			this.atbLower.Dock = System.Windows.Forms.DockStyle.Top;
			this.atbLower.Name = "atbLower";
			this.atbLower.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.atbLower_ControlAdded);
			// 
			// lvUpper
			// 
			this.lvUpper.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lvUpper.ContextMenu = this.contextMenu;
			this.lvUpper.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
			this.lvUpper.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvUpper.ForeColor = System.Drawing.Color.Black;
			this.lvUpper.FullRowSelect = true;
			this.lvUpper.MultiSelect = false;
			this.lvUpper.Name = "lvUpper";
			this.lvUpper.TabIndex = 0;
			this.lvUpper.View = System.Windows.Forms.View.List;
			this.lvUpper.ItemActivate += new System.EventHandler(this.lv_ItemActivate);
			this.lvUpper.GotFocus += new System.EventHandler(this.lv_GotFocus);
			this.lvUpper.Click += new System.EventHandler(this.lv_Click);
			this.lvUpper.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lv_MouseDown);
			this.lvUpper.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lv_MouseUp);
			this.lvUpper.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lv_ColumnClick);
			// 
			// lvLower
			// 
			this.lvLower.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lvLower.ContextMenu = this.contextMenu;
			this.lvLower.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
			this.lvLower.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvLower.ForeColor = System.Drawing.Color.Black;
			this.lvLower.FullRowSelect = true;
			this.lvLower.MultiSelect = false;
			this.lvLower.Name = "lvLower";
			this.lvLower.TabIndex = 1;
			this.lvLower.View = System.Windows.Forms.View.List;
			this.lvLower.ItemActivate += new System.EventHandler(this.lv_ItemActivate);
			this.lvLower.GotFocus += new System.EventHandler(this.lv_GotFocus);
			this.lvLower.Click += new System.EventHandler(this.lv_Click);
			this.lvLower.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lv_MouseDown);
			this.lvLower.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lv_MouseUp);
			this.lvLower.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lv_ColumnClick);
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList.Images.Clear();
			this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
			this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource1"))));
			this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource2"))));
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miFile);
			this.mainMenu.MenuItems.Add(this.miSelection);
			this.mainMenu.MenuItems.Add(this.miView);
			this.mainMenu.MenuItems.Add(this.miTools);
			this.mainMenu.MenuItems.Add(this.miOptions);
			// 
			// miFile
			// 
			this.miFile.MenuItems.Add(this.miNewFolder);
			this.miFile.MenuItems.Add(this.miCopy);
			this.miFile.MenuItems.Add(this.miCopyTo);
			this.miFile.MenuItems.Add(this.miRename);
			this.miFile.MenuItems.Add(this.miMove);
			this.miFile.MenuItems.Add(this.miMoveTo);
			this.miFile.MenuItems.Add(this.miDelete);
			this.miFile.MenuItems.Add(this.miDetails);
			this.miFile.MenuItems.Add(this.miSeparator1);
			this.miFile.MenuItems.Add(this.miCreateShortcut);
			this.miFile.Text = "File";
			// 
			// miNewFolder
			// 
			this.miNewFolder.Text = "New folder";
			this.miNewFolder.Click += new System.EventHandler(this.miNewFolder_Click);
			// 
			// miCopy
			// 
			this.miCopy.Text = "Copy";
			this.miCopy.Click += new System.EventHandler(this.miCopy_Click);
			// 
			// miCopyTo
			// 
			this.miCopyTo.Text = "Copy To";
			this.miCopyTo.Click += new System.EventHandler(this.miCopyTo_Click);
			// 
			// miRename
			// 
			this.miRename.Text = "Rename";
			this.miRename.Click += new System.EventHandler(this.miRename_Click);
			// 
			// miMove
			// 
			this.miMove.Text = "Move";
			this.miMove.Click += new System.EventHandler(this.miMove_Click);
			// 
			// miMoveTo
			// 
			this.miMoveTo.Text = "Move To";
			this.miMoveTo.Click += new System.EventHandler(this.miMoveTo_Click);
			// 
			// miDelete
			// 
			this.miDelete.Text = "Delete";
			this.miDelete.Click += new System.EventHandler(this.miDelete_Click);
			// 
			// miDetails
			// 
			this.miDetails.Text = "Details";
			this.miDetails.Click += new System.EventHandler(this.miDetails_Click);
			// 
			// miSeparator1
			// 
			this.miSeparator1.Text = "-";
			// 
			// miCreateShortcut
			// 
			this.miCreateShortcut.Text = "Create shortcut";
			this.miCreateShortcut.Click += new System.EventHandler(this.miCreateShortcut_Click);
			// 
			// miSelection
			// 
			this.miSelection.MenuItems.Add(this.miSingleSelection);
			this.miSelection.MenuItems.Add(this.miMaskSelection);
			this.miSelection.MenuItems.Add(this.miMaskDeselection);
			this.miSelection.MenuItems.Add(this.miCompareFolders);
			this.miSelection.Text = "Selection";
			// 
			// miSingleSelection
			// 
			this.miSingleSelection.Text = "Single selection";
			this.miSingleSelection.Click += new System.EventHandler(this.miSingleSelection_Click);
			// 
			// miMaskSelection
			// 
			this.miMaskSelection.Text = "Mask selection";
			this.miMaskSelection.Click += new System.EventHandler(this.miMaskSelection_Click);
			// 
			// miMaskDeselection
			// 
			this.miMaskDeselection.Text = "Mask deselection";
			this.miMaskDeselection.Click += new System.EventHandler(this.miMaskDeselection_Click);
			// 
			// miCompareFolders
			// 
			this.miCompareFolders.Text = "Compare folders";
			this.miCompareFolders.Click += new System.EventHandler(this.miCompareFolders_Click);
			// 
			// miView
			// 
			this.miView.MenuItems.Add(this.miChooseFolder);
			this.miView.MenuItems.Add(this.miMakeSameAddress);
			this.miView.MenuItems.Add(this.miSeparator2);
			this.miView.MenuItems.Add(this.miTab);
			this.miView.MenuItems.Add(this.miListDetails);
			this.miView.MenuItems.Add(this.miOneTwoWindows);
			this.miView.MenuItems.Add(this.miContextMenu);
			this.miView.Text = "View";
			// 
			// miChooseFolder
			// 
			this.miChooseFolder.Text = "Choose folder";
			this.miChooseFolder.Click += new System.EventHandler(this.miChooseFolder_Click);
			// 
			// miMakeSameAddress
			// 
			this.miMakeSameAddress.Text = "Make same address";
			this.miMakeSameAddress.Click += new System.EventHandler(this.miMakeSameAddress_Click);
			// 
			// miSeparator2
			// 
			this.miSeparator2.Text = "-";
			// 
			// miTab
			// 
			this.miTab.Text = "Tab";
			this.miTab.Click += new System.EventHandler(this.miTab_Click);
			// 
			// miListDetails
			// 
			this.miListDetails.Text = "List / Details";
			this.miListDetails.Click += new System.EventHandler(this.miListDetails_Click);
			// 
			// miOneTwoWindows
			// 
			this.miOneTwoWindows.Text = "One / Two windows";
			this.miOneTwoWindows.Click += new System.EventHandler(this.miOneTwoWindows_Click);
			// 
			// miContextMenu
			// 
			this.miContextMenu.Text = "Context menu";
			this.miContextMenu.Click += new System.EventHandler(this.miContextMenu_Click);
			// 
			// miTools
			// 
			this.miTools.MenuItems.Add(this.miSearchFiles);
			this.miTools.MenuItems.Add(this.miRenameFiles);
			this.miTools.MenuItems.Add(this.miEncryption);
			this.miTools.MenuItems.Add(this.miDecryption);
			this.miTools.MenuItems.Add(this.miSeparator3);
			this.miTools.MenuItems.Add(this.miCreateNewFile);
			this.miTools.MenuItems.Add(this.miEditFile);
			this.miTools.MenuItems.Add(this.miViewFile);
			this.miTools.MenuItems.Add(this.miOpenWith);
			this.miTools.MenuItems.Add(this.miSendIrDA);
			this.miTools.MenuItems.Add(this.miSendBluetooth);
			this.miTools.Text = "Tools";
			// 
			// miSearchFiles
			// 
			this.miSearchFiles.Text = "Search files";
			this.miSearchFiles.Click += new System.EventHandler(this.miSearchFiles_Click);
			// 
			// miRenameFiles
			// 
			this.miRenameFiles.Text = "Rename files";
			this.miRenameFiles.Click += new System.EventHandler(this.miRenameFiles_Click);
			// 
			// miEncryption
			// 
			this.miEncryption.Text = "Encryption";
			this.miEncryption.Click += new System.EventHandler(this.miEncryption_Click);
			// 
			// miDecryption
			// 
			this.miDecryption.Text = "Decryption";
			this.miDecryption.Click += new System.EventHandler(this.miDecryption_Click);
			// 
			// miSeparator3
			// 
			this.miSeparator3.Text = "-";
			// 
			// miCreateNewFile
			// 
			this.miCreateNewFile.Text = "Create new file";
			this.miCreateNewFile.Click += new System.EventHandler(this.miCreateNewFile_Click);
			// 
			// miEditFile
			// 
			this.miEditFile.Text = "Edit file";
			this.miEditFile.Click += new System.EventHandler(this.miEditFile_Click);
			// 
			// miViewFile
			// 
			this.miViewFile.Text = "View file";
			this.miViewFile.Click += new System.EventHandler(this.miViewFile_Click);
			// 
			// miOpenWith
			// 
			this.miOpenWith.Text = "Open with ...";
			this.miOpenWith.Click += new System.EventHandler(this.miOpenWith_Click);
			// 
			// miSendIrDA
			// 
			this.miSendIrDA.Text = "Sending file(s) via IrDA";
			this.miSendIrDA.Click += new System.EventHandler(this.miSendIrDA_Click);
			// 
			// miSendBluetooth
			// 
			this.miSendBluetooth.Text = "Sending file(s) via Bluetooth";
			this.miSendBluetooth.Click += new System.EventHandler(this.miSendBluetooth_Click);
			// 
			// miOptions
			// 
			this.miOptions.MenuItems.Add(this.miSettings);
			this.miOptions.MenuItems.Add(this.miUpdate);
			this.miOptions.Text = "Options";
			// 
			// miSettings
			// 
			this.miSettings.Text = "Settings";
			this.miSettings.Click += new System.EventHandler(this.miSettings_Click);
			// 
			// miUpdate
			// 
			this.miUpdate.Text = "Update";
			this.miUpdate.Click += new System.EventHandler(this.miUpdate_Click);
			// 
			// contextMenu
			// 
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.ClientSize = new System.Drawing.Size(480, 536);
			this.Controls.Add(this.sc);
			this.Menu = this.mainMenu;
			this.Location = new System.Drawing.Point(0, 52);
			this.Name = "frmMain";
			this.Text = "WellaNo";
			this.Closed += new System.EventHandler(this.frmMain_Closed);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
