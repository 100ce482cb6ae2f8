/*
 * Sends a SalAuth request and collects its outcome: the raw RestReturn, the result code
 * FinalErrCode, and, when the reply carries an encrypted body, the parsed SalAuthResult.
 * SendRequest runs in order: reset, Post, map, then decrypt and parse.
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
    class SalAuthClient : RestClient
    {
		#region メンバー変数
		/// <summary>
		/// 結果情報
		/// </summary>
		private RestReturnWithProtect _restReturn;
		/// <summary>
		/// WebApi結果情報
		/// </summary>
		private SalAuthResult _returnResult;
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
		public SalAuthResult ReturnResult { get { return _returnResult; } private set { _returnResult = value; } }
		/// <summary>
		/// WebApi実行結果情報
		/// </summary>
		public SLCErrCode FinalErrCode { get { return _finalErrCode; } private set { _finalErrCode = value; } }
        #endregion

        #region メンバー
        /// <summary>
        /// 引数
        /// </summary>
        public SalAuthParam RequestParam;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SalAuthClient()
        {
            RestReturn = null;
			ReturnResult = null;
			FinalErrCode = SLCErrCode.eFailed;

            // SendRequest does not reset RequestParam, so values set before one call are sent
            // again by the next.
            RequestParam = new SalAuthParam();
        }
        #endregion

        #region デストラクタ
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~SalAuthClient() { }
        #endregion

        #region メソッド
        /// <summary>
        /// WebAPIリクエスト送信
        /// </summary>
        public void SendRequest()
        {
            // Resetting first means a failed call never leaves the previous call's result visible.
            _restReturn = null;
            _returnResult = null;
            _finalErrCode = SLCErrCode.eFailed;
            try
            {
                // The endpoint name is appended to WebApiUrl as is.
                string strUri = EnvFacade.Inst.ModConf.WebApiUrl + "SalAuth";
                Post(strUri, RequestParam, out _restReturn);
				_finalErrCode =  _restReturn.ToSLCErrCode();
                // Error replies converted by RestClient carry an empty Result, so they skip the
                // decode and keep their mapped code.
                if (_restReturn.Result != string.Empty)
                {
					// The body is encrypted JSON: it is decrypted with the shared password, then
					// parsed. Either step may throw after FinalErrCode is set.
					_returnResult = _restReturn.Result.DecryptPassProtect().Deserialize<SalAuthResult>();
                }
                else if (_finalErrCode == SLCErrCode.sSucceeded)
                {
                    // A success code with an empty body is downgraded to eFailed, so success is
                    // never reported without a body.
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
