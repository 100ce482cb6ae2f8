/*
 * Describes one voucher detail line in HanbaiFileInfo.VoucherInfoList. The quantity and unit price
 * are decimal, the line total ItemPrice is Int64, and TaxRate is a byte, so it holds whole numbers
 * from 0 to 255.
 */
using System;
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Param
{
    [DataContract]
    public class VoucherInfo
    {
        [DataMember(Name = "DetailLine")]
        public short DetailLine { get; set; }

        [DataMember(Name = "DetailContent")]
        public string DetailContent { get; set; }

        [DataMember(Name = "DetailKubun")]
        public byte DetailKubun { get; set; }

        [DataMember(Name = "ItemCount")]
        public Decimal ItemCount { get; set; }

        [DataMember(Name = "ItemUnit")]
        public string ItemUnit { get; set; }

        [DataMember(Name = "ItemUnitPrice")]
        public decimal ItemUnitPrice { get; set; }

        [DataMember(Name = "ItemTaxInfo")]
        public string ItemTaxInfo { get; set; }

        [DataMember(Name = "TaxRate")]
        public byte TaxRate { get; set; }

        /// <summary>
        /// Nothing here derives ItemPrice from ItemCount and ItemUnitPrice; the caller sets it.
        /// </summary>
        [DataMember(Name = "ItemPrice")]
        public Int64 ItemPrice { get; set; }
    }
}
