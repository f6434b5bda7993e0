/*
 * Sends files from the main window over IrDA and Bluetooth. WELLANO_IRDA_DEVICE names a folder
 * that receives what is sent to the phone, and WELLANO_BLUETOOTH_DEVICES lists name=address pairs
 * in range. The send form is driven inside a TestEnv.Answer handler, and TestEnv.When waits for
 * the background send to end before closing it.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

public class SendingTests : MainWindow
{

	/// <summary>
	/// Reads the radio mode the program leaves behind.
	/// </summary>
	[DllImport("BthUtil.dll")]
	static extern int BthGetMode(out int mode);

	/// <summary>A device in front of the IrDA port, and the upper panel in INTERNAL\S.</summary>
	string StartWithPhone(params string[] entries)
	{
		// Each test gets a fresh Phone folder, whose files are what the device received.
		string phone = Path.Combine(TestEnv.NewFolder(), "Phone");
		Directory.CreateDirectory(phone);
		Environment.SetEnvironmentVariable("WELLANO_IRDA_DEVICE", phone);
		Start(entries);
		Open(upper, "INTERNAL", "S");
		return phone;
	}

	void Check(params string[] names)
	{
		foreach (ListViewItem item in upper.Items) item.Checked = names.Contains(item.Text);
	}

	[Fact]
	public void FilesAndAFolderSentViaIrDAArriveWholeWithTheProgressAt100()
	{
		string phone = StartWithPhone("S/one.txt", "S/F/three.txt", "S/F/G/four.txt", "S/left.txt", "S/письмо.txt");
		byte[] data = new byte[10000];
		new Random(2).NextBytes(data);
		File.WriteAllBytes("S/two.bin", data);
		File.WriteAllBytes("S/empty.bin", new byte[0]);
		// Leaving and reopening S makes the list show two.bin and empty.bin, written after Start.
		Open(upper, "..", "S");
		// F is sent as its files, three.txt and G's four.txt arriving flat in the phone folder;
		// left.txt is unchecked and stays behind.
		Check("one.txt", "two.bin", "F", "письмо.txt", "empty.bin");
		string[] devices = null;
		string progress = null;
		TestEnv.Answer(f =>
		{
			devices = TestEnv.Names(Get<ListView>(f, "lvDevices"));
			Get<Button>(f, "bSend").PerformClick();
			// A message and a re-enabled send button mark the end of the send; the progress text
			// is read before closing.
			TestEnv.When(() => TestEnv.Messages.Count > 0 && Get<Button>(f, "bSend").Enabled, () => { progress = Get<Label>(f, "lPrGeneral").Text; f.Close(); });
		}, Ok);
		Menu("miSendIrDA");
		Assert.Equal(new[] { "Phone" }, devices);
		Assert.Equal(new[] { "Sending data finished successfully." }, TestEnv.Messages);
		Assert.Equal("100 %", progress);
		// OBEX names are UTF-16 big-endian, beyond Latin-1 too. Packets keep to the inbox's
		// maximum length, and an empty file arrives too.
		Assert.Equal(new[] { "empty.bin", "four.txt", "one.txt", "three.txt", "two.bin", "письмо.txt" }, Directory.GetFiles(phone).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
		Assert.Equal(data, File.ReadAllBytes(Path.Combine(phone, "two.bin")));
		Assert.Empty(File.ReadAllBytes(Path.Combine(phone, "empty.bin")));
		Assert.Equal("S/F/G/four.txt", File.ReadAllText(Path.Combine(phone, "four.txt")));
	}

	[Fact]
	public void WithNoDeviceTheListIsEmptyAndSendAsksForOne()
	{
		Environment.SetEnvironmentVariable("WELLANO_IRDA_DEVICE", null);
		Start("S/one.txt");
		Open(upper, "INTERNAL", "S");
		Select(upper, "one.txt");
		string[] devices = null;
		TestEnv.Answer(f =>
		{
			devices = TestEnv.Names(Get<ListView>(f, "lvDevices"));
			// The reply to the message box is queued before the click that shows it.
			TestEnv.Answer(Ok);
			Get<Button>(f, "bSend").PerformClick();
			f.Close();
		});
		Menu("miSendIrDA");
		Assert.Empty(devices);
		Assert.Equal(new[] { "First of all you need to choose the device." }, TestEnv.Messages);
	}

	[Fact]
	public void CancelStopsALongSendAndLeavesAReadOnlyFileReadOnly()
	{
		string phone = StartWithPhone("S/");
		// 3 MB of zeros lasts long enough for the cancel to land mid-send; read-only must survive
		// the send.
		File.WriteAllBytes("S/big.bin", new byte[3000000]);
		new FileInfo("S/big.bin").Attributes = FileAttributes.ReadOnly;
		Open(upper, "..", "S");
		Select(upper, "big.bin");
		TestEnv.Answer(f =>
		{
			Get<Button>(f, "bSend").PerformClick();
			TestEnv.When(() => Get<ProgressBar>(f, "pbGeneral").Value > 0, () =>
			{
				Get<Button>(f, "bCancel").PerformClick();
				TestEnv.When(() => TestEnv.Messages.Count > 0 && Get<Button>(f, "bSend").Enabled, f.Close);
			});
		}, Ok);
		Menu("miSendIrDA");
		Assert.Equal(new[] { "Sending data failed." }, TestEnv.Messages);
		// A cancelled send leaves nothing in the phone folder.
		Assert.Empty(Directory.GetFiles(phone));
		Assert.Equal(FileAttributes.ReadOnly, new FileInfo("S/big.bin").Attributes & FileAttributes.ReadOnly);
	}

	[Fact]
	public void BluetoothListsTheDevicesInRangeAndTurnsTheRadioBackOff()
	{
		Environment.SetEnvironmentVariable("WELLANO_BLUETOOTH_DEVICES", "Phone=00:11:22:33:44:55;Laptop=66:77:88:99:AA:BB");
		Start("S/one.txt");
		Open(upper, "INTERNAL", "S");
		Select(upper, "one.txt");
		string[] devices = null;
		int mode = -1;
		TestEnv.Answer(f =>
		{
			// Refreshing asks a question first, answered Yes.
			TestEnv.Answer(TestEnv.Reply(DialogResult.Yes));
			TestEnv.Raise(Get<LinkLabel>(f, "llRefreshDevicesLst"), "OnClick", EventArgs.Empty);
			devices = TestEnv.Names(Get<ListView>(f, "lvDevices"));
			BthGetMode(out mode);
			f.Close();
		});
		Menu("miSendBluetooth");
		Assert.Equal(new[] { "Phone", "Laptop" }, devices);
		// The mode is 2 while the form is open and 0 after it closes.
		Assert.Equal(2, mode);
		BthGetMode(out mode);
		Assert.Equal(0, mode);
	}
}
