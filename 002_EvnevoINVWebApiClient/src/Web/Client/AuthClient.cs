/*
 * Posts an AuthParam to the configured WebApiUrl plus "api/Auth", with no token in the path, and
 * exposes the outcome. After filling RequestParam, a caller runs SendRequest and then reads
 * RestReturn, FinalErrCode and, when the reply carried a payload, ReturnResult. That payload is
 * decrypted with DecryptPassProtect and deserialized as AuthResult. Each call first clears all
 * three, and exceptions that Post does not turn into a reply reach the caller.
 */
namespace Evnevo.INVWebApi.Client.Web.Client
{
    using Evnevo.INVWebApi.Client.Extensions;
    using ComDef             = Evnevo.INVWebApi.Client.ComDef;
    using Env                = Evnevo.INVWebApi.Client.Env.EnvFacade;
    using Extensions         = Evnevo.INVWebApi.Client.Extensions;
    using Param              = Evnevo.INVWebApi.Client.Web.Param;
    using Result             = Evnevo.INVWebApi.Client.Web.Result;

    internal class AuthClient : RestClient
    {
        public AuthClient()
        {
            RestReturn = null;
            ReturnResult = null;
            FinalErrCode = ComDef.SendMailErrCode.eFailed;
            RequestParam = new Param.AuthParam();
        }

        /// <summary>
        /// SendRequest writes these backing fields directly because a property cannot be passed as
        /// an out argument to Post.
        /// </summary>
        private Result.RestReturnWithProtect _restReturn;
        private Result.AuthResult _returnResult;
        private ComDef.SendMailErrCode _finalErrCode;

        ~AuthClient()
        {
            // do nothing.
        }

        public Param.AuthParam RequestParam;

        public Result.RestReturnWithProtect RestReturn
        {
            get { return _restReturn; }
            private set { _restReturn = value; }
        }

        public Result.AuthResult ReturnResult
        {
            get { return _returnResult; }
            private set { _returnResult = value; }
        }

        public ComDef.SendMailErrCode FinalErrCode
        {
            get { return _finalErrCode; }
            private set { _finalErrCode = value; }
        }

        public void SendRequest()
        {
            _restReturn  = null;
            _returnResult = null;
            _finalErrCode  = ComDef.SendMailErrCode.eFailed ;

            try
            {
                // POST
                var strUri  = Env.Inst.ModConf.WebApiUrl + "api/Auth";

                this.Post<Param.AuthParam>( strUri
                                          , RequestParam
                                          , out _restReturn );

                _finalErrCode = _restReturn.ToSendMailErrCode();

                if (_restReturn.Result != string.Empty)
                {
                    _returnResult = Extensions.UsePassProtectExtensions
                                .DecryptPassProtect(_restReturn.Result).Deserialize<Result.AuthResult>();
                }
                else
                {
                    // A reply that maps to sSucceeded but carries no Result is downgraded, so
                    // sSucceeded is never reported with an empty payload.
                    if (_finalErrCode == ComDef.SendMailErrCode.sSucceeded)
                        _finalErrCode = ComDef.SendMailErrCode.eFailed;
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
