/*
 * Finds Bluetooth devices through a Winsock service lookup and sends a list of files to one of
 * them by OBEX over an RFCOMM socket. DiscoverDevices picks a path from a registry key, records it
 * in bthStack and rebuilds the devices list. The caller then sets IdDevice to an index in that
 * list, along with Files and Owner, before calling Send. Send_Windows connects, takes a packet
 * size from the peer, then sends each file as a name-and-length PUT followed by body chunks,
 * updating Current and General as it goes. SetBthOff afterwards turns the radio off if the user
 * asked for that during discovery.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;

namespace PelroRa
{
  public class Bluetooth
  {
    /// <summary>
    /// Holds one discovered device: the lookup's instance name, the raw socket address copied from
    /// the query result, and 6 address bytes taken from offset 8 of it only when its family byte
    /// matches AddressFamilyBluetooth; otherwise deviceAddr stays null.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct DeviceInfo
    {
      public string deviceName;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
      public byte[] deviceAddr;
      public System.Net.SocketAddress sockAddr;
    }

    private static readonly Guid ObexObjectPush = new Guid(0x1105, 0x0000, 0x1000, 0x80, 0x00, 0x00, 0x80, 0x5F, 0x9B, 0x34, 0xFB);

    private const AddressFamily AddressFamilyBluetooth = (AddressFamily)32;
    private const ProtocolType ProtocolTypeRfcomm = (ProtocolType)3;

    private const byte OBEX_PUT = 0x02;
    private const byte OBEX_PUT_FINAL = 0x82;
    private const byte OBEX_CONNECT = 0x80;
    private const byte OBEX_DISCONNECT = 0x81;
    private const byte OBEX_COUNT = 0xC0;
    private const byte OBEX_NAME = 0x01;
    private const byte OBEX_LENGTH = 0xC3;
    private const byte OBEX_DESCRIPTION = 0x05;
    private const byte OBEX_PALM_CREATOR_ID = 0xCF;
    private const byte OBEX_BODY = 0x48;
    private const byte OBEX_END_OF_BODY = 0x49;
    private const byte OBEX_CONTINUE = 0x90;
    private const byte OBEX_SUCCESS = 0xA0;
    private const byte OBEX_VERSION = 0x10;
    private const byte OBEX_CONNECT_FLAGS = 0x00;

    /// <summary>
    /// -1 means no device is chosen, and Send_Windows then fails at once with IsError set; any
    /// other value is used as an index into devices.
    /// </summary>
    private int DeviceID = -1;
    private bool error = false;
    /// <summary>
    /// Set by DiscoverDevices; Send reads it, so until discovery runs the initial true picks the
    /// Windows path.
    /// </summary>
    private bool bthStack = true;
    private bool bthOff;

    private ArrayList devices;
    private ArrayList files;
    private Control owner;

    /// <summary>
    /// Percent done, 0 to 100, for the current file and for all files; Send_Windows writes them
    /// after each chunk.
    /// </summary>
    private int iCurrent;
    private int iGeneral;

    public Bluetooth()
    {
      bthOff = false;
    }

    public int IdDevice { set { DeviceID = value; } get { return DeviceID; } }
    public int Current { set { iCurrent = value; } get { return iCurrent; } }
    public int General { set { iGeneral = value; } get { return iGeneral; } }
    public bool IsError { set { error = value; } get { return error; } }
    public ArrayList Files { set { files = value; } get { return files; } }
    /// <summary>The form on whose thread Send, which runs on the send thread, shows its messages.</summary>
    public Control Owner { set { owner = value; } get { return owner; } }
    
    private bool DiscoverDevices_Windows()
    {
      // Each discovery starts over: the selection is cleared and the list replaced, so indices
      // from an earlier list no longer apply.
      DeviceID = -1;
      devices = new ArrayList();

      Win32.RadioMode mode;
      Win32.BthGetMode(out mode);
      // When the radio is off, the user is asked whether to turn it off again later, and the radio
      // is set to discoverable before the search.
      if (mode == Win32.RadioMode.OFF)
      {
        bthOff = (MessageBox.Show("Do you want to set bluetooth radio mode \"OFF\" after sending file(s)?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes);
        Win32.BthSetMode(Win32.RadioMode.DISCOVERABLE);
      }

      int hLookup = 0;
      IntPtr pQueryData = IntPtr.Zero;

      try
      {
        Win32.WSAData wsaData;
        UInt16 wVersionRequested = 0x0202;

        if (Win32.WSAStartup(wVersionRequested, out wsaData) != 0)
        {
          Win32.WSACleanup();
          return false;
        }

        Win32.WSAQUERYSET queryData = new Win32.WSAQUERYSET();
        queryData.dwSize = Marshal.SizeOf(typeof(Win32.WSAQUERYSET));
        queryData.dwNameSpace = 16;
        queryData.lpcsaBuffer = IntPtr.Zero;

        Cursor.Current = Cursors.WaitCursor;

        // hLookup from this call is the handle each Next and End call below uses; a failure here
        // returns false with the devices list empty.
        int GetError = Win32.WSALookupServiceBegin(queryData, (int)Win32.LookupServiceFlag.LUP_CONTAINERS, ref hLookup);
        if (GetError != 0)
        {
          Win32.WSACleanup();
          Cursor.Current = Cursors.Default;
          return false;
        }

        Win32.WSAQUERYSET queryDataNext = new Win32.WSAQUERYSET();
        while (true)
        {
          // Each pass allocates a fresh 64 KiB buffer for one result; once the result is copied
          // out the buffer is freed, and the one left from the final call is freed after the loop.
          int dataSize = 65536;
          pQueryData = Marshal.AllocHGlobal(dataSize);

          GetError = Win32.WSALookupServiceNext(hLookup, 0x0110, ref dataSize, pQueryData);
          if (GetError != 0)
          {
            // WSA_E_NO_MORE is the normal end of the list; any other error shows its code and
            // returns false.
            if (Marshal.GetLastWin32Error() != Win32.WSA_E_NO_MORE)
            {
              MessageBox.Show(Marshal.GetLastWin32Error().ToString());
              Marshal.FreeHGlobal(pQueryData);
              Win32.WSALookupServiceEnd(hLookup);
              Win32.WSACleanup();
              Cursor.Current = Cursors.Default;
              return false;
            }
            else
              break;
          }

          queryDataNext = new Win32.WSAQUERYSET();
          Marshal.PtrToStructure(pQueryData, queryDataNext);
          Marshal.FreeHGlobal(pQueryData);

          DeviceInfo di = new DeviceInfo();
          di.deviceName = queryDataNext.szServiceInstanceName;

          // The value at offset 8 is the address of the socket address bytes. The value at 12 is
          // their count.
          int addr = Marshal.ReadInt32(queryDataNext.lpcsaBuffer, 8);
          int addrSize = Marshal.ReadInt32(queryDataNext.lpcsaBuffer, 12);

          di.sockAddr = new System.Net.SocketAddress(AddressFamily.Unspecified, addrSize);

          for (int i = 0; i < addrSize; i++)
            di.sockAddr[i] = Marshal.ReadByte((IntPtr)addr, i);

          if (di.sockAddr[0] == (byte)AddressFamilyBluetooth)
          {
            di.deviceAddr = new byte[6];

            for (byte i = 0; i < 6; i++)
              di.deviceAddr[i] = di.sockAddr[8 + i];
          }

          // Entries are added in lookup order, which is the order FillDevicesList shows and
          // IdDevice indexes.
          devices.Add(di);
        }

        if (pQueryData != IntPtr.Zero)
          Marshal.FreeHGlobal(pQueryData);

        Win32.WSALookupServiceEnd(hLookup);
        Win32.WSACleanup();
        Cursor.Current = Cursors.Default;
      }
      catch (SocketException e)
      {
        MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);

        if (pQueryData != IntPtr.Zero)
          Marshal.FreeHGlobal(pQueryData);

        Win32.WSALookupServiceEnd(hLookup);
        Win32.WSACleanup();
        Cursor.Current = Cursors.Default;
        return false;
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message + "[" + Marshal.GetLastWin32Error().ToString() + "]", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);

        if (pQueryData != IntPtr.Zero)
          Marshal.FreeHGlobal(pQueryData);

        Win32.WSALookupServiceEnd(hLookup);
        Win32.WSACleanup();
        Cursor.Current = Cursors.Default;
        return false;
      }

      return true;
    }

    private bool DiscoverDevices_Broadcom()
    {
      MessageBox.Show("You can't send file(s) via bluetooth because your device doesn't support Microsoft bluetooth stask.", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
      return false;
    }

    public bool DiscoverDevices()
    {
      // Whether this registry key exists decides which path discovery and sending take; the key is
      // opened only to test for it and is closed again.
      Microsoft.Win32.RegistryKey rkStack = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Bluetooth\Device");
      bthStack = (rkStack != null);
      if (bthStack) rkStack.Close();

      if (bthStack)
        return this.DiscoverDevices_Windows();
      else
        return this.DiscoverDevices_Broadcom();
    }

    /// <summary>
    /// Needs DiscoverDevices to have run, since devices is null before that; item i shows entry i
    /// of devices, so a list index can be passed straight to IdDevice.
    /// </summary>
    public void FillDevicesList(ListView lv)
    {
      lv.Items.Clear();

      foreach (DeviceInfo di in devices)
      {
        ListViewItem lvi = new ListViewItem(di.deviceName);
        lvi.Text = di.deviceName;
        lvi.ImageIndex = 1;
        lv.Items.Add(lvi);
      }
    }
    
    /// <summary>
    /// Runs on the send thread, so its messages go through Owner.Invoke; it needs Files, Owner and
    /// a valid IdDevice, and returns false with IsError set on any failure.
    /// </summary>
    private bool Send_Windows()
    {
      if (DeviceID == -1)
      {
        error = true;
        return false;
      }

      DeviceInfo di = (DeviceInfo)devices[DeviceID];

      Win32.WSAData wsaData;
      UInt16 wVersionRequested = 0x0202;

      if (Win32.WSAStartup(wVersionRequested, out wsaData) != 0)
      {
        Win32.WSACleanup();
        error = true;
        return false;
      }

      Socket sock = null;
      try
      {
        sock = new Socket(AddressFamilyBluetooth, SocketType.Stream, ProtocolTypeRfcomm);
        BluetoothEndPoint localpt = new BluetoothEndPoint(di.deviceAddr, ObexObjectPush);
        sock.Connect(localpt);
      }
      catch (SocketException e)
      {
        owner.Invoke(new frmSending.ShowMessage(MessageBox.Show), new object[] { e.Message + ".", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1 });
        if (sock != null)
          sock.Close();
        Win32.WSACleanup();
        error = true;
        return false;
      }

      // Clears any earlier failure or cancel, so the check after each chunk only sees a cancel
      // made during this send.
      error = false;

      Stream FileStream = null;
      NetworkStream io = new NetworkStream(sock);
      byte[] buffConnect = new byte[1030], buffResult = new byte[256];
      long iTotalSize, iSendSize;

      iTotalSize = iSendSize = 0;
      // The last read-only file taken up, whose flag is put back if the send fails.
      FileInfo readOnlyFile = null;

      try
      {
      foreach (string f in files)
      {
        FileInfo fi = new FileInfo(f);
        // The total feeds both the connect packet's length header and the overall percentage.
        iTotalSize += fi.Length;
      }

        byte[] bytes = new byte[4];

        buffConnect[0] = OBEX_CONNECT;
        // 17 is the packet length, matching the 17 bytes written below; the file count goes
        // big-endian into bytes 8 to 11, after its header byte, and the total size into bytes 13
        // to 16.
        buffConnect[2] = 17;
        buffConnect[3] = OBEX_VERSION;
        buffConnect[4] = OBEX_CONNECT_FLAGS;
        buffConnect[5] = 0x20;
        buffConnect[7] = OBEX_COUNT;
        bytes = System.BitConverter.GetBytes(files.Count);

        for (int j = bytes.Length - 1; j >= 0; j--)
          buffConnect[8 + bytes.Length - 1 - j] = bytes[j];

        buffConnect[12] = OBEX_LENGTH;

        bytes = System.BitConverter.GetBytes((int)iTotalSize);

        for (int j = bytes.Length - 1; j >= 0; j--)
          buffConnect[13 + bytes.Length - 1 - j] = bytes[j];

        io.Write(buffConnect, 0, 17);
        io.Read(buffResult, 0, buffResult.Length);

        // A reply other than success, like every other protocol mismatch below, throws and lands
        // in the catch that closes everything.
        if (buffResult[0] != OBEX_SUCCESS)
          throw new Exception();

        Array.Clear(bytes, 0, 4);
        // Bytes 5 and 6 of the reply form a big-endian 16-bit packet size, and subtracting the 6
        // header bytes of a body packet gives the chunk size; for example, 01 00 gives 256 and a
        // chunk of 250.
        bytes[0] = buffResult[6];
        bytes[1] = buffResult[5];

        int bodySize = System.BitConverter.ToInt32(bytes, 0) - 6;
        if (bodySize <= 0)
          throw new Exception();
        buffConnect = new byte[bodySize + 6];

        for (int i = 0; i < files.Count; i++)
        {
          FileInfo fi = new FileInfo(files[i].ToString());

          bool isFileReadOnly = false;

          // A read-only file has the flag cleared for the send; readOnlyFile remembers it so the
          // catch can set it again, and after a successful send the flag is put back below.
          if (fi.Attributes.ToString().ToLower().IndexOf("readonly") != -1)
          {
            isFileReadOnly = true;
            readOnlyFile = fi;
            fi.Attributes = fi.Attributes & ~FileAttributes.ReadOnly;
          }

          FileStream = fi.OpenRead();

          long iLength = FileStream.Length;

          iCurrent = 0;
          Array.Clear(buffConnect, 0, buffConnect.Length);

          // The name is sent as UTF-16 with a two-byte terminator, so "a.txt" gives (5 + 1) × 2 =
          // 12 bytes and a packet of 23: 3 for the opcode and length, 3 for the name header, 12
          // for the name and 5 for the length header.
          int datalen = (Path.GetFileName(files[i].ToString()).Length + 1) * 2;

          // A name packet larger than the negotiated size throws instead of writing past the
          // buffer.
          if (datalen + 11 > buffConnect.Length)
            throw new Exception();

          buffConnect[0] = OBEX_PUT;
          buffConnect[1] = (byte)((datalen + 11) >> 8);
          buffConnect[2] = (byte)(datalen + 11);
          buffConnect[3] = OBEX_NAME;
          buffConnect[4] = (byte)((datalen + 3) >> 8);
          buffConnect[5] = (byte)(datalen + 3);

          byte[] buffName = System.Text.Encoding.BigEndianUnicode.GetBytes(Path.GetFileName(files[i].ToString()));

          // The name, UTF-16 big-endian as OBEX sends it, starts at byte 6, just past the header
          // data. For "a.txt" this gives 00 61 00 2E … with 00 00 at 16–17.
          for (int j = 0; j < buffName.Length; j++)
            buffConnect[j + 6] = buffName[j];

          // The length header follows the name, and its four bytes go big-endian into datalen + 7
          // to datalen + 10.
          buffConnect[datalen + 6] = OBEX_LENGTH;

          bytes = System.BitConverter.GetBytes((int)new FileInfo(files[i].ToString()).Length);

          for (int j = bytes.Length - 1; j >= 0; j--)
            buffConnect[datalen + 6 + bytes.Length - j] = bytes[j];

          io.Write(buffConnect, 0, datalen + 11);

          Array.Clear(buffResult, 0, buffResult.Length);

          io.Read(buffResult, 0, buffResult.Length);

          if (buffResult[0] != OBEX_CONTINUE)
            throw new Exception();

          Array.Clear(buffConnect, 0, buffConnect.Length);

          buffConnect[0] = OBEX_PUT;
          buffConnect[3] = OBEX_BODY;

          int count = 0;

          // From here datalen counts the bytes of the file still to send, and buffName is reused
          // as the read buffer.
          datalen = (int)FileStream.Length;
          buffName = new byte[bodySize];

          do
          {
            Array.Clear(buffName, 0, buffName.Length);

            count = FileStream.Read(buffName, 0, bodySize);

            Array.Copy(buffName, 0, buffConnect, 6, count);

            // A short read, or a chunk that uses up the rest, sends the final PUT with
            // end-of-body. An empty file sends it with an empty body.
            if (count < bodySize || (datalen - count) == 0)
            {
              buffConnect[0] = OBEX_PUT_FINAL;
              buffConnect[3] = OBEX_END_OF_BODY;
            }

            // The packet length is count + 6 and the body header length count + 3, each written
            // high byte first; a 250-byte chunk gives 01 00 and 00 FD.
            bytes = System.BitConverter.GetBytes(count + 6);
            buffConnect[1] = bytes[1];
            buffConnect[2] = bytes[0];
            bytes = System.BitConverter.GetBytes(count + 3);
            buffConnect[4] = bytes[1];
            buffConnect[5] = bytes[0];

            io.Write(buffConnect, 0, count + 6);

            Array.Clear(buffResult, 0, buffResult.Length);

            io.Read(buffResult, 0, buffResult.Length);

            // A non-final PUT must be answered with continue and the final one with success; any
            // other pairing throws.
            if (!((buffConnect[0] != OBEX_PUT || buffResult[0] == OBEX_CONTINUE) &&
                (buffConnect[0] != OBEX_PUT_FINAL || buffResult[0] == OBEX_SUCCESS)))
              throw new Exception();

            // Only the data area is cleared; the opcode and header bytes 0 to 5 carry into the
            // next chunk, where the lengths are rewritten.
            Array.Clear(buffConnect, 6, buffConnect.Length - 6);

            datalen -= count;

            iSendSize += count;
            // Float division keeps partial percentages from truncating to zero. For example, 500
            // of 2000 bytes gives 25. An empty file, or nothing but empty files, counts as done.
            iGeneral = iTotalSize == 0 ? 100 : (int)((float)iSendSize / (float)iTotalSize * 100);
            iCurrent = iLength == 0 ? 100 : (int)((float)(iLength - datalen) / (float)iLength * 100);

            // If another thread sets IsError during the transfer, the send stops here after the
            // current chunk and goes through the catch.
            if (error)
              throw new Exception();
          } while (datalen > 0);

          FileStream.Close();

          if (isFileReadOnly)
            fi.Attributes = fi.Attributes | FileAttributes.ReadOnly;
        }
      }
      catch
      {
        // Shared cleanup for every failure: it closes the open file, puts back a read-only flag
        // taken off, closes the stream and socket, calls WSACleanup and sets IsError.
        if (FileStream != null)
          FileStream.Close();
        if (readOnlyFile != null)
          readOnlyFile.Attributes = readOnlyFile.Attributes | FileAttributes.ReadOnly;
        if (io != null)
          io.Close();
        if (sock != null)
          sock.Close();
        Win32.WSACleanup();

        error = true;
        return false;
      }

      if (FileStream != null)
        FileStream.Close();
      io.Close();
      sock.Close();
      Win32.WSACleanup();

      return true;
    }

    private bool Send_Broadcom()
    {
      return true;
    }

    public bool Send()
    {
      if (bthStack)
        return this.Send_Windows();
      else
        return this.Send_Broadcom();
    }

    /// <summary>
    /// Turns the radio off only when the user chose that during discovery; otherwise it does
    /// nothing.
    /// </summary>
    public void SetBthOff()
    {
      if (bthOff)
        Win32.BthSetMode(Win32.RadioMode.OFF);
    }
  }
}
