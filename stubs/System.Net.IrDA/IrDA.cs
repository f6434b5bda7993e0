// Stand-in for the Compact Framework's System.Net.IrDA assembly (IrDA sockets): the client that
// finds the device in front of the infrared port and connects to one of its services.
using System.IO;

namespace System.Net.Sockets
{
	public class IrDADeviceInfo
	{
		public string DeviceName { get; internal set; }
		public byte[] DeviceID { get; internal set; }
	}

	public class IrDAClient
	{
		public IrDAClient()
		{
		}

		/// <summary>Connects to the named service of the device in range.</summary>
		public IrDAClient(string service)
		{
			throw new SocketException(10060);
		}

		/// <summary>Lists at most maxDevices devices in range of the port; none here.</summary>
		public IrDADeviceInfo[] DiscoverDevices(int maxDevices)
		{
			return new IrDADeviceInfo[0];
		}

		public Stream GetStream()
		{
			throw new InvalidOperationException("Not connected.");
		}

		public void Close()
		{
		}
	}
}
