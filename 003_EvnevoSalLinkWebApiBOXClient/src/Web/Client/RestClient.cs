/*
 * Base class for the web API clients. Post serializes a parameter object to JSON, encrypts it and
 * sends it as a text/plain POST, then reads the JSON reply into a RestReturnWithProtect that also
 * carries the HTTP status. CreateHttpWebRequest builds each request from EnvFacade settings.
 * WebExceptions with status ProtocolError, Timeout or NameResolutionFailure are not thrown; the
 * handlers convert them into a reply object that ToSLCErrCode later maps. Any other failure
 * propagates.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using Evnevo.SalLinkWebApi.BOXClient.Web.Param;
using Evnevo.SalLinkWebApi.BOXClient.Web.Result;
using Evnevo.PassProtect2;
using Newtonsoft.Json;
using Evnevo.SalLinkWebApi.BOXClient.Env;
using Evnevo.SalLinkWebApi.BOXClient.Extensions;

namespace Evnevo.SalLinkWebApi.BOXClient.Web.Client
{
    class RestClient
    {
        #region コンストラクタ
        public RestClient()
        {
        }
        #endregion

        #region デストラクタ
        ~RestClient() { }
        #endregion

        #region Private メソッド
        /// <summary>
        /// WebApiの戻り値情報にcatchした例外情報を反映させる
        /// </summary>
        /// <param name="ex">catch例外</param>
        /// <param name="restRet">WebApiの戻り値情報</param>
        /// <param name="errCode">エラーコード（0より大きい場合に反映）</param>
        private void ConvertExceptionToRestReturn(WebException ex, ref RestReturnWithProtect restRet, int errCode = -1)
        {
            // This is null when the server sent no response, and the cast passes null through.
            HttpWebResponse response = (HttpWebResponse)ex.Response;

            // 外から指定されたら
            if (0 < errCode)
            {
                // A code given by the caller is stored with ErrorCodeUpdateManualy set, so
                // ToSLCErrCode returns it directly, e.g. 10006 for a timeout.
                restRet.ErrCode = errCode;
                restRet.ErrorCodeUpdateManualy = true;
                restRet.ErrMessage = ex.Message;
                restRet.Result = string.Empty;
                restRet.StatusCode = -1;
                return;
            }
            
            restRet.ErrMessage = ex.Message;
            restRet.Result = string.Empty;
            if (response != null)
            {
                // With a response the HTTP status is kept, e.g. 500, with ErrCode -1. ToSLCErrCode
                // then tries 30500 and, failing that, 19999 before ending at eFailed. Closing the
                // response releases its connection.
                restRet.ErrCode = -1;
                restRet.StatusCode = (int)(response.StatusCode);
                response.Close();
            }
            else
            {
                // Without a response, the fixed code 39999 is forced through the manual path.
                restRet.ErrCode = 39999;
                restRet.ErrorCodeUpdateManualy = true;
                restRet.StatusCode = -1;
            }
        }

        /// <summary>
        /// Webサーバへの接続を行うための HttpWebRequest を作成する
        /// </summary>
        /// <param name="strUri">Uri</param>
        /// <param name="strQry">クエリ文字列</param>
        /// <returns></returns>
        private HttpWebRequest CreateHttpWebRequest(string strUri, string strQry = null)
        {
            Uri uri = null;

            // Post passes null, so its requests take this branch and carry no query string.
            if(strQry == null || strQry == string.Empty)
            {
                uri = new Uri(strUri);
            }
            else
            {
                // クエリ文字列で送る場合
                var query = new UriBuilder(strUri);
                query.Query = strQry;
                uri = query.Uri;
            }
            
            HttpWebRequest hwr = (HttpWebRequest)HttpWebRequest.Create(uri);
            // GetWebProxy returns null, and a null Proxy sends the request directly without any
            // system proxy.
            hwr.Proxy = this.GetWebProxy();
            hwr.Timeout = EnvFacade.Inst.ModConf.WebRequestTimeout;
            // These ServicePoint settings apply to all requests to the same host, not only this
            // one.
            hwr.ServicePoint.Expect100Continue = EnvFacade.Inst.ModConf.Expect100Continue;
            hwr.ServicePoint.ConnectionLimit = int.MaxValue;
            return hwr;
        }

        private void GetResponse(HttpWebRequest request, out RestReturnWithProtect restRet)
        {
            restRet = null;
            try
            {
                // GetResponse throws WebException for 4xx and 5xx statuses, so only successful
                // replies reach the code below; Post handles those errors.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                
                using (var reader = new StreamReader(response.GetResponseStream()))
                using (JsonReader jReader = new JsonTextReader(reader))
                {
                    JsonSerializer ser = new JsonSerializer();
                    restRet = ser.Deserialize<RestReturnWithProtect>(jReader);
                    // An empty body deserializes to null, so a new object is used and the caller
                    // always gets one carrying the status.
                    if (restRet == null)
                    {
                        restRet = new RestReturnWithProtect();
                    }
                    restRet.StatusCode = (int)(response.StatusCode);
                }
            }
            catch
            {
                throw;
            }
            return ;
        }

        /// <summary>
        /// WebProxy情報を取得する
        /// </summary>
        /// <returns></returns>
        private IWebProxy GetWebProxy()
        {
            return null;
        }

        private bool WebExceptionHandler(WebException ex, out RestReturnWithProtect restRet)
        {
            try
            {
                restRet = new RestReturnWithProtect();

                // Only these three statuses are converted. Any other, e.g. ConnectFailure, yields
                // false, and Post rethrows the original exception.
                switch (ex.Status)
                {
                    case WebExceptionStatus.ProtocolError:
                        // 通信プロトコル エラーが発生した。 Response」プロパティには、この例外の原因となったプロトコルエラーの応答が格納される。
                        ConvertExceptionToRestReturn(ex, ref restRet);
                        break;
                    case WebExceptionStatus.Timeout:
                        // 要求は、タイムアウトされています。
                        ConvertExceptionToRestReturn(ex, ref restRet, 10006);
                        break;
                    case WebExceptionStatus.NameResolutionFailure:
                        // サーバーがサーバー名を解決できませんでした。
                        ConvertExceptionToRestReturn(ex, ref restRet, 30404);
                        break;
                    default:
                        restRet = null;
                        break;
                }
                return (restRet != null);
            }
            catch
            {
                // If conversion itself throws, Post rethrows the original WebException, not this
                // one.
                restRet = null;
                return false;
            }
        }

        #endregion

        #region Protected メソッド
        /// <summary>
        /// POST方式でLinkServerにリクエストを送る
        /// </summary>
        /// <typeparam name="TParam">jsonにシリアライズする引数の型</typeparam>
        /// <param name="strUri">WebApiのURL</param>
        /// <param name="param">引数</param>
        /// <param name="restRet">WebApiの戻り値を返す引数</param>
        protected void Post<TParam>(string strUri, TParam param, out RestReturnWithProtect restRet)
        {
            restRet = null;
            try
            {
                string postData = param.SerializeToString().EncryptPassProtect();
                var request = CreateHttpWebRequest(strUri, null);
                request.Method = "POST";
                request.ContentType = "text/plain";
            
                // ContentLength must be set before GetRequestStream. It is the UTF-8 byte count,
                // which matches StreamWriter's default UTF-8 encoding, so the written bytes equal
                // the declared length.
                request.ContentLength = Encoding.GetEncoding("UTF-8").GetByteCount(postData);
                using (var writer = new StreamWriter(request.GetRequestStream()))
                {
                    writer.Write(postData);
                }

                GetResponse(request, out restRet);
            }
            catch (WebException ex)
            {
                // On true, restRet holds the converted error and Post returns normally; on false
                // the WebException is rethrown.
                if (!this.WebExceptionHandler(ex, out restRet))
                {
                    throw;
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion
    }
}
