/*
 * Holds process-wide connection settings read by the request code: the connection id, the base URL
 * and the request timeout in milliseconds. The static constructor runs once, before any field is
 * first read, and may replace the URL and timeout from a config file beside the executing
 * assembly. Without that file the defaults stay.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace Evnevo.InvoiceWebApiMgr.Env
{
    /// <summary>
    /// 接続IDと接続先の設定. 接続先とタイムアウトは DLL と同じフォルダの
    /// Evnevo.InvoiceWebApiMgr.config (appSettings: webapiurl, timeout) から読む.
    /// </summary>
    internal static class Settings
    {
        /// <summary>
        /// 接続ID (SetID が設定する)
        /// </summary>
        internal static string id;

        /// <summary>
        /// Web-API 接続URL
        /// </summary>
        internal static string url = "https://web-api.invoice-kohyo.nta.go.jp/1/";

        /// <summary>
        /// Webリクエストタイムアウト値（ms）
        /// </summary>
        internal static int timeout = (int)(new TimeSpan(0, 5, 0).TotalMilliseconds);

        static Settings()
        {
            // ファイルが存在しない場合は既定値のまま
            string configPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Evnevo.InvoiceWebApiMgr.config");
            if (!File.Exists(configPath))
            {
                return;
            }

            var config = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = configPath },
                ConfigurationUserLevel.None);
            foreach (var key in config.AppSettings.Settings.AllKeys)
            {
                string value = config.AppSettings.Settings[key].Value;
                switch (key.ToLowerInvariant())
                {
                    case "webapiurl":
                        // Endpoint names are appended directly after this value, so a configured
                        // URL must end with a slash, as the default does.
                        url = value;
                        break;
                    case "timeout":
                        // The value is TimeSpan text: "00:01:30" gives 90000 ms, and a bare "30"
                        // is read as 30 days. The default is 300000 ms.
                        timeout = (int)TimeSpan.Parse(value).TotalMilliseconds;
                        break;
                }
            }
        }
    }
}
