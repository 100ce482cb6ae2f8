/*
 * Converts between strings and bool, byte, Int16, Int32 and decimal through System.Convert.
 * Parsing and formatting therefore follow the current culture, null strings parse as zero, and bad
 * or out-of-range text throws FormatException or OverflowException. Booleans are carried as "0"
 * and "1".
 */
using System;

namespace Evnevo.SalLinkWebApi.VM1Client.Extensions
{
    static class TypeConversionExtensions
    {
        /// <summary>
        /// 文字列をブール型に変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static bool ToBooleanExt(this string src)
        {
            // Any nonzero integer is true, so "2" or "-1" read as true, while words such as "true"
            // throw FormatException; only "0" and "1" round-trip with ToStringExt(bool).
            return Convert.ToInt32(src) != 0 ? true : false;
        }

        /// <summary>
        /// 文字列をbyte型に変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static byte ToByteExt(this string src)
        {
            return Convert.ToByte(src);
        }

        /// <summary>
        /// 文字列をInt16型に変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static Int16 ToInt16Ext(this string src)
        {
            return Convert.ToInt16(src);
        }

        /// <summary>
        /// 文字列をInt32型に変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static Int32 ToInt32Ext(this string src)
        {
            return Convert.ToInt32(src);
        }

        public static Decimal ToDecimalExt(this string src)
        {
            // The decimal separator depends on the current culture, so "1.5" may parse as 15 or
            // fail on a machine that uses a comma.
            return Convert.ToDecimal(src);
        }

        /// <summary>
        /// ブール型を文字列に変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToStringExt(this bool src)
        {
            return src == false ? "0" : "1";
        }

        /// <summary>
        /// Byte型を文字列に変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToStringExt(this byte src)
        {
            return Convert.ToString(src);
        }

        /// <summary>
        /// Int16型を文字列に変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToStringExt(this Int16 src)
        {
            return Convert.ToString(src);
        }

        /// <summary>
        /// Int32型を文字列に変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToStringExt(this Int32 src)
        {
            return Convert.ToString(src);
        }

        public static string ToStringExt(this decimal src)
        {
            return Convert.ToString(src);
        }

        public static string ToStringExt(this string src)
        {
            // Only null is changed, to the empty string; empty or whitespace strings come back as
            // given.
            if (string.IsNullOrEmpty(src) == true)
            {
                return string.Empty;
            }
            else
            {
                return src;
            }
        }
    }
}
