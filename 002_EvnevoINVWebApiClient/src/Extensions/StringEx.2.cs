/*
 * Checks whether a string is all single-byte (half-width) under Shift_JIS by comparing byte count
 * with character count; empty gives true, null throws.
 */
using System.Text;

namespace Evnevo.INVWebApi.Client.Extensions
{
    public static class StringEx
    {
        static Encoding sjisEnc = Encoding.GetEncoding("Shift_JIS");

        /// <summary>
        /// 半角文字チェック
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsHankaku(this string str)
        {
            return sjisEnc.GetByteCount(str) == str.Length;
        }
    }
}
