/*
 * Fetches data for one registration number on one day. The number, type and day go into a request
 * string with no time range and a history value of 0, and the web-access layer processes it.
 */
using Evnevo.InvoiceWebApiMgr.Env;
using Evnevo.InvoiceWebApiMgr.Mgr;
using Evnevo.InvoiceWebApiMgr.Models;

namespace Evnevo.InvoiceWebApiMgr.API
{
    /// <summary>
    /// 日でWeb-API通信を行うクラス
    /// </summary>
    class DataByNumTime
    {
        internal IWAMErrCode GetDataByNumTime(
            string  sNumber,
            string  sDay,
            int     iType,
            out IWAMRegistratedNumberInfo json,
            out string      errLogMsg)
        {
            var sFile = Common.CreateSFile(sNumber, iType, null, null, sDay, 0);

            IWAMWebAccess     aWebAccess = new IWAMWebAccess();

            // The return code and both out values pass straight back to the caller.
            return aWebAccess.ProcWebAccess(sFile.ToString(), out json, out errLogMsg);
        }
    }
}
