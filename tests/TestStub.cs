/*
 * Finds a free loopback port by binding port 0 and reading back the port the system chose. It
 * starts the test server there, and its port also serves as an unreachable address.
 */
using System.Net;
using System.Net.Sockets;
using WebApiStub;

namespace BackEnd.Tests
{
    /// <summary>
    /// スタンドインサーバをこのプロセス内で空きポートに起動する
    /// </summary>
    internal static class TestStub
    {
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal static StubServer Start()
        {
            return new StubServer(FreePort()).Start();
        }
    }
}
