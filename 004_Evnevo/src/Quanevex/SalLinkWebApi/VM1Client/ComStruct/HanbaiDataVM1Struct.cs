using System.Runtime.InteropServices;

namespace Quanevex.SalLinkWebApi.VM1Client.ComStruct
{
    /// <summary>
    /// 販売データ情報構造体
    /// </summary>
    [ComVisible(true)]
    public struct HanbaiDataInfoVM1Struct
    {
        /// <summary>
        /// 更新日時(必須)
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string UpdateDate;

        /// <summary>
        /// 登録番号（必須）
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string RegistratedNumber;

        /// <summary>
        /// 取引先名（必須）
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string TorihikisakiName;

        /// <summary>
        /// 案件番号
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string AnkenNo;

        /// <summary>
        /// 件名
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Subject;

        /// <summary>
        /// メモ
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Memo;

        /// <summary>
        /// 取引日付(数値型)
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int TorihikiDate;

        /// <summary>
        /// 取引金額
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long TorihikiAmt;
        /// <summary>
        /// 取引金額 内訳
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long TorihikiAmtSub;
        /// <summary>
        /// 取引金額 源泉徴収税額
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long GensenZeigaku;

        /// <summary>
        /// 取引金額 消費税8％
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long Shohizei08;

        /// <summary>
        /// 取引金額 消費税10％
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long Shohizei10;

        /// <summary>
        /// 端数処理（1:切り捨て  2:切り上げ  3:四捨五入）
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public byte RoundType;

        /// <summary>
        /// 発行の有無（1:発行あり 2:発行なし 3:保留）
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public byte FlgHakko;

        /// <summary>
        /// 電子帳簿の有無（true:有り false:無し）
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public byte FlgEtrading;

        /// <summary>
        /// 区分
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Kubun;

        /// <summary>
        /// 内税額
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long TaxAtmSub1;

        /// <summary>
        /// 新税額
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long TaxAtmSub2;

        /// <summary>
        /// 消費税8%合計金額（内税）
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long SubTotalAtm08;

        /// <summary>
        /// 消費税10%合計金額（内税）
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long SubTotalAtm10;

        /// <summary>
        /// 添付ファイル数
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int FileCount;

        /// <summary>
        /// ファイル情報[]
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray,
            SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_RECORD)]
        public FileStrVM1Struct[] FileInfoList;

        /// <summary>
        /// 計上状態(0:済, 1:未, 2:対象外, 128(0x80):訂正待ち, 129(0x81,127):取り消し済み,
        ///          130(0x82,126):削除済み, 131(0x83,125):訂正済み, 132(0x84,124):取消依頼中, 133(0x85,123):削除依頼中)
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public byte TaxStatus;

        /// <summary>
        /// 伝票情報のデータリスト(0件の場合はNULL)
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray,
            SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_RECORD)]
        public VoucherInfoVM1Struct[] VoucherInfoList;

        /// <summary>
        /// 販売固有ID
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string HabaiUuid;

        /// <summary>
        /// 販売削除フラグ（0以上の数値で、0より大きい場合は削除済み(n回目)を示す）
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public byte FlgDel;

        /// <summary>
        /// 削除依頼日時(yyyy/MM/dd HH:mm:ss)またはnull
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DelDate;

        /// <summary>
        /// システム連携での削除依頼者(nullでなし)
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DelMen;

        /// <summary>
        /// システム連携での削除依頼理由(nullでなし)
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DelReason;

    }//HanbaiDataInfoVM1Struct

    /// <summary>
    /// ファイル情報
    /// </summary>
    [ComVisible(true)]
    public struct FileStrVM1Struct
    {
        /// <summary>
        /// ファイル名
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string FileName;

        /// <summary>
        /// バイナリファイルデータをbase64エンコードした文字列
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string FileData;
    }//FileStrVM1Struct
}
