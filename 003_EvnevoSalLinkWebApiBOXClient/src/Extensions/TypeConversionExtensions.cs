/*
 * Converts between strings and bool, byte, short, int and decimal through System.Convert, with
 * bool written as "0" or "1" so that ToBooleanExt reads it back.
 */
using System;
using Newtonsoft.Json;

namespace Evnevo.SalLinkWebApi.BOXClient.Extensions
{
    /// <summary>
    /// 値型を文字列に変換する拡張メソッドセットです。
    /// 
    /// ・変換されたくない場合は空文字列が返却されます。
    /// </summary>
    static class TypeConversionExtensions
    {
        public static bool ToBooleanExt(this string src)
        {
            // Any nonzero integer text is true, e.g. "2". Null gives false because
            // Convert.ToInt32(null) is 0, and non-numeric text throws FormatException.
            return (Convert.ToInt32(src) != 0);
        }
        
        public static byte ToByteExt(this string src)
        {
            // Out-of-range text such as "256" throws OverflowException; the short, int and decimal
            // parsers do the same for their own ranges.
            return Convert.ToByte(src);
        }

        public static short ToInt16Ext(this string src)
        {
            return Convert.ToInt16(src);
        }

        public static int ToInt32Ext(this string src)
        {
            return Convert.ToInt32(src);
        }

        public static decimal ToDecimalExt(this string src)
        {
            // Parsing here and the decimal ToStringExt both use the current culture, so the
            // decimal separator depends on the machine's settings.
            return Convert.ToDecimal(src);
        }
        
        public static string ToStringExt(this bool src)
        {
            if (!src)
            {
                return "0";
            }
            return "1";
        }

        public static string ToStringExt(this byte src)
        {
            return Convert.ToString(src);
        }


        public static string ToStringExt(this short src)
        {
            return Convert.ToString(src);
        }

        public static string ToStringExt(this int src)
        {
            return Convert.ToString(src);
        }

        public static string ToStringExt(this decimal src)
        {
            return Convert.ToString(src);
        }

        public static string ToStringExt(this string src)
        {
            // This is the only overload that yields an empty string: null becomes "".
            if (String.IsNullOrEmpty(src))
            {
                return string.Empty;
            }
            return src;
        }
    }
}
