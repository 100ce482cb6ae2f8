/*
 * Builds the GET URL for one lookup by appending an endpoint and query to Settings.url, with
 * Settings.id as the id parameter. The endpoint depends on the arguments: no number gives diff,
 * otherwise num or valid. Every caller-supplied value is percent-escaped.
 */
using System;
using System.Linq;
using System.Text;
using Evnevo.InvoiceWebApiMgr.Env;

namespace Evnevo.InvoiceWebApiMgr.Mgr
{
    /// <summary>
    /// Web-API 要求の共通処理
    /// </summary>
    internal static class Common
    {
        /// <summary>
        /// 要求URLを作成する. 登録番号なし: diff、履歴あり: num、日の指定あり: valid.
        /// </summary>
        /// <param name="sNumber">登録番号 (カンマ区切りで複数可)</param>
        /// <param name="iType">応答形式</param>
        /// <param name="sFrom">取得期間 開始日</param>
        /// <param name="sTo">取得期間 終了日</param>
        /// <param name="sDay">基準日</param>
        /// <param name="iHistory">履歴の有無</param>
        /// <returns>要求URL</returns>
        internal static StringBuilder CreateSFile(string sNumber, int iType, string sFrom, string sTo, string sDay, int iHistory)
        {
            StringBuilder sFile = new StringBuilder(Settings.url);
            // Two-digit format: 21 gives "&type=21", and 1 gives "&type=01".
            string sType = "&type=" + iType.ToString("00");

            if (string.IsNullOrEmpty(sNumber))
            {
                sFile.Append("diff?id=").Append(Escape(Settings.id))
                     .Append("&from=").Append(Escape(sFrom))
                     .Append("&to=").Append(Escape(sTo))
                     .Append(sType);
                return sFile;
            }

            // 登録番号はカンマを残して一つずつエスケープする
            string sNumbers = string.Join(",", sNumber.Split(',').Select(n => Escape(n.Trim())));
            // valid is used only when history is not 1 and a day is given. For example, number
            // "T1, T2" with day "2023-12-01", history 0 and type 21 gives
            // valid?id=…&number=T1,T2&day=2023-12-01&type=21.
            if (iHistory == 1 || string.IsNullOrEmpty(sDay))
            {
                sFile.Append("num?id=").Append(Escape(Settings.id))
                     .Append("&number=").Append(sNumbers)
                     .Append(sType)
                     .Append("&history=").Append(iHistory);
            }
            else
            {
                sFile.Append("valid?id=").Append(Escape(Settings.id))
                     .Append("&number=").Append(sNumbers)
                     .Append("&day=").Append(Escape(sDay))
                     .Append(sType);
            }
            return sFile;
        }

        private static string Escape(string value)
        {
            // Null becomes empty, so an unset id yields "id=" instead of an ArgumentNullException
            // from EscapeDataString.
            return Uri.EscapeDataString(value ?? string.Empty);
        }
    }
}
