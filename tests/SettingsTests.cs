/*
 * Drives the settings dialog from the main window and checks where its choices take effect. Change
 * sets one fixed group of choices in the dialog. The first test cancels the dialog and then
 * accepts it, and checks the change on screen, in a freshly read frmSettings and in a new frmMain.
 * The second test presses a hardware button through the message window. Answer is always queued
 * before Menu, because Menu opens the modal dialog that the answering timer then fills in.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using WellaNo;
using Xunit;

public class SettingsTests : MainWindow
{

	/// <summary>Shows hidden files, Details above, double-click below, one window, and maps Button 2 to List / Details.</summary>
	static void Change(Form f)
	{
		Get<CheckBox>(f, "cbFiles_Hidden").Checked = true;
		Get<RadioButton>(f, "rbUpper_Details").Checked = true;
		Get<RadioButton>(f, "rbLower_DoubleClick").Checked = true;
		Get<CheckBox>(f, "cbOneTwoWindow").Checked = false;
		Get<CheckBox>(f, "cbHardwareBtnsEnabled").Checked = true;
		Get<TabControl>(f, "tabControl").SelectedIndex = 1;
		// Row 1 is the second button, so operation 25 lands in hwButtons[1], as checked further
		// down.
		Get<ListView>(f, "lvButtonsView").Items[1].Selected = true;
		Get<ComboBox>(f, "cbOperations").SelectedIndex = 25;
	}

	[Fact]
	public void SavedSettingsApplyAtOnceAndAtTheNextStartAndCancelChangesNothing()
	{
		Start("Docs/.hidden.txt", "Docs/shown.txt");
		Open(upper, "INTERNAL", "Docs");
		// With the default filter, the dot-named file stays out of the listing.
		Assert.Equal(new[] { "..", "shown.txt" }, TestEnv.Names(upper));
		TestEnv.Answer(f => { Change(f); Get<MenuItem>(f, "miCancel").PerformClick(); });
		Menu("miSettings");
		// Cancel writes no settings file, and the view stays List.
		Assert.False(File.Exists(Settings));
		Assert.Equal(View.List, upper.View);

		TestEnv.Answer(f => { Change(f); Get<MenuItem>(f, "miOk").PerformClick(); });
		Menu("miSettings");
		Assert.Equal(new[] { "..", "shown.txt", ".hidden.txt" }, TestEnv.Names(upper));
		Assert.Equal(View.Details, upper.View);
		Assert.Equal(ItemActivation.TwoClick, lower.Activation);
		// Unchecking cbOneTwoWindow gives a single window, which is stored as DisplayTwoWindows
		// false.
		Assert.True(TestEnv.Field<LorroNix.SplitContainer>(form, "sc").OneWindow);

		var saved = new frmSettings();
		Assert.Equal(new[] { true, true, false, true }, saved.vwFiles);
		Assert.Equal(View.Details, saved.UpperWindow);
		Assert.Equal(ItemActivation.TwoClick, saved.LowerActivation);
		Assert.False(saved.DisplayTwoWindows);
		Assert.True(saved.HardwareButtonsEnabled);
		// Only entry 1 changed; entries 0, 2 and 3 keep their own position as their value.
		Assert.Equal(new byte[] { 0, 25, 2, 3 }, saved.hwButtons);

		var restarted = new frmMain();
		Assert.Equal(View.Details, TestEnv.Field<ListView>(restarted, "lvUpper").View);
		restarted.Dispose();

		// A button that the device gained since the settings were saved gets its default.
		using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Shell\Keys\40C5"))
			key.SetValue("Name", "Button 5");
		// The key is removed in finally, so later tests in this run see the original buttons in
		// the registry copy.
		try
		{
			// The saved four entries are kept, and the fifth, new entry gets 4, which follows the
			// same pattern.
			Assert.Equal(new byte[] { 0, 25, 2, 3, 4 }, new frmSettings().hwButtons);
		}
		finally
		{
			Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"Software\Microsoft\Shell\Keys\40C5");
		}
	}

	[Fact]
	public void AHardwareButtonRunsTheOperationAssignedToIt()
	{
		Start();
		TestEnv.Answer(f => { Change(f); Get<MenuItem>(f, "miOk").PerformClick(); });
		Menu("miSettings");
		Select(upper, "INTERNAL");
		var window = TestEnv.Field<MessageWindow>(form, "msgWindow");
		// wParam 1 picks the second button, which Change mapped to operation 25; after Details was
		// applied, the press switches the upper list back to List.
		var press = Microsoft.WindowsCE.Forms.Message.Create(window.Hwnd, MsgWindow.WM_HOTKEY, new IntPtr(1), IntPtr.Zero);
		MessageWindow.SendMessage(ref press);
		Assert.Equal(View.List, upper.View);
	}
}
