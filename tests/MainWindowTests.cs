/*
 * Checks how the main window lists and moves between folders: the start at the device list, the
 * order of folders and files, going up, jumping by an address segment and sorting by a column.
 * Items are opened through MainWindow's Open, which raises ItemActivate, and address segments are
 * LinkLabels in the upper address box whose OnClick is raised.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LorroNix;
using WellaNo;
using Xunit;

public class MainWindowTests : MainWindow
{
	void ClickAddress(string segment)
	{
		// Single fails the test if no segment, or more than one, has that text.
		TestEnv.Raise(upperAddress.Controls.OfType<LinkLabel>().Single(l => l.Text == segment), "OnClick", EventArgs.Empty);
	}

	[Fact]
	public void BothPanelsStartAtTheDeviceListWithInternalAndTheCard()
	{
		Start("Docs/");
		Assert.Equal(new[] { "INTERNAL", "SD" }, TestEnv.Names(upper));
		Assert.Equal(new[] { "INTERNAL", "SD" }, TestEnv.Names(lower));
	}

	[Fact]
	public void AFolderListsItsFoldersBeforeItsFilesInNumericOrder()
	{
		Start("d10/", "d2/", "f10.txt", "f2.txt", "a.txt");
		Open(upper, "INTERNAL");
		// Folders come before files, each with numbers compared by value: d2 before d10, f2.txt
		// before f10.txt.
		Assert.Equal(new[] { "..", "d2", "d10", "a.txt", "f2.txt", "f10.txt" }, TestEnv.Names(upper));
		Assert.Equal(".\\INTERNAL", upperAddress.Addr);
	}

	[Fact]
	public void UpGoesToTheParentAndFromARootToTheDeviceList()
	{
		Start("Docs/Sub/x.txt");
		Open(upper, "INTERNAL", "Docs", "Sub");
		Assert.Equal(new[] { "..", "x.txt" }, TestEnv.Names(upper));
		Open(upper, "..");
		Assert.Equal(new[] { "..", "Sub" }, TestEnv.Names(upper));
		Assert.Equal(".\\INTERNAL\\Docs", upperAddress.Addr);
		Open(upper, "..", "..");
		Assert.Equal(new[] { "INTERNAL", "SD" }, TestEnv.Names(upper));
		// From the SD root, .. also leads back to the device list.
		Open(upper, "SD", "..");
		Assert.Equal(new[] { "INTERNAL", "SD" }, TestEnv.Names(upper));
	}

	[Fact]
	public void AnAddressSegmentGoesToItsFolderWhateverItsCase()
	{
		Start("My Docs/Deep/Er/f.txt");
		// A second folder named Deep, under SD/Pics, so the Pics segment is checked on the card
		// too.
		System.IO.Directory.CreateDirectory("SD/Pics/Deep");
		Open(upper, "INTERNAL", "My Docs", "Deep", "Er");
		ClickAddress("My Docs");
		Assert.Equal(new[] { "..", "Deep" }, TestEnv.Names(upper));
		Assert.Equal(".\\INTERNAL\\My Docs", upperAddress.Addr);
		// The . segment leads to the device list.
		ClickAddress(".");
		Assert.Equal(new[] { "INTERNAL", "SD" }, TestEnv.Names(upper));
		Open(upper, "SD", "Pics", "Deep");
		ClickAddress("Pics");
		Assert.Equal(new[] { "..", "Deep" }, TestEnv.Names(upper));
	}

	[Fact]
	public void AColumnClickSortsTheItemsUnderUp()
	{
		Start("d2/", "d10/", "f2.txt", "f10.txt");
		Open(upper, "INTERNAL");
		Menu("miListDetails");
		TestEnv.Raise(upper, "OnColumnClick", new ColumnClickEventArgs(0));
		// The first click on the name column reverses the order shown, files now before folders,
		// with .. kept at the top.
		Assert.Equal(new[] { "..", "f10.txt", "f2.txt", "d10", "d2" }, TestEnv.Names(upper));
		TestEnv.Raise(upper, "OnColumnClick", new ColumnClickEventArgs(1));
		// A click on another column also keeps .. first.
		Assert.Equal("..", upper.Items[0].Text);
	}
}
