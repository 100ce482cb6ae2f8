/*
 * Request body for looking up mail results, where each SearchMailInfoStr identifies a mail by
 * TokenGUID and SeikyusyoGUID. WebFacade.CheckMail assigns the caller's list to a property of this
 * name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Evnevo.INVWebApi.Client.Web.Param
{
    internal class SearchMailParam
    {
        [JsonProperty("SearchMailInfoList")]
        public List<SearchMailInfoStr> SearchMailInfoList { get; set; }

        public SearchMailParam()
        {
            SearchMailInfoList = new List<SearchMailInfoStr>();
        }
    }

    public class SearchMailInfoStr
    {
        [JsonProperty("TokenGUID")]
        public string TokenGUID { get; set; }
        [JsonProperty("SeikyusyoGUID")]
        public string SeikyusyoGUID { get; set; }
    }
}
