/*
 * Shared HTTP layer for the endpoint clients. Post serializes the parameter to JSON, encrypts it
 * with EncryptPassProtect, sends it as a text/plain POST body, and reads the JSON reply into a
 * RestReturnWithProtect with the HTTP status added. Timeout and Expect100Continue come from
 * Env.Inst.ModConf. WebExceptions with status ProtocolError, Timeout or NameResolutionFailure
 * become a filled reply instead of an exception; every other failure reaches the caller.
 */
namespace Evnevo.INVWebApi.Client.Web.Client
{
    using System;
    using System.IO;
    using System.Net;
    using SendMailReturnCode = Evnevo.INVWebApi.Client.ComDef.SendMailErrCode;
    using Env = Evnevo.INVWebApi.Client.Env.EnvFacade;
    using Extensions = Evnevo.INVWebApi.Client.Extensions;

    internal class RestClient
    {
        public RestClient()
        {
        }

        ~RestClient()
        {
            // Nothing to do.
        }

        #region -- Methods --

        /// <summary>
        /// A positive errCode marks the reply as set by hand with StatusCode -1, so
        /// ToSendMailErrCode returns that code if it is defined. Otherwise an HTTP error keeps its
        /// real status with ErrCode -1. For example, a 500 is looked up as 30500 and then 19999
        /// before ending in eFailed. With no response at all, the reply becomes eHttpProtocolError.
        /// </summary>
        private void ConvertExceptionToRestReturn(WebException ex, ref Result.RestReturnWithProtect restRet, int errCode = -1)
        {
            HttpWebResponse response = (HttpWebResponse)ex.Response;

            if (0 < errCode)
            {
                restRet.ErrCode = errCode;
                restRet.ErrorCodeUpdateManualy = true;
                restRet.ErrMessage = ex.Message;
                restRet.Result = string.Empty;
                restRet.StatusCode = -1;
            }
            else
            {
                restRet.ErrMessage = ex.Message;
                restRet.Result = string.Empty;
                if (response != null)
                {
                    restRet.ErrCode = -1;
                    restRet.StatusCode = (int)response.StatusCode;
                    // The error response is closed here because only its status code is used.
                    response.Close();
                }
                else
                {
                    restRet.ErrCode = (int)SendMailReturnCode.eHttpProtocolError;
                    restRet.ErrorCodeUpdateManualy = true;
                    restRet.StatusCode = -1;
                }
            }
        }

        private HttpWebRequest CreateHttpWebRequest(string strUri, string strQry = null)
        {
            Uri uri = null;

            // Post passes no query, so the URI is used as given. A non-empty query replaces any
            // query already in strUri.
            if ((strQry == null) || (strQry == string.Empty))
            {
                uri = new Uri(strUri);
            }
            else
            {
                UriBuilder ub = new UriBuilder(strUri);
                ub.Query = strQry;
                uri = ub.Uri;
            }

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);

            req.Proxy = GetWebProxy();
            // HttpWebRequest.Timeout is measured in milliseconds.
            req.Timeout = Env.Inst.ModConf.WebRequestTimeout;
            // ServicePoint settings are shared by requests to the same host, so raising
            // ConnectionLimit here affects every client using that host.
            req.ServicePoint.Expect100Continue = Env.Inst.ModConf.Expect100Continue;
            req.ServicePoint.ConnectionLimit = int.MaxValue;

            return req;
        }

        private void GetResponse(HttpWebRequest request, out Result.RestReturnWithProtect restRet)
        {
            restRet = null;

            try
            {
                // Statuses outside 2xx make GetResponse throw a WebException, which Post handles.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                using (Newtonsoft.Json.JsonReader jr = new Newtonsoft.Json.JsonTextReader(sr))
                {
                    Newtonsoft.Json.JsonSerializer deserializer = new Newtonsoft.Json.JsonSerializer();

                    // A body that deserializes to null is replaced by an empty reply, so callers
                    // always get an object with the HTTP status filled in.
                    restRet = deserializer.Deserialize<Result.RestReturnWithProtect>(jr);
                    if (restRet == null)
                    {
                        restRet = new Result.RestReturnWithProtect();
                    }

                    restRet.StatusCode = (int)response.StatusCode;
                }
            }
            catch
            {
                throw;
            }
        }

        private IWebProxy GetWebProxy()
        {
            IWebProxy webProxy = null;
            // A null Proxy makes the request go direct, bypassing any system default proxy.
            return webProxy;
        }

        private bool WebExceptionHandler(WebException ex, out Result.RestReturnWithProtect restRet)
        {
            try
            {
                restRet = new Result.RestReturnWithProtect();

                switch (ex.Status)
                {
                    case WebExceptionStatus.ProtocolError:
                        ConvertExceptionToRestReturn(ex, ref restRet);
                        break;

                    case WebExceptionStatus.Timeout:
                        ConvertExceptionToRestReturn(ex, ref restRet, (int)SendMailReturnCode.eTimeOut);
                        break;

                    case WebExceptionStatus.NameResolutionFailure:
                        ConvertExceptionToRestReturn(ex, ref restRet, (int)SendMailReturnCode.eHttpNotFound);
                        break;

                    default:
                        // Any other status returns false, so Post rethrows the original
                        // WebException.
                        restRet = null;
                        break;
                }

                return restRet != null;
            }
            catch
            {
                restRet = null;
                return false;
            }
        }

        protected void Post<TParam>( string strUri
                                   , TParam param
                                   , out Result.RestReturnWithProtect restRet)
        {
            restRet = null;

            try
            {
                string qry = Extensions.UsePassProtectExtensions
                                       .EncryptPassProtect(Extensions.JsonFormatExtensions.SerializeToString<TParam>(param));

                HttpWebRequest post = CreateHttpWebRequest(strUri);
                post.Method = "POST";
                post.ContentType = "text/plain";
                // ContentLength must be set before the request stream is opened and must match the
                // bytes written. StreamWriter writes UTF-8 without a byte order mark, so the UTF-8
                // count matches.
                post.ContentLength = System.Text.Encoding.GetEncoding("UTF-8").GetByteCount(qry);

                using (StreamWriter sw = new StreamWriter(post.GetRequestStream()))
                {
                    sw.Write(qry);
                }

                GetResponse(post, out restRet);
            }
            catch (WebException wx)
            {
                if (!WebExceptionHandler(wx, out restRet))
                {
                    throw;
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion -- Methods --
    }
}
