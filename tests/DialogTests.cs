/*
 * Drives two dialogs directly through ShowDialog: the name dialog must hand back the edited text
 * only when confirmed, and the free-space form's labels must match the SD figures that stat
 * reports, formatted by Commander.GetSize.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WellaNo;
using Xunit;

public class DialogTests
{
	[Fact]
	public void CreateUpdateGivesTheEditedTextOnOkAndKeepsItsTextOnCancel()
	{
		// The same dialog runs twice, confirmed and then cancelled, so FolderName is checked both
		// replaced and kept.
		foreach (bool ok in new[] { true, false })
		{
			var frm = new frmCreateUpdate { dlgTitle = "Find", lCaption = "Enter letters", FolderName = "given", createUpdate = true };
			TestEnv.Answer(f =>
			{
				TestEnv.Field<TextBox>(f, "tbName").Text = "edited";
				TestEnv.Field<MenuItem>(f, ok ? "miOK" : "miCancel").PerformClick();
			});
			Assert.Equal(ok ? DialogResult.OK : DialogResult.Cancel, frm.ShowDialog());
			Assert.Equal(ok ? "edited" : "given", frm.FolderName);
		}
	}

	[Fact]
	public void FreeSpaceShowsTheStorageFiguresAsTheListsFormatSizes()
	{
		TestEnv.NewDevice();
		// stat -f prints block size, total blocks and free blocks; 4096 100 40 would give a total
		// of 409600 bytes, 245760 used and 163840 free.
		var stat = new System.Diagnostics.ProcessStartInfo("stat", "-L -f -c \"%S %b %f\" SD") { UseShellExecute = false, RedirectStandardOutput = true };
		long[] fs;
		using (var p = System.Diagnostics.Process.Start(stat)) fs = p.StandardOutput.ReadToEnd().Split(' ').Select(long.Parse).ToArray();
		var size = new Commander();
		var frm = new frmFreeSpace { Address = ".\\SD" };
		TestEnv.Answer(f => f.Close());
		frm.ShowDialog();
		Assert.Equal("SD", TestEnv.Field<Label>(frm, "lTitle").Text);
		Assert.Equal(size.GetSize(fs[0] * fs[1]), TestEnv.Field<Label>(frm, "lTotalData").Text);
		Assert.Equal(size.GetSize(fs[0] * (fs[1] - fs[2])), TestEnv.Field<Label>(frm, "lUsedData").Text);
		Assert.Equal(size.GetSize(fs[0] * fs[2]), TestEnv.Field<Label>(frm, "lFreeData").Text);
	}
}
