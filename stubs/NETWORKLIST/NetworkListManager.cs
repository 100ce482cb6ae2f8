// スタンドイン: Windows Network List Manager (COM タイプライブラリ NETWORKLIST) の代わり.
// COM の無いこのホストでは、このマシンのネットワークインターフェースから接続状態を答える.
using System.Linq;
using System.Net.NetworkInformation;

namespace NETWORKLIST
{
    /// <summary>
    /// ネットワーク一覧マネージャ
    /// </summary>
    public interface INetworkListManager
    {
        /// <summary>
        /// インターネットに接続しているか
        /// </summary>
        bool IsConnectedToInternet { get; }
    }

    /// <summary>
    /// ネットワーク一覧マネージャ: 稼働中でループバックでもトンネルでもないインターフェースがあれば接続あり
    /// </summary>
    public class NetworkListManagerClass : INetworkListManager
    {
        public bool IsConnectedToInternet
        {
            get
            {
                return NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                    n.OperationalStatus == OperationalStatus.Up
                    && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel);
            }
        }
    }
}
