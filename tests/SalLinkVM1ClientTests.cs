/*
 * Runs an SLCVM1Access client against an in-process HTTP test server by writing the client's
 * config file next to the client assembly, so that its API URLs point at that server. xUnit builds
 * a new instance for each test, so each test gets a fresh server, temp directory and initialized
 * client, and Dispose tears them down. Helpers authenticate to get a token and write a Shift_JIS
 * sales JSON file with an attachment, which the parse and upload tests pass to the client. The
 * error test rewrites the config partway through to send requests to status endpoints or to a
 * closed port.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using Evnevo.PassProtect2;
using Newtonsoft.Json.Linq;
using Quanevex.SalLinkWebApi.VM1Client;
using Quanevex.SalLinkWebApi.VM1Client.ComDef;
using Quanevex.SalLinkWebApi.VM1Client.ComStruct;
using WebApiStub;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 004 SLCVM1Access を、DLL の横の Quanevex.SalLinkWebApi.Client.config が指すスタンドインに対して動かす
    /// </summary>
    public class SalLinkVM1ClientTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the server is already listening
        /// when the constructor reads BaseUrl.
        /// </summary>
        private readonly StubServer _server = TestStub.Start();
        private readonly SLCVM1Access _access = new SLCVM1Access();
        /// <summary>
        /// A unique name per instance keeps the tests from sharing files. Dispose deletes the
        /// directory.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vm1_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Not readonly, because Authenticate takes it by ref and the portal test changes its
        /// Password.
        /// </summary>
        private SLCAccountVM1Struct _account = new SLCAccountVM1Struct { KikCd = "K001", UserId = "user01", Password = "pass01" };

        public SalLinkVM1ClientTests()
        {
            Directory.CreateDirectory(_dir);
            // Init reads this config, so the config must be written first. WebVM1ApiUrl gets the
            // vm1/ prefix, and WebVM1SApiUrl always points at vm1s/.
            WriteConfig(_server.BaseUrl + "vm1/");
            string msg;
            Assert.Equal(SLCErrCodeVM1.sSucceeded, _access.Init(out msg));
        }

        public void Dispose()
        {
            // RenkeiMode goes back to 1 before the server is disposed. The temp directory is
            // removed last, and a failed delete is ignored so that cleanup cannot fail a test.
            _access.SetRenkeiMode(1);
            _server.Dispose();
            try { Directory.Delete(_dir, true); } catch { }
        }

        private void WriteConfig(string url)
        {
            // The path comes from the loaded assembly's location, not the working directory, so
            // the file lands wherever the runner placed the DLL.
            string dir = Path.GetDirectoryName(typeof(SLCVM1Access).Assembly.Location);
            // The url is inserted unchanged into the XML attribute. The timeout is ten seconds in
            // hh:mm:ss form.
            File.WriteAllText(Path.Combine(dir, "Quanevex.SalLinkWebApi.Client.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>"
                + "<add key=\"WebVM1ApiUrl\" value=\"" + url + "\" /><add key=\"WebVM1SApiUrl\" value=\"" + _server.BaseUrl + "vm1s/\" />"
                + "<add key=\"timeout\" value=\"00:00:10\" /></appSettings></configuration>");
        }

        private string Authenticate()
        {
            JigyoshoVM1Struct[] offices;
            string token, err;
            // The assert makes every test that uses this helper stop here if authentication fails,
            // instead of failing later with an empty token.
            Assert.Equal(SLCErrCodeVM1.sSucceeded, _access.Authenticate(ref _account, out offices, out token, out err));
            return token;
        }

        // 販売仕入情報JSON (Shift_JIS): 2件、1件目に添付ファイル
        private JsonPathVM1Struct[] WriteSalesJson(byte[] attachment)
        {
            // FileData holds this file's full path. The upload test shows that the client sends
            // the file's bytes, Base64-encoded, in that field.
            string file = Path.Combine(_dir, "見積書.pdf");
            File.WriteAllBytes(file, attachment);
            // The second record leaves out the registration number, the file list and the voucher
            // list, so records with optional fields missing are covered too.
            var records = new JArray(
                new JObject
                {
                    ["UpdateDate"] = "2026/12/01", ["RegistratedNumber"] = "T1234567890123", ["TorihikisakiName"] = "見本商事株式会社",
                    ["Subject"] = "12月分", ["TorihikiDate"] = 20261201, ["TorihikiAmt"] = 11000, ["Shohizei10"] = 1000, ["FileCount"] = 1,
                    ["FileInfoList"] = new JArray(new JObject { ["FileName"] = "見積書.pdf", ["FileData"] = file }),
                    ["VoucherInfoList"] = new JArray(new JObject { ["DetailLine"] = 1, ["DetailContent"] = "商品A", ["ItemCount"] = 2.5, ["ItemPrice"] = 10000 }),
                    ["HabaiUuid"] = "H-0001",
                },
                new JObject { ["UpdateDate"] = "2026/12/02", ["TorihikisakiName"] = "新名称工業株式会社", ["TorihikiAmt"] = 5500, ["HabaiUuid"] = "H-0002" });
            string json = Path.Combine(_dir, "sales.json");
            // The file is written as Shift_JIS, so the parse test only passes if the client
            // decodes that encoding; read as UTF-8, the Japanese names would not match.
            File.WriteAllText(json, new JObject { ["DataInfoList"] = records }.ToString(), Encoding.GetEncoding("Shift_JIS"));
            // One path entry carries both records under DataInfoList.
            return new[] { new JsonPathVM1Struct { FileData = json } };
        }

        [Fact]
        public void Authenticate_ReturnsTokenAndOffices()
        {
            JigyoshoVM1Struct[] offices;
            string token, err;
            Assert.Equal(SLCErrCodeVM1.sSucceeded, _access.Authenticate(ref _account, out offices, out token, out err));
            Assert.False(string.IsNullOrEmpty(token));
            // The server returns two offices in this order. The second, with UniKCd 100002, is the
            // one the JigyoshoAuth test accepts.
            Assert.Equal(new[] { "本社", "大阪支店" }, offices.Select(o => o.JigyoshoName));
            Assert.Equal(100002, offices[1].UniKCd);

            var wrong = new SLCAccountVM1Struct { KikCd = "K001", UserId = "user01", Password = "bad" };
            Assert.Equal(SLCErrCodeVM1.eApiAuthError, _access.Authenticate(ref wrong, out offices, out token, out err));
            // A rejected login leaves offices null, not empty.
            Assert.Null(offices);
        }

        [Fact]
        public void JigyoshoAuth_OwnAndOtherOffice()
        {
            string token = Authenticate();
            long result;
            string err;
            // 100002 is one of the account's offices, so it comes back as result. 200001 is not,
            // so the call is refused with a message.
            Assert.Equal(SLCErrCodeVM1.sSucceeded, _access.JigyoshoAuth(token, 100002, out result, out err));
            Assert.Equal(100002, result);
            Assert.Equal(SLCErrCodeVM1.eApiInvalidUniKCd, _access.JigyoshoAuth(token, 200001, out result, out err));
            Assert.NotEmpty(err);
        }

        [Fact]
        public void GetDataJsonFile_ReadsShiftJis()
        {
            HanbaiDataInfoVM1Struct[] list;
            Assert.Equal(SLCErrCodeVM1.sSucceeded, _access.GetDataJsonFile(WriteSalesJson(new byte[] { 1 }), out list));
            Assert.Equal(new[] { "見本商事株式会社", "新名称工業株式会社" }, list.Select(h => h.TorihikisakiName));
            // The 2.5 quantity must arrive as decimal 2.5m, which shows that fractional counts
            // survive parsing.
            Assert.Equal(2.5m, list[0].VoucherInfoList[0].ItemCount);
            // A missing JSON file is reported as eExceptionOccurred instead of being thrown.
            Assert.Equal(SLCErrCodeVM1.eExceptionOccurred, _access.GetDataJsonFile(new[] { new JsonPathVM1Struct { FileData = Path.Combine(_dir, "none.json") } }, out list));
        }

        [Fact]
        public void HanbaiUploadData_StoresRecordsChainedByGroup()
        {
            string token = Authenticate();
            // The 300 bytes run 0 to 255 and then 0 to 43, so every byte value appears once and
            // any text re-encoding of the attachment would break equality.
            byte[] attachment = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            long result;
            string err;
            Assert.Equal(SLCErrCodeVM1.sSucceeded, _access.HanbaiUploadData(token, 100001, WriteSalesJson(attachment), 1, out result, out err));
            Assert.Equal(100001, result);

            var uploads = _server.SalLink.Uploads;
            // The server records one upload per record, so two here, and both carry the same
            // non-empty GroupNo.
            Assert.Equal(2, uploads.Count);
            Assert.Equal((string)uploads[0]["GroupNo"], (string)uploads[1]["GroupNo"]);
            Assert.False(string.IsNullOrEmpty((string)uploads[0]["GroupNo"]));
            JObject first = (JObject)uploads[0]["Record"];
            Assert.Equal("見本商事株式会社", (string)first["TorihikisakiName"]);
            Assert.Equal("H-0001", (string)first["HabaiUuid"]);
            Assert.Equal("見積書.pdf", (string)first["FileInfoList"][0]["FileName"]);
            // The Base64 is decoded back to bytes, so the comparison checks the exact attachment
            // content.
            Assert.Equal(attachment, Convert.FromBase64String((string)first["FileInfoList"][0]["FileData"]));
            Assert.Equal("新名称工業株式会社", (string)uploads[1]["Record"]["TorihikisakiName"]);

            // 別の事業所への送信は断られ、状態がメッセージに付く
            Assert.Equal(SLCErrCodeVM1.eApiInvalidUniKCd, _access.HanbaiUploadData(token, 200001, WriteSalesJson(attachment), 1, out result, out err));
            // The expected text 0/2 reflects the two-record file with the first upload already
            // rejected.
            Assert.Contains("0/2", err);
        }

        [Fact]
        public void DeAuthenticate_EndsToken()
        {
            string token = Authenticate();
            string err;
            // After DeAuthenticate, the server rejects the token for office checks and for a
            // second DeAuthenticate.
            Assert.Equal(SLCErrCodeVM1.sSucceeded, _access.DeAuthenticate(token, out err));
            long result;
            Assert.Equal(SLCErrCodeVM1.eApiAuthError, _access.JigyoshoAuth(token, 100001, out result, out err));
            Assert.Equal(SLCErrCodeVM1.eApiAuthError, _access.DeAuthenticate(token, out err));
        }

        [Fact]
        public void SetRenkeiMode2_ReachesOtherUrl()
        {
            // A separate instance keeps mode 2 away from _access. SetRenkeiMode is called before
            // Init here.
            var other = new SLCVM1Access();
            other.SetRenkeiMode(2);
            string msg;
            Assert.Equal(SLCErrCodeVM1.sSucceeded, other.Init(out msg));
            JigyoshoVM1Struct[] offices;
            string token, err;
            Assert.Equal(SLCErrCodeVM1.sSucceeded, other.Authenticate(ref _account, out offices, out token, out err));
            // The last recorded request path shows that mode 2 reached the vm1s/ URL.
            Assert.Equal("vm1s/SalAuth", _server.SalLink.Requests.Last());
        }

        [Fact]
        public void ChkConToNetVM1_FollowsInterfaces()
        {
            // The expected value is read straight from the Windows Network List Manager COM
            // object, so the test passes whatever the machine's connectivity is.
            Assert.Equal(new NETWORKLIST.NetworkListManagerClass().IsConnectedToInternet, _access.ChkConToNetVM1());
        }

        [Fact]
        public void OpenPortalURL_OpensLoginWithEncryptedAccount()
        {
            // 既定のブラウザの代わりに stubs/browser/xdg-open が URL を記録する
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // The loop climbs from the test binaries folder until it finds the folder holding
            // stubs/browser.
            while (!Directory.Exists(Path.Combine(root, "stubs", "browser")))
            {
                root = Path.GetDirectoryName(root);
            }
            string log = Path.Combine(_dir, "opened.txt");
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", log);
            // Putting that folder first on PATH makes its xdg-open run ahead of any other, and
            // XDG_OPEN_LOG tells the script where to write the URL.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs", "browser") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

            // 引用符や \ を含むパスワードもそのまま渡る
            _account.Password = "pa\"ss\\01";
            string err;
            // err becomes the assert message, so a failure shows the client's reason.
            Assert.True(SLCErrCodeVM1.sSucceeded == _access.OpenPortalURL(ref _account, "https://portal.example/", out err), err);
            // The browser launch finishes separately from the call, so the test polls for the log
            // for up to 100 × 50 ms, five seconds.
            for (int i = 0; i < 100 && !File.Exists(log); i++)
            {
                Thread.Sleep(50);
            }
            Uri opened = new Uri(File.ReadAllText(log).Trim());
            Assert.Equal("/Home/MA1Login", opened.AbsolutePath);
            string msg;
            string param = HttpUtility.ParseQueryString(opened.Query)["param"];
            // The param query value is the account JSON, AES-encrypted with the shared password.
            // Decrypting it recovers all three fields, including the quote and backslash.
            JObject account = JObject.Parse(Decode.DecryptStringAES(param, "<PASSPROTECT_COMMON_PASSWORD>", out msg));
            Assert.Equal("K001", (string)account["KikCd"]);
            Assert.Equal("user01", (string)account["UserId"]);
            Assert.Equal("pa\"ss\\01", (string)account["Password"]);
        }

        [Fact]
        public void Errors_InitTwiceStatusAndUnreachable()
        {
            string msg;
            // A second Init on the same instance is refused.
            Assert.Equal(SLCErrCodeVM1.eModuleAlreadyInitialized, _access.Init(out msg));

            JigyoshoVM1Struct[] offices;
            string token, err;
            WriteConfig(_server.BaseUrl + "status/404/");
            // These asserts pass only if Init on a new instance makes _access use the rewritten
            // URL.
            new SLCVM1Access().Init(out msg);
            Assert.Equal(SLCErrCodeVM1.eHttpNotFound, _access.Authenticate(ref _account, out offices, out token, out err));
            WriteConfig(_server.BaseUrl + "status/500/");
            new SLCVM1Access().Init(out msg);
            Assert.Equal(SLCErrCodeVM1.eHttpInternalServerError, _access.DeAuthenticate("t", out err));
            // Nothing listens on a port that FreePort has just released, so the connection fails
            // and the client returns eExceptionOccurred with a message.
            WriteConfig("http://127.0.0.1:" + TestStub.FreePort() + "/");
            new SLCVM1Access().Init(out msg);
            Assert.Equal(SLCErrCodeVM1.eExceptionOccurred, _access.Authenticate(ref _account, out offices, out token, out err));
            Assert.NotEmpty(err);
        }
    }
}
