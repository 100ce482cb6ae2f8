/*
 * Posts a parameter object to a URI and turns the reply into a RestReturnWithProtect. The
 * parameter is serialized, passed through EncryptPassProtect and sent as a plain-text body. Post
 * builds the request with CreateHttpWebRequest, which applies the timeout and Expect100Continue
 * settings from EnvFacade. GetResponse then reads the JSON reply and records the HTTP status. If a
 * WebException has a ProtocolError, Timeout or NameResolutionFailure status, WebExceptionHandler
 * turns it into an error result; any other failure is rethrown.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Quanevex.SalLinkWebApi.VM1Client.ComDef;
using Evnevo.SalLinkWebApi.VM1Client.Env;
using Evnevo.SalLinkWebApi.VM1Client.Extensions;
using Evnevo.SalLinkWebApi.VM1Client.Web.Result;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Client {
    internal class RestClient {
        public RestClient() {
        }
        ~RestClient() {
        }

        #region private methods

        /// <summary>
        /// A positive errCode takes priority: it is stored, flagged as set by hand, and StatusCode
        /// becomes -1 even if a response exists. Otherwise ErrCode is -1 and StatusCode is the
        /// server's status (for example 404) when there is a response; with no response, ErrCode is
        /// eHttpProtocolError, flagged, and StatusCode is -1. Result is always cleared.
        /// </summary>
        private void
            ConvertExceptionToRestReturn(WebException ex, ref RestReturnWithProtect restRet, int errCode = -1) {
            var response = (HttpWebResponse) ex.Response;
            if (0 < errCode) {
                restRet.ErrCode = errCode;
                restRet.ErrorCodeUpdateManualy = true;
                restRet.ErrMessage = ex.Message;
                restRet.Result = string.Empty;
                restRet.StatusCode = -1;
            } else {
                restRet.ErrMessage = ex.Message;
                restRet.Result = string.Empty;
                if (response != null) {
                    restRet.ErrCode = -1;
                    restRet.StatusCode = (int) response.StatusCode;
                    // Closing the error response frees the connection it holds.
                    response.Close();
                } else {
                    restRet.ErrCode = (int)SLCErrCodeVM1.eHttpProtocolError;
                    restRet.ErrorCodeUpdateManualy = true;
                    restRet.StatusCode = -1;
                }
            }
        }

        private HttpWebRequest CreateHttpWebRequest(string strUri, string strQry = null) {
            Uri requestUri = null;
            // With no query the URI is used as given; otherwise UriBuilder replaces any query
            // already in strUri with strQry.
            if (strQry == null || strQry == string.Empty) {
                requestUri = new Uri(strUri);
            } else {
                requestUri = new UriBuilder(strUri)
                             {
                                 Query = strQry
                             }
                             .Uri;
            }

            var request = (HttpWebRequest) WebRequest.Create(requestUri);
            request.Proxy = GetWebProxy();
            request.Timeout = EnvFacade.Inst.ModConf.WebRequestTimeout;
            request.ServicePoint.Expect100Continue = EnvFacade.Inst.ModConf.Expect100Continue;
            // The ServicePoint is shared by requests to the same host, so this lifts the per-host
            // cap for every such request and concurrent posts are not queued.
            request.ServicePoint.ConnectionLimit = int.MaxValue;
            return request;
        }

        /// <summary>
        /// Non-success HTTP statuses make GetResponse throw a WebException, which Post handles. An
        /// empty body deserializes to null, so a new object is used so that StatusCode can still be
        /// set.
        /// </summary>
        private void GetResponse(HttpWebRequest request, out RestReturnWithProtect restRet) {
            restRet = null;
            try {
                var response = (HttpWebResponse) request.GetResponse();
                using (var sr = new StreamReader(response.GetResponseStream())) {
                    using (JsonReader reader = new JsonTextReader(sr)) {
                        var serializer = new JsonSerializer();
                        restRet = serializer.Deserialize<RestReturnWithProtect>(reader);
                        if (restRet == null) {
                            restRet = new RestReturnWithProtect();
                        }
                        restRet.StatusCode = (int) response.StatusCode;
                    }
                }
            } catch {
                throw;
            }
        }

        private IWebProxy GetWebProxy() {
            IWebProxy proxy = null;
            return proxy;
        }

        /// <summary>
        /// Returns true only for the three mapped statuses. For any other status, or if the
        /// conversion throws, restRet is null and false tells the caller to rethrow. Example: a
        /// Timeout gives ErrCode eTimeOut and StatusCode -1.
        /// </summary>
        private bool WebExceptionHandler(WebException ex, out RestReturnWithProtect restRet) {
            try {
                restRet = new RestReturnWithProtect();
                switch (ex.Status) {
                    case WebExceptionStatus.ProtocolError:
                        ConvertExceptionToRestReturn(ex, ref restRet);
                        break;
                    case WebExceptionStatus.Timeout:
                        ConvertExceptionToRestReturn(ex, ref restRet, (int)SLCErrCodeVM1.eTimeOut);
                        break;
                    case WebExceptionStatus.NameResolutionFailure:
                        ConvertExceptionToRestReturn(ex, ref restRet, (int)SLCErrCodeVM1.eHttpNotFound);
                        break;
                    default:
                        restRet = null;
                        break;
                }
                return restRet != null;
            } catch {
                restRet = null;
                return false;
            }
        }

        #endregion private methods

        #region protected methods

        /// <summary>
        /// ContentLength counts UTF-8 bytes, and StreamWriter writes UTF-8 without a BOM by
        /// default, so the bytes written match the declared length.
        /// </summary>
        protected void Post<TParam>(string strUri, TParam param, out RestReturnWithProtect restRet) {
            restRet = null;
            try {
                string strPara = param.SerializeToString()
                                      .EncryptPassProtect();

                HttpWebRequest request = CreateHttpWebRequest(strUri);
                request.Method = "POST";
                request.ContentType = "text/plain";
                request.ContentLength = Encoding.GetEncoding("UTF-8")
                                                .GetByteCount(strPara);

                using (var stream = new StreamWriter(request.GetRequestStream())) {
                    stream.Write(strPara);
                }

                GetResponse(request, out restRet);
            } catch (WebException ex) {
                // An unmapped status rethrows the original exception with its stack, and restRet
                // stays null.
                if (!WebExceptionHandler(ex, out restRet)) {
                    throw;
                }
            } catch {
                throw;
            }
        }

        #endregion protected methods
    }
}
