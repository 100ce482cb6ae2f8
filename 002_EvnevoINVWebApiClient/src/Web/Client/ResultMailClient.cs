/*
 * Posts a SearchMailParam to WebApiUrl plus "api/CheckMail/" and Token, and turns the reply into a
 * SendMailErrCode and a GetMailResult. A caller fills RequestParam and Token, runs SendRequest,
 * and then reads FinalErrCode, RestReturn and ReturnResult. Post encrypts and sends the request. A
 * non-empty Result is decrypted with DecryptPassProtect and then deserialized, and exceptions that
 * Post does not convert are passed on.
 */
namespace Evnevo.INVWebApi.Client.Web.Client
{
    using Evnevo.INVWebApi.Client.Extensions ;
    using INVRestReturn    = Evnevo.INVWebApi.Client.Web.Result.RestReturnWithProtect ;
    using SearchMailParam  = Evnevo.INVWebApi.Client.Web.Param.SearchMailParam ;
    using SendMailReturnCode    = Evnevo.INVWebApi.Client.ComDef.SendMailErrCode ;
    using GetMailResult = Evnevo.INVWebApi.Client.Web.Result.GetMailResult ;
    using Env                   = INVWebApi.Client.Env.EnvFacade ;
    using Extensions            = INVWebApi.Client.Extensions ;

    internal class ResultMailClient : RestClient
    {
        /// <summary>
        /// SendRequest writes this field directly, since Post hands back the reply through an out
        /// argument, which a property cannot receive.
        /// </summary>
        private INVRestReturn _restReturn;
        private GetMailResult _returnResult;
        private SendMailReturnCode _finalErrCode;
        public SearchMailParam RequestParam;
        public string Token;
        public INVRestReturn RestReturn
        {
            get { return _restReturn; }
            private set { _restReturn = value; }
        }
        public GetMailResult ReturnResult
        {
            get { return _returnResult; }
            private set { _returnResult = value; }
        }
        public SendMailReturnCode FinalErrCode
        {
            get { return _finalErrCode; }
            private set { _finalErrCode = value; }
        }

        public ResultMailClient()
        {
            RestReturn     = null;
            // A null Token concatenates as empty text, so the path then ends in "api/CheckMail/".
            Token = null;
            FinalErrCode  = SendMailReturnCode.eFailed;
            RequestParam  = new SearchMailParam();
        }

        ~ResultMailClient()
        {
            // do nothing.
        }

        /// <summary>
        /// _returnResult is reset first, so after a failed call it holds no earlier result.
        /// </summary>
        public void SendRequest()
        {
            _restReturn     = null;
            _returnResult   = null;
            _finalErrCode  = SendMailReturnCode.eFailed;

            try
            {
                // POST
                string strUri  = "api/CheckMail/" + Token;
                    // The URL is joined by plain concatenation, so WebApiUrl needs a trailing '/'.
                    // Token "abc" gives WebApiUrl + "api/CheckMail/abc".
                    strUri     = Env.Inst.ModConf.WebApiUrl + strUri;

                this.Post<SearchMailParam>( strUri
                                          , RequestParam
                                          , out _restReturn );

                _finalErrCode = _restReturn.ToSendMailErrCode();

                if (_restReturn.Result != string.Empty)
                {
                    _returnResult = Extensions.UsePassProtectExtensions
                                .DecryptPassProtect(_restReturn.Result).Deserialize<GetMailResult>();
                }
                else
                {
                    // An sSucceeded mapping with an empty Result is reported as eFailed, so
                    // success always comes with a decoded payload.
                    if (_finalErrCode == SendMailReturnCode.sSucceeded)
                        _finalErrCode = SendMailReturnCode.eFailed;
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
