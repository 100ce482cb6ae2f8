// スタンドイン: INV メール Web-API (002). アカウント、送信元ドメイン、抑止リストは Data/invmail.json.
// ファイルは分割で受け取り IndexFile の順に連結し、登録したメールとともにメモリに保持する.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace WebApiStub
{
    /// <summary>
    /// INV メール Web-API
    /// </summary>
    public class InvMailService : ProtectedService
    {
        /// <summary>メール送信結果: 送信済み</summary>
        public const int MailSent = 1;
        /// <summary>メール送信結果: 抑止リストの宛先があり送信せず</summary>
        public const int MailSuppressed = 9;

        private readonly JObject _data;
        private readonly object _lock = new object();
        private readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();
        private readonly Dictionary<string, SortedDictionary<int, byte[]>> _blobs = new Dictionary<string, SortedDictionary<int, byte[]>>();

        /// <summary>登録されたメール (TokenGUID, SeikyusyoGUID, BlobPath, FileName, Emails)</summary>
        public List<JObject> Mails { get; } = new List<JObject>();

        /// <summary>送られた登録通知メール</summary>
        public List<JObject> Notices { get; } = new List<JObject>();

        public InvMailService(string dataFile)
            : base("YOUR_DB_ENCRYPTION_PASSWORD")
        {
            _data = JObject.Parse(File.ReadAllText(dataFile));
        }

        /// <summary>
        /// 連結したファイルの中身
        /// </summary>
        public byte[] Blob(string blobPath)
        {
            lock (_lock)
            {
                return _blobs[blobPath].Values.SelectMany(b => b).ToArray();
            }
        }

        protected override string Dispatch(string endpoint, JObject p)
        {
            string[] parts = endpoint.Split('/');
            string name = parts[0];
            string token = name == "SendFile" ? (string)p["Token"] : parts.Length > 1 ? parts[1] : null;
            lock (_lock)
            {
                if (name == "Auth")
                {
                    bool known = _data["accounts"].Any(a => (string)a["ProductKey"] == (string)p["ProductKey"] && (string)a["Password"] == (string)p["Password"]);
                    if (!known)
                    {
                        return Reply(32, "認証に失敗しました", null);
                    }
                    string newToken = Guid.NewGuid().ToString("N");
                    _tokens[newToken] = (string)p["ProductKey"];
                    return Reply(0, null, new JObject { ["Token"] = newToken, ["TokenGUID"] = Guid.NewGuid().ToString() });
                }
                if (token == null || !_tokens.ContainsKey(token))
                {
                    return Reply(32, "認証トークンが不正です", null);
                }
                switch (name)
                {
                    case "SendFile":
                        string blobPath = p["TokenGUID"] + "/" + p["SeikyusyoGUID"] + "/" + p["FileName"];
                        if (!_blobs.ContainsKey(blobPath))
                        {
                            _blobs[blobPath] = new SortedDictionary<int, byte[]>();
                        }
                        _blobs[blobPath][(int)p["IndexFile"]] = Convert.FromBase64String((string)p["FileData"]);
                        return Reply(0, null, new JObject { ["BlobPath"] = blobPath });
                    case "RegistSendMail":
                        return RegistSendMail(p);
                    case "GetMailDomain":
                        return Reply(0, null, new JObject { ["MailDomainList"] = new JArray(_data["mailDomains"].Select(d => new JObject { ["Domain"] = d })) });
                    case "CheckSuppressionList":
                        foreach (JObject m in p["MailSuppressionList"])
                        {
                            if (IsSuppressed((string)m["Mail"])) m["Mail"] = string.Empty;
                        }
                        return Reply(0, null, new JObject { ["MailSuppressionList"] = p["MailSuppressionList"] });
                    case "DownloadFile":
                        var files = Find(p["DownloadFileInfoList"]).Select(m => new JObject
                        {
                            ["PdfData"] = Convert.ToBase64String(Blob((string)m["BlobPath"])),
                            ["Path"] = m["SeikyusyoGUID"] + "_" + m["FileName"],
                        });
                        return Reply(0, null, new JObject { ["FilePDFList"] = new JArray(files) });
                    case "CheckMail":
                        var results = Find(p["SearchMailInfoList"]).Select(m => new JObject
                        {
                            ["TokenGUID"] = m["TokenGUID"],
                            ["SeikyusyoGUID"] = m["SeikyusyoGUID"],
                            ["MailResult"] = m["Emails"].Any(e => IsSuppressed((string)e)) ? MailSuppressed : MailSent,
                            ["TransientCount"] = 0,
                        });
                        return Reply(0, null, new JObject { ["ResultMailInfoList"] = new JArray(results) });
                    case "SendMail":
                        Notices.Add(p);
                        return Reply(0, null, new JObject());
                }
            }
            return Reply(2, "不明な要求です: " + endpoint, null);
        }

        private string RegistSendMail(JObject p)
        {
            JArray basics = (JArray)p["BasicInfoList"];
            JArray mails = (JArray)p["MailInfoList"];
            if (basics == null || mails == null || basics.Count != mails.Count)
            {
                return Reply(2, "引数が正しくありません", null);
            }
            foreach (JObject basic in basics)
            {
                if (!_blobs.ContainsKey((string)basic["FileInfo"] ?? string.Empty))
                {
                    return Reply(50, "ファイルが登録されていません: " + basic["FileInfo"], null);
                }
            }
            for (int i = 0; i < basics.Count; i++)
            {
                var emails = mails[i]["SendInfoList"].SelectMany(s => new[] { s["Email"] }.Concat(s["CC"] ?? new JArray()));
                foreach (var form in mails[i]["FormInfoList"])
                {
                    Mails.Add(new JObject
                    {
                        ["TokenGUID"] = basics[i]["TokenGUID"],
                        ["SeikyusyoGUID"] = form["SeikyusyoGUID"],
                        ["BlobPath"] = basics[i]["FileInfo"],
                        ["FileName"] = basics[i]["FileName"],
                        ["Emails"] = new JArray(emails),
                    });
                    Console.WriteLine("RegistSendMail: {0} {1}, file {2} bytes", form["SeikyusyoGUID"], basics[i]["FileName"], Blob((string)basics[i]["FileInfo"]).Length);
                }
            }
            return Reply(0, null, new JObject());
        }

        private IEnumerable<JObject> Find(JToken keys)
        {
            return keys.SelectMany(k => Mails.Where(m => (string)m["TokenGUID"] == (string)k["TokenGUID"] && (string)m["SeikyusyoGUID"] == (string)k["SeikyusyoGUID"])).ToList();
        }

        private bool IsSuppressed(string mail)
        {
            return _data["suppression"].Any(s => string.Equals((string)s, (mail ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
        }
    }
}
