using System.Runtime.InteropServices;

namespace Quanevex.SalLinkWebApi.VM1Client.ComDef
{
    /// <summary>
    /// エラーコード
    /// </summary>
    [ComVisible(true)]
    public enum SLCErrCodeVM1
    {
        #region 共通 

        #region 成功

        /// <summary>
        /// 処理成功
        /// </summary>
        sSucceeded = 0,

        #endregion

        #region ローカルエラー (10001～19999)

        /// <summary>
        /// 失敗
        /// </summary>
        eFailed = (int)(SLCErrCodeTypeVM1.TypLocal) + 1,

        /// <summary>
        /// モジュールは初期化済みです
        /// </summary>
        eModuleAlreadyInitialized,
        /// <summary>
        /// モジュールが初期化されていません
        /// </summary>
        eModuleNotInitialized,
        /// <summary>
        /// 認証されていません
        /// </summary>
        eNotAuthenticatedYet,
        /// <summary>
        /// 例外が発生しました
        /// </summary>
        eExceptionOccurred,
        /// <summary>
        /// タイムアウト
        /// </summary>
        eTimeOut,
        /// <summary>
        /// 評価結果で例外が発生しました
        /// </summary>
        eEvalResultExceptionOccurred,


        #endregion

        #region WebAPIエラー (20001～29999)

        /// <summary>
        /// データの復号化に失敗した	
        /// </summary>
        eApiDecryptError = (int)(SLCErrCodeTypeVM1.TypWebApi) + 1,
        /// <summary>
        /// 与えられた引数が正しくない 	
        /// </summary>
        eApiInvalidParameter,
        /// <summary>
        /// 機関コードが省略 	
        /// </summary>
        eApiNoKikCd = 20010,
        /// <summary>
        /// 機関コードが不正です
        /// </summary>
        eApiInvalidKikCd,
        /// <summary>
        /// 指定された機関コードの機関が存在しない
        /// </summary>
        eApiNotExistKikCd,
        /// <summary>
        /// ユーザーIDが存在しない	
        /// </summary>
        eApiNoExistUserID = 20020,
        /// <summary>
        /// 指定されたユーザーが存在しない	
        /// </summary>
        eApiNotExistUserID = 20022,
        /// <summary>
        /// パスワードが存在しない	
        /// </summary>
        eApiNoPassword = 20030,
        /// <summary>
        /// 認証に失敗した	
        /// </summary>
        eApiAuthError = 20032,
        /// <summary>
        /// 認証トークンが送られていない
        /// </summary>
        eApiNoToken = 20040,
       
        /// <summary>
        /// UniKCdが存在しない
        /// </summary>
        eApiNoUniKCd = 20060,
        /// <summary>
        /// UniKCdが不正
        /// </summary>
        eApiInvalidUniKCd = 20061,
       
        /// <summary>
        /// Fileが無い
        /// </summary>
        eApiNotFile = 20073,
       
        /// <summary>
        /// FileNameがない
        /// </summary>
        eApiNoFileNm = 20076,
        /// <summary>
        /// Filesがない
        /// </summary>
        eApiNoFiles = 20079,
        /// <summary>
        ///ShoruiKubunがない
        /// </summary>
        eApiNoShoruiKubun = 20090,

        /// <summary>
        /// 処理中に例外が発生した
        /// </summary>
        eApiException = 20999,

        #endregion

        #region HTTPエラー (30001～39999)

        /// <summary>
        /// サーバー上でファイルが見つかりませんでした
        /// </summary>
        eHttpNotFound = (int)(SLCErrCodeTypeVM1.TypHttp) + 404,
        /// <summary>
        /// サーバー内部エラー
        /// </summary>
        eHttpInternalServerError = (int)(SLCErrCodeTypeVM1.TypHttp) + 500,
        /// <summary>
        /// プロトコルエラー
        /// </summary>
        eHttpProtocolError = (int)(SLCErrCodeTypeVM1.TypHttp) + 9999,

        #endregion

        #endregion

    }
}
