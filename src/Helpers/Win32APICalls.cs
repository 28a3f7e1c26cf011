/*
 * Wraps Windows calls through P/Invoke. LockWorkStation is exposed as it is, and ValidatePassword
 * asks LogonUser whether the credentials are accepted. Encrypt runs CryptProtectData on UTF-8 text
 * and returns the protected blob as base64. Encrypt pins the managed input arrays for the native
 * call and itself releases both the pins and the native output buffer.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace PhantomUI.Helpers
{
    public static class Win32APICalls
    {
        /// <summary>
        /// UserKey data can be unprotected only by the same Windows user; MachineKey adds the
        /// local-machine flag, so any user on this computer can unprotect it.
        /// </summary>
        public enum KeyType
        {
            UserKey,
            MachineKey
        }

        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_PROVIDER_DEFAULT = 0;
        private const int CRYPTPROTECT_UI_FORBIDDEN = 0x1;
        private const int CRYPTPROTECT_LOCAL_MACHINE = 0x4;

        /// <summary>
        /// Mirrors the native DATA_BLOB: a byte count followed by a pointer, in that order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DATA_BLOB
        {
            public int cbData;
            public IntPtr pbData;
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool LockWorkStation();

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string user, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);

        [DllImport("crypt32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CryptProtectData(ref DATA_BLOB dataIn, string description, ref DATA_BLOB entropy,
            IntPtr reserved, IntPtr prompt, int flags, ref DATA_BLOB dataOut);

        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalFree(IntPtr memory);

        /// <summary>
        /// True when Windows accepts the password for the user in the domain ("." is this computer).
        /// </summary>
        public static bool ValidatePassword(string domain, string user, string password)
        {
            IntPtr token;
            // Any failure, such as a wrong password, an unknown user or a refused logon type,
            // gives false. On success the token is closed at once, because only the answer is
            // needed.
            if (!LogonUser(user, domain, password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out token))
                return false;
            CloseHandle(token);
            return true;
        }

        /// <summary>
        /// Encrypts the text with DPAPI, under the user's key or the local machine's, and returns
        /// the encrypted blob in base64.
        /// </summary>
        public static string Encrypt(KeyType keyType, string text, string entropy, string description)
        {
            byte[] textBytes = Encoding.UTF8.GetBytes(text);
            byte[] entropyBytes = Encoding.UTF8.GetBytes(entropy ?? "");
            // Pinning stops the garbage collector from moving the arrays while the native call
            // reads through their addresses.
            GCHandle textHandle = GCHandle.Alloc(textBytes, GCHandleType.Pinned);
            GCHandle entropyHandle = GCHandle.Alloc(entropyBytes, GCHandleType.Pinned);
            DATA_BLOB textBlob = new DATA_BLOB { cbData = textBytes.Length, pbData = textHandle.AddrOfPinnedObject() };
            DATA_BLOB entropyBlob = new DATA_BLOB { cbData = entropyBytes.Length, pbData = entropyHandle.AddrOfPinnedObject() };
            DATA_BLOB encrypted = new DATA_BLOB();
            // UI_FORBIDDEN makes the call fail rather than show a prompt.
            int flags = CRYPTPROTECT_UI_FORBIDDEN;
            if (keyType == KeyType.MachineKey)
                flags |= CRYPTPROTECT_LOCAL_MACHINE;
            try
            {
                if (!CryptProtectData(ref textBlob, description, ref entropyBlob, IntPtr.Zero, IntPtr.Zero, flags, ref encrypted))
                    throw new Win32Exception();
                byte[] result = new byte[encrypted.cbData];
                Marshal.Copy(encrypted.pbData, result, 0, encrypted.cbData);
                return Convert.ToBase64String(result);
            }
            finally
            {
                textHandle.Free();
                entropyHandle.Free();
                // CryptProtectData allocates the output buffer, and it must be released with
                // LocalFree. The finally block also unpins both arrays when the call throws.
                LocalFree(encrypted.pbData);
            }
        }
    }
}
