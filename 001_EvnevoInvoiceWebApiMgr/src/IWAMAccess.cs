/*
 * Public entry point to the invoice web-API layer. Initiate enables TLS 1.2 for the process and
 * stores a decrypted connection ID in the static Settings.id, which every instance shares. Each
 * lookup method creates a fresh helper per call, and that helper builds its request. The helper's
 * error code, out JSON object and log message are returned unchanged, and the instance itself
 * keeps no state. The internet check delegates to a separate connection checker.
 */
using Evnevo.InvoiceWebApiMgr.Env;
using Evnevo.InvoiceWebApiMgr.Mgr;
using Evnevo.InvoiceWebApiMgr.Models;
using Evnevo.InvoiceWebApiMgr.API;
using Evnevo.SalLinkWebApi.BOXClient.Mgr;
using System.Net;

namespace Evnevo.InvoiceWebApiMgr
{
    public interface IIWAMAccess
    {
        void Initiate(string sAppSymbol, string sSecurityCode);

        /// <summary>
        /// 登録番号でWeb-API通信を行い、登録番号の情報のjsonを取得する
        /// </summary>
        /// <param name="number">[I]登録番号</param>
        /// <param name="type">種類</param>   
        /// <param name="history">[I]履歴の有無</param>
        /// <param name="json">[O]jsonデータ</param>
        /// <param name="errLogMsg">[O]エラーメッセージ</param>
        IWAMErrCode GetDataByNumber(string number, int type, int history, out IWAMRegistratedNumberInfo json, out string errLogMsg);

        /// <summary>
        /// 更新情報の取得
        /// </summary>
        IWAMErrCode GetDataByTime(string transmit_datetime_from, string transmit_datetime_to, int type, out IWAMRegistratedNumberInfo json, out string errLogMsg);
        /// <summary>
        /// 指定した日を含む差分ファイルを配信時刻からダウンロードしデータを出力する(差分ダウンロードAPI)
        /// </summary>
        IWAMErrCode GetDataByNumTime(string number, string day, int type, out IWAMRegistratedNumberInfo json, out string errLogMsg);

        bool ChkConnectedToInternet();
    }


    public class IWAMAccess : IIWAMAccess
    {
        public IWAMAccess()
        {
        }

        public void Initiate(string sAppSymbol, string sSecurityCode)
        {
            // Any exception here is swallowed, including a failed decryption or a null symbol. The
            // caller gets no signal, and Settings.id is cleared, so no ID from an earlier call
            // stays in use.
            try
            {
                // The |= adds TLS 1.2 to the protocols already enabled instead of replacing them.
                // ServicePointManager is process-wide, so this affects every later connection in
                // the process, not only this library's.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

                // The constructor performs the decryption and stores the result in Settings.id, so
                // the new object is not kept.
                new SetID(sAppSymbol, sSecurityCode);
            }
            catch
            {
                Settings.id = null;
            }
        }

        /// <summary>
        /// 登録番号でWeb-API通信を行い、登録番号の情報のjsonを取得する
        /// </summary>
        /// <param name="number">[I]登録番号</param>
        /// <param name="type">[I]データ取得タイプ</param>
        /// <param name="history">[I]履歴の有無</param>
        /// <param name="json">[O]jsonデータ</param>
        /// <param name="errLogMsg">[O]エラーメッセージ</param>
        public IWAMErrCode GetDataByNumber(
            string          number, 
            int             type, 
            int             history, 
            out IWAMRegistratedNumberInfo   json, 
            out string      errLogMsg)
        {
            // A new helper per call carries no state between lookups, and the out values come back
            // exactly as the helper sets them.
            DataByNumber cByNumber = new DataByNumber();

            return cByNumber.GetDataByNumber(number, type, history, out json, out errLogMsg);
        }

 
        public IWAMErrCode GetDataByTime(
            string transmit_datetime_from, 
            string transmit_datetime_to, 
            int type,
            out IWAMRegistratedNumberInfo json, 
            out string errLogMsg)
        {
            // Same pattern as the number lookup: a fresh helper, with the two transmit times
            // passed through unchecked.
            DataByTime cByTime = new DataByTime();

            return cByTime.GetDataByTime(transmit_datetime_from, transmit_datetime_to, type, out json, out errLogMsg);
        }


        public IWAMErrCode GetDataByNumTime(string number, string day, int type, out IWAMRegistratedNumberInfo json, out string errLogMsg)
        {
            // Passes number, day and type straight through; this lookup takes no history value.
            DataByNumTime cByNumTime = new DataByNumTime();

            return cByNumTime.GetDataByNumTime(number, day, type, out json, out errLogMsg);
        }


        /// <summary>
        /// iNTERNET接続チェック関数
        /// </summary>
        public bool ChkConnectedToInternet()
        {
            // A new checker is made on each call, and its answer is returned as it is.
            InternetConnectionChecker aChkInternetCon = new InternetConnectionChecker();

            return aChkInternetCon.IsConnected();
        }

    }
}
