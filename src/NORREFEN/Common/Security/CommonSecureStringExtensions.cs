/*
 * Converts between plain strings and SecureString. ToSecureString copies each character into a new
 * SecureString and makes it read-only, so it cannot be appended to later. ToUnsecureString copies
 * the secure contents into unmanaged memory and reads them back as a string. It zeroes and frees
 * that memory in the finally block, and returns null for null input or any failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace NORREFEN.Common.Security
{
    public static class CommonSecureStringExtensions
    {
        public static SecureString ToSecureString(this string current)
        {
            // Because an extension method can be called on null, a null string fails here with
            // NullReferenceException.
            var source = current.ToCharArray();
            SecureString result = new SecureString();

            foreach (var c in source)
            {
                result.AppendChar(c);
            }
            result.MakeReadOnly();

            return result;
        }

        public static string ToUnsecureString(this SecureString current)
        {
            if (current == null)
            {
                return null;
            }

            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.SecureStringToGlobalAllocUnicode(current);
                return Marshal.PtrToStringUni(ptr);
            }
            catch
            {
                return null;
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}
