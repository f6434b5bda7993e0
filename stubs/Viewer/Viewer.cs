// Stand-in for a program installed on the device (listed under HKLM\Security\AppInstall in the
// stand-in registry), for "Open with ...": it shows the file it was started with.
using System;
using System.IO;
using System.Windows.Forms;

static class Viewer
{
	static void Main(string[] args)
	{
		string file = args.Length > 0 ? args[0] : "";
		TextBox text = new TextBox();
		text.Multiline = true;
		text.ReadOnly = true;
		text.ScrollBars = ScrollBars.Both;
		text.Dock = DockStyle.Fill;
		try
		{
			text.Text = File.ReadAllText(file);
		}
		catch (Exception ex)
		{
			text.Text = ex.Message;
		}
		Form form = new Form();
		form.Text = "Viewer - " + file;
		form.Controls.Add(text);
		Application.Run(form);
	}
}
