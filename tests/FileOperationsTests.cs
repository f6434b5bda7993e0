/*
 * Runs the main menu's file operations on a device made for each test, with the upper panel in
 * INTERNAL\A and the lower one in INTERNAL\Bb, and checks both the files on disk and what the
 * lists show. Each file the device is made with holds its own relative path as text, which is how
 * the tests tell which copy ended where. Dialogs and message boxes are answered ahead of each menu
 * click through TestEnv.Answer, and the texts they showed are read back from TestEnv.Messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WellaNo;
using Xunit;

public class FileOperationsTests : MainWindow
{
	/// <summary>
	/// Shared replies to the yes/no questions the operations ask; Ok comes from MainWindow.
	/// </summary>
	static readonly Action<Form> Yes = TestEnv.Reply(DialogResult.Yes), No = TestEnv.Reply(DialogResult.No);

	/// <summary>The upper panel in INTERNAL\A, the lower one in INTERNAL\B.</summary>
	void StartInAB(params string[] entries)
	{
		// A/a.txt and the empty folder Bb/ are always made, and an entry ending in a slash is a
		// folder; a.txt is selected so each operation has a current item.
		Start(new[] { "A/a.txt", "Bb/" }.Concat(entries).ToArray());
		Open(upper, "INTERNAL", "A");
		Open(lower, "INTERNAL", "Bb");
		Select(upper, "a.txt");
	}

	/// <summary>
	/// The answers are queued before the click because the forms they reply to are modal and would
	/// hold Menu until closed.
	/// </summary>
	void Do(string item, params Action<Form>[] answers)
	{
		TestEnv.Answer(answers);
		Menu(item);
	}

	/// <summary>Picks INTERNAL\B in frmChooseFolder.</summary>
	static void ChooseB(Form f)
	{
		var tv = TestEnv.Field<TreeView>(f, "tv");
		// The first node is taken as the root whose children are the folders; Single fails the
		// test if Bb is missing or listed twice.
		tv.SelectedNode = tv.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Bb");
		TestEnv.Field<MenuItem>(f, "miChooseFolder").PerformClick();
	}

	[Fact]
	public void NewFolderIsMadeInTheActivePanel()
	{
		StartInAB();
		// The typed name goes to the new folder, made in A, the folder of the active upper panel.
		Do("miNewFolder", TestEnv.Type("Fresh"));
		Assert.True(Directory.Exists("A/Fresh"));
		Assert.Contains("Fresh", TestEnv.Names(upper));
	}

	[Fact]
	public void RenameRenamesAndRefusesANameInUse()
	{
		StartInAB("A/c.txt");
		// A free name takes a typed name and then two more replies, Yes and then Ok.
		Do("miRename", TestEnv.Type("b.txt"), Yes, Ok);
		Assert.True(File.Exists("A/b.txt"));
		Assert.False(File.Exists("A/a.txt"));
		Select(upper, "b.txt");
		// c.txt is in use, so the rename is refused with one message and both files keep their
		// contents.
		Do("miRename", TestEnv.Type("c.txt"), Ok);
		Assert.StartsWith("You can't rename", TestEnv.Messages[0]);
		Assert.Equal("A/a.txt", File.ReadAllText("A/b.txt"));
		Assert.Equal("A/c.txt", File.ReadAllText("A/c.txt"));
	}

	[Fact]
	public void DeleteAsksFirstForAReadOnlyFileAndOnceForSeveral()
	{
		StartInAB("A/c.txt", "A/D/d.txt");
		// A read-only file makes delete ask about it first; No keeps the file.
		new FileInfo("A/a.txt").Attributes = FileAttributes.ReadOnly;
		Do("miDelete", No);
		Assert.Contains("only for reading", TestEnv.Messages[0]);
		Assert.True(File.Exists("A/a.txt"));
		Select(upper, "a.txt");
		// With the file selected again, Yes confirms and Ok closes the message that follows.
		Do("miDelete", Yes, Ok);
		Assert.False(File.Exists("A/a.txt"));

		// Every item but .. is checked, so delete works on c.txt and the folder D together and
		// asks once.
		foreach (ListViewItem item in upper.Items) item.Checked = item.Text != "..";
		Do("miDelete", Yes);
		// The size is the sum of the file contents, each its own path: A/c.txt is 7 bytes and
		// A/D/d.txt 9, giving 16.0b.
		Assert.Equal(new[] { "Do you really want to delete 2 objects (16.0b)?" }, TestEnv.Messages);
		Assert.Equal(new[] { ".." }, TestEnv.Names(upper));
		Assert.False(Directory.Exists("A/D"));
	}

	[Fact]
	public void CopyAsksBeforeOverwritingAndRefusesItsOwnFolder()
	{
		StartInAB("Bb/a.txt", "A/c.txt");
		// a.txt already exists in Bb; No keeps Bb/a.txt with its own text.
		Do("miCopy", No);
		Assert.Equal("Bb/a.txt", File.ReadAllText("Bb/a.txt"));
		// Of several objects, a single one that exists is asked about too.
		foreach (ListViewItem item in upper.Items) item.Checked = item.Text != "..";
		// Of the checked files only a.txt exists in Bb, so one question is answered No and c.txt
		// is still copied.
		Do("miCopy", No);
		Assert.Equal("Bb/a.txt", File.ReadAllText("Bb/a.txt"));
		Assert.Equal("A/c.txt", File.ReadAllText("Bb/c.txt"));
		Select(upper, "a.txt");
		Do("miCopy", Yes);
		Assert.Equal("A/a.txt", File.ReadAllText("Bb/a.txt"));

		// With the lower panel moved to A, both panels show the same folder, so copying is refused
		// with a message and no question.
		Open(lower, "..", "A");
		Select(upper, "a.txt");
		Do("miCopy", Ok);
		Assert.Equal(new[] { "You can't copy the object to the initial folder!" }, TestEnv.Messages);
	}

	[Fact]
	public void MoveOfAFolderWithSubfoldersLeavesNothingBehind()
	{
		StartInAB("A/F/G/x.txt", "A/F/y.txt");
		Select(upper, "F");
		// One Ok follows the move; every file must then arrive at its place under Bb/F, G
		// included, and A/F must be gone.
		Do("miMove", Ok);
		Assert.False(Directory.Exists("A/F"));
		Assert.Equal("A/F/G/x.txt", File.ReadAllText("Bb/F/G/x.txt"));
		Assert.Equal("A/F/y.txt", File.ReadAllText("Bb/F/y.txt"));
		Assert.Contains("F", TestEnv.Names(lower));
	}

	[Fact]
	public void CopyToAndMoveToGoToTheChosenFolder()
	{
		StartInAB("A/c.txt");
		// The folder chooser is answered by ChooseB; the source stays and Bb gets a copy.
		Do("miCopyTo", ChooseB);
		Assert.True(File.Exists("A/a.txt"));
		Assert.Equal("A/a.txt", File.ReadAllText("Bb/a.txt"));
		Select(upper, "c.txt");
		// Move to takes the same chooser but removes c.txt from A.
		Do("miMoveTo", ChooseB);
		Assert.False(File.Exists("A/c.txt"));
		Assert.Equal("A/c.txt", File.ReadAllText("Bb/c.txt"));
	}

	[Fact]
	public void DetailsSavesAttributesAndShowsTheFreeSpaceOfAStorage()
	{
		StartInAB();
		Do("miDetails", f =>
		{
			// The details form shows the name with a leading space.
			Assert.Equal(" a.txt", TestEnv.Field<TextBox>(f, "tbObjectName").Text);
			TestEnv.Field<CheckBox>(f, "cbReadonly").Checked = true;
			TestEnv.Field<MenuItem>(f, "miSave").PerformClick();
		});
		// The mask leaves every attribute bit but read-only out of the check.
		Assert.Equal(FileAttributes.ReadOnly, new FileInfo("A/a.txt").Attributes & FileAttributes.ReadOnly);
		// Two steps up reach the device list, where details of SD open frmFreeSpace and not the
		// file details form.
		Open(upper, "..", "..");
		Select(upper, "SD");
		Type shown = null;
		// The form's type is kept and the form closed so that Do returns.
		Do("miDetails", f => { shown = f.GetType(); f.Close(); });
		Assert.Equal(typeof(frmFreeSpace), shown);
	}

	[Fact]
	public void ChooseFolderAndMakeSameAddressMoveAPanel()
	{
		StartInAB("Bb/b.txt");
		// Choose folder moves the active upper panel to Bb; nothing is copied.
		Do("miChooseFolder", ChooseB);
		Assert.Equal(new[] { "..", "b.txt" }, TestEnv.Names(upper));
		Assert.Equal(".\\INTERNAL\\Bb", upperAddress.Addr);
		Open(upper, "..", "A");
		// Make same address gives the other panel the active panel's folder, here A into the lower
		// one.
		Menu("miMakeSameAddress");
		Assert.Equal(new[] { "..", "a.txt" }, TestEnv.Names(lower));
		Assert.Equal(".\\INTERNAL\\A", lowerAddress.Addr);
	}

	[Fact]
	public void SelectionsCheckAndColourTheItems()
	{
		StartInAB("A/b.txt", "A/c.doc");
		// A single selection checks the selected item and colours it yellow; a second one clears
		// the check.
		Menu("miSingleSelection");
		Assert.Equal(new[] { "a.txt" }, upper.Items.Cast<ListViewItem>().Where(i => i.Checked && i.BackColor == System.Drawing.Color.Yellow).Select(i => i.Text));
		Menu("miSingleSelection");
		Assert.DoesNotContain(upper.Items.Cast<ListViewItem>(), i => i.Checked);
		// The mask checks each match of *.txt, leaving c.doc; deselecting with a* then unchecks
		// only a.txt.
		Do("miMaskSelection", TestEnv.Type("*.txt"));
		Assert.Equal(new[] { "a.txt", "b.txt" }, upper.Items.Cast<ListViewItem>().Where(i => i.Checked).Select(i => i.Text));
		Do("miMaskDeselection", TestEnv.Type("a*"));
		Assert.Equal(new[] { "b.txt" }, upper.Items.Cast<ListViewItem>().Where(i => i.Checked).Select(i => i.Text));
	}

	[Fact]
	public void CompareMarksExactlyTheFilesThatDiffer()
	{
		// A's only folder is hidden, so none is listed.
		StartInAB("A/.hidden/", "A/same.txt", "A/diff.txt", "A/onlyA.txt", "Bb/diff.txt", "Bb/onlyB.txt");
		// Bb's files get the contents of A's, so same.txt matches in content and write time and
		// diff.txt differs only by the minute added below.
		File.WriteAllText("Bb/same.txt", "A/same.txt");
		File.WriteAllText("Bb/diff.txt", "A/diff.txt");
		var time = new DateTime(2020, 1, 1, 12, 0, 0);
		foreach (string f in new[] { "A/same.txt", "Bb/same.txt", "A/diff.txt" }) File.SetLastWriteTime(f, time);
		File.SetLastWriteTime("Bb/diff.txt", time.AddMinutes(1));
		Menu("miCompareFolders");
		// Marked in A: a.txt and onlyA.txt, which Bb lacks, and diff.txt; same.txt stays unmarked
		// and the hidden folder isn't listed.
		Assert.Equal(new[] { "a.txt", "diff.txt", "onlyA.txt" }, upper.Items.Cast<ListViewItem>().Where(i => i.Checked && i.BackColor == System.Drawing.Color.Yellow).Select(i => i.Text));
		Assert.Equal(new[] { "diff.txt", "onlyB.txt" }, lower.Items.Cast<ListViewItem>().Where(i => i.Checked && i.BackColor == System.Drawing.Color.Yellow).Select(i => i.Text));
	}

	[Fact]
	public void ShortcutInTheOtherFolderHoldsTheItemsDevicePath()
	{
		StartInAB();
		Menu("miCreateShortcut");
		// The shortcut goes into the other panel's folder and holds the device path \A\a.txt in
		// quotes after the prefix 10#.
		Assert.Equal("10#\"\\A\\a.txt\"", File.ReadAllText("Bb/a.txt.lnk"));
		Assert.Contains("a.txt.lnk", TestEnv.Names(lower));
	}

	[Fact]
	public void TabMakesTheOtherPanelActive()
	{
		StartInAB("Bb/b.txt");
		// Tab makes the lower panel active, so make same address then gives Bb to the upper one.
		Menu("miTab");
		Menu("miMakeSameAddress");
		Assert.Equal(new[] { "..", "b.txt" }, TestEnv.Names(upper));
	}

	[Fact]
	public void ListDetailsAndOneTwoWindowsChangeTheView()
	{
		StartInAB();
		Menu("miListDetails");
		Assert.Equal(View.Details, upper.View);
		// Only the active upper list changes to details; Items[1] is a.txt, past .., with four
		// subitems.
		Assert.Equal(4, upper.Items[1].SubItems.Count);
		Assert.Equal(View.List, lower.View);
		var sc = TestEnv.Field<LorroNix.SplitContainer>(form, "sc");
		Menu("miOneTwoWindows");
		// The first click collapses the second pane to zero height and the next restores it.
		Assert.Equal(0, sc.Second.Height);
		Menu("miOneTwoWindows");
		Assert.NotEqual(0, sc.Second.Height);
	}

	/// <summary>
	/// Runs show in the program's message loop, in which the context menu tracks its popup, and
	/// then act with the popup once it is shown.
	/// </summary>
	void ShowMenu(Action show, Action<Control> act)
	{
		var menu = TestEnv.Field<ContextMenu>(form, "contextMenu");
		// The popup window is held in the non-public Wnd field of Menu, read by reflection.
		var wnd = typeof(Menu).GetField("Wnd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		// act runs only once the popup exists and is visible.
		TestEnv.When(() => wnd.GetValue(menu) != null && ((Control)wnd.GetValue(menu)).Visible, () => act((Control)wnd.GetValue(menu)));
		var loop = new ApplicationContext();
		var start = new System.Windows.Forms.Timer { Interval = 10 };
		// The timer starts show only once Application.Run has entered the loop, where the popup is
		// tracked; it is disposed on its first tick so show runs once, and ExitThread ends the
		// loop after show returns.
		start.Tick += (s, e) => { start.Dispose(); show(); loop.ExitThread(); };
		start.Start();
		Application.Run(loop);
	}

	[Fact]
	public void ContextMenuOpensOnTheActiveList()
	{
		StartInAB();
		Select(lower, "..");
		Control shownOn = null;
		// Hiding the popup inside act lets show, and so ShowMenu, return.
		ShowMenu(() => Menu("miContextMenu"), popup => { shownOn = TestEnv.Field<ContextMenu>(form, "contextMenu").SourceControl; popup.Hide(); });
		Assert.Same(lower, shownOn);
	}

	/// <summary>A mouse message at the point of the list, with the pointer there, as the list gets it.</summary>
	void Mouse(ListView lv, System.Drawing.Point at, int msg, int keys)
	{
		// Mouse messages go to the ListView's inner item_control, so the point is in its
		// coordinates; the cursor is moved there too.
		var items = TestEnv.Field<Control>(lv, "item_control");
		Cursor.Position = items.PointToScreen(at);
		var wndProc = typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		// lParam packs y into the high 16 bits and x into the low ones: the point (3, 20) gives 20
		// << 16 | 3 = 1310723.
		wndProc.Invoke(items, new object[] { Message.Create(items.Handle, msg, new IntPtr(keys), new IntPtr(at.Y << 16 | at.X)) });
	}

	/// <summary>A press and release of the right button (WM_RBUTTONDOWN, WM_RBUTTONUP) on the named item.</summary>
	void RightClick(ListView lv, string name)
	{
		// Three pixels inside the item's top-left corner, so the point lies on the item.
		var at = lv.Items.Cast<ListViewItem>().Single(i => i.Text == name).Bounds.Location + new System.Drawing.Size(3, 3);
		// The press carries the right-button flag 2 in wParam and the release carries none.
		Mouse(lv, at, 0x204, 2);
		Mouse(lv, at, 0x205, 0);
	}

	[Fact]
	public void TheRightButtonsMenuWorksOnTheItemUnderItAndStaysInTheFolder()
	{
		StartInAB("A/b.txt");
		Open(upper, "..", "A");
		// The Delete entry is found by its text in the first submenu of the context menu.
		var delete = TestEnv.Field<ContextMenu>(form, "contextMenu").MenuItems[0].MenuItems.Cast<MenuItem>().Single(m => m.Text == "Delete");
		// Yes confirms the delete question and Ok closes the message after it.
		ShowMenu(() => RightClick(upper, "b.txt"), popup => { popup.Hide(); TestEnv.Answer(Yes, Ok); delete.PerformClick(); });
		Assert.Equal("Do you really want to delete this file?", TestEnv.Messages[0]);
		// Only b.txt, the item under the pointer, is gone, and the panel still shows A.
		Assert.Equal(new[] { "..", "a.txt" }, TestEnv.Names(upper));
		Assert.True(File.Exists("A/a.txt"));
		// A press of the left button beside the items closes the menu.
		ShowMenu(() => RightClick(upper, ".."), popup => { Mouse(upper, new System.Drawing.Point(upper.Width - 9, upper.Height - 9), 0x201, 1); popup.Hide(); });
		// The right click on .. only opened the menu and didn't change folder.
		Assert.Equal(new[] { "..", "a.txt" }, TestEnv.Names(upper));
	}

	[Fact]
	public void ActivatingAFileThatNothingOpensSaysSo()
	{
		StartInAB();
		TestEnv.Answer(Ok);
		// No program is registered for a.txt, so activating it shows one message, answered by Ok.
		Open(upper, "a.txt");
		Assert.Equal(new[] { "The process failed: unknown file format" }, TestEnv.Messages);
	}
}
