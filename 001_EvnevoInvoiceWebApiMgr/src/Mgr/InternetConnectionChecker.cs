using NETWORKLIST;

namespace Evnevo.InvoiceWebApiMgr.Mgr
{
    /// <summary>
    /// Asks the Windows Network List Manager COM object whether the machine is connected to the
    /// internet.
    /// </summary>
    public class InternetConnectionChecker
    {
        /// <summary>
        /// インターネット接続の確認を行うクラス
        /// </summary>
        private readonly INetworkListManager _networkListManager;


        public InternetConnectionChecker()
        {
            // Creates the COM object once per checker instance.
            this._networkListManager = new NetworkListManagerClass();
        }

        /// <summary>
        /// インターネット接続状態の確認
        /// </summary>
        /// <returns>true:接続あり/false:接続なし</returns>
        public bool IsConnected()
        {
            // Gives the operating system's current view of connectivity; it does not test whether
            // the web service itself can be reached.
            return this._networkListManager.IsConnectedToInternet;
        }
    }
}
