/*
 * Sends a DeAuth request to the web API and turns the reply into one result code. A caller fills
 * RequestParam, calls SendRequest, then reads FinalErrCode and, for detail, RestReturn. The reply
 * body is not decoded; only its status and error fields are used.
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
    class DeAuthClient : RestClient
    {
        #region メンバー変数
        /// <summary>
        /// 結果情報
        /// </summary>
        private RestReturnWithProtect _restReturn;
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
		/// WebApi実行結果情報
		/// </summary>
		public SLCErrCode FinalErrCode { get { return _finalErrCode; } private set { _finalErrCode = value; } }
        #endregion

        #region メンバー
        /// <summary>
        /// 引数
        /// </summary>
        public DeAuthParam RequestParam;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DeAuthClient()
        {
            RestReturn = null;
			FinalErrCode = SLCErrCode.eFailed;

            RequestParam = new DeAuthParam();
        }
        #endregion

        #region デストラクタ
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~DeAuthClient() { }
        #endregion

        #region メソッド
        /// <summary>
        /// WebAPIリクエスト送信
        /// </summary>
        public void SendRequest()
        {
            // State is reset first. If Post throws, RestReturn stays null and FinalErrCode stays
            // eFailed, rather than showing the previous call.
            _restReturn = null;
            _finalErrCode = SLCErrCode.eFailed;
            try
            {
                // The endpoint name is appended directly, so WebApiUrl must already end with a
                // separator; a base ending in "/" gives ".../DeAuth".
                string strUri = EnvFacade.Inst.ModConf.WebApiUrl + "DeAuth";
                Post(strUri, RequestParam, out _restReturn);

                // After Post returns normally, _restReturn is never null, because both the reply
                // path and the handled-error path create an object.
                _finalErrCode = _restReturn.ToSLCErrCode();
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
