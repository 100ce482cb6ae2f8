/*
 * Sends one HTTP GET for a request URL, deserializes the JSON body and wraps it with the
 * connection id and the request time. Failures do not propagate: they come back as an IWAMErrCode
 * plus the exception message, and json stays null.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Evnevo.InvoiceWebApiMgr.Env;
using Evnevo.InvoiceWebApiMgr.Models;
using Newtonsoft.Json;

namespace Evnevo.InvoiceWebApiMgr.Mgr
{
    /// <summary>
    /// Web-API 通信を行うクラス
    /// </summary>
    internal class IWAMWebAccess
    {
        /// <summary>
        /// GET で要求し、応答JSONを解析して返す
        /// </summary>
        /// <param name="url">[I]要求URL</param>
        /// <param name="json">[O]結果 (失敗時は null)</param>
        /// <param name="errLogMsg">[O]エラーメッセージ</param>
        /// <returns>エラーコード</returns>
        internal IWAMErrCode ProcWebAccess(string url, out IWAMRegistratedNumberInfo json, out string errLogMsg)
        {
            json = null;
            errLogMsg = string.Empty;
            // Local time is taken before sending, so it records when the request started, not when
            // the reply arrived.
            string sRequestDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.Timeout = Settings.timeout;

                using (var response = (HttpWebResponse)request.GetResponse())
                using (var sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    // The body is read whole as UTF-8. Malformed JSON throws here and ends as
                    // eFailed in the general catch.
                    var data = JsonConvert.DeserializeObject<IWAMRegistratedNumber.ResponseData>(sr.ReadToEnd());
                    json = new IWAMAnnouncement { sID = Settings.id, sRequestDate = sRequestDate, aResposeData = data };
                }
                return IWAMErrCode.Ok;
            }
            catch (WebException ex)
            {
                errLogMsg = ex.Message;
                var response = ex.Response as HttpWebResponse;
                switch (ex.Status)
                {
                    case WebExceptionStatus.ProtocolError:
                        // An HTTP status maps to 30000 plus its code: 404 gives 30404
                        // (eHttpNotFound), while 401 gives 30401, which has no named member.
                        return response != null ? (IWAMErrCode)(30000 + (int)response.StatusCode) : IWAMErrCode.eFailed;
                    case WebExceptionStatus.Timeout:
                        return IWAMErrCode.eTimeOut;
                    case WebExceptionStatus.NameResolutionFailure:
                        // A failed host-name lookup is reported as eHttpNotFound.
                        return IWAMErrCode.eHttpNotFound;
                    default:
                        return IWAMErrCode.eFailed;
                }
            }
            catch (Exception ex)
            {
                errLogMsg = ex.Message;
                return IWAMErrCode.eFailed;
            }
        }
    }
}
