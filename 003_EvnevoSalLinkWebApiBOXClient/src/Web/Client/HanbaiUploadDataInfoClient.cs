/*
 * Sends RequestParam to the HanbaiUpload endpoint and decodes the encrypted reply into a
 * HanbaiUploadDataInfoResult. SendRequest resets its state, posts through RestClient.Post, and
 * maps the reply to FinalErrCode. When Result has text, it decrypts and parses the JSON. Callers
 * read FinalErrCode, ReturnResult and RestReturn after the call.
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
    class HanbaiUploadDataInfoClient : RestClient
    {
        #region メンバー変数
        /// <summary>
        /// 結果情報
        /// </summary>
        private RestReturnWithProtect _restReturn;
		/// <summary>
		/// WebApi結果情報
		/// </summary>
		private HanbaiUploadDataInfoResult _returnResult;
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
		public HanbaiUploadDataInfoResult ReturnResult { get { return _returnResult; } private set { _returnResult = value; } }
		/// <summary>
		/// WebApi実行結果情報
		/// </summary>
		public SLCErrCode FinalErrCode { get { return _finalErrCode; } private set { _finalErrCode = value; } }
        #endregion

        #region メンバー
        /// <summary>
        /// 引数
        /// </summary>
        public HanbaiUploadDataInfoParam RequestParam;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HanbaiUploadDataInfoClient()
        {
            RestReturn = null;
			FinalErrCode = SLCErrCode.eFailed;

            // RequestParam starts as an empty parameter object, and callers fill it before
            // SendRequest.
            RequestParam = new HanbaiUploadDataInfoParam();
        }
        #endregion

        #region デストラクタ
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~HanbaiUploadDataInfoClient() { }
        #endregion

        #region メソッド
        /// <summary>
        /// WebAPIリクエスト送信
        /// </summary>
        public void SendRequest()
        {
            // _returnResult is reset, so it never holds the result of an earlier upload when
            // this reply has no body.
            _restReturn = null;
            _returnResult = null;
            // FinalErrCode stays eFailed until the mapping below runs, so an exception from Post
            // leaves it at eFailed.
            _finalErrCode = SLCErrCode.eFailed;
            try
            {
                string strUri = EnvFacade.Inst.ModConf.WebApiUrl + "HanbaiUpload";
                Post(strUri, RequestParam, out _restReturn);
				_finalErrCode =  _restReturn.ToSLCErrCode();
                // Error replies built by RestClient have an empty Result. This branch is then
                // skipped and their mapped code stands.
                if (_restReturn.Result != string.Empty)
                {
					// If decryption or parsing throws, the exception leaves SendRequest with
					// FinalErrCode already mapped and ReturnResult still null.
					_returnResult = _restReturn.Result.DecryptPassProtect().Deserialize<HanbaiUploadDataInfoResult>();
                }
                else if (_finalErrCode == SLCErrCode.sSucceeded)
                {
                    // A reply that maps to success but carries no body is reported as eFailed,
                    // because there is no result to hand back.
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
