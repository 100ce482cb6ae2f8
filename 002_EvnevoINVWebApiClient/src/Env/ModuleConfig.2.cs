/*
 * Holds the client's runtime settings: request timeout, Expect100Continue, API base address and
 * split size. The constructor fills in defaults, and Load then overwrites them from the
 * appSettings section of a named config file next to the executing assembly. Load runs once unless
 * forced. Each key is lowercased and dispatched through ParseConfig, and unrecognised keys are
 * ignored.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace Evnevo.INVWebApi.Client.Env
{
    /// <summary>
    /// モジュール用の環境情報
    /// </summary>
    internal class ModuleConfig
    {
        #region リテラル

        /// <summary>
        /// 疎明リンクWebAPI_URL 本番
        /// </summary>
        private static readonly string _prdSalLinkWebApiUrl = @"https://invoice-mail.example/";

        #endregion

        #region メンバ―変数
        /// <summary>
        /// Turns later Load calls into no-ops unless force is true. It is set even when no config
        /// file was found, so the defaults simply stay in place.
        /// </summary>
        private bool _loaded;

        /// <summary>
        /// 指定アセンブリおよび指定ファイルの config を取得
        /// </summary>
        /// <param name="asm"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private Configuration GetConfig(Assembly asm, string fileName)
        {
            string location = Path.Combine(Path.GetDirectoryName(asm.Location), fileName);
            // A missing file is not an error. Returning null makes Load keep the constructor
            // defaults.
            if (!File.Exists(location)) { return null; }

            // Opens the file as a standalone exe configuration, so its appSettings can be read
            // without the host application's own config.
            return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap() { ExeConfigFilename = location },
                ConfigurationUserLevel.None);
        }

        /// <summary>
        /// config設定内容を解析
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        protected void ParseConfig(string key, string value)
        {
            switch (key)
            {
                case "timeout":
                    // The value must be a TimeSpan string and is stored as whole milliseconds. For
                    // example, "00:02:30" gives 150000. A malformed value throws FormatException
                    // out of Load.
                    WebRequestTimeout = (int)(TimeSpan.Parse(value).TotalMilliseconds);
                    break;

                // Matches only this exact spelling, in any letter case, because keys are
                // lowercased before the switch.
                case "expect100countinue":
                    Expect100Continue = Boolean.Parse(value);
                    break;

                case "webapiurl":
                    WebApiUrl = value;
                    break;

                case "splitsize":
                    // Parsed as a 64-bit integer, and a non-numeric value throws.
                    SplitSize = Int64.Parse(value);
                    break;

                default:
                    break;
            }
        }
        #endregion
        #region パブリックメソッド

        /// <summary>
        /// 設定情報取得
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="force"></param>
        public void Load(string fileName, bool force = false)
        {
            if (!_loaded | force)
            {
                var config = GetConfig(Assembly.GetExecutingAssembly(), fileName);
            
                if (config != null)
                {
                    var setting = config.AppSettings;
                    if (setting != null)
                    {
                        foreach (var key in setting.Settings.AllKeys)
                        {
                            // Keys are applied in file order. If one value fails to parse, the
                            // settings before it keep their new values, the rest keep their
                            // defaults, and _loaded stays false, so the next Load tries again.
                            this.ParseConfig(key.ToLowerInvariant(), setting.Settings[key].Value);
                        }
                    }
                }
            }
            _loaded = true;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// ウェブリクエストタイムアウト時間(単位: ミリ秒)
        /// </summary>
        public int WebRequestTimeout { get; set; }

        /// <summary>
        /// 100-continue 動作を制御するプロパティ。
        /// </summary>
        public bool Expect100Continue { get; set; }

        /// <summary>
        /// B2B-JSONDataLinkWebAPIアドレス
        /// </summary>
        public string WebApiUrl { get; set; }

        /// <summary>
        /// スプリットサイズ
        /// </summary>
        public long SplitSize { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public ModuleConfig()
        {
            // The default timeout is 5 minutes: 5 × 60 × 1000 = 300000 ms.
            this.WebRequestTimeout = (int)((new System.TimeSpan(hours : 0, minutes : 5, seconds : 0)).TotalMilliseconds);
            this.Expect100Continue = true;
            this.WebApiUrl = _prdSalLinkWebApiUrl;
            // The default split size applies until a splitsize key overrides it.
            this.SplitSize = 1000000;
        }

        #endregion
    }
}
