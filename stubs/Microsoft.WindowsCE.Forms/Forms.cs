// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms assembly: the soft input panel
// (InputPanel) and the message-only window (MessageWindow, Message) that the device's hardware
// buttons send their WM_HOTKEY messages to.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Microsoft.WindowsCE.Forms
{
	/// <summary>The soft keyboard; here there is none to show, so only its state is kept.</summary>
	public class InputPanel : Component
	{
		public bool Enabled { get; set; }
	}

	public struct Message
	{
		public IntPtr HWnd;
		public int Msg;
		public IntPtr WParam;
		public IntPtr LParam;

		public static Message Create(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
		{
			Message m = new Message();
			m.HWnd = hWnd;
			m.Msg = msg;
			m.WParam = wparam;
			m.LParam = lparam;
			return m;
		}
	}

	/// <summary>
	/// A window that only receives messages: each gets its own handle, and a message sent to that
	/// handle reaches its WndProc.
	/// </summary>
	public class MessageWindow
	{
		static readonly Dictionary<IntPtr, MessageWindow> windows = new Dictionary<IntPtr, MessageWindow>();
		static int lastHandle = 0x1000;
		readonly IntPtr hwnd;

		public MessageWindow()
		{
			lock (windows)
			{
				hwnd = new IntPtr(++lastHandle);
				windows[hwnd] = this;
			}
		}

		public IntPtr Hwnd
		{
			get { return hwnd; }
		}

		protected virtual void WndProc(ref Message m)
		{
		}

		public static void SendMessage(ref Message m)
		{
			MessageWindow w;
			lock (windows)
				windows.TryGetValue(m.HWnd, out w);
			if (w != null) w.WndProc(ref m);
		}
	}
}
