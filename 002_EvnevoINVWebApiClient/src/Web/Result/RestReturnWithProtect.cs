/*
 * Envelope read from an API reply, where errCode, errMessage, result and getTime map to ErrCode,
 * ErrMessage, Result and GetTime. StatusCode and ErrorCodeUpdateManualy carry no DataMember, so
 * only code can set them. WebFacade reads only ErrMessage from this envelope and copies it into
 * errMsg when it is not empty.
 */
using System.Runtime.Serialization;
using Evnevo.INVWebApi.Client.Extensions;

namespace Evnevo.INVWebApi.Client.Web.Result
{
    [DataContract]
    internal class RestReturnWithProtect
    {
        [DataMember(Name = "errCode")]
        private int ErrCodeDataMember { get { return this.ErrCode; } set { this.ErrCode = value; } }
        [DataMember(Name = "errMessage")]
        private string ErrMessageDataMember { get { return this.ErrMessage.ToStringExt(); } set { this.ErrMessage = value.ToStringExt(); } }
        [DataMember(Name = "result")]
        private string ResultDataMember { get { return this.Result.ToStringExt(); } set { this.Result = value.ToStringExt(); } }
        [DataMember(Name = "getTime")]
        private string GetTimeDataMember { get { return this.GetTime.ToStringExt(); } set { this.GetTime = value.ToStringExt(); } } 

        [IgnoreDataMember]
        public int ErrCode { get; set; }
        [IgnoreDataMember]
        public string ErrMessage { get; set; }
        [IgnoreDataMember]
        public string Result { get; set; }
        [IgnoreDataMember]
        public string GetTime { get; set; }
        [IgnoreDataMember]
        public int StatusCode { get; set; }
        [IgnoreDataMember]
        public bool ErrorCodeUpdateManualy { get; set; }


        /// <summary>
        /// ErrCode and StatusCode start at -1 rather than 0, so a reply that never set them can
        /// still be told apart from a zero code.
        /// </summary>
        public RestReturnWithProtect()
        {
            ErrCode = -1;
            ErrMessage = null;
            Result = null;
            GetTime = null;
            StatusCode = -1;
            ErrorCodeUpdateManualy = false;
        }
    } 
}
