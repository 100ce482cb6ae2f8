/*
 * Carries one file upload request: the Token and TokenGUID pair, a SeikyusyoGUID, the file name,
 * the file contents as a string and an index. Public properties hold the values, and private
 * DataMember wrappers expose them to serialization under the same names. Every string passes
 * through ToStringExt. WebFacade.SendFile copies each of its arguments into one of these
 * properties.
 */
using Evnevo.INVWebApi.Client.Extensions;
using System.Runtime.Serialization;

namespace Evnevo.INVWebApi.Client.Web.Param
{
    [DataContract]
    internal class SendFileParam
    {
        [DataMember(Name = "Token")]
        private string TokenDataMember { get { return this.Token.ToStringExt(); } set { this.Token = value.ToStringExt(); } }
        [DataMember(Name = "TokenGUID")]
        private string TokenGUIDDataMember { get { return this.TokenGUID.ToStringExt(); } set { this.TokenGUID = value.ToStringExt(); } }
        [DataMember(Name = "SeikyusyoGUID")]
        private string SeikyusyoGUIDDataMember { get { return this.SeikyusyoGUID.ToStringExt(); } set { this.SeikyusyoGUID = value.ToStringExt(); } }
        [DataMember(Name = "FileName")]
        private string FileNameDataMember { get { return this.FileName.ToStringExt(); } set { this.FileName = value.ToStringExt(); } }
        /// <summary>
        /// FileData is a string, not a byte array, so binary content has to be turned into text
        /// before it is assigned.
        /// </summary>
        [DataMember(Name = "FileData")]
        private string FileDataDataMember { get { return this.FileData.ToStringExt(); } set { this.FileData = value.ToStringExt(); } }
        /// <summary>
        /// IndexFile is an int and is copied as is, without ToStringExt.
        /// </summary>
        [DataMember(Name = "IndexFile")]
        private int IndexFileDataMember { get { return this.IndexFile; } set { this.IndexFile = value; } }

        [IgnoreDataMember]
        public string Token { get; set; }
        [IgnoreDataMember]
        public string TokenGUID { get; set; }
        [IgnoreDataMember]
        public string SeikyusyoGUID { get; set; }
        [IgnoreDataMember]
        public string FileName { get; set; }
        [IgnoreDataMember]
        public string FileData { get; set; }
        [IgnoreDataMember]
        public int IndexFile { get; set; }
        /// <summary>
        /// Unlike AuthParam, the strings here start empty rather than null.
        /// </summary>
        public SendFileParam()
        {
            Token = string.Empty;
            TokenGUID = string.Empty;
            FileName = string.Empty;
            SeikyusyoGUID = string.Empty;
            FileData = string.Empty;
            IndexFile = 0;
        }
    }
}
