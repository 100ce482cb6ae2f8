/*
 * Runs the mail client SendMailAccess end to end against a local StubServer. Each test instance
 * starts its own server, points TEMP at a fresh directory, and writes the client's config file
 * next to the client assembly so the web API URL is the server's "inv/" path. It then initialises
 * the client once in the constructor. Tests that need a token call Auth first; WriteInput builds
 * the Shift_JIS input JSON from byte arrays made by Bytes. Assertions check both the client's
 * return codes and what the server recorded, and the error test switches the config to
 * "status/{code}/" paths or to a port from TestStub.FreePort.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Evnevo.INVWebApi.Client;
using Evnevo.INVWebApi.Client.ComDef;
using Evnevo.INVWebApi.Client.ComStruct;
using Newtonsoft.Json.Linq;
using WebApiStub;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 002 SendMailAccess を、DLL の横の Evnevo.INVWebApi.Client.config が指すスタンドインに対して動かす
    /// </summary>
    public class INVWebApiClientTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so every test gets its own server; Dispose
        /// stops it.
        /// </summary>
        private readonly StubServer _server = TestStub.Start();
        private readonly SendMailAccess _access = new SendMailAccess();
        /// <summary>
        /// A unique directory per test instance, holding the input files and, through TEMP, the
        /// client's download folder BOX_orgdata.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "inv_" + Guid.NewGuid().ToString("N"));
        private string _token;
        private string _tokenGuid;

        public INVWebApiClientTests()
        {
            Directory.CreateDirectory(_dir);
            // This changes TEMP for the whole process; the download test looks for files under
            // _dir/BOX_orgdata, so it relies on this assignment.
            Environment.SetEnvironmentVariable("TEMP", _dir);
            // The config must be written before Init. The error test rewrites the file later and
            // calls Init again to switch URLs.
            WriteConfig(_server.BaseUrl + "inv/");
            string msg;
            // Init_Twice_IsRefused relies on this first successful Init having already run.
            Assert.Equal(SendMailErrCode.sSucceeded, _access.Init(out msg));
        }

        public void Dispose()
        {
            _server.Dispose();
            try { Directory.Delete(_dir, true); } catch { }
        }

        private static void WriteConfig(string url)
        {
            // The config is placed in the directory of the SendMailAccess assembly, not the test's
            // working directory.
            string dir = Path.GetDirectoryName(typeof(SendMailAccess).Assembly.Location);
            // The URL is concatenated into an XML attribute without escaping, so it must not
            // contain quotes or ampersands. splitsize 1000 is the size the 2500-byte file in the
            // registration test is meant to exceed, and timeout "00:00:10" is ten seconds in
            // hh:mm:ss form.
            File.WriteAllText(Path.Combine(dir, "Evnevo.INVWebApi.Client.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>"
                + "<add key=\"webapiurl\" value=\"" + url + "\" /><add key=\"splitsize\" value=\"1000\" />"
                + "<add key=\"timeout\" value=\"00:00:10\" /></appSettings></configuration>");
        }

        private void Auth()
        {
            // The product key and password of an account the stub knows. WriteInput copies
            // _tokenGuid into every record, so Auth must run before WriteInput.
            var account = new SendMailAccountStruct { ProductKey = "PK-0001-0001", Password = "pass0001", Token = "" };
            string err;
            Assert.Equal(SendMailErrCode.sSucceeded, _access.AuthSendMail(ref account, out _token, out _tokenGuid, out err));
        }

        // 入力JSON (Shift_JIS): 請求書ごとにファイル1つ、宛先1つ
        private string WriteInput(params byte[][] files)
        {
            // For each index i, the loop writes in{i}.pdf and adds a basic record (SeikyusyoGUID
            // "S-i", FileName "請求書i.pdf"). It also adds a mail record that refers back to the same
            // GUID, so BasicInfoList[i] and MailInfoList[i] always pair up.
            var basics = new JArray();
            var mails = new JArray();
            for (int i = 0; i < files.Length; i++)
            {
                string file = Path.Combine(_dir, "in" + i + ".pdf");
                File.WriteAllBytes(file, files[i]);
                basics.Add(new JObject
                {
                    ["TokenGUID"] = _tokenGuid, ["SeikyusyoGUID"] = "S-" + i, ["RegistFrom"] = 1, ["Symbol"] = "請求" + i,
                    ["CompanyID"] = "C01", ["FileName"] = i == 99 ? "" : "請求書" + i + ".pdf", ["FileInfo"] = file, ["NotifyMailAddress"] = "notice@example.co.jp",
                });
                mails.Add(new JObject
                {
                    ["FormInfoList"] = new JArray(new JObject { ["SeikyusyoGUID"] = "S-" + i, ["Type"] = 1, ["TorihikiAmt"] = 1000 }),
                    ["SendInfoList"] = new JArray(new JObject
                    {
                        ["SendTiming"] = 0, ["Email"] = "to" + i + "@example.co.jp",
                        ["CC"] = i == 2 ? null : new JArray(i == 0 ? "bounce@example.com" : "cc@example.co.jp"), ["MailTitle"] = "請求書", ["MailContents"] = "本文",
                    }),
                });
            }
            string json = Path.Combine(_dir, "input.json");
            File.WriteAllText(json, new JObject { ["BasicInfoList"] = basics, ["MailInfoList"] = mails }.ToString(), Encoding.GetEncoding("Shift_JIS"));
            return json;
        }

        private static byte[] Bytes(int size, int seed)
        {
            // Byte i is (i*7 + seed) truncated to 8 bits; for example, size 3 with seed 1 gives 1,
            // 8, 15. Each seed gives different content, so the byte-for-byte comparisons catch
            // files that get swapped. Size 0 gives an empty array.
            return Enumerable.Range(0, size).Select(i => (byte)(i * 7 + seed)).ToArray();
        }

        [Fact]
        public void Init_Twice_IsRefused()
        {
            string msg;
            // A second Init on the instance the constructor already initialised is expected to be
            // refused.
            Assert.Equal(SendMailErrCode.eModuleAlreadyInitialized, _access.Init(out msg));
        }

        [Fact]
        public void AuthSendMail_KnownAndUnknownAccount()
        {
            Auth();
            Assert.False(string.IsNullOrEmpty(_token));
            Assert.False(string.IsNullOrEmpty(_tokenGuid));

            // The same product key with a wrong password. The out token is expected to be the
            // empty string rather than null, with a non-empty error text.
            var account = new SendMailAccountStruct { ProductKey = "PK-0001-0001", Password = "wrong", Token = "" };
            string token, guid, err;
            Assert.Equal(SendMailErrCode.eApiAuthError, _access.AuthSendMail(ref account, out token, out guid, out err));
            Assert.Equal("", token);
            Assert.NotEmpty(err);
        }

        [Fact]
        public void GetMailDomain_ListsDomains()
        {
            Auth();
            DomainStruct[] domains;
            string err;
            Assert.Equal(SendMailErrCode.sSucceeded, _access.GetMailDomain(_token, out domains, out err));
            // Assert.Equal compares the sequences element by element, so the domain order also
            // matters.
            Assert.Equal(new[] { "example.co.jp", "mail.example.com" }, domains.Select(d => d.Domain));
        }

        [Fact]
        public void CheckInputEmail_Rules()
        {
            Assert.True(_access.CheckInputEmail("user@example.co.jp"));
            // The rejected inputs are a full-width first letter, a domain without a dot, and text
            // with spaces and no @.
            Assert.False(_access.CheckInputEmail("ｕser@example.co.jp"));
            Assert.False(_access.CheckInputEmail("user@localhost"));
            Assert.False(_access.CheckInputEmail("not an address."));
        }

        [Fact]
        public void CheckSuppressionList_DropsSuppressed()
        {
            Auth();
            string[] list = { "a@example.co.jp", "bounce@example.com", " b@example.co.jp " };
            string err;
            Assert.Equal(SendMailErrCode.sSucceeded, _access.CheckSuppressionList(_token, ref list, out err));
            Assert.Equal(new[] { "a@example.co.jp", "b@example.co.jp" }, list);
        }

        [Fact]
        public void RegisterSendMail_ThenCheckMailAndDownloadFile()
        {
            Auth();
            // 1件目は分割サイズ(1000)を超える2500バイト、計11件でダウンロードは2バッチになる。3件目はCC無し
            byte[][] files = Enumerable.Range(0, 11).Select(i => Bytes(i == 0 ? 2500 : 100 + i, i)).ToArray();
            string err;
            Assert.Equal(SendMailErrCode.sSucceeded, _access.RegisterSendMail(_token, WriteInput(files), out err));
            Assert.Equal(11, _server.InvMail.Mails.Count);
            // The 2500-byte file exceeds splitsize 1000, yet the blob the server stores for S-0
            // must equal all of the original bytes.
            Assert.Equal(files[0], _server.InvMail.Blob((string)_server.InvMail.Mails.Single(m => (string)m["SeikyusyoGUID"] == "S-0")["BlobPath"]));

            var search = Enumerable.Range(0, 11).Select(i => new SearchMailStruct { TokenGUID = _tokenGuid, SshnFileUuid = "S-" + i }).ToArray();
            ResultMailStruct[] results;
            Assert.Equal(SendMailErrCode.sSucceeded, _access.CheckMail(_token, search, search.Length, out results, out err));
            Assert.Equal(11, results.Length);
            // S-0 carries the bounce CC and is expected as suppressed, while S-1 with an ordinary
            // CC is expected as sent.
            Assert.Equal(InvMailService.MailSuppressed, results.Single(r => r.SeikyusyoGUID == "S-0").nMailResult);
            Assert.Equal(InvMailService.MailSent, results.Single(r => r.SeikyusyoGUID == "S-1").nMailResult);

            var download = Enumerable.Range(0, 11).Select(i => new DownloadFileStruct { TokenGUID = _tokenGuid, SshnFileUuid = "S-" + i }).ToArray();
            // The list starts empty and is passed by ref; afterwards it must hold one path per
            // requested file.
            string[] pdfList = new string[0];
            Assert.Equal(SendMailErrCode.sSucceeded, _access.DownloadFile(_token, download, download.Length, ref pdfList, out err));
            Assert.Equal(11, pdfList.Length);
            string box = Path.Combine(_dir, "BOX_orgdata");
            for (int i = 0; i < 11; i++)
            {
                // Expected name: "{SeikyusyoGUID}_{FileName}" under TEMP\BOX_orgdata, e.g.
                // S-3_請求書3.pdf, with the original bytes.
                string file = Path.Combine(box, "S-" + i + "_請求書" + i + ".pdf");
                Assert.Contains(file, pdfList);
                Assert.Equal(files[i], File.ReadAllBytes(file));
            }
        }

        [Fact]
        public void SendMailNoticeRegistered_IsAccepted()
        {
            Auth();
            Assert.Equal(SendMailErrCode.sSucceeded, _access.SendMailNoticeRegistered(_token, "notice@example.co.jp", "登録通知", "登録しました"));
            // Single fails unless the server recorded exactly one notice.
            Assert.Equal("登録通知", (string)_server.InvMail.Notices.Single()["Title"]);
        }

        [Fact]
        public void ChkConToNetAPI_FollowsInterfaces()
        {
            // The expected value is read from the Windows network list manager during the test, so
            // the test holds whether or not the machine is online.
            Assert.Equal(new NETWORKLIST.NetworkListManagerClass().IsConnectedToInternet, _access.ChkConToNetAPI());
        }

        [Fact]
        public void Errors_TokenStatusUnreachableAndPath()
        {
            Auth();
            DomainStruct[] domains;
            string err;
            // An unknown token gives an auth error, and the out array is expected to be null
            // rather than empty.
            Assert.Equal(SendMailErrCode.eApiAuthError, _access.GetMailDomain("unknown", out domains, out err));
            Assert.Null(domains);
            Assert.Equal(SendMailErrCode.eApiAuthError, _access.SendMailNoticeRegistered("unknown", "a@example.co.jp", "t", "b"));

            // 読めない入力JSONは登録されず、成功とは返さない
            Assert.Equal(SendMailErrCode.eExceptionOccurred, _access.RegisterSendMail(_token, Path.Combine(_dir, "none.json"), out err));

            // 中身の無いファイルは送られず、未登録のファイルとして断られる
            string json = WriteInput(Bytes(0, 0));
            // 基本情報とメール情報の件数が合わなければ登録されず、成功とは返さない
            var input = JObject.Parse(File.ReadAllText(json, Encoding.GetEncoding("Shift_JIS")));
            // Emptying MailInfoList leaves one basic record with no mail record, which is expected
            // to fail with eApiInvalidParameter.
            input["MailInfoList"] = new JArray();
            string unpaired = Path.Combine(_dir, "unpaired.json");
            File.WriteAllText(unpaired, input.ToString(), Encoding.GetEncoding("Shift_JIS"));
            Assert.Equal(SendMailErrCode.eApiInvalidParameter, _access.RegisterSendMail(_token, unpaired, out err));
            Assert.Equal(SendMailErrCode.eApiInvalidData, _access.RegisterSendMail(_token, json, out err));

            // サーバが返すパスが BOX_orgdata の外を指す
            File.WriteAllText(json, File.ReadAllText(json, Encoding.GetEncoding("Shift_JIS")).Replace("請求書0.pdf", "../../../escape.pdf"), Encoding.GetEncoding("Shift_JIS"));
            // in0.pdf is still empty at this point, so this call is refused like the one before.
            // Registration with the renamed FileName only succeeds after the 20 bytes below are
            // written.
            Assert.Equal(SendMailErrCode.eApiInvalidData, _access.RegisterSendMail(_token, json, out err));
            File.WriteAllBytes(Path.Combine(_dir, "in0.pdf"), Bytes(20, 3));
            Assert.Equal(SendMailErrCode.sSucceeded, _access.RegisterSendMail(_token, json, out err));
            string[] pdfList = null;
            var download = new[] { new DownloadFileStruct { TokenGUID = _tokenGuid, SshnFileUuid = "S-0" } };
            // Using the S-0_ prefix from the download test, the name becomes
            // BOX_orgdata/S-0_../../../escape.pdf. That resolves to _dir/escape.pdf, so the
            // download must fail with InvalidDataException and that exact file must not exist.
            Assert.Equal(SendMailErrCode.eExceptionOccurred, _access.DownloadFile(_token, download, 1, ref pdfList, out err));
            Assert.Contains("InvalidDataException", err);
            Assert.False(File.Exists(Path.Combine(_dir, "escape.pdf")));

            var other = new SendMailAccess();
            string msg;
            WriteConfig(_server.BaseUrl + "status/404/");
            // Init's result is ignored; only the HTTP status mapping is being checked.
            other.Init(out msg);
            Assert.Equal(SendMailErrCode.eHttpNotFound, other.SendMailNoticeRegistered(_token, "a@example.co.jp", "t", "b"));
            WriteConfig(_server.BaseUrl + "status/500/");
            // These Init calls are made on new instances while the assertions still use other. The
            // 500 and unreachable cases therefore only pass if the URL loaded by Init is shared
            // between instances.
            new SendMailAccess().Init(out msg);
            Assert.Equal(SendMailErrCode.eHttpInternalServerError, other.SendMailNoticeRegistered(_token, "a@example.co.jp", "t", "b"));
            WriteConfig("http://127.0.0.1:" + TestStub.FreePort() + "/");
            new SendMailAccess().Init(out msg);
            var account = new SendMailAccountStruct { ProductKey = "PK-0001-0001", Password = "pass0001", Token = "" };
            string token, guid;
            // With no server answering on that port, the expected result is eExceptionOccurred
            // rather than an HTTP error code.
            Assert.Equal(SendMailErrCode.eExceptionOccurred, other.AuthSendMail(ref account, out token, out guid, out err));
        }
    }
}
