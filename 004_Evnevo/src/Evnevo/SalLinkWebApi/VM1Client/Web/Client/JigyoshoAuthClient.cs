/*
 * Authenticates against the JigyoshoAuth endpoint and decodes the reply. Once RequestParam is
 * filled, SendRequest posts it and derives FinalErrCode from the status and error fields. When a
 * body comes back, it decrypts the body and parses the JSON into ReturnResult. RestReturn keeps
 * the raw reply for callers that need it.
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
    class JigyoshoAuthClient : RestClient
    {
        private RestReturnWithProtect   _restReturn;
        private JigyoshoAuthResult      _returnResult;
        private SLCErrCodeVM1           _finalErrCode;

        public JigyoshoAuthParam RequestParam;

        public RestReturnWithProtect RestReturn
        {
            get { return this._restReturn; }

            private set { this._restReturn = value; }
        }

        public JigyoshoAuthResult ReturnResult
        {
            get { return this._returnResult; }

            private set { this._returnResult = value; }
        }

        public SLCErrCodeVM1 FinalErrCode
        {
            get { return this._finalErrCode; }

            private set { this._finalErrCode = value; }
        }

        public JigyoshoAuthClient()
        {
            this.RestReturn     = null;
            this.FinalErrCode   = SLCErrCodeVM1.eFailed;
            this.RequestParam   = new JigyoshoAuthParam();
        }

        ~JigyoshoAuthClient()
        {
        }

        public void SendRequest()
        {
            // ReturnResult is reset here, so after a call with an empty reply it holds no result
            // of the previous call.
            this._restReturn    = null;
            this._returnResult  = null;
            this._finalErrCode  = SLCErrCodeVM1.eFailed;
            try
            {
                // WebApiUrl is joined to the endpoint name without a separator.
                string uri = EnvFacade.Inst.ModConf.WebApiUrl + "JigyoshoAuth";

                base.Post(uri, RequestParam, out this._restReturn);

                // The code is taken before the body is examined, so if the body fails to decrypt
                // or parse, this value is already set when the exception escapes.
                this._finalErrCode = this._restReturn.ToSLCErrCode();

                // The body is decoded even when the code is a failure.
                if (this._restReturn.Result != String.Empty)
                {
                    this._returnResult = this._restReturn.Result
                                             .DecryptPassProtect()
                                             .Deserialize<JigyoshoAuthResult>();
                }
                else
                {
                    // An empty body turns a success into eFailed; failure codes are kept as they
                    // are.
                    if (this._finalErrCode == SLCErrCodeVM1.sSucceeded)
                    {
                        this._finalErrCode = SLCErrCodeVM1.eFailed;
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
