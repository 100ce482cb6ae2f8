/*
 * Reports internet connectivity through the Windows Network List Manager COM object, which is
 * created once per checker. IsConnected reads its IsConnectedToInternet property afresh on every
 * call.
 */
using NETWORKLIST;

namespace Evnevo.INVWebApi.Client.Mgr
{
    //疎明オリジナルJSONデータ連携のためのWEBAPI

    /// <summary>
    /// ネットワーク接続・接続情報判定クラス
    /// </summary>
    public class InternetConnectionChecker
    {
        #region メンバー変数

        private readonly INetworkListManager _networkListManager;

        #endregion

        #region コンストラクタ

        public InternetConnectionChecker()
        {
            _networkListManager = new NetworkListManagerClass();
        }

        #endregion

        #region パブリックメソッド

        public bool IsConnected()
        {
            return _networkListManager.IsConnectedToInternet;
        }

        #endregion

    }

}
