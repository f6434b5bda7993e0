using System;
using System.Linq;
using System.Windows.Forms;
using LorroNix;
using WellaNo;
using Xunit;

public class MainWindowTests : IDisposable
{
	frmMain form;
	ListView upper;
	AddressTextBox address;

	void Start(params string[] entries)
	{
		TestEnv.NewDevice(entries);
		form = new frmMain();
		form.Show();
		upper = TestEnv.Field<ListView>(form, "lvUpper");
		address = TestEnv.Field<AddressTextBox>(form, "atbUpper");
	}

	public void Dispose()
	{
		form.Dispose();
	}

	void Open(string name)
	{
		foreach (ListViewItem item in upper.Items) item.Selected = item.Text == name;
		TestEnv.Raise(upper, "OnItemActivate", EventArgs.Empty);
	}

	void ClickAddress(string segment)
	{
		TestEnv.Raise(address.Controls.OfType<LinkLabel>().Single(l => l.Text == segment), "OnClick", EventArgs.Empty);
	}

	[Fact]
	public void BothPanelsStartAtTheDeviceListWithInternalAndTheCard()
	{
		Start("Docs/");
		Assert.Equal(new[] { "INTERNAL", "SD" }, TestEnv.Names(upper));
		Assert.Equal(new[] { "INTERNAL", "SD" }, TestEnv.Names(TestEnv.Field<ListView>(form, "lvLower")));
	}

	[Fact]
	public void AFolderListsItsFoldersBeforeItsFilesInNumericOrder()
	{
		Start("d10/", "d2/", "f10.txt", "f2.txt", "a.txt");
		Open("INTERNAL");
		Assert.Equal(new[] { "..", "d2", "d10", "a.txt", "f2.txt", "f10.txt" }, TestEnv.Names(upper));
		Assert.Equal(".\\INTERNAL", address.Addr);
	}

	[Fact]
	public void UpGoesToTheParentAndFromARootToTheDeviceList()
	{
		Start("Docs/Sub/x.txt");
		Open("INTERNAL"); Open("Docs"); Open("Sub");
		Assert.Equal(new[] { "..", "x.txt" }, TestEnv.Names(upper));
		Open("..");
		Assert.Equal(new[] { "..", "Sub" }, TestEnv.Names(upper));
		Assert.Equal(".\\INTERNAL\\Docs", address.Addr);
		Open(".."); Open("..");
		Assert.Equal(new[] { "INTERNAL", "SD" }, TestEnv.Names(upper));
		Open("SD"); Open("..");
		Assert.Equal(new[] { "INTERNAL", "SD" }, TestEnv.Names(upper));
	}

	[Fact]
	public void AnAddressSegmentGoesToItsFolderWhateverItsCase()
	{
		Start("My Docs/Deep/Er/f.txt");
		System.IO.Directory.CreateDirectory("SD/Pics/Deep");
		Open("INTERNAL"); Open("My Docs"); Open("Deep"); Open("Er");
		ClickAddress("My Docs");
		Assert.Equal(new[] { "..", "Deep" }, TestEnv.Names(upper));
		Assert.Equal(".\\INTERNAL\\My Docs", address.Addr);
		ClickAddress(".");
		Assert.Equal(new[] { "INTERNAL", "SD" }, TestEnv.Names(upper));
		Open("SD"); Open("Pics"); Open("Deep");
		ClickAddress("Pics");
		Assert.Equal(new[] { "..", "Deep" }, TestEnv.Names(upper));
	}
}
