namespace Evnevo.InvoiceWebApiMgr
{
    /// <summary>
    /// エラーコード
    /// </summary>
    public enum IWAMErrCode
    {
        #region 成功

        /// <summary>
        /// 処理成功
        /// </summary>
        Ok = 0,

        #endregion

        #region ローカルエラー (10001～19999)

        /// <summary>
        /// 失敗
        /// </summary>
        eFailed = 10001,
        /// <summary>
        /// タイムアウト
        /// </summary>
        eTimeOut = 10006,

        #endregion

        #region HTTPエラー (30000 + HTTPステータス)

        /// <summary>
        /// 要求が不正です
        /// </summary>
        eHttpBadRequest = 30400,
        /// <summary>
        /// アクセスが拒否されました
        /// </summary>
        eHttpForbidden = 30403,
        /// <summary>
        /// サーバー上でファイルが見つかりませんでした
        /// </summary>
        eHttpNotFound = 30404,
        /// <summary>
        /// サーバー内部エラー
        /// </summary>
        eHttpInternalServerError = 30500,

        #endregion
    }
}
