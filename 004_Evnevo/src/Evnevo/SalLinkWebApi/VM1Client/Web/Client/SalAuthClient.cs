/*
 * Sends a SalAuth request and exposes the raw reply, a decoded SalAuthResult and a final error
 * code. SendRequest posts, maps the code, then decrypts and parses any non-empty body as JSON, in
 * that order. The constructor leaves all results empty and FinalErrCode at eFailed until the first
 * call.
 */
using System;
using System.Runtime.Serialization.Json;

using Evnevo.SalLinkWebApi.VM1Client.Web.Param;
using Evnevo.SalLinkWebApi.VM1Client.Web.Result;
using Quanevex.SalLinkWebApi.VM1Client.ComDef;

using Evnevo.SalLinkWebApi.VM1Client.Env;
using Evnevo.SalLinkWebApi.VM1Client.Extensions;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Client
{
    class SalAuthClient : RestClient
    {
        private RestReturnWithProtect _restReturn;
        private SalAuthResult      _returnResult;
        private SLCErrCodeVM1           _finalErrCode;

        public SalAuthParam RequestParam;

        public RestReturnWithProtect RestReturn
        {
            get { return this._restReturn; }

            private set { this._restReturn = value; }
        }

        public SalAuthResult ReturnResult
        {
            get { return this._returnResult; }

            private set { this._returnResult = value; }
        }

        public SLCErrCodeVM1 FinalErrCode
        {
            get { return this._finalErrCode; }

            private set { this._finalErrCode = value; }
        }

        public SalAuthClient()
        {
            this.RestReturn = null;
            this.ReturnResult = null;
            this.FinalErrCode = SLCErrCodeVM1.eFailed;
            this.RequestParam = new SalAuthParam();
        }

        ~SalAuthClient()
        {
        }

        public void SendRequest()
        {
            // ReturnResult is also cleared, so a failed call never leaves an old result behind.
            this._restReturn = null;
            this._returnResult = null;
            this._finalErrCode = SLCErrCodeVM1.eFailed;
            try
            {
                // The endpoint name goes straight after WebApiUrl, so that URL must carry its
                // trailing separator.
                string uri = EnvFacade.Inst.ModConf.WebApiUrl + "SalAuth";

                base.Post<SalAuthParam>(uri, RequestParam, out this._restReturn);
                
                // A null reply still maps here, to eEvalResultExceptionOccurred, because the
                // extension catches the failure internally.
                this._finalErrCode = this._restReturn.ToSLCErrCode();

                if (this._restReturn.Result != String.Empty)
                {
                    // The body must decrypt with the shared password to JSON for SalAuthResult; if
                    // either step throws, FinalErrCode is already set.
                    this._returnResult =
                        this._restReturn.Result.DecryptPassProtect().Deserialize<SalAuthResult>();
                }
                else if (this._finalErrCode == SLCErrCodeVM1.sSucceeded)
                {
                    // Only the success code is demoted when the body is empty.
                    this._finalErrCode = SLCErrCodeVM1.eFailed;
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
