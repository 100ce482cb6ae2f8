// スタンドイン: ライブラリ 001, 002, 004 が呼ぶ Web-API の代わりになるサーバ.
// HttpListener で 127.0.0.1 の指定ポートだけを待ち受け、パスの接頭辞でサービスを振り分ける.
//   /invoice/1/...  登録番号の公表 Web-API (001)
//   /inv/api/...    INV メール Web-API (002)
//   /vm1/..., /vm1s/...  VM1 連携 Web-API (004, 2 つの接続先)
//   /status/{code}/...   どの要求にもそのHTTPステータスで答える (エラー経路の確認用)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace WebApiStub
{
    /// <summary>
    /// Web-API スタンドインサーバ
    /// </summary>
    public class StubServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public InvoiceService Invoice { get; }

        public InvMailService InvMail { get; }

        public SalLinkService SalLink { get; }

        public string BaseUrl { get; }

        public StubServer(int port, string dataDir = null)
        {
            dataDir = dataDir ?? Path.Combine(Path.GetDirectoryName(typeof(StubServer).Assembly.Location), "WebApiStubData");
            BaseUrl = "http://127.0.0.1:" + port + "/";
            Invoice = new InvoiceService(Path.Combine(dataDir, "invoice.json"));
            InvMail = new InvMailService(Path.Combine(dataDir, "invmail.json"));
            SalLink = new SalLinkService(Path.Combine(dataDir, "salink.json"));
            _listener.Prefixes.Add(BaseUrl);
        }

        public StubServer Start()
        {
            _listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
            return this;
        }

        public void Dispose()
        {
            try { _listener.Close(); } catch { }
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); } catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            try
            {
                string path = ctx.Request.Url.AbsolutePath;
                string body;
                using (var sr = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                {
                    body = sr.ReadToEnd();
                }
                int status;
                string reply;
                if (path.StartsWith("/status/"))
                {
                    status = int.Parse(path.Split('/')[2]);
                    reply = "status " + status;
                }
                else if (path.StartsWith("/invoice/1/"))
                {
                    status = Invoice.Handle(path.Substring("/invoice/1/".Length), ctx.Request.QueryString, out reply);
                }
                else if (path.StartsWith("/inv/api/"))
                {
                    status = 200;
                    reply = InvMail.Handle(path.Substring("/inv/api/".Length), body);
                }
                else if (path.StartsWith("/vm1/") || path.StartsWith("/vm1s/"))
                {
                    string[] parts = path.Split(new[] { '/' }, 3);
                    status = 200;
                    reply = SalLink.Handle(parts[1], parts[2], body);
                }
                else
                {
                    status = 404;
                    reply = "not found";
                }
                Send(ctx, status, reply);
            }
            catch (Exception ex)
            {
                try { Send(ctx, 500, ex.Message); } catch { }
            }
        }

        private static void Send(HttpListenerContext ctx, int status, string reply)
        {
            byte[] data = Encoding.UTF8.GetBytes(reply ?? string.Empty);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = reply != null && reply.StartsWith("{") ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.OutputStream.Close();
        }
    }

    internal static class Program
    {
        /// <summary>
        /// WebApiStub.exe &lt;port&gt; : 127.0.0.1:&lt;port&gt; で待ち受け、Enter または終了シグナルで止まる
        /// </summary>
        private static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            using (var server = new StubServer(port).Start())
            {
                Console.WriteLine("WebApiStub listening on " + server.BaseUrl);
                if (Console.In.ReadLine() == null)
                {
                    Thread.Sleep(Timeout.Infinite);
                }
            }
            return 0;
        }
    }
}
