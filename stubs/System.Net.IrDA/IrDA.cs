// Stand-in for the Compact Framework's System.Net.IrDA assembly (IrDA sockets): the client that
// finds the device in front of the infrared port and connects to its OBEX service. The device
// is the folder that the environment variable WELLANO_IRDA_DEVICE names (no device when it is
// unset or the folder is missing); it answers as an OBEX inbox and stores each object it receives
// under its OBEX name in that folder. The link runs at fast infrared's 4 Mbit/s.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace System.Net.Sockets
{
	public class IrDADeviceInfo
	{
		public string DeviceName { get; internal set; }
		public byte[] DeviceID { get; internal set; }
	}

	public class IrDAClient
	{
		private ObexInbox stream;

		public IrDAClient()
		{
		}

		/// <summary>
		/// Connects to the device's OBEX service, named "OBEX" or by its LSAP selector
		/// ("LSAP-SEL" and a number).
		/// </summary>
		public IrDAClient(string service)
		{
			string device = DeviceFolder();
			if (device == null) throw new SocketException(10060);
			if (service != "OBEX" && !service.StartsWith("LSAP-SEL")) throw new SocketException(10061);
			stream = new ObexInbox(device);
		}

		private static string DeviceFolder()
		{
			string folder = Environment.GetEnvironmentVariable("WELLANO_IRDA_DEVICE");
			return (folder != null && Directory.Exists(folder)) ? folder : null;
		}

		/// <summary>Lists at most maxDevices devices in range of the port.</summary>
		public IrDADeviceInfo[] DiscoverDevices(int maxDevices)
		{
			string folder = DeviceFolder();
			if (folder == null || maxDevices < 1) return new IrDADeviceInfo[0];
			IrDADeviceInfo info = new IrDADeviceInfo();
			info.DeviceName = Path.GetFileName(Path.GetFullPath(folder).TrimEnd('/'));
			info.DeviceID = BitConverter.GetBytes(info.DeviceName.GetHashCode());
			return new IrDADeviceInfo[] { info };
		}

		public Stream GetStream()
		{
			if (stream == null) throw new InvalidOperationException("Not connected.");
			return stream;
		}

		public void Close()
		{
			if (stream != null) stream.Close();
		}
	}

	/// <summary>
	/// The device's side of the connection: takes OBEX requests as they are written and queues
	/// the responses for reading.
	/// </summary>
	internal class ObexInbox : Stream
	{
		private const byte Connect = 0x80, Disconnect = 0x81, Put = 0x02, PutFinal = 0x82;
		private const byte Continue = 0x90, Success = 0xA0, BadRequest = 0xC0;
		private const int MaxPacket = 0x1000;
		private const int BytesPerSecond = 4000000 / 8;
		private readonly string folder;
		private readonly List<byte> request = new List<byte>();
		private readonly Queue<byte> response = new Queue<byte>();
		private string name;
		private MemoryStream body;

		public ObexInbox(string folder)
		{
			this.folder = folder;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			Thread.Sleep(count * 1000 / BytesPerSecond);
			for (int i = 0; i < count; i++) request.Add(buffer[offset + i]);
			while (request.Count >= 3 && request.Count >= (request[1] << 8 | request[2]))
			{
				int length = request[1] << 8 | request[2];
				byte[] packet = request.GetRange(0, length).ToArray();
				request.RemoveRange(0, length);
				Respond(packet);
			}
		}

		private void Respond(byte[] packet)
		{
			// A packet longer than the inbox announced at connect is refused.
			if (packet.Length > MaxPacket)
			{
				Answer(BadRequest);
				return;
			}
			switch (packet[0])
			{
				case Connect:
					// OBEX 1.0, no flags, and the largest packet this inbox takes.
					Answer(Success, 0x10, 0x00, MaxPacket >> 8, MaxPacket & 0xFF);
					return;
				case Disconnect:
					Answer(Success);
					return;
				case Put:
				case PutFinal:
					if (body == null) body = new MemoryStream();
					ReadHeaders(packet);
					if (packet[0] == Put)
					{
						Answer(Continue);
						return;
					}
					if (name == null)
					{
						Answer(BadRequest);
						return;
					}
					File.WriteAllBytes(Path.Combine(folder, Path.GetFileName(name)), body.ToArray());
					name = null;
					body = null;
					Answer(Success);
					return;
				default:
					Answer(BadRequest);
					return;
			}
		}

		/// <summary>
		/// Headers from offset 3: the two high bits of an id give its form, a Unicode text or
		/// byte sequence with a two-byte length, one byte, or four bytes.
		/// </summary>
		private void ReadHeaders(byte[] packet)
		{
			int i = 3;
			while (i < packet.Length)
			{
				byte id = packet[i];
				int length;
				switch (id & 0xC0)
				{
					case 0x00:
					case 0x40:
						length = packet[i + 1] << 8 | packet[i + 2];
						break;
					case 0x80:
						length = 2;
						break;
					default:
						length = 5;
						break;
				}
				if ((length < 3 && (id & 0xC0) < 0x80) || i + length > packet.Length) return;
				if (id == 0x01)
					name = Encoding.BigEndianUnicode.GetString(packet, i + 3, length - 3).TrimEnd('\0');
				else if (id == 0x48 || id == 0x49)
					body.Write(packet, i + 3, length - 3);
				i += length;
			}
		}

		private void Answer(byte code, params int[] data)
		{
			int length = 3 + data.Length;
			response.Enqueue(code);
			response.Enqueue((byte)(length >> 8));
			response.Enqueue((byte)length);
			foreach (int b in data) response.Enqueue((byte)b);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			int n = 0;
			while (n < count && response.Count > 0) buffer[offset + n++] = response.Dequeue();
			return n;
		}

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public override void Flush() { }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
	}
}
