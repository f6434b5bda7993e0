using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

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

	/// <summary>
	/// A new device root, made the working folder, with a memory card "SD" (a link to a folder
	/// beside it) and the given files and folders (a name ending in '/' is a folder).
	/// </summary>
	public static string NewDevice(params string[] entries)
	{
		string dir = NewFolder();
		string root = Path.Combine(dir, "root");
		Directory.CreateDirectory(root);
		Directory.CreateDirectory(Path.Combine(dir, "card"));
		Run("ln", "-s ../card SD", root);
		foreach (string e in entries)
		{
			string path = Path.Combine(root, e);
			if (e.EndsWith("/")) Directory.CreateDirectory(path);
			else { Directory.CreateDirectory(Path.GetDirectoryName(path)); File.WriteAllText(path, e); }
		}
		Directory.SetCurrentDirectory(root);
		return root;
	}

	public static void Run(string file, string args, string dir)
	{
		var psi = new ProcessStartInfo(file, args) { WorkingDirectory = dir, UseShellExecute = false };
		using (var p = Process.Start(psi)) p.WaitForExit();
	}

	public static T Field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
	}

	/// <summary>Raises a protected On... event method, as the control does when the user acts.</summary>
	public static void Raise(object control, string method, EventArgs e)
	{
		Type t = control.GetType();
		MethodInfo m = null;
		for (; m == null; t = t.BaseType) m = t.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null);
		m.Invoke(control, new object[] { e });
	}

	/// <summary>Answers the next dialog of type T (a MessageBox's form for Form) once it shows.</summary>
	public static void Answer<T>(Action<T> act) where T : Form
	{
		var timer = new Timer { Interval = 50 };
		timer.Tick += (s, e) =>
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
				if (f is T && f.Visible && f.Modal) { timer.Stop(); timer.Dispose(); act((T)f); return; }
		};
		timer.Start();
	}

	public static string[] Names(ListView lv)
	{
		return lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
	}
}
