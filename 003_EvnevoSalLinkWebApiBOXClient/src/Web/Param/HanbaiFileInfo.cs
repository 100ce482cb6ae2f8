using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Evnevo.PassProtect2;

namespace Evnevo.SalLinkWebApi.BOXClient.Web.Param
{
    /// <summary>
    /// 販売ファイル情報
    /// </summary>
    [DataContract]
    public class HanbaiFileInfo
    {
        /// <summary>
        /// 登録日時
        /// </summary>
        [DataMember(Name = "UpdateDate")]
        public string UpdateDate { get; set; }
        /// <summary>
        /// 登録番号
        /// </summary>
        [DataMember(Name = "RegistratedNumber")]
        public string RegistratedNumber { get; set; }
        /// <summary>
        /// 取引先名
        /// </summary>
        [DataMember(Name = "TorihikisakiName")]
        public string TorihikisakiName { get; set; }
        /// <summary>
        /// 案件名
        /// </summary>
        [DataMember(Name = "AnkenNo")]
        public string AnkenNo { get; set; }
        /// <summary>
        /// 件名
        /// </summary>
        [DataMember(Name = "Subject")]
        public string Subject { get; set; }
        /// <summary>
        /// メモ
        /// </summary>
        [DataMember(Name = "Memo")]
        public string Memo { get; set; }
        /// <summary>
        /// 取引年月日
        /// </summary>
        [DataMember(Name = "TorihikiDate")]
        public int TorihikiDate { get; set; }
        /// <summary>
        /// 取引金額
        /// </summary>
        [DataMember(Name = "TorihikiAmt")]
        public long TorihikiAmt { get; set; }
        /// <summary>
        /// 取引金額（サブ）
        /// </summary>
        [DataMember(Name = "TorihikiAmtSub")]
        public long TorihikiAmtSub { get; set; }
        /// <summary>
        /// 源泉税額
        /// </summary>
        [DataMember(Name = "GensenZeigaku")]
        public long GensenZeigaku { get; set; }
        /// <summary>
        /// 消費税8％
        /// </summary>
        [DataMember(Name = "Shohizei08")]
        public long Shohizei08 { get; set; }
        /// <summary>
        /// 消費税10％
        /// </summary>
        [DataMember(Name = "Shohizei10")]
        public long Shohizei10 { get; set; }
        /// <summary>
        /// 端数処理
        /// </summary>
        [DataMember(Name = "RoundType")]
        public byte RoundType { get; set; }
        /// <summary>
        /// 赤伝・黒伝フラグ
        /// </summary>
        [DataMember(Name = "FlgHakko")]
        public byte FlgHakko { get; set; }
        /// <summary>
        /// eTrading取り込みフラグ
        /// </summary>
        [DataMember(Name = "FlgEtrading")]
        public byte FlgEtrading { get; set; }
        /// <summary>
        /// 取引区分
        /// </summary>
        [DataMember(Name = "Kubun")]
        public string Kubun { get; set; }
        /// <summary>
        /// 消費税額計（取引金額（サブ）の整数部×消費税率８％）
        /// </summary>
        [DataMember(Name = "TaxAtmSub1")]
        public long TaxAtmSub1 { get; set; }
        /// <summary>
        /// 消費税額計（取引金額（サブ）の整数部×消費税率10％）
        /// </summary>
        [DataMember(Name = "TaxAtmSub2")]
        public long TaxAtmSub2 { get; set; }
        /// <summary>
        /// 消費税額計（0indexが持つ請求金額（明細の整数部×消費税率８％）をIndex毎に足しこんだ値）
        /// </summary>
        [DataMember(Name = "SubTotalAtm08")]
        public long SubTotalAtm08 { get; set; }
        /// <summary>
        /// 消費税額計（0indexが持つ請求金額（明細の整数部×消費税率10％）をIndex毎に足しこんだ値）
        /// </summary>
        [DataMember(Name = "SubTotalAtm10")]
        public long SubTotalAtm10 { get; set; }
        /// <summary>
        /// 添付ファイル数
        /// </summary>
        [DataMember(Name = "FileCount")]
        public int FileCount { get; set; }
        /// <summary>
        /// ファイル情報リスト
        /// </summary>
        [DataMember(Name = "FileInfoList")]
        public List<FileStr> FileInfoList { get; set; }
        /// <summary>
        /// 課税ステータス
        /// </summary>
        [DataMember(Name = "TaxStatus")]
        public byte TaxStatus { get; set; }
        /// <summary>
        /// 明細情報リスト
        /// </summary>
        [DataMember(Name = "VoucherInfoList")]
        public List<VoucherInfo> VoucherInfoList { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HanbaiFileInfo()
        {
            // Both lists start empty rather than null, so callers can add attachments and line
            // items straight away and an empty list serializes as [] rather than null.
            FileInfoList = new List<FileStr>();
            VoucherInfoList = new List<VoucherInfo>();
        }

        /// <summary>
        /// 販売UUID
        /// </summary>
        [DataMember(Name = "HabaiUuid")]
        public string HabaiUuid { get; set; }
        /// <summary>
        /// 削除コード
        /// </summary>
        [DataMember(Name = "FlgDel")]
        public byte FlgDel { get; set; }
        /// <summary>
        /// 削除日時
        /// </summary>
        [DataMember(Name = "DelDate")]
        public string DelDate { get; set; }
        /// <summary>
        /// 削除担当者
        /// </summary>
        [DataMember(Name = "DelMen")]
        public string DelMen { get; set; }
        /// <summary>
        /// 削除理由
        /// </summary>
        [DataMember(Name = "DelReason")]
        public string DelReason { get; set; }
    }

    /// <summary>
    /// ファイル情報
    /// </summary>
    [DataContract]
    public class FileStr
    {
        /// <summary>
        /// ファイル名
        /// </summary>
        [DataMember(Name = "FileName")]
        public string FileName { get; set; }
        /// <summary>
        /// ファイルデータ
        /// </summary>
        [DataMember(Name = "FileData")]
        public string FileData { get; set; }
    }

    /// <summary>
    /// 明細情報
    /// </summary>
    [DataContract]
    public class VoucherInfo
    {
        /// <summary>
        /// 明細行
        /// </summary>
        [DataMember(Name = "DetailLine")]
        public short DetailLine { get; set; }
        /// <summary>
        /// 摘要
        /// </summary>
        [DataMember(Name = "DetailContent")]
        public string DetailContent { get; set; }
        /// <summary>
        /// 請求区分
        /// </summary>
        [DataMember(Name = "DetailKubun")]
        public byte DetailKubun { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        [DataMember(Name = "ItemCount")]
        public decimal ItemCount { get; set; }
        /// <summary>
        /// 単位
        /// </summary>
        [DataMember(Name = "ItemUnit")]
        public string ItemUnit { get; set; }
        /// <summary>
        /// 単価
        /// </summary>
        [DataMember(Name = "ItemUnitPrice")]
        public decimal ItemUnitPrice { get; set; }
        /// <summary>
        /// 税情報
        /// </summary>
        [DataMember(Name = "ItemTaxInfo")]
        public string ItemTaxInfo { get; set; }
        /// <summary>
        /// 消費税率
        /// </summary>
        [DataMember(Name = "TaxRate")]
        public byte TaxRate { get; set; }
        /// <summary>
        /// 金額
        /// </summary>
        [DataMember(Name = "ItemPrice")]
        public long ItemPrice { get; set; }
    }
}
