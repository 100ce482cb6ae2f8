/*
 * String extension methods that encrypt and decrypt text through the referenced protection
 * library, always with the class-level shared password. The AES key returned through the library's
 * out parameter is dropped, and any exception reaches the caller unchanged.
 */
using Evnevo.PassProtect2;

namespace Evnevo.INVWebApi.Client.Extensions
{
    internal static class UsePassProtectExtensions
    {
        /// <summary>
        /// PassProtect2 のラッパー
        /// </summary>
        private static readonly string _sCommonPassword = "YOUR_COMMON_PASSWORD";
        public static string EncryptPassProtect(this string src)
        {
            string result = string.Empty;
            string strAESKey = string.Empty;
            try
            {
                result = Protect.EncryptStringAES(src, _sCommonPassword, out strAESKey);
            }
            catch
            {
                throw;
            }
            return result;
        }

        public static string DecryptPassProtect(this string src)
        {
            string result = string.Empty;
            string strAESKey = string.Empty;
            try
            {
                // Uses the same shared password as EncryptPassProtect, so text produced there
                // round-trips here.
                result = Decode.DecryptStringAES(src, _sCommonPassword, out strAESKey);
            }
            catch
            {
                throw;
            }
            return result;
        }
    }
}
