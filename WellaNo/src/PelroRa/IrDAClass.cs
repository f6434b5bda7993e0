/*
 * Sends one or more files to an infrared device over OBEX. DiscoverDevices fills a device array,
 * and FillDevicesList shows it in a ListView in the same order. The caller then sets IdDevice to
 * an index into that array and puts paths into Files before calling Send. Send runs an IAS query
 * on a raw Winsock IrDA socket to learn the device's OBEX LSAP selector and connects an IrDAClient
 * to it. It then sends an OBEX connect and one PUT sequence per file, in chunks sized from the
 * peer's reply, updating Current and General as percentages; any failure sets IsError and returns
 * false.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Text;

namespace PelroRa
{
   public class IrDAClass
   {
      #region Class Definition
      /// <summary>
      /// Filled by DiscoverDevices and indexed by DeviceId in Send; stays null until a discovery
      /// call returns without throwing.
      /// </summary>
      private IrDADeviceInfo[] irdaDevices;
      private ArrayList files;
      /// <summary>
      /// Index into irdaDevices; -1 means none chosen, which Send refuses, and DiscoverDevices
      /// resets it to -1.
      /// </summary>
      private int DeviceId;
      /// <summary>
      /// Percent of the current file sent, 0 to 100, updated after each body packet.
      /// </summary>
      private int iCurrent;
      /// <summary>
      /// Percent of the bytes of all files sent, 0 to 100.
      /// </summary>
      private int iGeneral;

      /// <summary>
      /// OBEX opcodes and header identifiers written as the first byte of packets and headers; the
      /// response codes are compared with byte 0 of each reply.
      /// </summary>
      private const byte OBEX_PUT=0x02;
      private const byte OBEX_PUT_FINAL=0x82;
      private const byte OBEX_CONNECT=0x80;
      private const byte OBEX_DISCONNECT=0x81;
      private const byte OBEX_COUNT=0xC0;
      private const byte OBEX_NAME=0x01;
      private const byte OBEX_LENGTH=0xC3;
      private const byte OBEX_DESCRIPTION=0x05;
      private const byte OBEX_PALM_CREATOR_ID=0xCF;
      private const byte OBEX_BODY=0x48;
      private const byte OBEX_END_OF_BODY=0x49;
      private const byte OBEX_CONTINUE=0x90;
      private const byte OBEX_SUCCESS=0xA0;
      private const byte OBEX_VERSION=0x10; //version 1.0
      private const byte OBEX_CONNECT_FLAGS=0x00;
      #endregion

	  /// <summary>
	  /// Set on any failure in Send; Send also checks it after each body packet, so setting IsError
	  /// to true during a send stops it with false at the next packet.
	  /// </summary>
	  private bool error=false;

      #region Class Methods and Properties
      public int IdDevice
      {
         get { return DeviceId; }
         set { DeviceId = value; }
      }

      public int Current
      {
         get 
         { 
            return iCurrent;
         }

         set 
         { 
            iCurrent = value; 
         }

      }
      public int General
      {
         get 
         { 
            return iGeneral;
         }

         set 
         { 
            iGeneral = value; 
         }
      }
	  
	  public bool IsError
	  {
		get
		{
			return error;
		}
		set
		{
			error = value;
		}
	  }

      /// <summary>
      /// Paths of the files to send, in order; Send reads each entry through ToString.
      /// </summary>
      public ArrayList Files
      {
         get { return files; }
         set { files = value; }
      }

      public IrDAClass()
      {
         DeviceId = -1;
         irdaDevices = null;
         files=new ArrayList();
      }

      /// <summary>
      /// Asks for up to 10 devices and returns true only when at least one answers; on an exception
      /// irdaDevices keeps its former value.
      /// </summary>
      public bool DiscoverDevices()
      {

            DeviceId = -1;
            try
            {
                IrDAClient irdaClient = new IrDAClient();
                // this line blocks until timeout
                irdaDevices = irdaClient.DiscoverDevices(10);
                irdaClient.Close();
            }
            catch
            {
                return false;
            }

            if (irdaDevices.Length == 0)
            {
                return false;
            }

         return true;
      }


      /// <summary>
      /// Needs irdaDevices set by an earlier successful DiscoverDevices call; items are added in
      /// array order, so a ListView index matches an irdaDevices index.
      /// </summary>
      public void FillDevicesList(ListView lv)
      {
         lv.Items.Clear();
         ListViewItem LVI;
         foreach(IrDADeviceInfo info in irdaDevices)
         {
            LVI=new ListViewItem();
            LVI.Text = info.DeviceName;
            LVI.ImageIndex=0;
            lv.Items.Add(LVI);
         }
      }

      /// <summary>
      /// Returns true only when every file's final packet got a success reply; on failure it closes
      /// the stream and client, puts back the read-only flag it last cleared, and returns false.
      /// </summary>
      public bool Send()
      {
         if (DeviceId == -1)
         {
            error = true;
            return false;
         }

         #region "Create IrDA Socket"
         // Winsock is started here only for the IAS query and is cleaned up on each path out of
         // that query.
         PelroRa.Win32.WSAData data = new PelroRa.Win32.WSAData();
         ushort uwVer = 0x101; // version 1.1 wsock32
         if ( PelroRa.Win32.WSAStartup(uwVer, out data) != 0 )
         {
            error = true;
            return false;
         }

         int s = PelroRa.Win32.socket(22 /* AF_IRDA */, 1 /* SOCK_STREAM */, 0);
         if( s == -1 )
         {
            error = true;
            return false;
         }
         #endregion "Create IrDA Socket"

         #region "Prepare Send File Query"
         // Look for LsapSel Info
         PelroRa.Win32.IAS_QUERY iasq = new PelroRa.Win32.IAS_QUERY();
         // The query names the device by the 4-byte ID found in discovery, plus a class and an
         // attribute name; the byte arrays match the struct's fixed sizes and stay zero after the
         // copied text.
         iasq.irdaDeviceId = new byte[4];
         Array.Copy(irdaDevices[DeviceId].DeviceID, iasq.irdaDeviceId, 4 );

         iasq.irdaClassName = new byte[61];
         iasq.irdaAttribName = new byte[61];
         string szClassName = "OBEX";
         string szAttribName = "IrDA:TinyTP:LsapSel";
         Array.Copy(System.Text.Encoding.Default.GetBytes(szClassName), iasq.irdaClassName, System.Text.Encoding.Default.GetBytes(szClassName).Length);
         Array.Copy(System.Text.Encoding.Default.GetBytes(szAttribName), iasq.irdaAttribName, System.Text.Encoding.Default.GetBytes(szAttribName).Length);

         // The struct is marshaled into a pinned char array that getsockopt fills in place, then
         // read back so irdaAttribType holds the device's answer.
         char[] CharArr = PelroRa.Win32.StructureToCharArray(iasq);
         int len = CharArr.Length;

         int ret = PelroRa.Win32.getsockopt(s, 0xFF /* SOL_IRLMP */, 0x12, CharArr, ref len);
         if( ret == -1 )
         {
            PelroRa.Win32.closesocket(s);
            PelroRa.Win32.WSACleanup();
            error = true;
            return false;
         }

         // irdaAttribInt now holds the selector the device gave for its OBEX service.
         iasq = (PelroRa.Win32.IAS_QUERY)PelroRa.Win32.CharArrayToStructure(CharArr, typeof(PelroRa.Win32.IAS_QUERY));

           PelroRa.Win32.closesocket(s);
         PelroRa.Win32.WSACleanup();
         #endregion "Prepare Send File Query"

         IrDAClient client;
         try
         {
            // The client connects by a service name built from that number, e.g. a selector of 3
            // gives "LSAP-SEL3".
            client = new IrDAClient("LSAP-SEL"+iasq.irdaAttribType.irdaAttribInt.ToString());
         }
         catch
         {
            error = true;
            return false;
         }
         Stream mystream = null;
         // The last read-only file taken up, whose flag is put back if the send fails.
         FileInfo readOnlyFile = null;

         Stream datastream = client.GetStream();

         byte[] obj = new byte[1030];
         byte[] response = new byte[256];
         long datalength, sentdatas, totaldatalenth;

         sentdatas = totaldatalenth = 0;

         try
         {
         // Summed before anything is sent so the connect packet can announce the total and General
         // can be computed; a missing file throws here and fails the send.
         foreach (string file in files)
         {
            FileInfo fileinfo = new FileInfo(file);
            totaldatalenth += fileinfo.Length;
         }

             #region "Send IrDA Obex Connect Request to Service"
             byte[] temparr = new byte[4];
           // The connect packet is 17 bytes: opcode, length 17 in bytes 1–2, version, flags, a
           // two-byte field in bytes 5–6, then a count header (id plus 4 bytes) and a length
           // header (id plus 4 bytes).
           obj[0] = OBEX_CONNECT;
             obj[2] = 17;
             obj[3] = OBEX_VERSION;
             obj[4] = OBEX_CONNECT_FLAGS;
             obj[5] = 0x20;
             obj[7] = OBEX_COUNT;
           // The reversed loop writes the integer high byte first; on a little-endian machine a
           // count of 2 puts 00 00 00 02 in bytes 8–11.
           temparr = BitConverter.GetBytes(files.Count);
           for (int n = temparr.Length - 1; n >= 0; n--)
             obj[8+temparr.Length-1-n] = temparr[n];
             obj[12] = OBEX_LENGTH;
           temparr = BitConverter.GetBytes((int)totaldatalenth);
           for (int n = temparr.Length - 1; n >= 0; n--)
             obj[13+temparr.Length-1-n] = temparr[n];


             datastream.Write(obj, 0, 17);
             // A single Read is taken as the whole reply, and only its first byte is checked.
             datastream.Read(response, 0, response.Length);

             if (response[0] != OBEX_SUCCESS)
             {
                 throw new Exception();
             }

           Array.Clear(temparr, 0, 4);
           // Reply bytes 5 and 6 form a big-endian 16-bit value; swapped into a little-endian int,
           // 0x04 and 0x00 give 1024, so buffersize is 1018 and obj grows to 1024.
           temparr[0] = response[6];
           temparr[1] = response[5];
           // The peer's maximum packet length, less the 6 bytes of packet and body headers.
           int buffersize = BitConverter.ToInt32(temparr, 0) - 6;

           obj = new byte[buffersize + 6];
             #endregion "Sent and Procesed Obex Connect Request"

           #region "Send Selected Files Via IrDA Obex Service"
           for(int i=0;i<files.Count;i++)
           {
              FileInfo fileinfo = new FileInfo(files[i].ToString());

              bool changeAttr = false;

              // Read-only is detected from the attribute text; the flag is cleared before opening,
              // put back after the file is sent, and remembered in readOnlyFile for the catch
              // block.
              if(fileinfo.Attributes.ToString().ToLower().IndexOf("readonly")!=-1)
              {
                 changeAttr = true;
                 readOnlyFile = fileinfo;
                 fileinfo.Attributes = (FileAttributes)(fileinfo.Attributes - FileAttributes.ReadOnly);
              }

              mystream = fileinfo.OpenRead();
              datalength = mystream.Length;
              iCurrent = 0;

              #region "Send File Header and More Info"

              Array.Clear(obj, 0, obj.Length);
              // The name header holds the UTF-16 big-endian name plus a two-byte zero end left by
              // the clear: "a.txt" gives 12 bytes, a name header of 15 and a packet of 23 with the
              // 5-byte length header.
              int lenfilename=(Path.GetFileName(files[i].ToString()).Length+1)*2;

              obj[0] = OBEX_PUT;
              // Packet length goes high byte first in bytes 1–2, name header length in bytes 4–5.
              obj[1] = (byte)((lenfilename + 11) >> 8);
              obj[2] = (byte)(lenfilename + 11);
              obj[3] = OBEX_NAME;
              obj[4] = (byte)((lenfilename + 3) >> 8);
              obj[5] = (byte)(lenfilename + 3);
              byte[] tmp = Encoding.BigEndianUnicode.GetBytes(Path.GetFileName(files[i].ToString()));
              for (int n = 0; n < tmp.Length; n++)
                 obj[n + 6] = tmp[n];

              obj[lenfilename+6] = OBEX_LENGTH;
              temparr = BitConverter.GetBytes((int)(new FileInfo(files[i].ToString()).Length));
              // Fills indexes lenfilename+7 to lenfilename+10 high byte first, right after the
              // length header id.
              for (int n = temparr.Length - 1; n >= 0; n--)
                 obj[lenfilename + 6 + temparr.Length - n] = temparr[n];

              datastream.Write(obj, 0, lenfilename+11);
              Array.Clear(response, 0, response.Length);
              datastream.Read(response, 0, response.Length);
              // The device must answer this header-only PUT with continue before any body is sent.
              if (response[0] != OBEX_CONTINUE)
              {
                  throw new Exception();
              }
              #endregion "Sent File Header and More Info"

              Array.Clear(obj, 0, obj.Length);
              // Each body packet is opcode, 2-byte packet length, body header id, 2-byte header
              // length, then up to buffersize data bytes from offset 6.
              obj[0] = OBEX_PUT;
              obj[3] = OBEX_BODY;

              int readed = 0;
              int left = (int)(mystream.Length);

              tmp = new byte[buffersize];
              // An empty file too gets its final packet, with an empty end-of-body.
              do
              {
                  Array.Clear(tmp, 0, tmp.Length);
                  readed = mystream.Read(tmp, 0, buffersize);
                  Array.Copy(tmp, 0, obj, 6, readed);

                  // A short read, or a read that takes the last bytes, makes this the final packet
                  // with an end-of-body header; an empty file reads 0 and goes out as one 6-byte
                  // final packet.
                  if (readed < buffersize || ((left - readed) == 0))
                  {
                      obj[0] = OBEX_PUT_FINAL;
                      obj[3] = OBEX_END_OF_BODY;
                  }

                  // Lengths are taken from the two low bytes, high first: 1018 data bytes give a
                  // packet length of 1024 (0x04, 0x00) and a header length of 1021.
                  temparr = BitConverter.GetBytes(readed + 6);
                  obj[1] = temparr[1];
                  obj[2] = temparr[0];

                  temparr = BitConverter.GetBytes(readed + 3);
                  obj[4] = temparr[1];
                  obj[5] = temparr[0];
                  datastream.Write(obj, 0, readed + 6);

                  Array.Clear(response, 0, response.Length);
                  datastream.Read(response, 0, response.Length);

                  // Non-final packets must get continue and the final one success; anything else
                  // aborts the send.
                  if ((obj[0] == OBEX_PUT && response[0] != OBEX_CONTINUE) ||
                      (obj[0] == OBEX_PUT_FINAL && response[0] != OBEX_SUCCESS))
                  {
                      throw new Exception();
                  }
                  // Clears the data area so a shorter next chunk sends no stale bytes; the length
                  // bytes are rewritten each pass.
                  Array.Clear(obj, 6, obj.Length - 6);
                  left -= readed;
                  sentdatas += readed;
                  // E.g. 300 of 1200 bytes gives 25; a zero total counts as 100 so nothing divides
                  // by zero.
                  iGeneral = totaldatalenth == 0 ? 100 : (int)(((float)sentdatas / (float)totaldatalenth) * 100.0);
                  iCurrent = datalength == 0 ? 100 : (int)(((float)(datalength - left) / (float)datalength) * 100.0);
				  if(error)
					throw new Exception();
              } while (left > 0); // while finished part of the file

              mystream.Close();
              if(changeAttr)
                 fileinfo.Attributes = fileinfo.Attributes | FileAttributes.ReadOnly;
           }
           #endregion
         }
         catch(Exception)
         {
			error = true;
            if (mystream != null) mystream.Close();
            // Only the file in readOnlyFile is handled here; earlier read-only files got their
            // flag back when they finished.
            if (readOnlyFile != null) readOnlyFile.Attributes = readOnlyFile.Attributes | FileAttributes.ReadOnly;
            if (datastream != null) datastream.Close();
            if (client != null) client.Close();
            return false;
         }
         if (mystream != null) mystream.Close();
         datastream.Close();

         client.Close();

         return true;
      }
      #endregion
   }
}
