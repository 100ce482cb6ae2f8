using System.Runtime.InteropServices;

namespace Evnevo.INVWebApi.Client.ComStruct
{
    /// <summary>
    /// メール送信アカウント情報構造体
    /// </summary>
    [ComVisible(true)] // COM公開
    public struct SendMailAccountStruct
    {
        /// <summary>
        /// 製品キー
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ProductKey;
        /// <summary>
        /// パスワード
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Password;
        /// <summary>
        /// トークン
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Token;
    }
}
