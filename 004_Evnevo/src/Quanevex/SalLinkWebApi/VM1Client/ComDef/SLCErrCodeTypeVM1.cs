namespace Quanevex.SalLinkWebApi.VM1Client.ComDef
{
    /// <summary>
    /// エラーコード種別
    /// </summary>
    public enum SLCErrCodeTypeVM1
    {
        /// <summary>
        /// ローカルエラー (10001～19999)
        /// </summary>
        TypLocal = 10000,
        /// <summary>
        /// WebApiエラー (20001～29999)
        /// </summary>
        TypWebApi = 20000,
        /// <summary>
        /// HTTPエラー (30001～39999)
        /// </summary>
        TypHttp = 30000,
    }
}
