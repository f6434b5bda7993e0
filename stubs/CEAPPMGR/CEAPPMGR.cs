// Stand-in for ActiveSync's application manager (CEAPPMGR.EXE), which installs a .ini's CAB
// files on the device. This one only records each .ini path it is started with, a line each,
// in CEAPPMGR.log beside itself.
using System;
using System.IO;

static class CeAppMgr
{
	static void Main(string[] args)
	{
		string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CEAPPMGR.log");
		File.AppendAllText(log, string.Join(" ", args) + Environment.NewLine);
	}
}
