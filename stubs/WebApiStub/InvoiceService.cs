// スタンドイン: 適格請求書発行事業者公表システム Web-API (Ver.1) の num / valid / diff.
// 登録データは Data/invoice.json (値はすべて文字列、実サービスと同じ).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebApiStub
{
    /// <summary>
    /// 登録番号の公表 Web-API
    /// </summary>
    public class InvoiceService
    {
        private readonly List<JObject> _records;

        public InvoiceService(string dataFile)
        {
            _records = JArray.Parse(File.ReadAllText(dataFile)).Cast<JObject>().ToList();
        }

        /// <summary>
        /// 要求を処理し、HTTPステータスを返す
        /// </summary>
        public int Handle(string endpoint, NameValueCollection q, out string reply)
        {
            reply = "bad request";
            if (string.IsNullOrEmpty(q["id"]))
            {
                reply = "forbidden: id";
                return 403;
            }
            if (q["type"] != "21")
            {
                return 400;
            }
            List<string> numbers = (q["number"] ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            IEnumerable<JObject> found;
            switch (endpoint)
            {
                case "num":
                    if (numbers.Count == 0) return 400;
                    found = _records.Where(r => numbers.Contains(S(r, "registratedNumber")) && (q["history"] == "1" || S(r, "latest") == "1"));
                    break;
                case "valid":
                    string day = q["day"];
                    if (numbers.Count == 0 || string.IsNullOrEmpty(day)) return 400;
                    found = numbers.Select(n => _records
                            .Where(r => S(r, "registratedNumber") == n && string.CompareOrdinal(S(r, "updateDate"), day) <= 0)
                            .OrderBy(r => S(r, "updateDate")).LastOrDefault())
                        .Where(r => r != null);
                    break;
                case "diff":
                    string from = q["from"], to = q["to"];
                    if (string.IsNullOrEmpty(from) || string.IsNullOrEmpty(to)) return 400;
                    found = _records.Where(r => string.CompareOrdinal(S(r, "updateDate"), from) >= 0 && string.CompareOrdinal(S(r, "updateDate"), to) <= 0);
                    break;
                default:
                    reply = "not found";
                    return 404;
            }
            List<JObject> list = found.ToList();
            reply = JsonConvert.SerializeObject(new JObject
            {
                ["lastUpdateDate"] = _records.Max(r => S(r, "updateDate")),
                ["count"] = list.Count.ToString(),
                ["divideNumber"] = "1",
                ["divideSize"] = "1",
                ["announcement"] = new JArray(list),
            });
            return 200;
        }

        private static string S(JObject r, string key)
        {
            return (string)r[key] ?? string.Empty;
        }
    }
}
