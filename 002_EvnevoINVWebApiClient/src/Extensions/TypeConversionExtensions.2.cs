using System;

namespace Evnevo.INVWebApi.Client.Extensions
{
    /// <summary>
    /// 型変換拡張クラス
    /// </summary>
    internal static class TypeConversionExtensions
    {
        /// <summary>
        /// 指定した文字列を Boolean 値に変換する。
        /// 但し、文字列は数字の 0 or 1 を想定する
        /// </summary>
        /// <param name="src">文字列</param>
        /// <returns>指定した文字列と同等のBoolean値</returns>
        public static Boolean ToBooleanExt(this string src)
        {
            // Any non-zero integer counts as true, so "2" or "-1" also give true. A null string
            // converts to 0 and gives false. A non-numeric string such as "true" throws
            // FormatException.
            return (Convert.ToInt32(src) != 0);
        }

        /// <summary>
        /// 指定した文字列を Byte 値に変換する
        /// </summary>
        /// <param name="src">文字列</param>
        /// <returns>指定された文字列と等価な Byte 値</returns>
        public static byte ToByteExt(this string src)
        {
            // Values outside 0..255 throw OverflowException. Null gives 0.
            return Convert.ToByte(src);
        }

        /// <summary>
        /// 指定した文字列を Int16 に変換する。
        /// </summary>
        public static Int16 ToInt16Ext(this string src)
        {
            // Values outside -32768..32767 throw OverflowException.
            return Convert.ToInt16(src);
        }

        /// <summary>
        /// 指定した文字列を Int32 値に変換する。
        /// </summary>
        /// <param name="src">文字列</param>
        /// <returns>指定した文字列と等価の Int32 値</returns>
        public static Int32 ToInt32Ext(this string src)
        {
            return Convert.ToInt32(src);
        }

        /// <summary>
        /// 指定した文字列を実数値に変換する。
        /// </summary>
        public static decimal ToDecimalExt(this string src)
        {
            // The parse follows the current culture, so the decimal separator depends on the
            // machine's settings.
            return Convert.ToDecimal(src);
        }

        /// <summary>
        /// 指定した値の文字列表現を返す。
        /// </summary>
        /// <param name="src">Boolean型</param>
        /// <returns>指定したBoolean値の文字列表現を返す</returns>
        public static string ToStringExt(this Boolean src)
        {
            // This is the inverse of ToBooleanExt: false gives "0" and true gives "1".
            return (src == false) ? "0" : "1";
        }

        /// <summary>
        /// 指定した値の文字列表現を返す。
        /// </summary>
        /// <param name="src">数値型</param>
        /// <returns>指定した数値の文字列表現を返す</returns>
        public static string ToStringExt(this byte src)
        {
            return Convert.ToString(src);
        }

        /// <summary>
        /// 指定した値の文字列表現を返す
        /// </summary>
        public static string ToStringExt(this Int16 src)
        {
            return Convert.ToString(src);
        }

        /// <summary>
        /// 指定した値の文字列表現を返す
        /// </summary>
        public static string ToStringExt(this int src)
        {
            return Convert.ToString(src);
        }

        /// <summary>
        /// 指定した値の文字列表現を返す
        /// </summary>
        public static string ToStringExt(this decimal src)
        {
            return Convert.ToString(src);
        }

        /// <summary>
        /// 指定した値の文字列表現を返す
        /// </summary>
        public static string ToStringExt(this string src)
        {
            // Null and empty both come back as string.Empty, so callers never receive null.
            if (string.IsNullOrEmpty(src)) { return string.Empty; }
            return src;
        }
    }
}
