/*
 * Chooses an encrypted connection ID by tool symbol, decrypts it with the given key and stores it
 * in the static Settings.id. All the work happens in the constructor.
 */
using System;

namespace Evnevo.InvoiceWebApiMgr.Env
{
    /// <summary>
    /// Settingsクラスにツールごとの接続IDを格納する
    /// </summary>
    class SetID
    {
        /// <summary>
        /// ツールの区分ごとに設定されているIDを設定する
        /// </summary>
        /// <param name="sAppSymbol">ツールの区分</param>
        /// <param name="sSecurityCode">ツールの証明書</param>
        internal SetID(string sAppSymbol, string sSecurityCode)
        {
            // Only the exact symbol "2" selects the first value, and any other non-null symbol
            // falls to the else branch. A null symbol throws at Equals before either value is
            // chosen.
            string sID = string.Empty;

            // 案件ごとのAPPのくくり
            if (sAppSymbol.Equals("2"))
            {
                sID = "<ENCRYPTED_APP_ID_2>";
            }
            else
            {
                sID = "<ENCRYPTED_APP_ID>";
            }

            // 接続IDを復号化しSettingsクラスに格納する
            Settings.id = PassDecode.DecryptStringAES(sID, sSecurityCode);
        }
    }
}
