using System.Runtime.InteropServices;

namespace Evnevo.INVWebApi.Client.ComStruct
{
    /// <summary>
    /// 送信情報構造体
    /// </summary>
    [ComVisible(true)] // COM公開
    public struct SendInfoStruct
    {
        /// <summary>
        /// 送信タイミング
        /// </summary>
        /// <remarks>
        ///    0:送信しない、1:すぐ送信、2:日時指定
        /// </remarks>
        [MarshalAs(UnmanagedType.I4)]
        public int SendTiming;
        /// <summary>
        /// 送信予約日時
        /// </summary>
        /// <remarks>
        ///    送信タイミング=日時指定の場合、
        ///    送信日時を「YYYYMMDDHHMMSS＋タイムゾーン」の形式で指定する。
        /// </remarks>
        [MarshalAs(UnmanagedType.BStr)]
        public string ReservationTime;
        /// <summary>
        /// メールアドレス
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Email;
        /// <summary>
        /// 配列CCメールアドレス
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] CC;
        /// <summary>
        /// メールタイトル
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string MailTitle;
        /// <summary>
        /// メール本文
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string MailContents;
    }
}
