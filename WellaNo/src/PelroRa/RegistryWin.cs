using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PelroRa
{
    public class RegistryWin
    {
        public enum KeyType : uint
        {
            None = 0,
            String = 1,
            Binary = 3,
            Dword = 4
        }
        [Flags]
        public enum KeyAccess : uint
        {
            None = 0,
            QueryValue = (1 << 0),
            SetValue = (1 << 1),
            CreateSubKey = (1 << 2),
            EnumerateSubKeys = (1 << 3),
            Notify = (1 << 4),
            CreateLink = (1 << 5),
        }
        public enum RegistryHKEY : byte
        {
            HKEY_LOCAL_MASHINE
        }
        /// <summary>
        /// Predefined handle value for the local machine hive, passed to RegOpenKeyEx as the parent
        /// key.
        /// </summary>
        private static UIntPtr HKLM = new UIntPtr(0x80000002u);
        [DllImport("coredll.dll", SetLastError = true)]
        static extern int RegOpenKeyEx(UIntPtr hkey, string lpSubKey, uint ulOptions, KeyAccess samDesired, ref UIntPtr phkResult);
        [DllImport("coredll.dll", SetLastError = true)]
        static extern int RegSetValueEx(UIntPtr hkey, string lpValueName, uint Reserved, KeyType dwType, Byte[] lpData, uint cbData);
        [DllImport("coredll.dll", SetLastError = true)]
        static extern int RegCloseKey(UIntPtr hkey);
        public RegistryWin()
        {
        }
        /// <summary>
        /// Opens subKey under the chosen hive with set-value access only, then writes stringData as
        /// a string value of UTF-16 bytes, two per character, with no terminator appended. Returns
        /// true once it is written, false when the key can't be opened (nothing is written) or the
        /// write fails.
        /// </summary>
        static public bool SetValue(RegistryHKEY hkey, string subKey, string valueName, string stringData)
        {
            UIntPtr hkResult = UIntPtr.Zero;
            UIntPtr hkHive = UIntPtr.Zero;
            byte[] Buffer;
            switch (hkey)
            {
                case RegistryHKEY.HKEY_LOCAL_MASHINE:
                    hkHive = HKLM;
                    break;
                default:
                    hkHive = UIntPtr.Zero;
                    break;
            }
            try
            {
                if (RegOpenKeyEx(hkHive, subKey, 0, KeyAccess.SetValue, ref hkResult) != 0) return false;
                Buffer = Encoding.Unicode.GetBytes(stringData);
                return RegSetValueEx(hkResult, valueName, 0, KeyType.String, Buffer, (uint)Buffer.Length) == 0;
            }
            finally
            {
                // hkResult starts at zero, so the close runs only when a handle was written back;
                // finally also closes it if encoding or the write throws.
                if (UIntPtr.Zero != hkResult) RegCloseKey(hkResult);
            }
        }
    }
}
