using System.Net;

namespace Evnevo.INVWebApi.Client.Env
{
    /// <summary>
    /// 周辺環境情報
    /// </summary>
    /// <remarks>シングルトンパターン</remarks>
    internal class EnvFacade
    {
        #region メンバー変数

        /// <summary>
        /// 排他処理用ロックハンドラ
        /// </summary>
        private static readonly object _lockHandle = new object();

        /// <summary>
        /// 単一インスタンス化用の参照。
        /// </summary>
        private static volatile EnvFacade _instance = null;

        #endregion

        #region プロパティ

        /// <summary>
        /// モジュール関連環境情報
        /// </summary>
        public ModuleConfig ModConf { get; private set; }

        #endregion

        #region コンストラクタ

        private EnvFacade()
        {
        }

        #endregion

        #region ファイアード

        /// <summary>
        /// インスタンス作成
        /// </summary>
        public static EnvFacade Inst
        {
            get
            {
                // The null check is repeated inside the lock, so two threads that pass the first
                // check at the same moment still create only one instance.
                if (_instance == null)
                {
                    lock (_lockHandle)
                    {
                        if (_instance == null)
                        {
                            _instance = new EnvFacade();
                        }
                    }
                }
                // InitialLoad must run before ModConf is read, otherwise ModConf is null.
                return _instance;
            }
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 初回時の環境情報取得処理
        /// </summary>
        public void InitialLoad()
        {
            //TLS1.1/1.2 を有効化
            ServicePointManager.SecurityProtocol = (ServicePointManager.SecurityProtocol | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12);
            //config 環境情報を環境クラスに記録
            ModConf = new ModuleConfig();
            // The file name is resolved next to this assembly's location, not the host
            // executable's. If the file is missing, the defaults from the constructor stay in
            // effect.
            ModConf.Load("Evnevo.INVWebApi.Client.config");
        }

        #endregion
    }
}
