/*
 * Sends a JigyoshoAuth request with RequestParam and returns the outcome in three parts: the raw
 * reply as RestReturn, the code from ToSLCErrCode as FinalErrCode, and the decrypted, parsed
 * JigyoshoAuthResult as ReturnResult. All three are reset when SendRequest starts, so values from
 * two calls are never mixed.
 */
using Newtonsoft.Json;
using Evnevo.PassProtect2;
using Evnevo.SalLinkWebApi.BOXClient.Env;
using Evnevo.SalLinkWebApi.BOXClient.Mgr;
using Evnevo.SalLinkWebApi.BOXClient.Web.Param;
using Evnevo.SalLinkWebApi.BOXClient.Web.Result;
using Evnevo.SalLinkWebApi.BOXClient.ComDef;
using Evnevo.SalLinkWebApi.BOXClient.Extensions;


namespace Evnevo.SalLinkWebApi.BOXClient.Web.Client
{
    class JigyoshoAuthClient : RestClient
    {
        #region メンバー変数
        /// <summary>
        /// 結果情報
        /// </summary>
        private RestReturnWithProtect _restReturn;
		/// <summary>
		/// WebApi結果情報
		/// </summary>
		private JigyoshoAuthResult _returnResult;
		/// <summary>
		/// WebApi実行結果情報
		/// </summary>
		private SLCErrCode _finalErrCode;
		#endregion

		#region プロパティ
		/// <summary>
		/// 戻り値情報情報
		/// </summary>
		public RestReturnWithProtect RestReturn { get { return _restReturn; } private set { _restReturn = value; } }
		/// <summary>
		/// WebApi結果情報
		/// </summary>
		public JigyoshoAuthResult ReturnResult { get { return _returnResult; } private set { _returnResult = value; } }
		/// <summary>
		/// WebApi実行結果情報
		/// </summary>
		public SLCErrCode FinalErrCode { get { return _finalErrCode; } private set { _finalErrCode = value; } }
        #endregion

        #region メンバー
        /// <summary>
        /// 引数
        /// </summary>
        public JigyoshoAuthParam RequestParam;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public JigyoshoAuthClient()
        {
            RestReturn = null;
			FinalErrCode = SLCErrCode.eFailed;

            RequestParam = new JigyoshoAuthParam();
        }
        #endregion

        #region デストラクタ
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~JigyoshoAuthClient() { }
        #endregion

        #region メソッド
        /// <summary>
        /// WebAPIリクエスト送信
        /// </summary>
        public void SendRequest()
        {
            // _returnResult is cleared here, so a reply with an empty body never exposes the
            // value from an earlier call.
            _restReturn = null;
            _returnResult = null;
            _finalErrCode = SLCErrCode.eFailed;
            try
            {
                string strUri = EnvFacade.Inst.ModConf.WebApiUrl + "JigyoshoAuth";
                // Post either fills _restReturn or throws. A WebException it cannot convert
                // reaches the caller through the rethrow below.
                Post(strUri, RequestParam, out _restReturn);
				// Mapping runs before the body is read, so the code reflects the status and error
				// fields even if decoding fails afterwards.
				_finalErrCode =  _restReturn.ToSLCErrCode();
                // Protocol errors, timeouts and name-resolution failures arrive with Result set to
                // empty, so only their code is reported.
                if (_restReturn.Result != string.Empty)
                {
					_returnResult = _restReturn.Result.DecryptPassProtect().Deserialize<JigyoshoAuthResult>();
                }
                else if (_finalErrCode == SLCErrCode.sSucceeded)
                {
                    // Success without a body is not accepted; without a JigyoshoAuthResult the
                    // caller gets eFailed.
                    _finalErrCode = SLCErrCode.eFailed;
                }
            }
            catch
            {
                // ネットワークエラー等の可能性があります。
                throw;
            }
        }
        #endregion
    }
}
