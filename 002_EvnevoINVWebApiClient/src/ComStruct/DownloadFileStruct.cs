using System.Runtime.InteropServices;

namespace Evnevo.INVWebApi.Client.ComStruct
{
    /// <summary>
    /// ダウンロードファイル構造体
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [ComVisible(true)]
    public struct DownloadFileStruct
    {
        /// <summary>
        /// 認証トークン文字列（ガイド$）
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string TokenGUID;

        /// <summary>
        /// 証憑UUID or 請求書UUID
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string SshnFileUuid;
    }
}
