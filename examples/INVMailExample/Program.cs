/*
 * Runs the mail client once through a full session and prints each call's result code and message.
 * The token from authentication is passed to most later calls. The token GUID is written into the
 * registration input and, with one fixed id, keys the status check and the PDF download. A failing
 * call's code is printed and the run goes on, and a null domain or result array prints as empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Evnevo.INVWebApi.Client;
using Evnevo.INVWebApi.Client.ComDef;
using Evnevo.INVWebApi.Client.ComStruct;
using Newtonsoft.Json.Linq;

namespace INVMailExample
{
    /// <summary>
    /// SendMailAccess を利用者と同じ順に呼ぶ例 (接続先は Evnevo.INVWebApi.Client.config)
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            ISendMailAccess access = new SendMailAccess();
            string msg, err;
            Console.WriteLine("Init: " + access.Init(out msg) + " " + msg);

            var account = new SendMailAccountStruct { ProductKey = "PK-0001-0001", Password = "pass0001", Token = "" };
            string token, tokenGuid;
            // account is passed by ref, so the call may change it. token and tokenGuid are outputs
            // used by the calls below.
            Console.WriteLine("AuthSendMail: " + access.AuthSendMail(ref account, out token, out tokenGuid, out err) + " " + err);

            DomainStruct[] domains;
            Console.WriteLine("GetMailDomain: " + access.GetMailDomain(token, out domains, out err) + " " + string.Join(", ", (domains ?? new DomainStruct[0]).Select(d => d.Domain)));

            Console.WriteLine("CheckInputEmail(customer@example.co.jp): " + access.CheckInputEmail("customer@example.co.jp"));
            string[] mailList = { "customer@example.co.jp", "bounce@example.com" };
            // mailList is passed by ref and printed after the call, so the output shows whatever
            // the call wrote back into it.
            Console.WriteLine("CheckSuppressionList: " + access.CheckSuppressionList(token, ref mailList, out err) + " " + string.Join(", ", mailList));

            // 入力JSON (Shift_JIS) に認証で得たトークンGUIDとファイルのパスを入れて登録する
            Encoding sjis = Encoding.GetEncoding("Shift_JIS");
            JObject input = JObject.Parse(File.ReadAllText(Path.Combine(dir, "input.json"), sjis));
            foreach (JObject basic in input["BasicInfoList"])
            {
                basic["TokenGUID"] = tokenGuid;
                basic["FileInfo"] = Path.Combine(dir, (string)basic["FileInfo"]);
            }
            // RegisterSendMail takes a file path, so the edited JSON is written as Shift_JIS to
            // the temp folder, overwriting any file from an earlier run.
            string jsonPath = Path.Combine(Path.GetTempPath(), "INVMailExample_input.json");
            File.WriteAllText(jsonPath, input.ToString(), sjis);
            Console.WriteLine("RegisterSendMail: " + access.RegisterSendMail(token, jsonPath, out err) + " " + err);

            // The same tokenGuid and the id SEIKYU-0001 key both this status search and the
            // download below, with a count of 1.
            var search = new[] { new SearchMailStruct { TokenGUID = tokenGuid, SshnFileUuid = "SEIKYU-0001" } };
            ResultMailStruct[] results;
            Console.WriteLine("CheckMail: " + access.CheckMail(token, search, search.Length, out results, out err));
            foreach (var r in results ?? new ResultMailStruct[0])
            {
                Console.WriteLine("  " + r.SeikyusyoGUID + " result " + r.nMailResult + " transient " + r.nTransientCount);
            }

            var download = new[] { new DownloadFileStruct { TokenGUID = tokenGuid, SshnFileUuid = "SEIKYU-0001" } };
            // pdfList starts empty and is passed by ref. Each returned path is opened for its
            // size, which throws if that file does not exist.
            string[] pdfList = new string[0];
            Console.WriteLine("DownloadFile: " + access.DownloadFile(token, download, download.Length, ref pdfList, out err) + " " + err);
            foreach (string pdf in pdfList)
            {
                Console.WriteLine("  " + pdf + " (" + new FileInfo(pdf).Length + " bytes)");
            }

            Console.WriteLine("SendMailNoticeRegistered: " + access.SendMailNoticeRegistered(token, "notice@example.co.jp", "登録通知", "請求書を登録しました。"));
            Console.WriteLine("ChkConToNetAPI: " + access.ChkConToNetAPI());
        }
    }
}
