/*
 * Reports whether Windows sees an internet connection, using the Network List Manager COM object.
 */
using NETWORKLIST;

namespace Evnevo.SalLinkWebApi.BOXClient.Mgr
{
    public class InternetConnectionChecker
    {
        #region メンバー変数
        readonly INetworkListManager _networkListManager;
        #endregion

        #region コンストラクタ
        public InternetConnectionChecker()
        {
            // The COM object is created once per checker, and each IsConnected call reads
            // IsConnectedToInternet again.
            _networkListManager = new NetworkListManagerClass();
        }
        #endregion
    
        #region Public メソッド
        /// <summary>
        /// インターネット接続判定
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            return _networkListManager.IsConnectedToInternet;
        }
        #endregion
    }
}
