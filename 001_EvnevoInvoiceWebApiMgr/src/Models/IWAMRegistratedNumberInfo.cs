using Newtonsoft.Json;

namespace Evnevo.InvoiceWebApiMgr.Models
{
    /// <summary>
    /// 接続IDとデータ取得日
    /// </summary>
    public class IWAMAnnouncement : IWAMRegistratedNumberInfo
    {
        /// <summary>
        /// The connection ID and the request date travel with the parsed response. The ID stays
        /// internal; the request date and the response are read by the caller.
        /// </summary>
        internal string sID;
        public string sRequestDate;
        public IWAMRegistratedNumber.ResponseData aResposeData;
    }

    /// <summary>
    /// This class has no members. Results are passed through the out parameter typed as this class;
    /// the object handed back is an IWAMAnnouncement.
    /// </summary>
    public class IWAMRegistratedNumberInfo
    {
        public IWAMRegistratedNumberInfo()
        {
        }
    }
}
