using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestEnv
{
	public static readonly string Root = FindRoot();
	/// <summary>This run's copy of the stand-in device registry, which Mono's Registry reads.</summary>
	public static readonly string Registry = Path.Combine(NewFolder(), "registry");

	static TestEnv()
	{
		Run("cp", "-r \"" + Path.Combine(Root, "stubs", "registry") + "\" " + Registry, Root);
		Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Registry);
	}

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

	static Timer answering;
	/// <summary>Every dialog answered so far: a dialog that is still open under a nested one is not answered again.</summary>
	static readonly HashSet<Form> answered = new HashSet<Form>();
	/// <summary>The texts of the message boxes answered since the last Answer.</summary>
	public static List<string> Messages = new List<string>();

	/// <summary>
	/// Answers the dialogs that open next, a step each in order, as the user would; a message
	/// box's text goes into Messages. A dialog beyond the steps is cancelled and noted.
	/// </summary>
	public static void Answer(params Action<Form>[] steps)
	{
		StopAnswering();
		Messages = new List<string>();
		int next = 0;
		answering = new Timer { Interval = 50 };
		answering.Tick += (s, e) =>
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
			{
				if (!f.Visible || !f.Modal || answered.Contains(f)) continue;
				answered.Add(f);
				if (f.GetType().Name == "MessageBoxForm") Messages.Add(Field<string>(f, "msgbox_text"));
				if (next < steps.Length) steps[next++](f);
				else { Messages.Add("unexpected " + f.Text); f.DialogResult = DialogResult.Cancel; }
				return;
			}
		};
		answering.Start();
	}

	public static void StopAnswering()
	{
		if (answering != null) answering.Dispose();
		answering = null;
	}

	/// <summary>Runs act once cond holds, checking as the program's message loop runs.</summary>
	public static void When(Func<bool> cond, Action act)
	{
		var timer = new Timer { Interval = 50 };
		timer.Tick += (s, e) => { if (!cond()) return; timer.Dispose(); act(); };
		timer.Start();
	}

	public static Action<Form> Reply(DialogResult r)
	{
		return f => f.DialogResult = r;
	}

	/// <summary>Types the text into frmCreateUpdate and clicks OK.</summary>
	public static Action<Form> Type(string text)
	{
		return f => { Field<TextBox>(f, "tbName").Text = text; Field<MenuItem>(f, "miOK").PerformClick(); };
	}

	public static string[] Names(ListView lv)
	{
		return lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
	}
}
