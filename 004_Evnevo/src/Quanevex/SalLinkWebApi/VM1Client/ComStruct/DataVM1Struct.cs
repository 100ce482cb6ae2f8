using System.Runtime.InteropServices;

namespace Quanevex.SalLinkWebApi.VM1Client.ComStruct
{
    /// <summary>
    /// アカウント情報構造体
    /// </summary>
    [ComVisible(true)]
    public struct SLCAccountVM1Struct
    {
        /// <summary>
        /// 機関コード
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string KikCd;

        /// <summary>
        /// ユーザーID
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string UserId;

        /// <summary>
        /// パスワード
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Password;

    }//SLCAccountVM1Struct

    /// <summary>
    /// 事業所情報構造体
    /// </summary>
    [ComVisible(true)]
    public struct JigyoshoVM1Struct
    {
        /// <summary>
        /// ユニック会社コード
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long UniKCd;

        /// <summary>
        /// 事業所名
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string JigyoshoName;

    }//JigyoshoVM1Struct

    /// <summary>
    /// JSONパス情報構造体
    /// </summary>
    [ComVisible(true)]
    public struct JsonPathVM1Struct
    {
        /// <summary>
        /// JSONファイルパス
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string FileData;

        /// <summary>
        /// PDFファイルパス
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string PDFFilePath;
       

    }//JsonPathVM1Struct
}
