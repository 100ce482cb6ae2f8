/*
 * Web connection settings. The constructor sets defaults, Load overrides them from appSettings in
 * a config file beside the executing assembly, and UrlChange can then point WebApiUrl at the
 * secondary URL. Load reads the file once unless forced, and it marks itself loaded even when the
 * file is missing, so the defaults stay in force.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace Evnevo.SalLinkWebApi.VM1Client.Env
{
    /// <summary>
    /// 動作環境の設定定義
    /// </summary>
    internal class ModuleConfig
    {
        #region ファイル読み込み
        private bool _loaded;

        /// <summary>
        /// 指定されたパスのコンフィグファイルを取得する。コンフィグファイルが無い場合は null が返される
        /// </summary>
        /// <param name="assembly">アセンブリ</param>
        /// <returns>コンフィグファイル（無い場合は null を返す）</returns>
        private Configuration GetConfig(Assembly assembly, string fileName)
        {
            // ファイルが存在しない場合は処理終了
            string configPath = Path.Combine(Path.GetDirectoryName(assembly.Location), fileName);
            // A missing file is not an error; Load then keeps the current values.
            if (!File.Exists(configPath))
            {
                return null;
            }

            // コンフィグファイルの取得
            return ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = configPath },
                ConfigurationUserLevel.None);
        } // GetConfig()

        /// <summary>
        /// 指定されたキーに値を設定する。解釈できないキーの場合は、何もせずにメソッド終了する
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="value">値</param>
        protected void ParseConfig(string key, string value)
        {
            // キーの解析
            switch (key)
            {
                // Keys arrive lowercased from Load, so case in the file does not matter. TimeSpan
                // text becomes milliseconds: "00:02:30" gives 150000, and a value that does not
                // parse throws.
                case "timeout":
                    this.WebRequestTimeout = (int)TimeSpan.Parse(value).TotalMilliseconds;
                    break;
                case "expect100countinue":
                    // bool.Parse accepts true or false in any case and throws on anything else.
                    this.Expect100Continue = bool.Parse(value);
                    break;
                case "webvm1apiurl":
                    this.WebApiUrl = value;
                    break;
                case "webvm1sapiurl":
                    this.WebSApiUrl = value;
                    break;

            } // switch
        } // ParseConfig()

        /// <summary>
        /// アプリケーション共通のコンフィグファイルを読み込む。コンフィグファイルは1つのアプリケーションで1回だけ読み込まれる
        /// </summary>
        /// <param name="force">強制的にファイルを読み直し、読み込み済みフラグを再設定するならば、true</param>
        public void Load(string fileName, bool force = false)
        {
            // 読み込みを行う条件：強制的に実行、あるいは、未読み込み
            if (!_loaded | force)
            {
                // The file is looked up beside this module's own assembly, not necessarily beside
                // the host executable.
                var config = GetConfig(Assembly.GetExecutingAssembly(), fileName);

                if (config != null)
                {
                    // 解析
                    var appSettings = config.AppSettings;
                    if (appSettings != null)
                    {
                        foreach (var key in appSettings.Settings.AllKeys)
                        {
                            // An exception from ParseConfig leaves Load before the loaded flag is
                            // set, so settings already applied stay and a later Load tries again.
                            ParseConfig(key.ToLowerInvariant(), appSettings.Settings[key].Value);
                        } // foreach
                    }
                }
            }

            // 読み込み済みフラグを立てる
            _loaded = true;
        } // Load()

        #endregion

        #region プロパティ
        private static readonly string _prdSalLinkWebApiUrl = "https://service-a.example/api/api/";


        private static readonly string _prdSalLinkWebVM1SApiUrl = "https://service-b.example/api/api/";

        /// <summary>
        /// Webリクエストタイムアウト値
        /// </summary>
        public int WebRequestTimeout { get; set; }
        /// <summary>
        /// Expect100Continue設定
        /// </summary>
        public bool Expect100Continue { get; set; }

        /// <summary>
        /// WebApi接続URL
        /// </summary>
        public string WebApiUrl { get; set; }

        /// <summary>
        /// WebApi接続URL
        /// </summary>
        public string WebSApiUrl { get; set; }



        #endregion

        #region 制御

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModuleConfig()
        {
            // Webリクエストタイムアウト値（ms）
            WebRequestTimeout = (int)(new TimeSpan(0, 5, 0).TotalMilliseconds);
            // Expect100Continue設定
            Expect100Continue = true;

            // Defaults used when no config file or key overrides them; the timeout default of 5
            // minutes is 300000 ms.
            this.WebApiUrl = _prdSalLinkWebApiUrl;      // リモートサーバ
            this.WebSApiUrl = _prdSalLinkWebVM1SApiUrl;      // リモートサーバ
        }

        public void UrlChange(int RenkeiMode)
        {
            // Only mode 2 changes anything. WebApiUrl takes WebSApiUrl, so both point at the
            // secondary URL, while other modes keep WebApiUrl as loaded.
            if(RenkeiMode == 2)
            {
                this.WebApiUrl = this.WebSApiUrl;      // リモートサーバ
            }

        }

        #endregion
    }
}
