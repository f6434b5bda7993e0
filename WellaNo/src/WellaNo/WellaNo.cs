/*
 * Key modifier flags for combining as bits, and the editor modes create, edit and view.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Web.Services;

using PelroRa;

namespace WellaNo
{
	public enum KeyModifiers
	{
		None= 0x0000,
		Alt= 0x0001,
		Control= 0x0002,
		Shift= 0x0004,
		Windows= 0x0008,
		Modkeyup = 0x1000,
	}
	
	public enum EditorTypes : byte { CREATE, EDIT,VIEW };
}
