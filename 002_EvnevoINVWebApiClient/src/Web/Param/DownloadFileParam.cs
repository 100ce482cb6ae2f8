/*
 * Request body naming the files to download, where each DownloadFileInfoStr pairs a TokenGUID with
 * a SeikyusyoGUID. The list starts empty, so entries can be added without a null check.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Evnevo.INVWebApi.Client.Web.Param
{
    internal class DownloadFileParam
    {
        [JsonProperty("DownloadFileInfoList")]
        public List<DownloadFileInfoStr> DownloadFileInfoList { get; set; }


        public DownloadFileParam()
        {
            DownloadFileInfoList = new List<DownloadFileInfoStr>();
        }
    }

    public class DownloadFileInfoStr
    {
        [JsonProperty("TokenGUID")]
        public string TokenGUID { get; set; }
        [JsonProperty("SeikyusyoGUID")]
        public string SeikyusyoGUID { get; set; }
    }
}
