using System;
using System.Diagnostics;
using System.IO;

static class TestEnv
{
	public static readonly string Root = FindRoot();

	static string FindRoot()
	{
		string dir = AppDomain.CurrentDomain.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
		return dir;
	}

	public static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "wellano-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static void Run(string file, string args, string dir)
	{
		var psi = new ProcessStartInfo(file, args) { WorkingDirectory = dir, UseShellExecute = false };
		using (var p = Process.Start(psi)) p.WaitForExit();
	}
}
