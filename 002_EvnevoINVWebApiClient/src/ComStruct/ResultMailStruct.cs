using System.Runtime.InteropServices;

namespace Evnevo.INVWebApi.Client.ComStruct
{
    /// <summary>
    /// メール送信結果構造体
    /// </summary>
    [ComVisible(true)] // COM公開
    public struct ResultMailStruct
    {
        /// <summary>
        /// トークンGUID
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string TokenGUID;
        /// <summary>
        /// 請求書GUID
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string SeikyusyoGUID;
        /// <summary>
        /// メール送信結果
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int nMailResult;
        /// <summary>
        /// 一時的な障害の件数
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int nTransientCount;
    }
}
