/*
 * Encrypts and decrypts strings with PassProtect2's AES routines, passing the same fixed shared
 * password on every call; the web clients use the decrypt side on encrypted reply bodies.
 */
using Evnevo.PassProtect2;

namespace Evnevo.SalLinkWebApi.VM1Client.Extensions
{
    static class UsePassProtectExtensions
    {
        /// <summary>
        /// Encryption and decryption both depend on this value, so changing it leaves text
        /// encrypted with the old value undecryptable here.
        /// </summary>
        private static readonly string _sCommonPassword = "<PASSPROTECT_COMMON_PASSWORD>";

        /// <summary>
        /// PassProtectで暗号化を行う
        /// Ｘ２回ではなく分離して１回ずつの暗号化処理としている。
        /// （暗号化処理した結果に何かの文字が紛れ込む恐れがあったので、保険的な意味）
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string EncryptPassProtect(this string src)
        {
            string result = string.Empty;

            string reserve = string.Empty;

            try
            {
                // The second output of the call is ignored, and any exception from the library is
                // rethrown unchanged.
                result = Protect.EncryptStringAES(src
                                                , _sCommonPassword
                                                , out reserve
                                                );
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

            string reserve = string.Empty;

            try
            {
                result = Decode.DecryptStringAES(src
                                              , _sCommonPassword
                                              , out reserve
                                              );
            }
            catch
            {
                throw;
            }

            return result;
        }
    }
}
