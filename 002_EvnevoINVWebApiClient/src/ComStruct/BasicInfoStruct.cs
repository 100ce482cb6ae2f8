using System.Runtime.InteropServices;

namespace Evnevo.INVWebApi.Client.ComStruct
{
    /// <summary>
    /// JSON作成で返却される必要な情報を返すための構造体
    /// </summary>
    [ComVisible(true)]
    public struct BasicInfoStruct
    {
        /// <summary>
        /// 認証トークンGUID
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string TokenGUID;

        /// <summary>
        /// 疎明独自申請一連番号
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string SeikyusyoGUID;

        /// <summary>
        /// 申請元区分
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int RegistFrom;

        /// <summary>
        /// 請求書番号
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Symbol;

        /// <summary>
        /// 会社ＩＤ
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string CompanyID;

        /// <summary>
        /// 疎明ファイル名
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string FileName;

        /// <summary>
        /// 疎明情報
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string FileInfo;

        /// <summary>
        /// メールアドレス登録通知 送信先メールアドレス
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string NotifyMailAddress;
    }
}
