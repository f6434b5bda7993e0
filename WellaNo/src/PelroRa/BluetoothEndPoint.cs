using System;
using System.Net;
using System.Net.Sockets;

namespace PelroRa
{
	/// <summary>
	/// A Bluetooth device and service as a socket end point (address family 32). Serialize gives
	/// the SOCKADDR_BTH layout: the family at 0, the six address bytes at 8, the service GUID at
	/// 16 and the port at 32, 40 bytes in all.
	/// </summary>
	public class BluetoothEndPoint : EndPoint
	{
		private const AddressFamily AddressFamilyBluetooth = (AddressFamily)32;
		private byte[] address;
		private Guid service;
		private int port;

		public BluetoothEndPoint(byte[] address, Guid service)
		{
			this.address = address;
			this.service = service;
			this.port = 0;
		}

		public override AddressFamily AddressFamily
		{
			get { return AddressFamilyBluetooth; }
		}

		public override SocketAddress Serialize()
		{
			SocketAddress sa = new SocketAddress(AddressFamilyBluetooth, 40);
			for (int i = 0; i < 6; i++)
				sa[8 + i] = address[i];
			byte[] guid = service.ToByteArray();
			for (int i = 0; i < 16; i++)
				sa[16 + i] = guid[i];
			byte[] p = BitConverter.GetBytes(port);
			for (int i = 0; i < 4; i++)
				sa[32 + i] = p[i];
			return sa;
		}
	}
}
