/*
 * Runs the message loop with a new frmMain as the main form.
 */
using System;

namespace WellaNo
{
	static class Program
	{
		[MTAThread]
		static void Main() 
		{
			System.Windows.Forms.Application.Run(new frmMain());
		}
	}
}
