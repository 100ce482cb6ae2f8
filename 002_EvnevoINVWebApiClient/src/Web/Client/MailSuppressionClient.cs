/*
 * Two endpoint clients that share one pattern. MailSuppressionClient posts a MailSuppressionParam
 * to "api/CheckSuppressionList/" plus Token and reads a GetMailSuppressionResult.
 * GetMailDomainClient posts a GetMailDomainParam to "api/GetMailDomain/" plus Token and reads a
 * GetMailDomainResult. In both, a caller fills RequestParam and Token, calls SendRequest, then
 * reads RestReturn, FinalErrCode and ReturnResult. SendRequest resets all three, lets
 * RestClient.Post encrypt and send the request, maps the reply with ToSendMailErrCode, and
 * decrypts any Result before deserializing it.
 */
namespace Evnevo.INVWebApi.Client.Web.Client
{
    using Evnevo.INVWebApi.Client.Extensions ;
    using INVRestReturn    = Evnevo.INVWebApi.Client.Web.Result.RestReturnWithProtect ;
    using MailSuppressionParam  = Evnevo.INVWebApi.Client.Web.Param.MailSuppressionParam ;
    using SendMailReturnCode    = Evnevo.INVWebApi.Client.ComDef.SendMailErrCode ;
    using MailSuppressionResult = Evnevo.INVWebApi.Client.Web.Result.GetMailSuppressionResult ;
    using Env                   = INVWebApi.Client.Env.EnvFacade ;
    using Extensions            = INVWebApi.Client.Extensions ;
    using MailDomainParam              = Param.GetMailDomainParam ;
    using MailDomainResult      = Result.GetMailDomainResult ;

    internal class MailSuppressionClient : RestClient
    {
        /// <summary>
        /// SendRequest writes this field directly, because Post delivers _restReturn through an out
        /// argument, which a property cannot be.
        /// </summary>
        private INVRestReturn _restReturn;
        private MailSuppressionResult _returnResult;
        private SendMailReturnCode _finalErrCode;
        /// <summary>
        /// Token is appended to the path as is; a null Token leaves the path ending in
        /// "CheckSuppressionList/".
        /// </summary>
        public string Token;

        public MailSuppressionParam RequestParam;

        public INVRestReturn RestReturn
        {
            get { return _restReturn; }
            private set { _restReturn = value; }
        }

        public SendMailReturnCode FinalErrCode
        {
            get { return _finalErrCode; }
            private set { _finalErrCode = value; }
        }

        public MailSuppressionResult ReturnResult
        {
            get { return _returnResult; }
            private set { _returnResult = value; }
        }

        public MailSuppressionClient()
        {
            RestReturn  = null;
            ReturnResult = null;
            FinalErrCode  = SendMailReturnCode.eFailed;
            RequestParam  = new MailSuppressionParam();
        }

        ~MailSuppressionClient()
        {
            // do nothing.
        }

        public void SendRequest()
        {
            _restReturn  = null;
            _returnResult = null;
            _finalErrCode  = SendMailReturnCode.eFailed;

            try
            {
                // POST
                var strUri  = "api/CheckSuppressionList/" + Token;
                    // WebApiUrl is joined by plain concatenation, so it has to end with '/' for
                    // the path to form correctly.
                    strUri  = Env.Inst.ModConf.WebApiUrl + strUri;

                this.Post<MailSuppressionParam>(strUri,
                                                RequestParam,
                                                out _restReturn );

                _finalErrCode = _restReturn.ToSendMailErrCode();

                if (_restReturn.Result != string.Empty)
                {
                    _returnResult = Extensions.UsePassProtectExtensions
                                .DecryptPassProtect(_restReturn.Result).Deserialize<MailSuppressionResult>();
                }
                else
                {
                    // sSucceeded with an empty Result is turned into eFailed, so a reported
                    // success always comes with a deserialized payload.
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

    /// <summary>
    /// Same flow as MailSuppressionClient, differing only in the endpoint and in the parameter and
    /// result types.
    /// </summary>
    internal class GetMailDomainClient : RestClient
    {
        private INVRestReturn _restReturn;
        private MailDomainResult  _returnResult;
        private SendMailReturnCode _finalErrCode;
        public string Token;

        public MailDomainParam RequestParam;

        public INVRestReturn RestReturn
        {
            get { return _restReturn; }
            private set { _restReturn = value; }
        }

        public SendMailReturnCode FinalErrCode
        {
            get { return _finalErrCode; }
            private set { _finalErrCode = value; }
        }

        public MailDomainResult ReturnResult
        {
            get { return _returnResult; }
            private set { _returnResult = value; }
        }

        public GetMailDomainClient( )
        {
            RestReturn   = null;
            ReturnResult = null;
            FinalErrCode = SendMailReturnCode.eFailed;
            RequestParam = new MailDomainParam();
        }

        ~GetMailDomainClient()
        {
            // do nothing.
        }

        public void SendRequest()
        {
            _restReturn   = null;
            _returnResult = null;
            _finalErrCode  = SendMailReturnCode.eFailed;


            try
            {
                // POST
                string strUri  = "api/GetMailDomain/" + Token;
                    // Token "abc" gives WebApiUrl followed by "api/GetMailDomain/abc".
                    strUri  = Env.Inst.ModConf.WebApiUrl + strUri;

                this.Post<MailDomainParam>( strUri
                                          , RequestParam
                                          , out _restReturn );

                _finalErrCode = _restReturn.ToSendMailErrCode();

                if (_restReturn.Result != string.Empty)
                {
                    _returnResult = Extensions.UsePassProtectExtensions
                                .DecryptPassProtect(_restReturn.Result).Deserialize<MailDomainResult>();
                }
                else
                {
                    // As in MailSuppressionClient, a mapped success without a payload is reported
                    // as eFailed.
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
