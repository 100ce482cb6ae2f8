using System;

namespace Evnevo.INVWebApi.Client.Extensions
{
    internal static class TypeConversionExtensions
    {
        #region ToValue(String -> Bool/Byte/Short/int/decimal)

        /// <summary>
        /// String型からbool型へ変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static bool ToBooleanExt(this string src)
        {
            // Any nonzero integer string is true, e.g. "2" or "-1". Null converts to 0 and gives
            // false. Non-numeric text throws FormatException.
            return Convert.ToInt32(src) == 0 ? false : true;
        }

        /// <summary>
        /// String型からbyte型へ変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static byte ToByteExt(this string src)
        {
            // Null gives 0. Out-of-range text throws OverflowException, e.g. "256". Parsing
            // follows the current culture.
            return Convert.ToByte(src);
        }

        /// <summary>
        /// String型からshort型へ変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static short ToInt16Ext(this string src)
        {
            return Convert.ToInt16(src);
        }

        /// <summary>
        /// String型からint型へ変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static int ToInt32Ext(this string src)
        {
            return Convert.ToInt32(src);
        }

        /// <summary>
        /// String型からdecimal型へ変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static decimal ToDecimalExt(this string src)
        {
            // The decimal separator follows the current culture, so "1.5" may parse differently on
            // another locale.
            return Convert.ToDecimal(src);
        }

        #endregion

        #region ToString

        /// <summary>
        /// bool型からString型へ変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToStringExt(this bool src)
        {
            // Pairs with ToBooleanExt: true is "1" and false is "0".
            return src == false ? "0": "1";
        }

        /// <summary>
        /// byte型からString型へ変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToStringExt(this byte src)
        {
            return Convert.ToString(src);
        }

        /// <summary>
        /// short型からString型へ変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToStringExt(this short src)
        {
            return Convert.ToString(src);
        }

        /// <summary>
        /// int型からString型へ変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToStringExt(this int src)
        {
            return Convert.ToString(src);
        }

        /// <summary>
        /// decimal型からString型へ変換する
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToStringExt(this decimal src)
        {
            // Formats with the current culture, matching how ToDecimalExt parses on the same
            // machine.
            return Convert.ToString(src);
        }

        /// <summary>
        /// string型からString型へ必ず非nullで返す
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToStringExt(this string src)
        {
            //Null参照されたくないメンバはstring.Emptyを返す
            if (string.IsNullOrEmpty(src))
            {
                // Null and "" both become "", so the result is never null.
                return string.Empty;
            }
            return src;
        }
        #endregion
    }
}
