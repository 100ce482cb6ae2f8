/*
 * Gives COM clients sign-in, sign-out, sales record upload and office authentication against the
 * remote service, through ISLCVM1Access since no class interface is generated. Each remote method
 * builds a new WebFacade, converts between the COM structs and the facade's lists, and returns the
 * facade's code. Any exception becomes eExceptionOccurred, with the exception text in errMsg.
 * HanbaiUploadData first reads every record from the JSON files through GetDataJsonFile and loads
 * attached files from disk as Base64. It then uploads the records one per request, passing each
 * reply's GroupNo into the next. Init and SetRenkeiMode both act on EnvFacade.Inst.
 */
using System;
using Evnevo.SalLinkWebApi.VM1Client.Env;
using Evnevo.SalLinkWebApi.VM1Client.Web;
using Quanevex.SalLinkWebApi.VM1Client.ComDef;
using Quanevex.SalLinkWebApi.VM1Client.ComStruct;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using Evnevo.SalLinkWebApi.VM1Client.Web.Result;
using Evnevo.SalLinkWebApi.VM1Client.Web.Param;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Evnevo.SalLinkWebApi.VM1Client.Mgr;
using System.Diagnostics;
using Evnevo.SalLinkWebApi.VM1Client.Extensions;

namespace Quanevex.SalLinkWebApi.VM1Client
{
    /// <summary>
    /// SAL-Link VM1へのアクセスを提供するクラスです。
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class SLCVM1Access : ISLCVM1Access
    {
        /// <summary>
        /// IWebFacadeを返します
        /// </summary>
        /// <returns></returns>
        private IWebFacade GetWebFacade()
        {
            // A new facade is built for each call, so nothing carries over on this object from one
            // request to the next.
            return new WebFacade();
        }

        /// <summary>
        /// 初期化済みかどうかチェック
        /// </summary>
        bool _initialized = false;

        /// <summary>
        /// 初期化を行います
        /// </summary>
        /// <param name="exceptionMsg">
        /// 予期しない例外発生時のエラーメッセージの取得先
        ///  エラーが発生しない時は、String.Emptyが戻る
        /// </param>
        /// <returns>SLCErrCodeVM1</returns>
        public SLCErrCodeVM1 Init(out string exceptionMsg)
        {
            // 戻り値の初期化
            exceptionMsg = string.Empty;

            //初期化済みの場合は何もせず初期化済みを返す
            if (this._initialized) { return SLCErrCodeVM1.eModuleAlreadyInitialized; }

            // The flag is set only after InitialLoad returns, so a load that throws leaves the
            // object uninitialised and a later Init tries again.
            try
            {
                // 環境情報を初期化
                EnvFacade.Inst.InitialLoad();
                this._initialized = true;
            }
            catch (Exception ex)
            {
                // ex.ToString() gives the exception type, message and stack trace, not just the
                // message.
                exceptionMsg = ex.ToString();
                return SLCErrCodeVM1.eExceptionOccurred;
            }

            return SLCErrCodeVM1.sSucceeded;
        }

        /// <summary>
        /// ユーザー認証を行います
        /// </summary>
        /// <param name="account">
        /// アカウント情報
        ///  (入力項目)
        ///   kikCd		:機関コード
        ///   userId		:ユーザId
        ///   password		:パスワード
        /// </param>
        /// <param name="jigyoshoList">
        /// 事業所情報
        ///  (出力項目)
        ///   UniKCd		:ユニバーサルコード
        ///   JigyoshoName	:事業所名
        /// </param>
        /// <param name="authToken">認証トークン</param>
        /// <param name="errMsg">
        /// エラー発生時のエラーメッセージの取得先
        ///  エラーが発生しない時は、String.Emptyが戻る
        /// </param>
        /// <returns>SLCErrCodeVM1</returns>
        public SLCErrCodeVM1 Authenticate(
            [In]ref SLCAccountVM1Struct account,
            out JigyoshoVM1Struct[] jigyoshoList,
            out string authToken,
            out string errMsg
            )
        {
            authToken = string.Empty;
            errMsg = string.Empty;
            // jigyoshoList stays null on every path but success, so callers must check the code
            // before reading it.
            jigyoshoList = null;
            // The facade's result overwrites this, so the initial sSucceeded is never returned on
            // its own.
            SLCErrCodeVM1 rValue = SLCErrCodeVM1.sSucceeded;

            try
            {
                // WEBアクセス
                IWebFacade webFacade = this.GetWebFacade();

                // クライアント通信用
                List<JigyoshoInfo> jigyoshoListTmp = new List<JigyoshoInfo>();

                // ガンス通信送受信
                rValue = webFacade.Authenticate(account, ref jigyoshoListTmp, out authToken, out errMsg);

                //success.
                if (rValue == SLCErrCodeVM1.sSucceeded)
                {
                    // Each JigyoshoInfo is copied field by field into the COM struct. An empty
                    // list from the server gives a zero-length array, not null.
                    List<JigyoshoVM1Struct> outJigyoshoListTmp = new List<JigyoshoVM1Struct>();
                    // 事業所情報を取得
                    foreach (JigyoshoInfo jigyosho in jigyoshoListTmp)
                    {
                        JigyoshoVM1Struct jigyoshoStruct = new JigyoshoVM1Struct()
                        {
                            UniKCd = jigyosho.UniKCd,
                            JigyoshoName = jigyosho.JigyoshoName
                        };
                        outJigyoshoListTmp.Add(jigyoshoStruct);
                    }
                    jigyoshoList = outJigyoshoListTmp.ToArray();
                }
            }
            catch (Exception ex)
            {
                // Exceptions rethrown by WebFacade end here too, as would a null office list
                // making the foreach throw. errMsg then holds the full exception text instead of
                // any server message.
                errMsg = ex.ToString();
                return SLCErrCodeVM1.eExceptionOccurred;
            }

            return rValue;
        }

        /// <summary>
        /// 取消認証を行います
        /// </summary>
        /// <param name="authToken">認証トークン</param>
        /// <param name="errMsg">
        /// エラー発生時のエラーメッセージの取得先
        ///  エラーが発生しない時は、String.Emptyが戻る
        /// </param>
        /// <returns></returns>
        public SLCErrCodeVM1 DeAuthenticate(string authToken, out string errMsg)
        {
            errMsg = string.Empty;
            SLCErrCodeVM1 rValue = SLCErrCodeVM1.sSucceeded;
            try
            {
                // WEBアクセス
                IWebFacade webFacade = this.GetWebFacade();
                // The facade's code and errMsg are passed straight through; this layer only
                // translates exceptions.
                rValue = webFacade.DeAuthenticate(authToken, out errMsg);
            }
            catch (Exception ex)
            {
                errMsg = ex.ToString();
                return SLCErrCodeVM1.eExceptionOccurred;
            }

            return rValue;
        }

        /// <summary>
        /// 販売仕入情報のアップロードを行います
        /// </summary>
        /// <param name="authToken">
        /// 認証トークン
        /// </param>
        /// <param name="UniKCd">
        /// アップロードデータ内にある事業所固有のUniversalCode
        /// </param>
        /// <param name="jsonPath">
        /// アップロード対象の販売情報を記載したJSONファイルのパス
        ///  (JSONファイルの項目)
        ///   DataInfoList.UpdateDate	: ユーザー更新日
        ///   DataInfoList.RegistratedNumber	: 適格請求書発行事業者登録番号
        ///   DataInfoList.TorihikisakiName	: 取引先名
        ///   DataInfoList.AnkenNo	: 案件番号
        ///   DataInfoList.Subject	: 取引名
        ///   DataInfoList.Memo	: 備考
        ///   DataInfoList.TorihikiDate	: 取引日
        ///   DataInfoList.TorihikiAmt	: 取引金額
        ///   DataInfoList.TorihikiAmtSub	: 内消費税額
        ///   DataInfoList.GensenZeigaku	: 源泉税額
        ///   DataInfoList.Shohizei08	: 消費税額8%（内消費税）
        ///   DataInfoList.Shohizei10	: 消費税額10%（内消費税）
        ///   DataInfoList.RoundType	: 端数処理方式
        ///   DataInfoList.FlgHakko	: 明細書等発行
        ///   DataInfoList.FlgEtrading	: 電帳法対象書類
        ///   DataInfoList.Kubun	: 区分
        ///   DataInfoList.TaxAtmSub1 : 外消費税額(8%対象)
        ///   DataInfoList.TaxAtmSub2 : 外消費税額(8%軽減対象)
        ///   DataInfoList.SubTotalAtm08	: 小計(10%対象)
        ///   DataInfoList.SubTotalAtm10	: 小計(10%対象)
        ///   DataInfoList.FileCount : ファイル数
        ///   DataInfoList.TaxStatus : 内消費税の扱い
        ///   DataInfoList.FileInfoList.FileName	: アップロードの対象ファイル名
        ///   DataInfoList.FileInfoList.FileData	: データ
        ///   DataInfoList.VoucherInfoList.DetailLine	: 明細行No.
        ///   DataInfoList.VoucherInfoList.DetailKubun	: 明細区分
        ///   DataInfoList.VoucherInfoList.DetailContent	: 内容
        ///   DataInfoList.VoucherInfoList.ItemCount	: 数量
        ///   DataInfoList.VoucherInfoList.ItemUnit	: 単位
        ///   DataInfoList.VoucherInfoList.ItemUnitPrice	: 単価
        ///   DataInfoList.VoucherInfoList.ItemTaxInfo	: 消費税区分
        ///   DataInfoList.VoucherInfoList.TaxRate	: 消費税率
        ///   DataInfoList.VoucherInfoList.ItemPrice	: 金額
        ///   DataInfoList.HanbaiUuid : 販売仕入情報UUID
        ///   DataInfoList.FlgDel : 削除情報
        ///   DataInfoList.DelDate : 削除日
        ///   DataInfoList.DelMen : 削除者
        ///   DataInfoList.DelReason : 削除理由
        /// </param>
        /// <param name="arraySize">JSONファイルのパスの件数</param>
        /// <param name="result">アップロード結果のユニバーサルコード</param>
        /// <param name="errMsg">
        /// エラー発生時のエラーメッセージの取得先
        ///  エラーが発生しない時は、String.Emptyが戻る
        /// </param>
        /// <returns>SLCErrCodeVM1</returns>
        public SLCErrCodeVM1 HanbaiUploadData(
            string authToken,
            long UniKCd,
            [In][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] JsonPathVM1Struct[] jsonPath,
            int arraySize,
            out long result,
            out string errMsg
            )
        {

            // Under COM the marshaler reads arraySize, parameter index 3, to know how many
            // JsonPathVM1Struct elements jsonPath holds. Inside the method only the managed array
            // itself is walked.
            result = 0;
            errMsg = string.Empty;
            SLCErrCodeVM1 rValue = SLCErrCodeVM1.sSucceeded;
            HanbaiDataInfoVM1Struct[] hanbaiInfoList = null;

            try
            {
                // All JSON files are parsed before any upload starts, so an unreadable or
                // malformed file stops the call with nothing sent.
                SLCErrCodeVM1 jsonResult = this.GetDataJsonFile(jsonPath, out hanbaiInfoList);
                if (jsonResult != SLCErrCodeVM1.sSucceeded)
                {
                    // GetDataJsonFile drops the exception, so this fixed message is all the caller
                    // learns about the cause.
                    errMsg = "JSONファイルの読み込みに失敗しました。";
                    return jsonResult;
                }

                // ファイル情報リスト
                List<HanbaiFileInfo> fileInfoList = new List<HanbaiFileInfo>();

                // 販売仕入情報を取得
                if (hanbaiInfoList != null)
                {
                    // Each struct becomes one HanbaiFileInfo. The scalar fields copy straight
                    // across, and the nested lists are rebuilt below.
                    foreach (HanbaiDataInfoVM1Struct hanbai in hanbaiInfoList)
                    {
                        // FileInfoList starts as an empty list in the initializer, so a record
                        // with no attachments is sent with an empty list rather than null.
                        HanbaiFileInfo fileInfo = new HanbaiFileInfo()
                        {
                            UpdateDate = hanbai.UpdateDate,
                            RegistratedNumber = hanbai.RegistratedNumber,
                            TorihikisakiName = hanbai.TorihikisakiName,
                            AnkenNo = hanbai.AnkenNo,
                            Subject = hanbai.Subject,
                            Memo = hanbai.Memo,
                            TorihikiDate = hanbai.TorihikiDate,
                            TorihikiAmt = hanbai.TorihikiAmt,
                            TorihikiAmtSub = hanbai.TorihikiAmtSub,
                            GensenZeigaku = hanbai.GensenZeigaku,
                            Shohizei08 = hanbai.Shohizei08,
                            Shohizei10 = hanbai.Shohizei10,
                            RoundType = hanbai.RoundType,
                            FlgHakko = hanbai.FlgHakko,
                            FlgEtrading = hanbai.FlgEtrading,
                            Kubun = hanbai.Kubun,
                            TaxAtmSub1 = hanbai.TaxAtmSub1,
                            TaxAtmSub2 = hanbai.TaxAtmSub2,
                            SubTotalAtm08 = hanbai.SubTotalAtm08,
                            SubTotalAtm10 = hanbai.SubTotalAtm10,
                            FileCount = hanbai.FileCount,
                            TaxStatus = hanbai.TaxStatus,
                            FileInfoList = new List<FileStr>()
                        };

                        // ファイル情報セット
                        if (hanbai.FileInfoList != null)
                        {
                            // FileData in the struct is used as a path on disk. The whole file is
                            // read into memory and Base64-encoded, so a 3,000-byte file becomes a
                            // 4,000-character string. A missing file throws and ends the call
                            // through the catch below, before any upload.
                            foreach (FileStrVM1Struct fileInfoStruct in hanbai.FileInfoList)
                            {
                                // Base64エンコード
                                string fileDataBase64 = Convert.ToBase64String(File.ReadAllBytes(fileInfoStruct.FileData));

                                FileStr fileStr = new FileStr()
                                {
                                    FileName = fileInfoStruct.FileName,
                                    FileData = fileDataBase64
                                };

                                fileInfo.FileInfoList.Add(fileStr);
                            }
                        }

                        // 明細情報セット
                        fileInfo.VoucherInfoList = new List<VoucherInfo>(); // 仕訳情報
                        // VoucherInfoList was just assigned a new list, so a record without
                        // voucher entries is sent with an empty list.
                        if (hanbai.VoucherInfoList != null)
                        {
                            foreach (VoucherInfoVM1Struct voucherInfoStruct in hanbai.VoucherInfoList)
                            {
                                VoucherInfo vInfo = new VoucherInfo()
                                {
                                    DetailLine = voucherInfoStruct.DetailLine,
                                    DetailKubun = voucherInfoStruct.DetailKubun,
                                    DetailContent = voucherInfoStruct.DetailContent,
                                    ItemCount = voucherInfoStruct.ItemCount,
                                    ItemUnit = voucherInfoStruct.ItemUnit,
                                    ItemUnitPrice = voucherInfoStruct.ItemUnitPrice,
                                    ItemTaxInfo = voucherInfoStruct.ItemTaxInfo,
                                    TaxRate = voucherInfoStruct.TaxRate,
                                    ItemPrice = voucherInfoStruct.ItemPrice
                                };
                                fileInfo.VoucherInfoList.Add(vInfo);
                            }
                        }

                        fileInfo.HabaiUuid = hanbai.HabaiUuid;
                        fileInfo.FlgDel = hanbai.FlgDel;
                        fileInfo.DelDate = hanbai.DelDate;
                        fileInfo.DelMen = hanbai.DelMen;
                        fileInfo.DelReason = hanbai.DelReason;

                        // RESTアクセスに引き渡すリストに追加
                        fileInfoList.Add(fileInfo);
                    }
                }


                // WEBアクセス
                IWebFacade webFacade = this.GetWebFacade();

                // 取消対象グループNo
                int uploadedCount = 0;
                // The first record is sent with an empty GroupNo, and each later one carries the
                // GroupNo that the previous reply returned.
                string groupNo_bak = string.Empty, groupNo = string.Empty;

                // ファイル分ループして１ファイルずつアップロードを行う
                foreach (HanbaiFileInfo val in fileInfoList)
                {
                    // A new one-element list is built for each record, so every request carries
                    // exactly one record even though the parameter is a list.
                    List<HanbaiFileInfo> outFileInfoList = new List<HanbaiFileInfo>();
                    outFileInfoList.Add(val);

                    // ガンス通信送受信
                    rValue = webFacade.HanbaiUploadData(authToken, UniKCd, outFileInfoList, groupNo_bak, out result, out groupNo, out errMsg);

                    //エラーがあったら、ここまでのアップロード状況をメッセージに付加して終了
                    if (rValue != SLCErrCodeVM1.sSucceeded)
                    {
                        // uploadedCount counts records uploaded so far; for example, failing on the third
                        // of five gives "2/5".
                        errMsg = errMsg + Environment.NewLine + "【状態: " + uploadedCount + "/" + fileInfoList.Count + " ファイルが正常にアップロードされました。】";
                        // Records sent before the failure are not undone; the code and message of
                        // the failing request are what the caller gets.
                        return rValue;
                    }
                    uploadedCount++;
                    // Example: for records A, B and C, A goes with an empty GroupNo and gets back
                    // G1, B goes with G1 and gets G2, and C goes with G2.
                    groupNo_bak = groupNo;
                }// end foreach Fileinfolist 
                 //success.
            }
            catch (Exception ex)
            {
                // Exceptions from file reads or from the facade end here, and unlike the
                // error-code path above, no progress count is appended.
                errMsg = ex.ToString();
                return SLCErrCodeVM1.eExceptionOccurred;
            }

            // With no records at all the loop never runs, and this returns sSucceeded with result
            // 0. Otherwise result and errMsg come from the last record's reply.
            return rValue;
        }

        /// <summary>
        /// 事業所認証を行います
        /// </summary>
        /// <param name="authToken">認証トークン</param>
        /// <param name="UniKCd">ユニバーサルコード</param>
        /// <param name="result">認証結果</param>
        /// <param name="errMsg">
        /// エラー発生時のエラーメッセージの取得先
        ///  エラーが発生しない時は、String.Emptyが戻る
        /// </param>
        /// <returns>SLCErrCodeVM1</returns>
        public SLCErrCodeVM1 JigyoshoAuth(
            string authToken,
            long UniKCd,
            out long result,
            out string errMsg)
        {
            // result stays 0 unless the facade reports a UniKCd.
            result = 0;
            errMsg = string.Empty;
            SLCErrCodeVM1 rValue = SLCErrCodeVM1.sSucceeded;

            // Code, result and message come straight from the facade; this layer only converts
            // exceptions.
            try
            {
                // WEBアクセス
                IWebFacade webFacade = this.GetWebFacade();

                // ガンス通信送受信
                rValue = webFacade.JigyoshoAuth(authToken, UniKCd, out result, out errMsg);
            }
            catch (Exception ex)
            {
                errMsg = ex.ToString();
                return SLCErrCodeVM1.eExceptionOccurred;
            }

            return rValue;
        }

        /// <summary>
        /// Json登録データに登録されている仕入データを取得します
        /// </summary>
        /// <param name="jsonPath">Jsonファイルのパス</param>
        /// <param name="hanbaiInfoList">登録されているJson情報</param>
        /// <returns></returns>
        public SLCErrCodeVM1 GetDataJsonFile(JsonPathVM1Struct[] jsonPath, out HanbaiDataInfoVM1Struct[] hanbaiInfoList)
        {
            // hanbaiInfoList is left null on failure and becomes an array only on success.
            hanbaiInfoList = null;
            
            try
            {
                List<HanbaiDataInfoVM1Struct> outHanbaiInfoList = new List<HanbaiDataInfoVM1Struct>();
                // Entries from every file are appended in path order into one flat list. For
                // example, files holding 2 and 3 DataInfoList entries give 5 records and so 5
                // uploads. Each file is read as Shift-JIS text. A null jsonPath, an unreadable
                // file, invalid JSON or a file without a DataInfoList property throws and ends in
                // the catch.
                foreach (JsonPathVM1Struct path in jsonPath)
                {
                    //Jsonデータを取得
                    foreach (JToken read in JsonConvert.DeserializeObject<JObject>(File.ReadAllText(path.FileData, Encoding.GetEncoding("shift-jis")))["DataInfoList"] )
                    {
                        // Json.NET fills the struct from each entry, and by default it ignores
                        // JSON properties that match no member.
                        outHanbaiInfoList.Add(read.ToObject<HanbaiDataInfoVM1Struct>());
                    }
                   
                }
                    
                // The array is built only after every file has been read, so a failure in a later
                // file discards the entries from earlier ones.
                hanbaiInfoList = outHanbaiInfoList.ToArray();
            }
            catch (Exception)
            {
                // The exception itself is dropped; callers see only the code, and HanbaiUploadData
                // supplies a fixed message.
                return SLCErrCodeVM1.eExceptionOccurred;
            }

            return SLCErrCodeVM1.sSucceeded;
        }

        /// <summary>
        /// インターネットに接続できるか確認します
        /// </summary>
        /// <returns>接続状態 True:成功, False:失敗</returns>
        public bool ChkConToNetVM1()
        {
            // The answer comes wholly from InternetConnectionChecker.IsConnected. Nothing is
            // caught here, so anything it throws reaches the caller.
            InternetConnectionChecker connectionCheck = new InternetConnectionChecker();

            return connectionCheck.IsConnected();
        }

        /// <summary>
        /// 連携モードの変更を可能にします
        /// </summary>
        /// <param name="RenkeiMode">
        /// 連携モード振り分け
        ///  "0：SAL-Link"
        ///  "1：SAL-Link VM1"
        /// </param>
        public void SetRenkeiMode(int RenkeiMode)
        {
            // The value is stored on EnvFacade.Inst without any range check, so values other than
            // 0 and 1 are kept as given.
            EnvFacade.Inst.RenkeiMode = RenkeiMode;
        }

        /// <summary>
        /// 連携先を開きます
        /// </summary>
        /// <param name="account">ユーザ情報</param>
        /// <param name="webPortalUrl">連携先のURL</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns></returns>
        public SLCErrCodeVM1 OpenPortalURL([In]ref SLCAccountVM1Struct account, string webPortalUrl, out string errMsg)
        {
            errMsg = string.Empty;

            try
            {
                // Each value is written as an escaped JSON string, so a quote or backslash in a
                // field stays part of its value.
                string kikCd = "\"KikCd\":" + JsonConvert.ToString(account.KikCd);
                string userId = "\"UserId\":" + JsonConvert.ToString(account.UserId);
                string password = "\"Password\":" + JsonConvert.ToString(account.Password);

                // Example: KikCd A1, UserId u and Password p give
                // {"KikCd":"A1","UserId":"u","Password":"p"} before protection.
                string value = "{" + kikCd + "," + userId + "," + password + "}";
                // The whole JSON text goes through EncryptPassProtect, not just the password. The
                // result is URL-encoded so that characters reserved in a query string survive as
                // one param value.
                value = HttpUtility.UrlEncode(value.EncryptPassProtect());

                // webPortalUrl is joined by plain concatenation, so it must already end with a
                // slash for Home/MA1Login to become a path segment.
                UriBuilder uri = new UriBuilder(webPortalUrl + "Home/MA1Login" + "?param=" + value);

                // 既規定のブラウザでウェブを開きます
                // Mono (6.6 以降) は URL を既定のブラウザへ渡せないため、Windows 以外では xdg-open に渡す
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    // AbsoluteUri gives the escaped form of the built address.
                    Process.Start(uri.Uri.AbsoluteUri);
                }
                else
                {
                    Process.Start("xdg-open", uri.Uri.AbsoluteUri);
                }
                // Success only means the browser launch was started; it says nothing about the
                // login itself.
                return SLCErrCodeVM1.sSucceeded;
            }
            catch (Exception ex)
            {
                // Errors from Process.Start end here as eExceptionOccurred, for example when
                // nothing can open the address or xdg-open is not found.
                errMsg = ex.ToString();
                return SLCErrCodeVM1.eExceptionOccurred;
            }
        }
    }
}
