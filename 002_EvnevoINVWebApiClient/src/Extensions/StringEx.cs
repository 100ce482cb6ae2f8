/*
 * Tests whether a string is all single-byte in Shift_JIS. For example, "ｱA" counts 2 bytes for 2
 * chars and passes, while "あ" counts 2 bytes for 1 char and fails.
 */
using System.Text;

namespace Evnevo.INVWebApi.Client.Extensions
{
    public static class StringEx
    {
        private static Encoding sjisEnc = Encoding.GetEncoding(@"Shift_JIS");
        /// <summary>
        /// 半角判定
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsHankaku(this string str)
        {
            return sjisEnc.GetByteCount(str) == str.Length;
        }
    }
}
