/*
 * Process-wide singleton that owns the module configuration. Inst creates it lazily. InitialLoad
 * must run before ModConf is read, because it enables TLS 1.1 and 1.2, loads the config file and
 * applies RenkeiMode to choose the API URL.
 */
using System.Net;
using System.Security.Authentication;
using Newtonsoft.Json;
using Evnevo.SalLinkWebApi.VM1Client.Web;

namespace Evnevo.SalLinkWebApi.VM1Client.Env
{
    /// <summary>
    /// 環境クラス
    /// </summary>
    internal class EnvFacade
    {
        #region インスタンス

        /// <summary>
        /// インスタンスの取得
        /// </summary>
        public static EnvFacade Inst
        {
            get
            {
                // シングルトンパターン
                if (null == _instance) // ロックコストを考慮して、事前にインスタンス生成チェック
                {
                    // The outer test skips the lock once the instance exists. The inner test stops
                    // two threads that both passed the outer test from creating two instances.
                    lock (_lockHandle) // マルチスレッド対策
                    {
                        if (null == _instance) // ２重インスタンス生成チェック
                        {
                            _instance = new EnvFacade();
                        }
                    }
                }

                // 戻り値
                return _instance;
            }
        }

        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        public void InitialLoad()
        {
            //HTTPS通信プロトコルとして、TLSを追加
            //（2018月12月からTLS1.0が使用できなくなるため）
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            ModConf = new ModuleConfig();
            ModConf.Load("Quanevex.SalLinkWebApi.Client.config");
            // Runs after Load, so mode 2 copies the loaded WebSApiUrl. A RenkeiMode set later
            // takes effect only on the next InitialLoad, which also builds a new ModuleConfig.
            ModConf.UrlChange(RenkeiMode);
        }
        public int RenkeiMode { get; set; } = 1;

        #endregion

        #region 構成要素

        private static volatile EnvFacade _instance;
        private static readonly object _lockHandle = new object();

        public ModuleConfig ModConf { get; private set; }

        #endregion

        #region 制御

        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        private EnvFacade()
        {

        }

        #endregion

    }
}
