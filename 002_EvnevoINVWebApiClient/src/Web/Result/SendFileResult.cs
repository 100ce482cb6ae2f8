/*
 * Upload response carrying a BlobPath string, which starts empty and passes through ToStringExt.
 * WebFacade.SendFile returns it through its blobPath out parameter.
 */
using System.Runtime.Serialization;
using Evnevo.INVWebApi.Client.Extensions;

namespace Evnevo.INVWebApi.Client.Web.Result
{
    [DataContract]
    internal class SendFileResult
    {
        [DataMember(Name = "BlobPath")]
        private string BlobPathDataMember
        {
            get { return this.BlobPath.ToStringExt(); }
            set { this.BlobPath = value.ToStringExt(); }
        }

        [IgnoreDataMember]
        public string BlobPath { get; set; }

        public SendFileResult()
        {
            this.BlobPath = string.Empty;
        }
    }
}
