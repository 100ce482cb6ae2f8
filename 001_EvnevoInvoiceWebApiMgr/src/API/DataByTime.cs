/*
 * Fetches update data for a transmit time window. Only the from/to times and the type go into the
 * request string, with no number, no day and a history value of 0, and the web-access layer
 * processes it.
 */
using Evnevo.InvoiceWebApiMgr.Env;
using Evnevo.InvoiceWebApiMgr.Mgr;
using Evnevo.InvoiceWebApiMgr.Models;

namespace Evnevo.InvoiceWebApiMgr.API
{
    /// <summary>
    /// 時刻でWeb-API通信を行うクラス
    /// </summary>
    class DataByTime
    {
        internal IWAMErrCode GetDataByTime(
            string sTimeFrom,
            string sTimeTo,
            int     iType,
            out IWAMRegistratedNumberInfo json,
            out string errLogMsg)
        {
            var sFile = Common.CreateSFile(null, iType, sTimeFrom, sTimeTo, null, 0);

            IWAMWebAccess aWebAccess = new IWAMWebAccess();

            return aWebAccess.ProcWebAccess(sFile.ToString(), out json, out errLogMsg);
        }
    }
}
