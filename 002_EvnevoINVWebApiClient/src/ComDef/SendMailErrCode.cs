using System.Runtime.InteropServices;

namespace Evnevo.INVWebApi.Client.ComDef
{
    /// <summary>
    /// メール送信共通モジュール用エラーコード
    /// </summary>
    [ComVisible(true)]
    public enum SendMailErrCode
    {
        /// <summary>成功</summary>
        sSucceeded = 0,

        /// <summary>単体が失敗を出力</summary>
        eFailed = (int) SendMailErrCodeType.TypLocal + 1,
        /// <summary>モジュールはすでに初期化済みです</summary>
        eModuleAlreadyInitialized = (int) SendMailErrCodeType.TypLocal + 2,
        /// <summary>モジュールは初期化されていません</summary>
        eModuleNotInitialized = (int) SendMailErrCodeType.TypLocal + 3,
        /// <summary>認証が成功していません</summary>
        eNotAuthdYet = (int) SendMailErrCodeType.TypLocal + 4,

        /// <summary>例外発生</summary>
        eExceptionOccurred = (int) SendMailErrCodeType.TypLocal + 999,
        /// <summary>タイムアウト時間超過</summary>
        eTimeOut = (int)SendMailErrCodeType.TypLocal + 6,
        /// <summary>評価日付が変な値の時</summary>
        eEvalResultExceptionOccurred = (int)SendMailErrCodeType.TypLocal + 7,

        // 20000 WebAPI(Client)	…… WebAPI サーバ側から例外が返されたとき
        /// <summary>復号エラー</summary>
        eApiDecryptError = (int) SendMailErrCodeType.TypWebApi + 1,
        /// <summary>入力パラメータ不正</summary>
        eApiInvalidParameter = (int) SendMailErrCodeType.TypWebApi + 2,
        /// <summary>パスワードを入力してください</summary>
        eApiNoPassword = (int) SendMailErrCodeType.TypWebApi + 30,
        /// <summary>認証 エラーにより認証処理を中止</summary>
        eApiAuthError = (int) SendMailErrCodeType.TypWebApi + 32,
        /// <summary>トークンの指定が必要</summary>
        eApiNoToken = (int) SendMailErrCodeType.TypWebApi + 40,
        /// <summary>不正な文字を１つ以上含んでいます</summary>
        eApiInvalidData = (int) SendMailErrCodeType.TypWebApi + 50,
        /// <summary>メール情報がありません</summary>
        eNoMailInfo = (int)SendMailErrCodeType.TypWebApi + 51,
        /// <summary>抑止リスト取得エラー</summary>
        eRetrieveSuppressionList = (int)SendMailErrCodeType.TypWebApi + 52,
        /// <summary>ファイルではありません</summary>
        eApiNotFile = (int) SendMailErrCodeType.TypWebApi + 73,
        /// <summary>戻りKey指定が必要</summary>
        eApiNoProductKey = (int) SendMailErrCodeType.TypWebApi + 90,
        /// <summary>例外が発生しました。WebAPI 例外</summary>
        eApiException = (int) SendMailErrCodeType.TypWebApi + 999,

        // 30000 HTTP(Client)		…… Web サーバ側から例外が返されたとき
        /// <summary>要求リソースが見つからないか利用不能です。</summary>
        eHttpNotFound = (int) SendMailErrCodeType.TypHttp + 404,
        /// <summary>内部サーバエラー。エラー発生中に指示の実行を終えました。</summary>
        eHttpInternalServerError = (int) SendMailErrCodeType.TypHttp + 500,
        /// <summary>HTTPプロトコルエラーが発生しました。</summary>
        eHttpProtocolError = (int) SendMailErrCodeType.TypHttp + 9999,
    }

    /// <summary>
    /// エラーコードの型
    /// </summary>
	public enum SendMailErrCodeType
	{
        /// <summary>ローカル</summary>
		TypLocal     = 10000,
        /// <summary>WebAPI</summary>
		TypWebApi    = 20000,
        /// <summary>Webサーバ</summary>
		TypHttp      = 30000,
	}
}
