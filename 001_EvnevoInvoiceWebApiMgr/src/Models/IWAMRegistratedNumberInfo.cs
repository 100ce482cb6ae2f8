using Newtonsoft.Json;

namespace Evnevo.InvoiceWebApiMgr.Models
{
    /// <summary>
    /// 接続IDとデータ取得日
    /// </summary>
    public class IWAMAnnouncement
    {
        /// <summary>
        /// The connection ID and the request date travel with the parsed response. These fields are
        /// internal, so code outside the assembly cannot read them.
        /// </summary>
        internal string sID;
        internal string sRequestDate;
        internal IWAMRegistratedNumber.ResponseData aResposeData;
    }

    /// <summary>
    /// This class has no members. Results are passed through the out parameter typed as this class.
    /// </summary>
    public class IWAMRegistratedNumberInfo
    {
        public IWAMRegistratedNumberInfo()
        {
        }
    }
}
