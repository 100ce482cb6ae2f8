using System.Runtime.InteropServices;

namespace Evnevo.INVWebApi.Client.ComStruct
{
    /// <summary>
    /// メール情報構造体
    /// </summary>
    [ComVisible(true)] // COM公開
    public struct MailInfoStruct
    {
        /// <summary>
        /// 配列帳票情報リスト
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)]
        public FormInfoStruct[] FormInfoList;
        /// <summary>
        /// 配列送信情報リスト
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)]
        public SendInfoStruct[] SendInfoList;
    }
}
