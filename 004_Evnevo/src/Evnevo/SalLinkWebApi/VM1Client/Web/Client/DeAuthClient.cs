/*
 * Posts a DeAuth request and turns the reply into an error code. Callers fill RequestParam, call
 * SendRequest, then read RestReturn and FinalErrCode; the reply body is not decoded.
 */
using System.Runtime.Serialization.Json;

using Evnevo.SalLinkWebApi.VM1Client.Web.Param;
using Evnevo.SalLinkWebApi.VM1Client.Web.Result;
using Quanevex.SalLinkWebApi.VM1Client.ComDef;

using Evnevo.SalLinkWebApi.VM1Client.Env;
using Evnevo.SalLinkWebApi.VM1Client.Extensions;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Client
{
    class DeAuthClient : RestClient
    {
        private RestReturnWithProtect   _restReturn;
        private SLCErrCodeVM1           _finalErrCode;

        public DeAuthParam RequestParam;

        public RestReturnWithProtect RestReturn
        {
            get { return this._restReturn; }

            private set { this._restReturn = value; }
        }

        public SLCErrCodeVM1 FinalErrCode
        {
            get { return this._finalErrCode; }

            private set { this._finalErrCode = value; }
        }

        public DeAuthClient()
        {
            this.RestReturn     = null;
            this.FinalErrCode   = SLCErrCodeVM1.eFailed;
            this.RequestParam   = new DeAuthParam();
        }

        ~DeAuthClient()
        {
        }

        public void SendRequest()
        {
            // The results are cleared first, so FinalErrCode stays eFailed if Post throws and
            // nothing from an earlier call is reported.
            this._restReturn    = null;
            this._finalErrCode  = SLCErrCodeVM1.eFailed;

            try
            {
                // The endpoint name is appended with no separator, so WebApiUrl has to end with
                // one.
                string uri = EnvFacade.Inst.ModConf.WebApiUrl + "DeAuth";
                
                base.Post(uri, RequestParam, out this._restReturn);
                
                // If Post leaves RestReturn null, the extension still runs and maps the null to
                // eEvalResultExceptionOccurred.
                this._finalErrCode = this._restReturn.ToSLCErrCode();
            }
            catch
            {
                throw;
            }
        }
    }
}
