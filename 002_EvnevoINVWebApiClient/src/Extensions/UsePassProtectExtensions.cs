/*
 * Encrypts and decrypts strings with the PassProtect2 library's AES helpers under one shared
 * password held in this class. The library's out message is read into a local and dropped, so
 * callers see only the returned string or an exception.
 */
using Evnevo.PassProtect2;

namespace Evnevo.INVWebApi.Client.Extensions
{
    internal static class UsePassProtectExtensions
    {
        //共通パスワード
        private static readonly string _sCommonPassword = "YOUR_DB_ENCRYPTION_PASSWORD";

        /// <summary>
        /// 開発暗号化・復号化もどき
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string EncryptPassProtect(this string src)
        {
            string encryptedString = string.Empty;
            string strRet = string.Empty;

            try
            {
                encryptedString = Protect.EncryptStringAES(src, _sCommonPassword, out strRet);
            }
            catch
            {
                // Rethrows the original exception with its stack trace unchanged.
                throw;
            }
            return encryptedString;
        }

        /// <summary>
        /// 開発暗号化・復号化もどき
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string DecryptPassProtect(this string src)
        {
            string decryptedString = string.Empty;
            string strRet = string.Empty;
            try
            {
                decryptedString = Decode.DecryptStringAES(src, _sCommonPassword, out strRet);
            }
            catch
            {
                throw;
            }
            return decryptedString;
        }

    }
}
