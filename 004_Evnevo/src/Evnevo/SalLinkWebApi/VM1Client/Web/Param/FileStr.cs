/*
 * Data contract for one file, holding a name and its data as a string, listed in
 * HanbaiFileInfo.FileInfoList.
 */
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Param
{
    [DataContract]
    public class FileStr
    {
        [DataMember(Name = "FileName")]
        public string FileName { get; set; }

        [DataMember(Name = "FileData")]
        public string FileData { get; set; }

        public FileStr()
        {

        }
    }
}
