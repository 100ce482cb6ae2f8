/*
 * Posts a SendFileParam to WebApiUrl plus "api/SendFile", with no token in the path, and maps the
 * reply to a SendMailErrCode. Any Result is decrypted and deserialized into a SendFileResult. A
 * caller fills RequestParam, runs SendRequest, and then reads FinalErrCode, RestReturn and
 * ReturnResult, all three of which are reset at the start of each call. Exceptions that Post does
 * not turn into a reply propagate.
 */
namespace Evnevo.INVWebApi.Client.Web.Client
{
    using Evnevo.INVWebApi.Client.Extensions;
    using ComDef             = Evnevo.INVWebApi.Client.ComDef;
    using Env                = Evnevo.INVWebApi.Client.Env.EnvFacade;
    using Extensions         = Evnevo.INVWebApi.Client.Extensions;
    using Param              = Evnevo.INVWebApi.Client.Web.Param;
    using Result             = Evnevo.INVWebApi.Client.Web.Result;

    internal class SendFileClient : RestClient
    {
        /// <summary>
        /// The public members spell out full type names; these are the same types as the Param,
        /// Result and ComDef aliases used below.
        /// </summary>
        public Evnevo.INVWebApi.Client.Web.Param.SendFileParam RequestParam;

        public Evnevo.INVWebApi.Client.Web.Result.RestReturnWithProtect RestReturn
        {
            get
            { return _restReturn; }

            private set
            { _restReturn = value; }
        }

        public Evnevo.INVWebApi.Client.Web.Result.SendFileResult ReturnResult
        {
            get
            { return _returnResult; }

            private set
            { _returnResult = value; }
        }

        public Evnevo.INVWebApi.Client.ComDef.SendMailErrCode FinalErrCode
        {
            get { return _finalErrCode; }

            private set
            { _finalErrCode = value; }
        }

        public SendFileClient()
        {
            RestReturn = null;
            ReturnResult = null;
            FinalErrCode = ComDef.SendMailErrCode.eFailed;
            RequestParam = new Param.SendFileParam();
        }

        /// <summary>
        /// SendRequest writes these fields directly because Post returns the reply through an out
        /// argument, which cannot be a property.
        /// </summary>
        private Result.RestReturnWithProtect _restReturn;
        private Result.SendFileResult _returnResult;
        private ComDef.SendMailErrCode _finalErrCode;

        ~SendFileClient()
        {
            /* do nothing */
        }

        public void SendRequest()
        {
            _restReturn = null;
            _returnResult = null;
            _finalErrCode = ComDef.SendMailErrCode.eFailed;

            try
            {
                string strUri = Env.Inst.ModConf.WebApiUrl + "api/SendFile";

                this.Post<Param.SendFileParam>(strUri,
                                                RequestParam,
                                                out _restReturn);

                _finalErrCode = _restReturn.ToSendMailErrCode();

                if (_restReturn.Result != string.Empty)
                {
                    _returnResult = Extensions.UsePassProtectExtensions
                                .DecryptPassProtect(_restReturn.Result).Deserialize<Result.SendFileResult>();
                }
                else
                {
                    // A mapped success with no payload is reported as eFailed, so sSucceeded comes
                    // with a SendFileResult.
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
