// スタンドイン: 暗号化された JSON を POST で受け、{"errCode","errMessage","result","getTime"} で答える
// Web-API (002, 004) の共通部分. 本文と result は Evnevo.PassProtect2 で暗号化される.
using System;
using Evnevo.PassProtect2;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebApiStub
{
    /// <summary>
    /// 暗号化 Web-API の共通処理
    /// </summary>
    public abstract class ProtectedService
    {
        private readonly string _password;

        protected ProtectedService(string password)
        {
            _password = password;
        }

        /// <summary>
        /// 要求本文を復号して処理し、応答の封筒を返す
        /// </summary>
        public string Handle(string endpoint, string body)
        {
            string msg;
            string json = Decode.DecryptStringAES(body, _password, out msg);
            if (!string.IsNullOrEmpty(msg))
            {
                return Reply(1, "データの復号化に失敗しました: " + msg, null);
            }
            return Dispatch(endpoint, JObject.Parse(json));
        }

        protected abstract string Dispatch(string endpoint, JObject param);

        /// <summary>
        /// 応答の封筒. result は暗号化した JSON (結果が無いときは "").
        /// </summary>
        protected string Reply(int errCode, string errMessage, object result)
        {
            string sResult = string.Empty;
            if (result != null)
            {
                string msg;
                sResult = Protect.EncryptStringAES(JsonConvert.SerializeObject(result), _password, out msg);
            }
            return JsonConvert.SerializeObject(new JObject
            {
                ["errCode"] = errCode,
                ["errMessage"] = errMessage ?? string.Empty,
                ["result"] = sResult,
                ["getTime"] = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
            });
        }

        protected string Decrypt(string src)
        {
            string msg;
            return Decode.DecryptStringAES(src, _password, out msg);
        }
    }
}
