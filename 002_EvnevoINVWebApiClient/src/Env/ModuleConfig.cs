/*
 * Holds the client's connection settings: request timeout, whether to send Expect: 100-continue,
 * the web API and download URLs, and a split size. The constructor sets built-in defaults. Load
 * then reads the appSettings of an exe-style config file beside the executing assembly and lets
 * each recognised key overwrite its default; a missing file leaves every default in place. Load
 * runs once per instance unless force is true.
 */
using System;
using System.Configuration;
using System.Reflection;


namespace Evnevo.INVWebApi.Client.Env
{
    internal class ModuleConfig
    {
        private bool _loaded;

        private Configuration GetConfig(Assembly assembly, string fileName)
        {
            string modPath = System.IO.Path.Combine(
              System.IO.Path.GetDirectoryName(assembly.Location), fileName);

            // A missing file is not an error: returning null makes Load skip parsing and keep the
            // current values.
            if (!System.IO.File.Exists(modPath))
            {
                return null;
            }
            return ConfigurationManager.OpenMappedExeConfiguration(
                               new ExeConfigurationFileMap()
                               {
                                   ExeConfigFilename = modPath
                               }, ConfigurationUserLevel.None);
        }

        protected void ParseConfig(string key, string value)
        {
            // Keys arrive lowercased, so matching ignores the case used in the file, and unknown
            // keys are ignored. A value that fails to parse throws out of Load, leaving keys read
            // before it applied and _loaded false.
            switch (key)
            {
                case "timeout":
                    // The value is a TimeSpan string stored as milliseconds, e.g. "00:05:00" gives
                    // 300000.
                    WebRequestTimeout = (int)TimeSpan.Parse(value).TotalMilliseconds;
                    break;
                case "expect100countinue":
                    Expect100Continue = bool.Parse(value);
                    break;
                case "webapiurl":
                    WebApiUrl = value;
                    break;
                case "splitsize":
                    SplitSize = long.Parse(value);
                    break;
                case "downloadapiurl":
                    DownloadApiUrl = value;
                    break;
            }
        }

        private static readonly string _prdSalLinkWebApiUrl = "https://webapi.example/";
        private static readonly string _prdSalLinkDownloadApiUrl = "https://webapi.example/File?param=";
        
        public void Load(string fileName, bool force = false)
        {
            // Once loaded, later calls do nothing unless force is set. Forcing re-reads the file
            // over the current values, not over fresh defaults.
            if (_loaded & !force)
            {
                return;
            }

            Configuration config = GetConfig(Assembly.GetExecutingAssembly(), fileName);
            if (config != null)
            {
                AppSettingsSection settingSection = config.AppSettings;

                if (settingSection != null)
                {
                    foreach (string key in settingSection.Settings.AllKeys)
                    {
                        ParseConfig(key.ToLowerInvariant(), settingSection.Settings[key].Value);
                    }
                }
            }
            
            _loaded = true;
        }

        //***************コンフィグパラメータを列挙**********************
        //・何秒をタイムアウトとするか
        //・POSTの前にExpect100-Continueを送るか否か
        //・ウェイクアップ対象ホストリストのスプリット割合
        //***************コンフィグパラメータを列挙**********************

        public ModuleConfig()
        {
            // The default timeout is five minutes, which is 300000 ms.
            WebRequestTimeout = (int)new TimeSpan(0, 5, 0).TotalMilliseconds;
            Expect100Continue = true;
            WebApiUrl = _prdSalLinkWebApiUrl;
            SplitSize = 1000000;
            DownloadApiUrl = _prdSalLinkDownloadApiUrl;
        }

        public int WebRequestTimeout { get; set; }
        public bool Expect100Continue { get; set; }
        public string WebApiUrl { get; set; }
        public long SplitSize { get; set; }
        public string DownloadApiUrl { get; set; }

    }
}
