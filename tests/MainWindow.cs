using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LorroNix;
using WellaNo;

/// <summary>
/// A test of the main window, as the user drives it, on a device that the test makes.
/// </summary>
public abstract class MainWindow : IDisposable
{
	protected frmMain form;
	protected ListView upper, lower;
	protected AddressTextBox upperAddress, lowerAddress;

	protected void Start(params string[] entries)
	{
		TestEnv.NewDevice(entries);
		File.Delete(Settings);
		form = new frmMain();
		form.Show();
		upper = TestEnv.Field<ListView>(form, "lvUpper");
		lower = TestEnv.Field<ListView>(form, "lvLower");
		upperAddress = TestEnv.Field<AddressTextBox>(form, "atbUpper");
		lowerAddress = TestEnv.Field<AddressTextBox>(form, "atbLower");
	}

	/// <summary>The saved settings, beside the program.</summary>
	protected static readonly string Settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.stng");

	public void Dispose()
	{
		TestEnv.StopAnswering();
		form.Close();
		form.Dispose();
		File.Delete(Settings);
	}

	/// <summary>Gives the list the focus and selects the named item.</summary>
	protected void Select(ListView lv, string name)
	{
		lv.Focus();
		foreach (ListViewItem item in lv.Items) item.Selected = item.Text == name;
	}

	/// <summary>Opens the named items, one after the other, in the list.</summary>
	protected void Open(ListView lv, params string[] names)
	{
		foreach (string name in names)
		{
			Select(lv, name);
			TestEnv.Raise(lv, "OnItemActivate", EventArgs.Empty);
		}
	}

	protected static readonly Action<Form> Ok = TestEnv.Reply(DialogResult.OK);

	protected static T Get<T>(Form f, string name)
	{
		return TestEnv.Field<T>(f, name);
	}

	protected void Menu(string item)
	{
		TestEnv.Field<MenuItem>(form, item).PerformClick();
	}
}
