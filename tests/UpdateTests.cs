/*
 * Checks that the update window offers, downloads and hands on a newer package, and reports a
 * failed download, a current version and a service that is down. The package comes from a separate
 * update service process listening on Port. The program reaches it through the http_proxy
 * variable, which is set as a side effect when Port is first initialised. For the dropped-download
 * case, WebRequest.DefaultWebProxy is swapped for a one-shot listener that cuts the body short and
 * then restored, in both the dialog step and the test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

public class UpdateTests : MainWindow
{
	/// <summary>
	/// Port is initialised before any test runs, so http_proxy is already set when the program
	/// makes its first request.
	/// </summary>
	static readonly int Port = FreePort();
	/// <summary>
	/// The downloaded package is expected to land at this path; the tests delete it before and
	/// after use.
	/// </summary>
	static readonly string Cab = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update.cab");

	static int FreePort()
	{
		// Binding port 0 lets the system pick a port, which is free at the moment the listener
		// stops.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		// The program reaches updates.example through the proxy setting, as Mono honours it.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		return port;
	}

	/// <summary>Starts the stand-in update service, serving the package as the version given.</summary>
	static Process Service(string package, string version)
	{
		var psi = new ProcessStartInfo("mono", "UpdateService.exe " + Port + " \"" + package + "\" " + version) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
		var service = Process.Start(psi);
		// Blocks until the service writes its first line of output, so no request is made before
		// it has started.
		service.StandardOutput.ReadLine();
		return service;
	}


	/// <summary>
	/// A proxy whose connection drops after the first bytes of the package: it answers the next
	/// request with the package's length and 1000 bytes, then closes.
	/// </summary>
	static WebProxy Dropping(int length)
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var drop = new System.Threading.Thread(() =>
		{
			using (var client = listener.AcceptTcpClient())
			{
				var s = client.GetStream();
				// The request is read and discarded, up to 4096 bytes, before the reply.
				s.Read(new byte[4096], 0, 4096);
				byte[] head = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + length + "\r\n\r\n");
				s.Write(head, 0, head.Length);
				// The header promises length bytes, but only 1000 zero bytes follow before the
				// connection closes, so for 300000 the body comes up 299000 bytes short.
				s.Write(new byte[1000], 0, 1000);
			}
			listener.Stop();
		}) { IsBackground = true };
		drop.Start();
		return new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
	}

	[Fact]
	public void ANewerPackageIsOfferedDownloadedAndHandedToTheInstaller()
	{
		Start();
		File.Delete(Cab);
		string package = Path.Combine(TestEnv.NewFolder(), "WellaNo.cab");
		byte[] data = new byte[300000];
		// Seed 3 makes the 300000 bytes repeatable; the same array is compared with the downloaded
		// file below.
		new Random(3).NextBytes(data);
		File.WriteAllBytes(package, data);
		// 1.2.0 must be newer than the running program, while the second test shows that 1.0.1 is
		// not.
		Process service = Service(package, "1.2.0");
		try
		{
			string latest = null, progress = null, dropped = null;
			bool partial = true;
			var proxy = WebRequest.DefaultWebProxy;
			TestEnv.Answer(f =>
			{
				TestEnv.Answer(Ok);
				Get<Button>(f, "bCheckUpdate").PerformClick();
				latest = Get<Label>(f, "lLastVer").Text;
				// A dropped download is reported, leaves no file behind, and can be tried again.
				WebRequest.DefaultWebProxy = Dropping(data.Length);
				// Answers the failure box, records its text and whether a partial file was left,
				// and restores the real proxy before the retry.
				TestEnv.Answer(d =>
				{
					dropped = TestEnv.Messages[0];
					partial = File.Exists(Cab);
					d.DialogResult = DialogResult.OK;
					WebRequest.DefaultWebProxy = proxy;
					// The retry waits until the failure box has closed, so the second download
					// starts outside that box's modal loop.
					TestEnv.When(() => !d.Visible, () =>
					{
						// The progress label is read when the completion box appears, and Ok then
						// answers the installer's failure box, which becomes Messages[1].
						TestEnv.Answer(m => { progress = Get<Label>(f, "lProcents").Text; m.DialogResult = DialogResult.OK; }, Ok);
						Get<Button>(f, "bDownload").PerformClick();
					});
				});
				Get<Button>(f, "bDownload").PerformClick();
			});
			Menu("miUpdate");
			// Restored here too, so a failed step cannot leave the dropping proxy in place for
			// later tests.
			WebRequest.DefaultWebProxy = proxy;
			Assert.Equal("The connection was closed before the whole update arrived.", dropped);
			Assert.False(partial);
			Assert.Equal("1.2.0", latest);
			Assert.Equal("100 %", progress);
			Assert.Equal(data, File.ReadAllBytes(Cab));
			Assert.Equal("The process failed: unknown file format", TestEnv.Messages[1]);
			// Once the package is handed to the installer, the main window is no longer visible.
			Assert.False(form.Visible);
		}
		finally
		{
			// Killing the service and deleting the package run even when an assertion fails.
			service.Kill();
			File.Delete(Cab);
		}
	}

	[Fact]
	public void TheSameVersionIsNotOfferedAndAServiceThatIsDownIsReported()
	{
		Start();
		string package = Path.Combine(TestEnv.NewFolder(), "WellaNo.cab");
		File.WriteAllBytes(package, new byte[10]);
		Process service = Service(package, "1.0.1");
		bool download = true;
		string answer = null;
		TestEnv.Answer(f =>
		{
			TestEnv.Answer(Ok);
			Get<Button>(f, "bCheckUpdate").PerformClick();
			answer = TestEnv.Messages[0];
			// When no update is available, the download button is hidden.
			download = Get<Button>(f, "bDownload").Visible;
			service.Kill();
			// Waiting for the service to exit makes sure the second check finds nothing listening.
			service.WaitForExit();
			TestEnv.Answer(Ok);
			Get<Button>(f, "bCheckUpdate").PerformClick();
			f.Close();
		});
		Menu("miUpdate");
		Assert.Equal("Update is not available.", answer);
		Assert.False(download);
		Assert.Contains("Connect", Assert.Single(TestEnv.Messages));
		// A failed check leaves the main window visible, unlike a finished download.
		Assert.True(form.Visible);
	}
}
