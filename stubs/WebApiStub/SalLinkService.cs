// スタンドイン: VM1 連携 Web-API (004). アカウントと事業所は Data/salink.json.
// 認証はデータのアカウントとの照合だけのスタンドイン. アップロードされた販売仕入情報はメモリに保持する.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace WebApiStub
{
    /// <summary>
    /// VM1 連携 Web-API
    /// </summary>
    public class SalLinkService : ProtectedService
    {
        private readonly JObject _data;
        private readonly object _lock = new object();
        private readonly Dictionary<string, JObject> _tokens = new Dictionary<string, JObject>();
        private int _groupSeq;

        /// <summary>受け付けた要求 (接頭辞/名前、例 "vm1s/SalAuth")</summary>
        public List<string> Requests { get; } = new List<string>();

        /// <summary>アップロードされた販売仕入情報 (UniKCd, GroupNo, Record)</summary>
        public List<JObject> Uploads { get; } = new List<JObject>();

        public SalLinkService(string dataFile)
            : base("<PASSPROTECT_COMMON_PASSWORD>")
        {
            _data = JObject.Parse(File.ReadAllText(dataFile));
        }

        /// <summary>
        /// 接頭辞 (vm1, vm1s) 付きの要求を処理する
        /// </summary>
        public string Handle(string prefix, string endpoint, string body)
        {
            lock (_lock)
            {
                Requests.Add(prefix + "/" + endpoint);
            }
            return Handle(endpoint, body);
        }

        protected override string Dispatch(string endpoint, JObject p)
        {
            lock (_lock)
            {
                if (endpoint == "SalAuth")
                {
                    string password = Decrypt((string)p["Password"] ?? string.Empty);
                    JObject account = _data["accounts"].Cast<JObject>().FirstOrDefault(a =>
                        (string)a["KikCd"] == (string)p["KikCd"] && (string)a["UserId"] == (string)p["UserId"] && (string)a["Password"] == password);
                    if (account == null)
                    {
                        return Reply(32, "認証に失敗しました", null);
                    }
                    string token = Guid.NewGuid().ToString("N");
                    _tokens[token] = account;
                    return Reply(0, null, new JObject { ["Token"] = token, ["JigyoshoList"] = account["Jigyosho"] });
                }
                string sToken = (string)p["Token"];
                if (string.IsNullOrEmpty(sToken))
                {
                    return Reply(40, "認証トークンが送られていません", null);
                }
                JObject owner;
                if (!_tokens.TryGetValue(sToken, out owner))
                {
                    return Reply(32, "認証トークンが不正です", null);
                }
                if (endpoint == "DeAuth")
                {
                    _tokens.Remove(sToken);
                    return Reply(0, null, new JObject());
                }
                long uniKCd = (long?)p["UniKCd"] ?? 0;
                if (!owner["Jigyosho"].Any(j => (long)j["UniKCd"] == uniKCd))
                {
                    return Reply(61, "UniKCdが不正です", null);
                }
                switch (endpoint)
                {
                    case "JigyoshoAuth":
                        return Reply(0, null, new JObject { ["UniKCd"] = uniKCd });
                    case "HanbaiUpload":
                        JArray records = p["DataInfoList"] as JArray;
                        if (records == null || records.Count == 0)
                        {
                            return Reply(2, "販売仕入情報がありません", null);
                        }
                        string groupNo = (string)p["GroupNo"];
                        if (string.IsNullOrEmpty(groupNo))
                        {
                            groupNo = "G" + (++_groupSeq).ToString("0000");
                        }
                        foreach (JObject record in records)
                        {
                            Uploads.Add(new JObject { ["UniKCd"] = uniKCd, ["GroupNo"] = groupNo, ["Record"] = record });
                            Console.WriteLine("HanbaiUpload: UniKCd {0} GroupNo {1} {2}, attachments {3} bytes", uniKCd, groupNo, record["TorihikisakiName"],
                                (record["FileInfoList"] ?? new JArray()).Sum(f => Convert.FromBase64String((string)f["FileData"] ?? string.Empty).Length));
                        }
                        return Reply(0, null, new JObject { ["UniKCd"] = uniKCd, ["GroupNo"] = groupNo });
                }
            }
            return Reply(2, "不明な要求です: " + endpoint, null);
        }
    }
}
