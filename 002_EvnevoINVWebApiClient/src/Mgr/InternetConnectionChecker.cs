/*
 * Asks the Windows Network List Manager COM object whether the machine currently has internet
 * connectivity. The object is created once per checker and queried afresh on every IsConnected
 * call.
 */
namespace Evnevo.INVWebApi.Client.Mgr
{
    /// <summary>
    /// インターネット接続チェッククラス
    /// </summary>
    public class InternetConnectionChecker
    {
        private readonly NETWORKLIST.INetworkListManager _networkListManager;

        /// <summary>
        /// 初期化処理
        /// </summary>
        public InternetConnectionChecker()
        {
            _networkListManager = new NETWORKLIST.NetworkListManagerClass();
        }

        /// <summary>
        /// インターネットに接続しているか？
        /// </summary>
        /// <returns>接続している場合「true」</returns>
        public bool IsConnected()
        {
            return _networkListManager.IsConnectedToInternet;
        }
    }
}
