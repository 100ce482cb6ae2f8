using System;
using System.Runtime.InteropServices;

namespace Quanevex.SalLinkWebApi.VM1Client.ComStruct
{
    /// <summary>
    /// 伝票情報構造体
    /// </summary>
    [ComVisible(true)]
    public struct VoucherInfoVM1Struct
    {
        /// <summary>
        /// 明細行
        /// </summary>
        [MarshalAs(UnmanagedType.I2)]
        public Int16 DetailLine;

        /// <summary>
        /// 明細区分
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public byte DetailKubun;

        /// <summary>
        /// 明細内容
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DetailContent;

        /// <summary>
        /// 品数
        /// </summary>
        [MarshalAs(UnmanagedType.Currency)]
        public decimal ItemCount;

        /// <summary>
        /// 品単位
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ItemUnit;

        /// <summary>
        /// 品単価
        /// </summary>
        [MarshalAs(UnmanagedType.Currency)]
        public decimal ItemUnitPrice;

        /// <summary>
        /// 品内税情報
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ItemTaxInfo;

        /// <summary>
        /// 税率
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public byte TaxRate;

        /// <summary>
        /// 品金額
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long ItemPrice;
    }
}
