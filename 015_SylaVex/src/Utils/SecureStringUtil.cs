namespace SylaVex.Utils
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public class SecureStringUtil
    {
        public static SecureString String2SecureStr(string password)
        {
            if (password == null)
            {
                return null;
            }
            
            SecureString secureStr = new SecureString();
            foreach (var c in password)
            {
                secureStr.AppendChar(c);
            }

            return secureStr;
        }


        /// <summary>
        /// returns "" when secureStr == null
        /// </summary>
        public static string SecureStr2String(SecureString secureStr)
        {
            return SecureStr2StringOrNull(secureStr) ?? "";
        }

        public static string SecureStr2StringOrNull(SecureString secureStr)
        {
			string unsecureStr = null;
            if (secureStr != null)
            {
                IntPtr bstr = Marshal.SecureStringToBSTR(secureStr);
                unsecureStr = Marshal.PtrToStringBSTR(bstr);
                Marshal.ZeroFreeBSTR(bstr);
            }
            return unsecureStr;
        }
    }
}
