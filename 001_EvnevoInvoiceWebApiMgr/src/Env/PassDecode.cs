/*
 * Wraps an external AES decryption call so that a failure surfaces as an exception instead of an
 * error string.
 */
using System;

namespace Evnevo.InvoiceWebApiMgr.Env
{
    /// <summary>
    /// 暗号化文字列のデコードを行うクラス.
    /// </summary>
    static class PassDecode
    {
        /// <summary>
        /// AES方式のパスを復号化.
        /// </summary>
        /// <param name="source">暗号化文字列.</param>
        /// <param name="securityCode">暗号化キー.</param>
        /// <returns>復号化された文字列.</returns>
        public static string DecryptStringAES(string source, string securityCode)
        {
            // Only source is checked; a null securityCode is passed to the library as it is.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            string sErr;
            string retStr = Evnevo.PassProtect2.Decode.DecryptStringAES(source, securityCode, out sErr);

            // A null or empty error text counts as success, so retStr is returned as given. Any
            // other text aborts with the library's message appended.
            if (!string.IsNullOrEmpty(sErr))
            {
                throw new Exception("復号化に失敗しました:" + sErr);
            }

            return retStr;
        }
    }
}
