using System.Runtime.InteropServices;

namespace Evnevo.INVWebApi.Client.ComStruct
{
    /// <summary>
    /// 帳票情報構造体
    /// </summary>
    [ComVisible(true)] // COM公開
    public struct FormInfoStruct
    {
        /// <summary>
        /// 請求書GUID
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string SeikyusyoGUID;
        /// <summary>
        /// 処理タイプ
        /// </summary>
        /// <remarks>
        /// 1:黒字、2:赤字
        /// </remarks>
        [MarshalAs(UnmanagedType.I4)]
        public int Type;
        /// <summary>
        /// 保存先システムID
        /// </summary>
        /// <remarks>
        /// [帳票保存ポータル2] システムIDを入力。1:企業業務支援Basic、2:企業業務支援Biz
        /// </remarks>
        [MarshalAs(UnmanagedType.I4)]
        public int SaveSystemID;
        /// <summary>
        /// [帳票保存ポータル] 保管期間
        /// </summary>
        /// <remarks>
        /// 参照データのある帳票数以上の値を入力。
        /// </remarks>
        [MarshalAs(UnmanagedType.I4)]
        public int HozonKikan;
        /// <summary>
        /// [帳票保存ポータル] 公開期間(日数)
        /// </summary>
        /// <remarks>
        /// 0:公開無、正の値を絶対値変換し、ファイル登録時の午前0時をシステム日付に公開終了日を計算して返却。
        /// </remarks>
        [MarshalAs(UnmanagedType.I4)]
        public int PublicationPeriodYMD;
        /// <summary>
        /// 配信URL有無フラグ
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool HaishinURLEnabled;
        /// <summary>
        /// 取引パスワード有無フラグ
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsSetPass;
        // 未使用
        [MarshalAs(UnmanagedType.I4)]
        public int PayType;
        // 未使用
        [MarshalAs(UnmanagedType.I4)]
        public int PayStatus;
        /// <summary>
        /// 取引日
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int TorihikiDate;
        /// <summary>
        /// 取引金額
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long TorihikiAmt;
        /// <summary>
        /// 取引金額(消費税8%対象外)
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long TorihikiAmtSub;
        /// <summary>
        /// 消費税(8%)
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long Shohizei08;
        /// <summary>
        /// 消費税(10%)
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long Shohizei10;
        /// <summary>
        /// 内税金額小計(8%対象)
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long SubTotalAmt08;
        /// <summary>
        /// 内税金額小計(10%対象)
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long SubTotalAmt10;
    }
}
