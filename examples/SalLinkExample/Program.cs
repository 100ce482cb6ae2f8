/*
 * Runs the sales-link client through one session and prints each call's result: sign-in, office
 * check, reading and uploading a sales JSON file, then sign-out. The token from Authenticate goes
 * to the office check, the upload and the sign-out. The same value 100001 is passed to both the
 * check and the upload.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;
using Quanevex.SalLinkWebApi.VM1Client;
using Quanevex.SalLinkWebApi.VM1Client.ComStruct;

namespace SalLinkExample
{
    /// <summary>
    /// SLCVM1Access を利用者と同じ順に呼ぶ例 (接続先は Quanevex.SalLinkWebApi.Client.config)
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            ISLCVM1Access access = new SLCVM1Access();
            string msg, err;
            Console.WriteLine("Init: " + access.Init(out msg) + " " + msg);

            var account = new SLCAccountVM1Struct { KikCd = "K001", UserId = "user01", Password = "pass01" };
            JigyoshoVM1Struct[] offices;
            string token;
            // A null office array prints as empty, so the run continues after a failed sign-in.
            Console.WriteLine("Authenticate: " + access.Authenticate(ref account, out offices, out token, out err) + " " + err);
            foreach (var office in offices ?? new JigyoshoVM1Struct[0])
            {
                Console.WriteLine("  " + office.UniKCd + " " + office.JigyoshoName);
            }

            long result;
            Console.WriteLine("JigyoshoAuth: " + access.JigyoshoAuth(token, 100001, out result, out err) + " " + result + " " + err);

            // 販売仕入情報JSON (Shift_JIS) の添付ファイル名をこのフォルダのパスにして読む
            Encoding sjis = Encoding.GetEncoding("Shift_JIS");
            JObject sales = JObject.Parse(File.ReadAllText(Path.Combine(dir, "sales.json"), sjis));
            // Selects every FileInfoList entry under every DataInfoList entry and makes its
            // FileData path absolute against the program folder.
            foreach (JToken file in sales.SelectTokens("DataInfoList[*].FileInfoList[*]"))
            {
                file["FileData"] = Path.Combine(dir, (string)file["FileData"]);
            }
            string jsonPath = Path.Combine(Path.GetTempPath(), "SalLinkExample_sales.json");
            File.WriteAllText(jsonPath, sales.ToString(), sjis);
            // Both the local read and the upload take this one-element array of paths, and the
            // upload also gets its length as the count.
            var paths = new[] { new JsonPathVM1Struct { FileData = jsonPath } };

            HanbaiDataInfoVM1Struct[] list;
            Console.WriteLine("GetDataJsonFile: " + access.GetDataJsonFile(paths, out list) + " " + (list == null ? 0 : list.Length) + " records");
            Console.WriteLine("HanbaiUploadData: " + access.HanbaiUploadData(token, 100001, paths, paths.Length, out result, out err) + " " + result + " " + err);
            Console.WriteLine("DeAuthenticate: " + access.DeAuthenticate(token, out err) + " " + err);
            Console.WriteLine("ChkConToNetVM1: " + access.ChkConToNetVM1());
            Console.WriteLine("OpenPortalURL: " + access.OpenPortalURL(ref account, "https://portal.example/", out err) + " " + err);
        }
    }
}
