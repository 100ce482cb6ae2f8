/*
 * Posts a RegistSendMailParam to WebApiUrl plus "api/RegistSendMail/" and Token, and maps the
 * reply to a SendMailErrCode. When the reply carries a Result, it is decrypted with
 * DecryptPassProtect and deserialized into a RegistSendMailResult. A caller sets RequestParam and
 * Token, runs SendRequest, then reads FinalErrCode, RestReturn and ReturnResult. Exceptions that
 * Post does not convert into a reply propagate.
 */
namespace Evnevo.INVWebApi.Client.Web.Client
{
    using Evnevo.INVWebApi.Client.Extensions;
    using ComDef             = Evnevo.INVWebApi.Client.ComDef;
    using Env                = Evnevo.INVWebApi.Client.Env.EnvFacade;
    using Extensions         = Evnevo.INVWebApi.Client.Extensions;
    using Param              = Evnevo.INVWebApi.Client.Web.Param;
    using Result             = Evnevo.INVWebApi.Client.Web.Result;

    internal class RegistSendMailClient : RestClient
    {
        public RegistSendMailClient()
        {
            RestReturn = null;
            // Token starts null and is concatenated as empty text, giving a path that ends in
            // "api/RegistSendMail/".
            Token = null;
            FinalErrCode = ComDef.SendMailErrCode.eFailed;
            RequestParam = new Param.RegistSendMailParam();
        }

        /// <summary>
        /// SendRequest assigns these fields directly, since Post fills the reply through an out
        /// argument, which cannot target a property.
        /// </summary>
        private Result.RestReturnWithProtect _restReturn;
        private Result.RegistSendMailResult _returnResult;
        private ComDef.SendMailErrCode _finalErrCode;

        ~RegistSendMailClient()
        {
            /* do nothing */
        }

        public string Token;

        public Param.RegistSendMailParam RequestParam;

        public Result.RestReturnWithProtect RestReturn
        {
            get
            { return _restReturn; }

            private set
            { _restReturn = value; }
        }

        public Result.RegistSendMailResult ReturnResult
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
        /// _returnResult is cleared first, so it never holds the result of an earlier call.
        /// </summary>
        public void SendRequest()
        {
            _restReturn = null;
            _returnResult = null;
            _finalErrCode = ComDef.SendMailErrCode.eFailed;

            try
            {
                // POST
                string strUri = "api/RegistSendMail/" + Token;
                // The URL is built by plain concatenation, so WebApiUrl must end with '/'. Token
                // "abc" yields WebApiUrl + "api/RegistSendMail/abc".
                strUri = Env.Inst.ModConf.WebApiUrl + strUri;

                this.Post<Param.RegistSendMailParam>(strUri,
                                                RequestParam,
                                                out _restReturn);

                // Post returns only with a reply object, either read from the response or built
                // from a handled WebException, so the reply is mapped here without a null check.
                _finalErrCode = _restReturn.ToSendMailErrCode();

                if (_restReturn.Result != string.Empty)
                {
                    _returnResult = Extensions.UsePassProtectExtensions
                                .DecryptPassProtect(_restReturn.Result).Deserialize<Result.RegistSendMailResult>();
                }
                else
                {
                    // A success with an empty Result becomes eFailed, so sSucceeded means a
                    // RegistSendMailResult was deserialized.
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
