namespace Evnevo.INVWebApi.Client.ComStruct
{
    //DB格納版
    /// <summary>
    /// WebApi用HTTPリクエストデータ
    /// </summary>
    public class SendMailHttpRequestData
    {
        /// <summary>
        /// メール送信時に付与するデータ構成体クラス変数
        /// </summary>
        public SendMailHttpParameter SendMailHttpData { get; set; }

        /// <summary>
        /// Creates the parameter object up front, so callers can set its fields without a null
        /// check.
        /// </summary>
        public SendMailHttpRequestData()
        {
            SendMailHttpData = new SendMailHttpParameter();
        }
    }

    /// <summary>
    /// メール送信時に付与するデータ構成体クラス
    /// </summary>
    public class SendMailHttpParameter
    {
        /// <summary>
        /// メール送信年月(YYYYMMDD形式)
        /// </summary>
        public string Yesterday { get; set; }
        /// <summary>
        /// メール宛先
        /// </summary>
        public string MailTo { get; set; }
        /// <summary>
        /// メールタイトル
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// メール本文
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Every string starts empty rather than null, so a field left unset is serialized as ""
        /// instead of null.
        /// </summary>
        public SendMailHttpParameter()
        {
            Yesterday = string.Empty;
            MailTo = string.Empty;
            Title = string.Empty;
            Body = string.Empty;
        }
    }
}
