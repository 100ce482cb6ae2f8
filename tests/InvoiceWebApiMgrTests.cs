/*
 * Runs IWAMAccess against the stub's "invoice/1/" path. The connection URL and ID live in
 * Settings, which is assigned through the type name, so each test's constructor sets both again.
 * Results are unwrapped with Data, which also checks that the returned object is an
 * IWAMAnnouncement. Success tests check names, counts and dates from the stub's data, and the
 * error tests change Settings.url to the stub's "status/{code}/" paths or to an unused port.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Evnevo.InvoiceWebApiMgr;
using Evnevo.InvoiceWebApiMgr.Env;
using Evnevo.InvoiceWebApiMgr.Models;
using WebApiStub;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 001 IWAMAccess をスタンドインの公表 Web-API に対して動かす.
    /// 接続IDは伏せられているため (Initiate では設定されない)、テストが Settings.id を設定する.
    /// </summary>
    public class InvoiceWebApiMgrTests : IDisposable
    {
        /// <summary>
        /// A new server per test instance, stopped in Dispose.
        /// </summary>
        private readonly StubServer _server = TestStub.Start();
        private readonly IWAMAccess _access = new IWAMAccess();

        public InvoiceWebApiMgrTests()
        {
            // These assignments are needed because Initiate_RedactedIdLeavesIdUnset and
            // Errors_StatusUnreachableAndNotJson overwrite the shared values.
            Settings.url = _server.BaseUrl + "invoice/1/";
            Settings.id = "test-app-id";
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        private static IWAMRegistratedNumber.ResponseData Data(IWAMRegistratedNumberInfo json)
        {
            // xUnit's IsType requires exactly this type, not a subclass, and fails the test
            // otherwise.
            return Assert.IsType<IWAMAnnouncement>(json).aResposeData;
        }

        [Fact]
        public void GetDataByNumber_LatestOrHistory()
        {
            IWAMRegistratedNumberInfo json;
            string err;
            // With last argument 1, the number yields both of its records, older name first. With
            // 0, as in the next call, only the newer name is returned.
            Assert.Equal(IWAMErrCode.Ok, _access.GetDataByNumber("T2345678901234", 21, 1, out json, out err));
            var data = Data(json);
            Assert.Equal(2, data.count);
            Assert.Equal(new[] { "旧名称工業株式会社", "新名称工業株式会社" }, data.announcement.Select(a => a.name));
            Assert.Equal(11, data.announcement[1].process);
            Assert.Equal("2024-04-01", data.lastUpdateDate);
            Assert.False(string.IsNullOrEmpty(((IWAMAnnouncement)json).sRequestDate));

            // Two numbers separated by a comma in one call; the names are expected in the same
            // order as the numbers.
            Assert.Equal(IWAMErrCode.Ok, _access.GetDataByNumber("T2345678901234,T1234567890123", 21, 0, out json, out err));
            Assert.Equal(new[] { "新名称工業株式会社", "見本商事株式会社" }, Data(json).announcement.Select(a => a.name));

            // An unknown number is not an error: Ok with count 0 and an empty list.
            Assert.Equal(IWAMErrCode.Ok, _access.GetDataByNumber("T9999999999999", 21, 0, out json, out err));
            Assert.Equal(0, Data(json).count);
            Assert.Empty(Data(json).announcement);
        }

        [Fact]
        public void GetDataByTime_RecordsUpdatedInRange()
        {
            IWAMRegistratedNumberInfo json;
            string err;
            Assert.Equal(IWAMErrCode.Ok, _access.GetDataByTime("2024-01-01", "2024-12-31", 21, out json, out err));
            // Sorting makes the check independent of the order the service returns records in.
            Assert.Equal(new[] { "T2345678901234", "T3456789012345" }, Data(json).announcement.Select(a => a.registratedNumber).OrderBy(n => n));
        }

        [Fact]
        public void GetDataByNumTime_RecordInForceOnDay()
        {
            IWAMRegistratedNumberInfo json;
            string err;
            // 2023-12-01 falls before the name change, so the old name is the record in force.
            Assert.Equal(IWAMErrCode.Ok, _access.GetDataByNumTime("T2345678901234", "2023-12-01", 21, out json, out err));
            Assert.Equal("旧名称工業株式会社", Data(json).announcement.Single().name);
        }

        [Fact]
        public void Initiate_RedactedIdLeavesIdUnset_ServiceRefuses()
        {
            // 復号できなければ、前の呼び出しのIDも残さない
            Settings.id = "earlier-id";
            _access.Initiate("1", "security-code");
            // The ID set just before is expected to be cleared to null, not kept.
            Assert.Null(Settings.id);

            IWAMRegistratedNumberInfo json;
            string err;
            // Without an ID, the call is expected to map the refusal to eHttpForbidden, leave json
            // null and fill err.
            Assert.Equal(IWAMErrCode.eHttpForbidden, _access.GetDataByNumber("T1234567890123", 21, 0, out json, out err));
            Assert.Null(json);
            Assert.NotEmpty(err);
        }

        [Fact]
        public void ChkConnectedToInternet_FollowsInterfaces()
        {
            // The expected value uses the same rule: any interface that is up and is neither
            // loopback nor tunnel.
            bool expected = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
                && n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel);
            Assert.Equal(expected, _access.ChkConnectedToInternet());
        }

        [Fact]
        public void Errors_StatusUnreachableAndNotJson()
        {
            IWAMRegistratedNumberInfo json;
            string err;
            // Changing the second argument from 21 to 1 is expected to give eHttpBadRequest.
            Assert.Equal(IWAMErrCode.eHttpBadRequest, _access.GetDataByNumber("T1234567890123", 1, 0, out json, out err));

            Settings.url = _server.BaseUrl + "status/500/";
            Assert.Equal(IWAMErrCode.eHttpInternalServerError, _access.GetDataByTime("2024-01-01", "2024-01-31", 21, out json, out err));
            Assert.Null(json);

            Settings.url = _server.BaseUrl + "status/200/";
            // StubServer answers /status/200/ with the plain text "status 200", so the HTTP status
            // is fine but the body is not JSON, giving eFailed.
            Assert.Equal(IWAMErrCode.eFailed, _access.GetDataByTime("2024-01-01", "2024-01-31", 21, out json, out err));
            Assert.NotEmpty(err);

            Settings.url = "http://127.0.0.1:" + TestStub.FreePort() + "/";
            // Nothing answers on this port, which is also expected to give eFailed with an error
            // text.
            Assert.Equal(IWAMErrCode.eFailed, _access.GetDataByTime("2024-01-01", "2024-01-31", 21, out json, out err));
            Assert.NotEmpty(err);
        }
    }
}
