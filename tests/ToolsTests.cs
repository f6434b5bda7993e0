/*
 * Runs the search, batch-rename, encryption, editor and open-with tools from the main window's
 * menu and checks both the dialogs and the files they leave behind. Each test queues its dialog
 * answers with TestEnv.Answer before Menu opens the modal dialog. A step that opens a further
 * dialog queues a nested Answer first; that replaces the timer, and the dialog already answered
 * stays in the answered set. File contents are checked against their device paths, because TestEnv
 * writes each created file's own entry string as its content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class ToolsTests : MainWindow
{
	/// <summary>
	/// Reads the field by reflection and calls its PerformClick, so one helper serves both Button
	/// and MenuItem fields.
	/// </summary>
	static void Click(Form f, string name) { TestEnv.Field<object>(f, name).GetType().GetMethod("PerformClick").Invoke(TestEnv.Field<object>(f, name), null); }
	static string[] Column(ListView lv, int i) { return lv.Items.Cast<ListViewItem>().Select(it => it.SubItems[i].Text).ToArray(); }

	[Fact]
	public void SearchFindsByMaskAndSizeAndChooseGoesToTheFolder()
	{
		// card.txt lies under SD and is absent from both results, because the search starts from
		// INTERNAL.
		Start("top.txt", "Docs/a.txt", "Docs/c.doc", "Docs/Sub/b.txt", "SD/card.txt");
		// big.txt is written after Start at 2000 bytes, so the size condition can tell it apart
		// from the short files.
		File.WriteAllText("Docs/Sub/big.txt", new string('x', 2000));
		Open(upper, "INTERNAL");
		string[] byMask = null, bySize = null;
		TestEnv.Answer(f =>
		{
			Get<TextBox>(f, "tbMask").Text = "*.txt";
			Click(f, "bSearch");
			byMask = Column(Get<ListView>(f, "lvResult"), 0);
			Get<TabControl>(f, "tcMain").SelectedIndex = 0;
			Get<CheckBox>(f, "cbSize").Checked = true;
			Get<ComboBox>(f, "cbSizeOption").SelectedIndex = 0;
			Click(f, "bSearch");
			var result = Get<ListView>(f, "lvResult");
			bySize = Column(result, 0);
			// Only b.txt is selected, so Choose goes to its folder, Docs\Sub.
			foreach (ListViewItem item in result.Items) item.Selected = item.Text == "b.txt";
			Click(f, "miChoose");
		});
		Menu("miSearchFiles");
		Assert.Equal(new[] { "a.txt", "b.txt", "big.txt", "top.txt" }, byMask.OrderBy(n => n));
		Assert.Equal(new[] { "a.txt", "b.txt", "top.txt" }, bySize.OrderBy(n => n));
		// The address keeps a leading ".\" and uses backslashes.
		Assert.Equal(".\\INTERNAL\\Docs\\Sub", upperAddress.Addr);
		Assert.Equal(new[] { "..", "big.txt", "b.txt" }, TestEnv.Names(upper));
	}

	[Fact]
	public void RenameFilesAppliesEachRuleAndKeepsPairsAligned()
	{
		Start("R/Hello World.Txt", "R/abc.doc", "R/x_abc.doc", "R/.txt");
		// Hidden files, such as ".txt" here, are shown.
		TestEnv.Field<WellaNo.Commander>(form, "comm").vwFileFilter[1] = true;
		Open(upper, "INTERNAL", "R");
		var previews = new List<string[]>();
		TestEnv.Answer(f =>
		{
			Get<TextBox>(f, "tbMask").Text = "*";
			// Indexed by rule: rules 0 to 3 take no text; rule 4 adds "x_", 5 adds "_1", 6
			// replaces "l" with "L", and 7 removes "o".
			string[][] letters = { null, null, null, null, new[] { "x_" }, new[] { "_1" }, new[] { "l", "L" }, new[] { "o" } };
			// "Add at the beginning" goes last and is applied: abc.doc takes the name that
			// x_abc.doc gives up.
			foreach (int rule in new[] { 0, 1, 2, 3, 5, 6, 7, 4 })
			{
				Get<TabControl>(f, "tbMain").SelectedIndex = 0;
				// Every round searches again, so each preview starts from the current names and
				// not from the previous rule's result.
				Click(f, "bSearch");
				Get<TabControl>(f, "tbMain").SelectedIndex = 1;
				Get<ComboBox>(f, "cbMethod").SelectedIndex = rule;
				if (letters[rule] != null) Get<TextBox>(f, "tbFirst").Text = letters[rule][0];
				if (rule == 6) Get<TextBox>(f, "tbSecond").Text = letters[rule][1];
				// Rule 2 opens its own confirmation box, which this nested Answer accepts.
				if (rule == 2) TestEnv.Answer(TestEnv.Reply(DialogResult.OK));
				Click(f, "bModify");
				var preview = Get<ListView>(f, "lvPreview");
				previews.Add(preview.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + ">" + i.SubItems[1].Text).ToArray());
			}
			// Only the last rule shown, the prefix, is applied to disk.
			Click(f, "bConfirmChanges");
			f.DialogResult = DialogResult.OK;
		});
		Menu("miRenameFiles");
		// previews follow the run order 0,1,2,3,5,6,7,4, so previews[4] is rule 5. The extension
		// is never touched: ".txt" has an empty name part and becomes "_1.txt".
		Assert.Equal(new[] { "abc.doc>abc.doc", "Hello World.Txt>hello world.Txt", "x_abc.doc>x_abc.doc", ".txt>.txt" }, previews[0]);
		Assert.Equal(new[] { "abc.doc>ABC.doc", "Hello World.Txt>HELLO WORLD.Txt", "x_abc.doc>X_ABC.doc", ".txt>.txt" }, previews[1]);
		Assert.Equal(new[] { "abc.doc>Abc.doc", "Hello World.Txt>Hello world.Txt", "x_abc.doc>X_abc.doc", ".txt>.txt" }, previews[2]);
		Assert.Equal(new[] { "abc.doc>Abc.doc", "Hello World.Txt>Hello World.Txt", "x_abc.doc>X_abc.doc", ".txt>.txt" }, previews[3]);
		Assert.Equal(new[] { "abc.doc>abc_1.doc", "Hello World.Txt>Hello World_1.Txt", "x_abc.doc>x_abc_1.doc", ".txt>_1.txt" }, previews[4]);
		Assert.Equal(new[] { "abc.doc>abc.doc", "Hello World.Txt>HeLLo WorLd.Txt", "x_abc.doc>x_abc.doc", ".txt>.txt" }, previews[5]);
		Assert.Equal(new[] { "abc.doc>abc.doc", "Hello World.Txt>Hell Wrld.Txt", "x_abc.doc>x_abc.doc", ".txt>.txt" }, previews[6]);
		Assert.Equal(new[] { "abc.doc>x_abc.doc", "Hello World.Txt>x_Hello World.Txt", "x_abc.doc>x_x_abc.doc", ".txt>x_.txt" }, previews[7]);
		// The old abc.doc content now sits in x_abc.doc, so the rename order let it take the name
		// that x_abc.doc gave up.
		Assert.Equal("R/abc.doc", File.ReadAllText("R/x_abc.doc"));
		Assert.Equal("R/x_abc.doc", File.ReadAllText("R/x_x_abc.doc"));
		Assert.True(File.Exists("R/x_.txt"));
		Assert.Contains("x_Hello World.Txt", TestEnv.Names(upper));
	}

	[Fact]
	public void RenameFilesOntoATakenNameOrWithoutItsTemporaryFolderReportsItAndKeepsTheFiles()
	{
		Start("R/p.txt", "R/q.txt");
		Open(upper, "INTERNAL", "R");
		// Each call queues its own answers, so Messages starts empty for every run.
		Action rename = () =>
		{
			TestEnv.Answer(f =>
			{
				Get<TextBox>(f, "tbMask").Text = "p.txt";
				Click(f, "bSearch");
				Get<TabControl>(f, "tbMain").SelectedIndex = 1;
				// Rule 6 with "p" to "q" turns p.txt into q.txt, a name that already exists.
				Get<ComboBox>(f, "cbMethod").SelectedIndex = 6;
				Get<TextBox>(f, "tbFirst").Text = "p";
				Get<TextBox>(f, "tbSecond").Text = "q";
				Click(f, "bModify");
				// Queued before the confirm click, so the error box that the confirm raises gets
				// answered.
				TestEnv.Answer(Ok);
				Click(f, "bConfirmChanges");
				f.DialogResult = DialogResult.OK;
			});
			Menu("miRenameFiles");
		};
		rename();
		Assert.StartsWith("File:p.txt[q.txt]; Error:", TestEnv.Messages.Single());
		Assert.Equal("R/p.txt", File.ReadAllText("R/p.txt"));
		Assert.Equal("R/q.txt", File.ReadAllText("R/q.txt"));
		// After the failure, the temporary folder is gone and both files hold their own content.
		Assert.False(Directory.Exists("R/phpv_temp_folder"));
		// A file in the place of the temporary folder: that is reported, and nothing is renamed.
		File.Delete("R/q.txt");
		// A plain file now takes the temporary folder's name, so the folder cannot be made.
		File.WriteAllText("R/phpv_temp_folder", "");
		rename();
		Assert.Single(TestEnv.Messages);
		Assert.Equal("R/p.txt", File.ReadAllText("R/p.txt"));
		Assert.False(File.Exists("R/q.txt"));
	}

	/// <summary>Runs frmEncoding with a password on the checked items of the upper list.</summary>
	string[] Encode(string menu, params string[] names)
	{
		// Only the named items are checked; a checked folder also covers the files inside it.
		foreach (ListViewItem item in upper.Items) item.Checked = names.Contains(item.Text);
		string[] log = null;
		TestEnv.Answer(f =>
		{
			Get<TextBox>(f, "tbPassword").Text = Get<TextBox>(f, "tbConfirmPassword").Text = "secret";
			// With cbDelete checked, the source files are removed, as the missing f.bin shows
			// afterwards.
			Get<CheckBox>(f, "cbDelete").Checked = true;
			Click(f, "bEncDec");
			// Each log line is built from subitem 1, the status, and subitem 2, the file name.
			log = Get<ListView>(f, "lvResult").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + " " + i.SubItems[2].Text).ToArray();
			f.Close();
		});
		Menu(menu);
		return log;
	}

	[Fact]
	public void EncryptionAndDecryptionGiveBackTheBytesAndRefuseAPlainFile()
	{
		Start("E/f.bin", "E/D/g.bin", "E/plain.txt");
		Open(upper, "INTERNAL", "E");
		// Checking D encrypts g.bin inside it, and g.bin is listed before f.bin.
		Assert.Equal(new[] { "ok g.bin", "ok f.bin" }, Encode("miEncryption", "f.bin", "D"));
		Assert.False(File.Exists("E/f.bin"));
		Assert.Contains("f.bin.encr", TestEnv.Names(upper));
		// plain.txt was never encrypted, so decryption refuses it with "err", while the other two
		// are restored.
		Assert.Equal(new[] { "ok g.bin.encr", "ok f.bin.encr", "err plain.txt" }, Encode("miDecryption", "f.bin.encr", "D", "plain.txt"));
		Assert.Equal("E/f.bin", File.ReadAllText("E/f.bin"));
		Assert.Equal("E/D/g.bin", File.ReadAllText("E/D/g.bin"));
	}

	[Fact]
	public void ANewFileIsSavedAndReopensAndAReadOnlyFileIsOnlyViewed()
	{
		Start("Ed/");
		Open(upper, "INTERNAL", "Ed");
		TestEnv.Answer(f =>
		{
			var editor = Get<TextBox>(f, "tbEditor");
			editor.Text = "hello world";
			// These steps answer, in order, the Find dialog, the end-of-search box, the second
			// Find (cancelled) and the save-name prompt.
			TestEnv.Answer(TestEnv.Type("world"), Ok, m => Click(m, "miCancel"), TestEnv.Type("note"));
			Click(f, "miFind");
			// In "hello world", "world" begins at index 6.
			Assert.Equal(6, editor.SelectionStart);
			// Find next from the end of the text finds nothing; a cancelled Find searches nothing.
			editor.SelectionStart = editor.TextLength;
			Click(f, "miFindNext");
			// The nested Answer reset Messages, so the end-of-search text is the only entry.
			Assert.Equal("The find reached the ending point of the search", TestEnv.Messages.Single());
			editor.SelectionStart = 0;
			Click(f, "miFind");
			Assert.False(Get<MenuItem>(f, "miFindNext").Enabled);
			Click(f, "miSave");
		});
		Menu("miCreateNewFile");
		// Saving under "note" produced note.txt holding the editor's text.
		Assert.Equal("hello world", File.ReadAllText("Ed/note.txt"));
		Select(upper, "note.txt");
		new FileInfo("Ed/note.txt").Attributes = FileAttributes.ReadOnly;
		string text = null;
		bool readOnly = false;
		TestEnv.Answer(f => { text = Get<TextBox>(f, "tbEditor").Text; readOnly = Get<TextBox>(f, "tbEditor").ReadOnly; f.Close(); });
		Menu("miViewFile");
		Assert.Equal("hello world", text);
		Assert.True(readOnly);
		// Editing a read-only file first shows a message box, which is accepted, and then opens
		// the editor read-only anyway.
		TestEnv.Answer(TestEnv.Reply(DialogResult.OK), f => { readOnly = Get<TextBox>(f, "tbEditor").ReadOnly; f.Close(); });
		Menu("miEditFile");
		Assert.Equal(new[] { "You can't edit this file, because it is meant only for reading." }, TestEnv.Messages);
		Assert.True(readOnly);
	}

	[Fact]
	public void OpenWithStartsTheChosenProgramWithTheFile()
	{
		Start("Windows/", "O/a b.txt");
		// The copied program is what leaves the log that is checked below.
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CEAPPMGR.exe"), "Windows/Logger.exe");
		// The value name is the program path, and the dialog tags its list item with that same
		// string.
		using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Security\AppInstall\Logger\ExecutableFiles"))
			key.SetValue("./Windows/Logger.exe", "");
		Open(upper, "INTERNAL", "O");
		Select(upper, "a b.txt");
		TestEnv.Answer(f =>
		{
			var programs = Get<ListView>(f, "lvMemory");
			foreach (ListViewItem item in programs.Items) item.Selected = (string)item.Tag == "./Windows/Logger.exe";
			Click(f, "miOpen");
		});
		Menu("miOpenWith");
		// Polls for up to about 10 seconds (100 tries at 100 ms) while the started program writes
		// its log.
		for (int i = 0; i < 100 && !File.Exists("Windows/CEAPPMGR.log"); i++) Thread.Sleep(100);
		// The file's path, space included, arrives as ".\O\a b.txt".
		Assert.Equal(".\\O\\a b.txt", File.ReadAllText("Windows/CEAPPMGR.log").Trim());

		// With no installed programs in the registry, the program is chosen in the folder tree,
		// whichever tab shows.
		string appInstall = Path.Combine(TestEnv.Registry, "LocalMachine", "security", "appinstall");
		// Moving the appinstall folder of the registry copy hides every installed program; finally
		// puts it back for later tests.
		Directory.Move(appInstall, appInstall + ".away");
		try
		{
			string chosen = null;
			TestEnv.Answer(f =>
			{
				var tree = Get<TreeView>(f, "tvMain");
				// The root node is expanded first so its child nodes can be walked to
				// Windows\Logger.
				tree.Nodes[0].Expand();
				tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Windows").Nodes.Cast<TreeNode>().Single(n => n.Text == "Logger");
				Click(f, "miOpen");
				chosen = ((WellaNo.frmOpenWith)f).ApplicationPath;
			}, Ok);
			Menu("miOpenWith");
			Assert.Equal(".\\Windows\\Logger.exe", chosen);
		}
		finally
		{
			Directory.Move(appInstall + ".away", appInstall);
		}
	}
}
