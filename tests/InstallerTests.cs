/*
 * Installs and uninstalls InstallerDll through Mono's installutil in a child process, with a
 * registry kept under the test folder and set up by desktop-registry.sh. The install must move the
 * staged .ini and CAB into the application folder under the registered path and start the manager
 * program with the .ini path, which the manager writes to its log. The second test calls
 * OnBeforeInstall directly to see the error that installutil would hide.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

public class InstallerTests
{
	const string Staged = "/TEMP/WellaNo";

	static string InstallUtil(string dir, string registry, params string[] args)
	{
		// installutil runs in the test folder so the DLL copied there is the one loaded;
		// MONO_IOMAP=all lets backslash and case-differing paths resolve.
		var psi = new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe " + string.Join(" ", args));
		psi.WorkingDirectory = dir;
		psi.UseShellExecute = false;
		psi.RedirectStandardOutput = psi.RedirectStandardError = true;
		psi.EnvironmentVariables["MONO_IOMAP"] = "all";
		psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
		using (var p = Process.Start(psi))
		{
			string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	[Fact]
	public void InstallCopiesStagedFilesStartsManagerAndUninstallRemovesFolder()
	{
		string dir = TestEnv.NewFolder();
		string bin = AppDomain.CurrentDomain.BaseDirectory;
		File.Copy(Path.Combine(bin, "InstallerDll.dll"), Path.Combine(dir, "InstallerDll.dll"));
		Directory.CreateDirectory(Path.Combine(dir, "mgr"));
		File.Copy(Path.Combine(bin, "CEAPPMGR.exe"), Path.Combine(dir, "mgr", "CEAPPMGR.exe"));
		string activeSync = Path.Combine(dir, "ActiveSync");
		TestEnv.Run("bash", Path.Combine(TestEnv.Root, "stubs", "desktop-registry.sh") + " reg " + activeSync + " " + Path.Combine(dir, "mgr", "CEAPPMGR.exe"), dir);
		Directory.CreateDirectory(Staged);
		// The staged folder is emptied first so only the .ini and the three-byte CAB are there.
		foreach (string f in Directory.GetFiles(Staged)) File.Delete(f);
		File.WriteAllText(Path.Combine(Staged, "WellaNo.ini"), "[CEAppManager]");
		File.WriteAllBytes(Path.Combine(Staged, "WellaNo.PPC.CAB"), new byte[] { 1, 2, 3 });

		InstallUtil(dir, Path.Combine(dir, "reg"), "InstallerDll.dll");

		string app = activeSync + "/VelreRix Software WellaNo";
		Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(app, "WellaNo.PPC.CAB")));
		Assert.True(File.Exists(Path.Combine(app, "WellaNo.ini")));
		// An empty staged folder shows the files were moved, not copied.
		Assert.Empty(Directory.GetFiles(Staged));
		string log = Path.Combine(dir, "mgr", "CEAPPMGR.log");
		// The manager runs as its own process; its log is polled up to 100 times at 100 ms, about
		// 10 seconds.
		for (int i = 0; i < 100 && !File.Exists(log); i++) Thread.Sleep(100);
		// Backslashes become slashes to compare with the Unix path.
		Assert.Equal(Path.Combine(app, "WellaNo.ini"), File.ReadAllText(log).Trim().Replace('\\', '/'));

		InstallUtil(dir, Path.Combine(dir, "reg"), "/u", "InstallerDll.dll");
		Assert.False(Directory.Exists(app));
	}

	[Fact]
	public void InstallWithoutActiveSyncStopsWithItsMessage()
	{
		// Mono's installutil calls OnBeforeInstall by reflection and hides the reason; this is that
		// call, with the tests' registry, which has no ActiveSync.
		Assert.NotNull(TestEnv.Registry);
		var installer = new InstallerDll.mainInstaller();
		MethodInfo before = typeof(System.Configuration.Install.Installer).GetMethod("OnBeforeInstall", BindingFlags.NonPublic | BindingFlags.Instance);
		// Invoke wraps what OnBeforeInstall throws in a TargetInvocationException; the installer's
		// message is the inner one.
		var e = Assert.Throws<TargetInvocationException>(() => before.Invoke(installer, new object[] { new Hashtable() }));
		Assert.Equal("ActiveSync is not installed.", e.InnerException.Message);
	}
}
