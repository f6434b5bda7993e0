using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

public class UpdateTests : MainWindow
{
	static readonly int Port = FreePort();
	static readonly string Cab = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update.cab");

	static int FreePort()
	{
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
		service.StandardOutput.ReadLine();
		return service;
	}


	[Fact]
	public void ANewerPackageIsOfferedDownloadedAndHandedToTheInstaller()
	{
		Start();
		File.Delete(Cab);
		string package = Path.Combine(TestEnv.NewFolder(), "WellaNo.cab");
		byte[] data = new byte[300000];
		new Random(3).NextBytes(data);
		File.WriteAllBytes(package, data);
		Process service = Service(package, "1.2.0");
		try
		{
			string latest = null, progress = null;
			TestEnv.Answer(f =>
			{
				TestEnv.Answer(Ok);
				Get<Button>(f, "bCheckUpdate").PerformClick();
				latest = Get<Label>(f, "lLastVer").Text;
				TestEnv.Answer(m => { progress = Get<Label>(f, "lProcents").Text; m.DialogResult = DialogResult.OK; }, Ok);
				Get<Button>(f, "bDownload").PerformClick();
			});
			Menu("miUpdate");
			Assert.Equal("1.2.0", latest);
			Assert.Equal("100 %", progress);
			Assert.Equal(data, File.ReadAllBytes(Cab));
			Assert.Equal("The process failed: unknown file format", TestEnv.Messages[1]);
			Assert.False(form.Visible);
		}
		finally
		{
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
			download = Get<Button>(f, "bDownload").Visible;
			service.Kill();
			service.WaitForExit();
			TestEnv.Answer(Ok);
			Get<Button>(f, "bCheckUpdate").PerformClick();
			f.Close();
		});
		Menu("miUpdate");
		Assert.Equal("Update is not available.", answer);
		Assert.False(download);
		Assert.Contains("Connect", Assert.Single(TestEnv.Messages));
		Assert.True(form.Visible);
	}
}
