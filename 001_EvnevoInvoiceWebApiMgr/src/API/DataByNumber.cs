/*
 * Fetches data by registration number. The number, type and history flag go into a request string
 * together with today's date, and the web-access layer processes it and fills the result.
 */
using System;

using Evnevo.InvoiceWebApiMgr.Models;
using Evnevo.InvoiceWebApiMgr.Env;
using Evnevo.InvoiceWebApiMgr.Mgr;
using Newtonsoft.Json;

namespace Evnevo.InvoiceWebApiMgr.API
{
    /// <summary>
    /// 登録番号でWeb-API通信を行うクラス
    /// </summary>
    class DataByNumber
    {
        internal IWAMErrCode GetDataByNumber(
            string  sNumber,
            int     iType,
            int     iHistory,
            out IWAMRegistratedNumberInfo     json,
            out string  errLogMsg)
        {
            // The date comes from the local clock in yyyy-MM-dd form, and both time-range
            // arguments are null.
            var sFile = Common.CreateSFile(sNumber, iType, null, null, DateTime.Now.ToString("yyyy-MM-dd"), iHistory);

            IWAMWebAccess     aWebAccess = new IWAMWebAccess();

            return aWebAccess.ProcWebAccess(sFile.ToString(), out json, out errLogMsg);
        }
    }
}
