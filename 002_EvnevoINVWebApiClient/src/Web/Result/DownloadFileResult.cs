/*
 * Download response whose FilePDFList member is read into FilePDF objects, each pairing the file
 * bytes with a Path string. The list starts empty, and WebFacade.DownloadFile hands it back to the
 * caller through pdfList.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evnevo.INVWebApi.Client.Web.Result
{
    [DataContract]
    internal class DownloadFileResult
    {
        [DataMember(Name = "FilePDFList")]
        private List<FilePDF> FilePDFListData { get { return this.FilePDFList; } set { this.FilePDFList = value; } }

        [IgnoreDataMember]
        public List<FilePDF> FilePDFList { get; set; }

        public DownloadFileResult()
        {
            this.FilePDFList = new List<FilePDF>();
        }
    }

    public class FilePDF
    {
        public byte[] PdfData;
        public string Path;
    }
}
