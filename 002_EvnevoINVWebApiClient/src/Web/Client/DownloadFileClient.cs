/*
 * Posts a DownloadFileParam to WebApiUrl plus "api/DownloadFile/" and Token, maps the reply with
 * ToSendMailErrCode, and decrypts and deserializes any Result into a DownloadFileResult. Callers
 * set RequestParam and Token, call SendRequest, then read RestReturn, FinalErrCode and
 * ReturnResult. Exceptions that Post does not turn into a reply propagate.
 */
namespace Evnevo.INVWebApi.Client.Web.Client
{
    using Evnevo.INVWebApi.Client.Extensions;
    using ComDef             = Evnevo.INVWebApi.Client.ComDef;
    using Env                = Evnevo.INVWebApi.Client.Env.EnvFacade;
    using Extensions         = Evnevo.INVWebApi.Client.Extensions;
    using Param              = Evnevo.INVWebApi.Client.Web.Param;
    using Result             = Evnevo.INVWebApi.Client.Web.Result;

    internal class DownloadFileClient : RestClient
    {
        public DownloadFileClient()
        {
            RestReturn = null;
            // Token starts null. A null Token concatenates as empty text, so the request goes to
            // "api/DownloadFile/" with nothing after the slash.
            Token = null;
            FinalErrCode = ComDef.SendMailErrCode.eFailed;
            RequestParam = new Param.DownloadFileParam();
        }

        /// <summary>
        /// SendRequest writes these fields instead of the properties, since Post fills _restReturn
        /// through an out argument.
        /// </summary>
        private Result.RestReturnWithProtect _restReturn;
        private Result.DownloadFileResult _returnResult;
        private ComDef.SendMailErrCode _finalErrCode;

        ~DownloadFileClient()
        {
            /* do nothing */
        }

        public Param.DownloadFileParam RequestParam;
        public string Token;

        public Result.RestReturnWithProtect RestReturn
        {
            get
            { return _restReturn; }

            private set
            { _restReturn = value; }
        }

        public Result.DownloadFileResult ReturnResult
        {
            get
            { return _returnResult; }

            private set
            { _returnResult = value; }
        }

        public ComDef.SendMailErrCode FinalErrCode
        {
            get
            { return _finalErrCode; }

            private set
            { _finalErrCode = value; }
        }

        /// <summary>
        /// _returnResult is cleared first, so no value from an earlier call remains.
        /// </summary>
        public void SendRequest()
        {
            _restReturn = null;
            _returnResult = null;
            _finalErrCode = ComDef.SendMailErrCode.eFailed;

            try
            {
                // POST
                string strUri = "api/DownloadFile/" + Token;
                // The base URL is joined by plain concatenation, so it must end with '/'. Token
                // "abc" gives WebApiUrl + "api/DownloadFile/abc".
                strUri = Env.Inst.ModConf.WebApiUrl + strUri;

                this.Post<Param.DownloadFileParam>(strUri,
                                                RequestParam,
                                                out _restReturn);

                _finalErrCode = _restReturn.ToSendMailErrCode();

                if (_restReturn.Result != string.Empty)
                {
                    _returnResult = Extensions.UsePassProtectExtensions
                                .DecryptPassProtect(_restReturn.Result).Deserialize<Result.DownloadFileResult>();
                }
                else
                {
                    // A mapped success without a payload becomes eFailed, so sSucceeded here means
                    // the payload was decrypted and deserialized.
                    if (_finalErrCode == ComDef.SendMailErrCode.sSucceeded)
                    {
                        _finalErrCode = ComDef.SendMailErrCode.eFailed;
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
