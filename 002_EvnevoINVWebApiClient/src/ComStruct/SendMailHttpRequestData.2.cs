using Newtonsoft.Json;

namespace Evnevo.INVWebApi.Client.ComStruct
{
    /// <summary>
    /// リクエストパラメータ(登録処理)
    /// </summary>
    public class SendMailHttpRequestData
    {
        /// <summary>
        /// DaTa
        /// </summary>
        public SendMailHttpParameter SendMailHttpData { get; set; }
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SendMailHttpRequestData()
        {
            // The nested parameter object is created up front, so serializing a fresh request
            // never contains a null SendMailHttpData.
            this.SendMailHttpData = new SendMailHttpParameter();
        }
    }

    /// <summary>
    /// SendMailHttpRequestData
    /// </summary>
    public class SendMailHttpParameter
    {
        /// <summary>
        /// 前日年月日
        /// </summary>
        public string Yesterday { get; set; }
        /// <summary>
        /// 宛先
        /// </summary>
        public string MailTo { get; set; }
        /// <summary>
        /// 件名
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 本文
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SendMailHttpParameter()
        {
            // Fields default to empty strings rather than null, so serialization emits "" for any
            // field left unset.
            Yesterday = string.Empty;
            MailTo = string.Empty;
            Title = string.Empty;
            Body = string.Empty;
        }
    }
}
