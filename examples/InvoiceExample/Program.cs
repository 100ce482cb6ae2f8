/*
 * Calls the invoice lookup client once for each lookup kind: by number, by date range, and by
 * number plus day. It prints each error code, message and returned records, then reports internet
 * connectivity. The security code comes from the first argument, or else the fixed text
 * "security-code".
 */
using System;
using Evnevo.InvoiceWebApiMgr;
using Evnevo.InvoiceWebApiMgr.Models;

namespace InvoiceExample
{
    /// <summary>
    /// IWAMAccess を利用者と同じ順に呼ぶ例 (接続先は Evnevo.InvoiceWebApiMgr.config)
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            IIWAMAccess access = new IWAMAccess();
            access.Initiate("1", args.Length > 0 ? args[0] : "security-code");

            IWAMRegistratedNumberInfo json;
            string err;
            Print("GetDataByNumber", access.GetDataByNumber("T2345678901234", 21, 1, out json, out err), json, err);
            Print("GetDataByTime", access.GetDataByTime("2024-01-01", "2024-12-31", 21, out json, out err), json, err);
            Print("GetDataByNumTime", access.GetDataByNumTime("T2345678901234", "2023-12-01", 21, out json, out err), json, err);
            Console.WriteLine("ChkConnectedToInternet: " + access.ChkConnectedToInternet());
        }

        private static void Print(string job, IWAMErrCode code, IWAMRegistratedNumberInfo json, string err)
        {
            Console.WriteLine(job + ": " + code + (string.IsNullOrEmpty(err) ? "" : " (" + err + ")"));
            // A null json, or one of another type, gives null here, so only the status line is
            // printed.
            IWAMAnnouncement result = json as IWAMAnnouncement;
            if (result == null || result.aResposeData == null)
            {
                return;
            }
            Console.WriteLine("  requested " + result.sRequestDate + ", count " + result.aResposeData.count + ", last update " + result.aResposeData.lastUpdateDate);
            foreach (var a in result.aResposeData.announcement)
            {
                Console.WriteLine("  " + a.registratedNumber + " " + a.name + " (update " + a.updateDate + ", latest " + a.latest + ")");
            }
        }
    }
}
