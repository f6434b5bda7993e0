/*
 * Declares Winsock and Bluetooth utility entry points from ws2.dll and BthUtil.dll, the structures
 * they take, and helpers that copy a marshaled structure into a pinned array and back. IrDAClass
 * uses WSAStartup, socket, getsockopt, closesocket and WSACleanup for its IAS query. It passes an
 * IAS_QUERY through StructureToCharArray and reads the answer with CharArrayToStructure.
 * Sequential layouts keep the field order given here in native memory.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace PelroRa
{
   class Win32
   {
      #region Class Definition
      /// <summary>
      /// Lengths of WSAData's fixed text fields; each field gets one more character for its
      /// terminator.
      /// </summary>
      public const short WSADESCRIPTION_LEN = 256;
      public const short WSASYS_STATUS_LEN = 128;
      public const int WSA_E_NO_MORE = 10110;

      // Need for initialization of sockets interface
      [StructLayout(LayoutKind.Sequential,CharSet=CharSet.Ansi)]
      public struct WSAData
      {
         public ushort   wVersion;
         public ushort   wHighVersion;
         /// <summary>
         /// ByValTStr fields are inline character buffers inside the struct, not pointers.
         /// </summary>
         [MarshalAs(UnmanagedType.ByValTStr, SizeConst=WSADESCRIPTION_LEN+1)]
         public string   szDescription;
         [MarshalAs(UnmanagedType.ByValTStr, SizeConst=WSASYS_STATUS_LEN+1)]
         public string   szSystemStatus;
         public ushort   iMaxSockets;
         public ushort   iMaxUdpDg;
         public IntPtr   lpVendorInfo;
      }

      // Typedef ion return peer object
      [StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]
      public class WSAQUERYSET
      {
         /// <summary>
         /// Declared as a class, so the marshaler passes a pointer to it; LPTStr fields go out as
         /// pointers to native text.
         /// </summary>
         public int     dwSize = 0;
         [MarshalAs(UnmanagedType.LPTStr)] 
         public string  szServiceInstanceName = null;
         public IntPtr  lpServiceClassId;
         public IntPtr  lpVersion;
         [MarshalAs(UnmanagedType.LPTStr)]
         public string  lpszComment;
         public int     dwNameSpace;
         public IntPtr  lpNSProviderId;
         [MarshalAs(UnmanagedType.LPTStr)]
         public string  lpszContext;
         public int     dwNumberOfProtocols;
         public IntPtr  lpafpProtocols;
         [MarshalAs(UnmanagedType.LPTStr)]
         public string  lpszQueryString;
         public int     dwNumberOfCsAddrs;
         public IntPtr  lpcsaBuffer;
         public int     dwOutputFlags;
         public IntPtr  lpBlob;
      }

      // For IAS_QUERY structure
      [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
      public struct IAS_QUERY
      {
         /// <summary>
         /// Send fills the device ID and the two zero-padded 61-byte names, and reads
         /// irdaAttribType.irdaAttribInt after getsockopt.
         /// </summary>
         [MarshalAs(UnmanagedType.ByValArray,SizeConst = 4)]
         public byte[] irdaDeviceId;

         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
         public byte[] irdaClassName;
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
         public byte[] irdaAttribName;
         public IRDA_ATTRIBUTE irdaAttribType;
      }

      /// <summary>
      /// A count followed by one inline device entry.
      /// </summary>
      public struct DEVICELIST
      {
         public int numDevices;
         public IRDA_DEVICE_INFO Device;
      }

      [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
      public struct IRDA_DEVICE_INFO
      {
         /// <summary>
         /// 4-byte ID, 22-byte name and 2 reserved bytes, 28 bytes in all.
         /// </summary>
         [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
         public byte[] irdaDeviceId;
         [MarshalAs(UnmanagedType.ByValArray, SizeConst=22)]
         public byte[] irdaDeviceName;
         [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
         public byte[] Reserved;
      }

      public struct IRDA_ATTRIBUTE
      {
         /// <summary>
         /// The only field Send reads: the LSAP selector number.
         /// </summary>
         public UInt32 irdaAttribInt;
         public IRDA_ATTRIB_OCTET_SEQ irdaAttribOctetSeq;
         public IRDA_ATTRIB_USR_STR irdaAttribUsrStr; 
      }

      public struct IRDA_ATTRIB_OCTET_SEQ
      {
         public Int32 Len;
         [MarshalAs(UnmanagedType.ByValArray,SizeConst = 1)]
         public byte[] OctetSeq;
         [MarshalAs(UnmanagedType.ByValArray,SizeConst = 3)]
         public byte[] Reserved;
      }

      public struct IRDA_ATTRIB_USR_STR
      {
         public Int32 Len;
         public byte CharSet;
         [MarshalAs(UnmanagedType.ByValArray,SizeConst = 1)]
         public byte[] UsrStr;
         [MarshalAs(UnmanagedType.ByValArray,SizeConst = 2)]
         public byte[] Reserved;
      }

      /// <summary>
      /// Radio states passed to and from BthGetMode and BthSetMode.
      /// </summary>
      public enum RadioMode
      {
         OFF = 0,
         CONNACTABLE = 1,
         DISCOVERABLE = 2
      }

      public enum LookupServiceFlag : int
      {
         LUP_CONTAINERS = 0x00000002,	// IrLMP device
         LUP_RES_SERVICE = 0x00008000	// OBEX IrLMP service
      }
      #endregion

      #region Public Static Functions
      /// <summary>
      /// Returns 0 on success; Send treats any other result as failure.
      /// </summary>
      [DllImport("ws2.dll", SetLastError=true)]
      static public extern int WSAStartup(ushort wVersion, out WSAData wsaData);

      [DllImport("ws2.dll", SetLastError=true)]
      static public extern int WSACleanup();

      /// <summary>
      /// Returns the socket handle as an int; Send takes -1 as failure.
      /// </summary>
      [DllImport("ws2.dll", SetLastError=true)]
      static public extern int socket(int af, int type, int protocol);

      /// <summary>
      /// optval is a buffer filled in place; optlen gives its size going in and holds the written
      /// size coming back.
      /// </summary>
      [DllImport("ws2.dll", SetLastError=true)]
      static public extern int getsockopt(int s, uint level, uint optname,
         char[] optval, ref int optlen);

      [DllImport("ws2.dll", SetLastError=true)]
      static public extern int send(int s, char[] buf, int len, int flags);

      [DllImport("ws2.dll", SetLastError=true)]
      static public extern int closesocket(int s);

      [DllImport("BthUtil.dll")]
      static public extern int BthGetMode(out RadioMode dwMode) ;

      [DllImport("BthUtil.dll")]
      static public extern int BthSetMode(RadioMode dwMode) ; 

      /// <summary>
      /// The lookup handle returned through lphLookup is passed to WSALookupServiceNext and
      /// WSALookupServiceEnd; Next writes results into caller memory at pqsResults, with its size
      /// in lpdwBufferLength.
      /// </summary>
      [DllImport("ws2.dll",CharSet=CharSet.Auto, SetLastError=true)]
      static public extern int WSALookupServiceBegin(WSAQUERYSET lpqsRestrictions, int dwControlFlags,
         ref int lphLookup) ;

      [DllImport("ws2.dll",CharSet=CharSet.Auto, SetLastError=true)]
      static public extern int WSALookupServiceEnd(int hLookup) ;

      [DllImport("ws2.dll",CharSet=CharSet.Auto, SetLastError=true)]
      static public extern int WSALookupServiceNext(int hLookup, int dwControlFlags, 
         ref int lpdwBufferLength, IntPtr pqsResults) ;
      #endregion

      #region Public Helper Functions
      /// <summary>
      /// a is the low byte and b the high byte: MAKEWORD(1, 1) is 0x0101, the same value Send
      /// passes to WSAStartup.
      /// </summary>
      static public ushort MAKEWORD(byte a, byte b)
      {
         return (ushort)((((ushort)b) << 8) | (ushort)a);
      }

      /// <summary>
      /// Pins the array so the garbage collector cannot move it while StructureToPtr writes; the
      /// handle is freed right after, and the result is Marshal.SizeOf bytes long.
      /// </summary>
      static public byte[] StructureToByteArray(object anything)
      {   
         int buffersize=Marshal.SizeOf(anything);
         byte[] resdatas=new byte[buffersize];
         GCHandle mypinnedHandle =  GCHandle.Alloc(resdatas,       GCHandleType.Pinned);
         IntPtr bufferptr = mypinnedHandle.AddrOfPinnedObject();
         Marshal.StructureToPtr(anything, bufferptr, false);
         mypinnedHandle.Free();
         return resdatas;
      }

      /// <summary>
      /// Returns null when the array is shorter than the structure; otherwise reads from its start.
      /// </summary>
      static public object ByteArrayToStructure(byte[] rawdatas, Type anytype)
      {
         int rawsize=Marshal.SizeOf(anytype);
         if(rawsize>rawdatas.Length)
            return null;

         GCHandle mypinnedHandle =  GCHandle.Alloc(rawdatas, GCHandleType.Pinned);
         IntPtr bufferptr = mypinnedHandle.AddrOfPinnedObject();
         object retobj=Marshal.PtrToStructure(bufferptr,anytype);
         mypinnedHandle.Free();
         return retobj;
      }


      /// <summary>
      /// Same as StructureToByteArray but with Marshal.SizeOf chars of 2 bytes each, so the buffer
      /// holds twice the structure's bytes, and the part after the structure stays zero.
      /// </summary>
      static public char[] StructureToCharArray(object anything)
      {   
         int buffersize=Marshal.SizeOf(anything);
         char[] resdatas=new char[buffersize];
         GCHandle mypinnedHandle =  GCHandle.Alloc(resdatas,       GCHandleType.Pinned);
         IntPtr bufferptr = mypinnedHandle.AddrOfPinnedObject();
         Marshal.StructureToPtr(anything, bufferptr, false);
         mypinnedHandle.Free();
         return resdatas;
      }

      /// <summary>
      /// The length check compares chars with bytes, so any array made by StructureToCharArray for
      /// the same type passes.
      /// </summary>
      static public object CharArrayToStructure(char[] rawdatas, Type anytype)
      {
         int rawsize=Marshal.SizeOf(anytype);
         if(rawsize>rawdatas.Length)
            return null;

         GCHandle mypinnedHandle =  GCHandle.Alloc(rawdatas, GCHandleType.Pinned);
         IntPtr bufferptr = mypinnedHandle.AddrOfPinnedObject();
         object retobj=Marshal.PtrToStructure(bufferptr,anytype);
         mypinnedHandle.Free();
         return retobj;
      }
      #endregion
   }
}
