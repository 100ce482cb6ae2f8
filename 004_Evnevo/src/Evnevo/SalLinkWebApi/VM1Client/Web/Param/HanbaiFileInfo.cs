/*
 * Carries one sales record for upload: header text, a transaction date as an int, money amounts as
 * long and flags as byte, plus lists of attached files and voucher detail lines. Every property is
 * a DataMember whose wire key is set explicitly to its name, so renaming a property does not
 * change the JSON key but changing a Name does.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Param
{
    [DataContract]
    public class HanbaiFileInfo
    {
        [DataMember(Name = "UpdateDate")]
        public string UpdateDate { get; set; }

        [DataMember(Name = "RegistratedNumber")]
        public string RegistratedNumber { get; set; }

        [DataMember(Name = "TorihikisakiName")]
        public string TorihikisakiName { get; set; }

        [DataMember(Name = "AnkenNo")]
        public string AnkenNo { get; set; }

        [DataMember(Name = "Subject")]
        public string Subject { get; set; }

        [DataMember(Name = "Memo")]
        public string Memo { get; set; }

        /// <summary>
        /// UpdateDate and DelDate are strings, but this date is an integer.
        /// </summary>
        [DataMember(Name = "TorihikiDate")]
        public int TorihikiDate { get; set; }

        [DataMember(Name = "TorihikiAmt")]
        public long TorihikiAmt { get; set; }

        [DataMember(Name = "TorihikiAmtSub")]
        public long TorihikiAmtSub { get; set; }

        [DataMember(Name = "GensenZeigaku")]
        public long GensenZeigaku { get; set; }

        [DataMember(Name = "Shohizei08")]
        public long Shohizei08 { get; set; }

        [DataMember(Name = "Shohizei10")]
        public long Shohizei10 { get; set; }

        [DataMember(Name = "RoundType")]
        public byte RoundType { get; set; }

        [DataMember(Name = "FlgHakko")]
        public byte FlgHakko { get; set; }

        [DataMember(Name = "FlgEtrading")]
        public byte FlgEtrading { get; set; }
        
        [DataMember(Name = "Kubun")]
        public string Kubun { get; set; }

        [DataMember(Name = "TaxAtmSub1")]
        public long TaxAtmSub1 { get; set; }

        [DataMember(Name = "TaxAtmSub2")]
        public long TaxAtmSub2 { get; set; }

        [DataMember(Name = "SubTotalAtm08")]
        public long SubTotalAtm08 { get; set; }

        [DataMember(Name = "SubTotalAtm10")]
        public long SubTotalAtm10 { get; set; }

        /// <summary>
        /// FileCount is set on its own; nothing here keeps it equal to FileInfoList.Count.
        /// </summary>
        [DataMember(Name = "FileCount")]
        public int FileCount { get; set; }
        
        [DataMember(Name = "FileInfoList")]
        public List<FileStr> FileInfoList { get; set; }
        
        [DataMember(Name = "TaxStatus")]
        public byte TaxStatus { get; set; }
        
        [DataMember(Name = "VoucherInfoList")]
        public List<VoucherInfo> VoucherInfoList { get; set; }

        /// <summary>
        /// The lists start empty so callers can add items at once. Json.NET runs this constructor
        /// when deserializing, but DataContractSerializer does not, so with that serializer a list
        /// whose key is absent stays null.
        /// </summary>
        public HanbaiFileInfo()
        {
            // Initialize List from Constructor
            FileInfoList = new List<FileStr>();
            VoucherInfoList = new List<VoucherInfo>();
        }

        /// <summary>
        /// The key keeps the spelling HabaiUuid, which the receiving side must match.
        /// </summary>
        [DataMember(Name = "HabaiUuid")]
        public string HabaiUuid { get; set; }

        /// <summary>
        /// Deletion is carried as fields: FlgDel, with the date, person and reason as strings.
        /// </summary>
        [DataMember(Name = "FlgDel")]
        public byte FlgDel { get; set; }

        [DataMember(Name = "DelDate")]
        public string DelDate { get; set; }

        [DataMember(Name = "DelMen")]
        public string DelMen { get; set; }

        [DataMember(Name = "DelReason")]
        public string DelReason { get; set; }
    }
}
