/*
 * Uploads sales data through the HanbaiUpload endpoint and decodes the reply. SendRequest posts
 * RequestParam and maps the raw reply to FinalErrCode. It then decrypts the body with the shared
 * password and parses it as JSON into ReturnResult. Callers read the three properties after the
 * call returns.
 */
using System;

using Evnevo.SalLinkWebApi.VM1Client.Web.Param;
using Evnevo.SalLinkWebApi.VM1Client.Web.Result;
using Quanevex.SalLinkWebApi.VM1Client.ComDef;

using Evnevo.SalLinkWebApi.VM1Client.Env;
using Evnevo.SalLinkWebApi.VM1Client.Extensions;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Client
{
    class HanbaiUploadDataInfoClient : RestClient
    {
        private RestReturnWithProtect   _restReturn;
        private HanbaiUploadDataInfoResult      _returnResult;
        private SLCErrCodeVM1                   _finalErrCode;

        public HanbaiUploadDataInfoParam RequestParam;

        public RestReturnWithProtect RestReturn
        {
            get { return this._restReturn; }

            private set { this._restReturn = value; }
        }

        public HanbaiUploadDataInfoResult ReturnResult
        {
            get { return this._returnResult; }

            private set { this._returnResult = value; }
        }

        public SLCErrCodeVM1 FinalErrCode
        {
            get { return this._finalErrCode; }

            private set { this._finalErrCode = value; }
        }

        public HanbaiUploadDataInfoClient()
        {
            this.RestReturn     = null;
            this.FinalErrCode   = SLCErrCodeVM1.eFailed;
            this.RequestParam   = new HanbaiUploadDataInfoParam();
        }

        ~HanbaiUploadDataInfoClient()
        {
        }

        public void SendRequest()
        {
            this._restReturn    = null;
            // ReturnResult is reset, so nothing is left over from an earlier call when this one
            // fails or returns an empty body.
            this._returnResult  = null;
            this._finalErrCode  = SLCErrCodeVM1.eFailed;

            try
            {
                // The URL is WebApiUrl with "HanbaiUpload" appended directly.
                string uri = EnvFacade.Inst.ModConf.WebApiUrl + "HanbaiUpload";

                // Post writes the reply straight into the field through the out argument.
                base.Post(uri, RequestParam, out this._restReturn);

                this._finalErrCode = this._restReturn.ToSLCErrCode();

                // Any non-empty body is decoded whatever FinalErrCode says, so an error reply can
                // still fill ReturnResult. A decrypt or parse failure throws out of SendRequest
                // with FinalErrCode already set.
                if (this._restReturn.Result != String.Empty)
                {
                    this._returnResult = this._restReturn.Result
                                             .DecryptPassProtect()
                                             .Deserialize<HanbaiUploadDataInfoResult>();
                }
                else
                {
                    // A success status with an empty body is demoted to eFailed, so sSucceeded is
                    // only reported when there was a body to decode.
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
