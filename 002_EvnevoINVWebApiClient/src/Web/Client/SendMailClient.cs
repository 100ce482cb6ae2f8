/*
 * Posts a SendMailParam to WebApiUrl followed by "api/SendMail/" and Token, and reports only a
 * SendMailErrCode and the raw reply. Unlike the other clients it exposes no result object, so the
 * reply's Result is never decrypted or deserialized here; its presence is only checked. A caller
 * fills RequestParam and Token, runs SendRequest, then reads FinalErrCode and RestReturn.
 */
namespace Evnevo.INVWebApi.Client.Web.Client
{
    using System;
    using Evnevo.INVWebApi.Client.Extensions;
    using ComDef             = Evnevo.INVWebApi.Client.ComDef;
    using Env                = Evnevo.INVWebApi.Client.Env.EnvFacade;
    using Extensions         = Evnevo.INVWebApi.Client.Extensions;
    using Param              = Evnevo.INVWebApi.Client.Web.Param;
    using Result             = Evnevo.INVWebApi.Client.Web.Result;

    internal class SendMailClient : RestClient
    {
        public SendMailClient()
        {
            RestReturn = null;
            FinalErrCode = ComDef.SendMailErrCode.eFailed;
            RequestParam = new Param.SendMailParam();
        }

        /// <summary>
        /// SendRequest writes these fields directly, since Post delivers the reply through an out
        /// argument.
        /// </summary>
        private Result.RestReturnWithProtect _restReturn;
        private ComDef.SendMailErrCode _finalErrCode;

        ~SendMailClient()
        {
            /* do nothing */
        }

        public Param.SendMailParam RequestParam;
        /// <summary>
        /// A null Token concatenates as empty, leaving the path ending in "api/SendMail/".
        /// </summary>
        public string Token;

        public Result.RestReturnWithProtect RestReturn
        {
            get
            { return _restReturn; }

            private set
            { _restReturn = value; }
        }

        public ComDef.SendMailErrCode FinalErrCode
        {
            get
            { return _finalErrCode; }

            private set
            { _finalErrCode = value; }
        }

        /// <summary>
        /// The reply is mapped with ToSendMailErrCode as in the other clients; a success with no
        /// result is still reported as eFailed.
        /// </summary>
        public void SendRequest()
        {
            _restReturn = null;
            _finalErrCode = ComDef.SendMailErrCode.eFailed;

            try
            {
                // POST
                string strUri = Env.Inst.ModConf.WebApiUrl + "api/SendMail/" + Token;

                this.Post<Param.SendMailParam>(strUri,
                                                RequestParam,
                                                out _restReturn);
                // When no reply object exists, FinalErrCode stays at the eFailed set above.
                if (_restReturn != null)
                {
                    _finalErrCode = _restReturn.ToSendMailErrCode();
                }
                // String.IsNullOrEmpty treats a null Result like an empty one, and both downgrade
                // a mapped success to eFailed.
                if ((_restReturn == null || String.IsNullOrEmpty(_restReturn.Result)) && _finalErrCode == ComDef.SendMailErrCode.sSucceeded)
                {
                    _finalErrCode = ComDef.SendMailErrCode.eFailed;
                }
            }

            catch (Exception)
            {
                throw;
            }
        }
    }
}
