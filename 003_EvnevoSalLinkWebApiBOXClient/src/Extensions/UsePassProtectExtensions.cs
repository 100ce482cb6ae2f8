/*
 * Encrypts and decrypts strings through Protect.EncryptStringAES and Decode.DecryptStringAES, with
 * one password in a static field for both directions. Text from EncryptPassProtect is therefore
 * read back by DecryptPassProtect. RestClient encrypts request bodies with it, and the clients
 * decrypt reply Result text.
 */
using Evnevo.PassProtect2;

namespace Evnevo.SalLinkWebApi.BOXClient.Extensions
{
    /// <summary>
    /// お手軽プロテクト拡張メソッドセット
    /// 
    /// ・ハードコードによるパスワード指定注意
    /// </summary>
    static class UsePassProtectExtensions
    {
        #region メンバー変数
        private readonly static string _sCommonPassword = "<PASSWORD>";                 // お手軽プロテクトのパスワード設定
        #endregion

        #region Public method
        public static string EncryptPassProtect(this string src)
        {
            string result = string.Empty;
            string hintMessage = string.Empty;
            try
            {
                // The library's hint message is discarded, and exceptions reach the caller
                // unchanged.
                result = Protect.EncryptStringAES(src, _sCommonPassword, out hintMessage);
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
            string hintMessage = string.Empty;
            try
            {
                result = Decode.DecryptStringAES(src, _sCommonPassword, out hintMessage);
            }
            catch
            {
                throw;
            }
            return result;
        }
        #endregion
    }
}
