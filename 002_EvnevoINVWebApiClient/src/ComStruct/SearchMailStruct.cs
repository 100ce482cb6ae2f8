using System.Runtime.InteropServices;

namespace Evnevo.INVWebApi.Client.ComStruct
{
    /// <summary>
    /// 送信結果問合情報構造体
    /// </summary>
    [ComVisible(true)] // COM公開
    public struct SearchMailStruct
    {
        /// <summary>
        /// トークンGUID
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string TokenGUID;
        /// <summary>
        /// 送信結果問合情報ファイルUUID
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string SshnFileUuid;
    }
}
