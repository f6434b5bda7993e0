/*
 * Copies staged files from a temp folder under the system directory into an application folder
 * beneath the ActiveSync install directory, then starts the program registered under the
 * CEAPPMGR.EXE App Paths key with the ini file from that folder. After installation it deletes the
 * staged files, and before uninstall it removes the application folder. Install and uninstall both
 * find the folder through the ActiveSync registry key, so they throw when ActiveSync is absent.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.Win32;
using System.Configuration.Install;

namespace InstallerDll
{
	/// <summary>
	/// RunInstaller(true) lets installer tooling find and run this class.
	/// </summary>
	[RunInstaller(true)]
	public class mainInstaller : System.Configuration.Install.Installer
	{
		const string CEAPPMGR_PATH="SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\CEAPPMGR.EXE";
		const string ACTIVESYNC_INSTALL_PATH="SOFTWARE\\Microsoft\\Windows CE Services";
	    const string INSTALLED_DIR="InstalledDir";
		const string CEAPPMGR_EXE_FILE="CEAPPMGR.EXE";
		const string CEAPPMGR_INI_FILE="WellaNo.ini";
		const string APP_SUBDIR="\\VelreRix Software WellaNo";

		/// <summary>
		/// Setup must fill this staging folder before BeforeInstall runs, since Directory.GetFiles
		/// throws if it is missing.
		/// </summary>
		private string TEMP_PATH = System.Environment.SystemDirectory + "\\TEMP\\WellaNo";
		
		private System.ComponentModel.IContainer components;

		public mainInstaller()
		{
			InitializeComponent();
			
			// Hook up event handlers
			this.BeforeInstall += new InstallEventHandler(mainInstaller_BeforeInstall);      
			this.AfterInstall += new InstallEventHandler(mainInstaller_AfterInstall);
			this.BeforeUninstall  += new InstallEventHandler(mainInstaller_BeforeUninstall);
		}

		private string
		GetAppInstallDirectory()
		{
			RegistryKey actkey = 
				Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ACTIVESYNC_INSTALL_PATH);
			if (actkey == null) throw new Exception("ActiveSync is not installed.");
			string basedir = (string)actkey.GetValue(INSTALLED_DIR);
			// APP_SUBDIR begins with a backslash, so plain concatenation forms a valid child path.
			string appdir = basedir + APP_SUBDIR;
			actkey.Close();
			return appdir;
		}

		private void mainInstaller_BeforeInstall(object sender, InstallEventArgs e)
		{
			string appdir = GetAppInstallDirectory();

			//Install the app directory
			Directory.CreateDirectory(appdir);
			foreach (string f in Directory.GetFiles(TEMP_PATH))
			{
				// Overwrite is true so reinstalling over existing files does not fail.
				File.Copy(f,Path.Combine(appdir,Path.GetFileName(f)),true);
			}
			RegistryKey cemgrkey = 
				Microsoft.Win32.Registry.LocalMachine.OpenSubKey(CEAPPMGR_PATH);
			string cemgrexe = (string)cemgrkey.GetValue(null); //unnamed value is default
			cemgrkey.Close();
			// The ini path is quoted because the subfolder name contains spaces; the launched
			// process is not awaited.
			Process.Start(cemgrexe,'"' + Path.Combine(appdir,CEAPPMGR_INI_FILE) + '"');
		}

		private void mainInstaller_AfterInstall(object sender, InstallEventArgs e)
		{
			//We need to delete the installation files!!
			foreach (string f in Directory.GetFiles(TEMP_PATH))
			{
				// Only top-level files are deleted, and the staging folder itself is kept.
				File.Delete(f);
			}
		}

		private void mainInstaller_BeforeUninstall(object sender, InstallEventArgs e)
		{
			string appdir = GetAppInstallDirectory();
			foreach (string f in Directory.GetFiles(appdir))
			{
				File.Delete(f);
			}
			// This non-recursive delete needs an empty folder, which is why files are removed
			// first; any subfolder makes it throw.
			Directory.Delete(appdir);
		}


		#region Component Designer generated code		
		protected override void Dispose( bool disposing )
		{
			if (disposing && ( components != null ) )
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
		}
		#endregion
	}
}
