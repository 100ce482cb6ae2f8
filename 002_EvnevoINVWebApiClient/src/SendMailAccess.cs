/*
 * Wraps a mail-sending web API behind a COM-visible object whose methods return a SendMailErrCode
 * and report text through out parameters instead of throwing. Each method turns its COM structs
 * into request objects, calls a fresh IWebFacade, and maps the reply back, so most exceptions are
 * caught and turned into codes. RegisterSendMail reads a Shift-JIS JSON file, uploads each
 * referenced file in base64 chunks, then registers the entries in parallel batches of 100.
 * DownloadFile and CheckMail also split their input into parallel batches (10 and 100) and merge
 * the results under a lock. The only field is _initialized; RegisterSendMail reads its chunk size
 * from the environment settings that Init loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Evnevo.INVWebApi.Client.ComDef;
using Evnevo.INVWebApi.Client.ComStruct;
using Evnevo.INVWebApi.Client.Env;
using Evnevo.INVWebApi.Client.Mgr;
using Evnevo.INVWebApi.Client.Web;
using Evnevo.INVWebApi.Client.Web.Param;
using Evnevo.INVWebApi.Client.Web.Result;
using Evnevo.INVWebApi.Client.Extensions;

namespace Evnevo.INVWebApi.Client
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM clients reach these
    /// methods only through ISendMailAccess.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class SendMailAccess : ISendMailAccess
    {
		/// <summary>
		/// Becomes true only after EnvFacade.Inst.InitialLoad returns without throwing, so a failed
		/// Init can be retried and a successful one cannot be repeated.
		/// </summary>
		private bool _initialized = false;


		/// <summary>
		/// WEB API用のインターフェースを取得する。
		/// </summary>
		/// <returns></returns>
		private IWebFacade GetWebFacade()
		{
			// A new facade for every call, so parallel batch tasks never share one client
			// instance.
			return new WebFacade();
		}

		/// <summary>
		/// パスが指定フォルダ配下かどうかを判定する。
		/// </summary>
		private static bool IsUnderDirectory(string baseDir, string fullPath)
		{
			// The root always ends with exactly one separator, so "C:\T\BOX_orgdata" becomes
			// "C:\T\BOX_orgdata\" and a sibling such as "C:\T\BOX_orgdata2\a.pdf" does not match
			// by prefix.
			var root = baseDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			// The comparison ignores case, and both paths are expected to be full, normalized
			// paths so that ".." segments are already resolved before the prefix test.
			return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// 初期処理（各種設定の初期ロード）
		/// </summary>
		/// <param name="exceptionMsg">エラーメッセージ</param>
		/// <returns></returns>
		public SendMailErrCode Init(out string exceptionMsg)
		{
			// The out parameter must be assigned before any return, and a successful or
			// already-initialized call reports an empty message.
			exceptionMsg = string.Empty;

			//初期化済みはエラーを応答
			if (_initialized) return SendMailErrCode.eModuleAlreadyInitialized;

			// The flag is set after the load inside the try, so if the load throws the flag stays
			// false.
			try
			{
                //環境情報初期ロード処理
				EnvFacade.Inst.InitialLoad();

                //初期処理フラグ設定
                _initialized = true;

            }
			catch (Exception ex)
			{
                // ex.ToString() includes the exception type and stack trace, not only the message.
                exceptionMsg = ex.ToString();

                return SendMailErrCode.eExceptionOccurred;
            }

			// Returned only after a first successful load; a second call returns
			// eModuleAlreadyInitialized and leaves exceptionMsg empty.
			return SendMailErrCode.sSucceeded;
		}

        /// <summary>
        /// 認証（トークン取得　新規）
        /// </summary>
        /// <param name="account">カスタマーアカウント情報</param>
        /// <param name="authToken">トークン</param>
        /// <param name="authTokenGUID">トークンGUID</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns></returns>
        public SendMailErrCode AuthSendMail([In] ref SendMailAccountStruct account, out string authToken, out string authTokenGUID, out string errMsg)
        {
            // The out strings are set to empty first, so if the facade throws the COM caller still
            // receives defined values alongside eExceptionOccurred.
            authToken = string.Empty;
            authTokenGUID = string.Empty;
            errMsg = string.Empty;

            SendMailErrCode resCode = SendMailErrCode.sSucceeded;
            try
            {
                 // The facade's own code is passed through unchanged; only an exception is
                 // replaced by eExceptionOccurred.
                 resCode = GetWebFacade().AuthSendMail(account, out authToken, out authTokenGUID, out errMsg);
            }
            catch (Exception ex)
            {
                errMsg = ex.ToString();
                return SendMailErrCode.eExceptionOccurred;
            }
            return resCode;
        }

        /// <summary>
        /// 送信元のメールドメインを取得
        /// </summary>
        /// <param name="sToken">トークン</param>
        /// <param name="maiDomainList">メールドメイン一覧</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns></returns>
        public SendMailErrCode GetMailDomain(string sToken, out DomainStruct[] maiDomainList, out string errMsg)
        {
            errMsg = string.Empty;
            maiDomainList = null;
            // Starts as an empty list because the facade takes it by ref and fills or replaces it.
            var resDomainList = new List<MailDomain>();

            SendMailErrCode resCode = SendMailErrCode.sSucceeded;
            try
            {
                // The domain array is built only on success, so on any other code maiDomainList
                // stays null.
                resCode = GetWebFacade().GetMailDomain(sToken, ref resDomainList, out errMsg);
                if (resCode == SendMailErrCode.sSucceeded) 
                {
                    var domainStructList = new List<DomainStruct>();
                    foreach (var resDomain in resDomainList)
                    {
                        var mailDomain = new DomainStruct()
                        {
                            Domain = resDomain.Domain,
                        };
                        domainStructList.Add(mailDomain);
                    }
                    // Each reply item keeps only its Domain value, in the order the facade
                    // returned.
                    maiDomainList = domainStructList.ToArray();
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.ToString();
                // An exception here is reported as eApiAuthError, not eExceptionOccurred, together
                // with the full exception text.
                return SendMailErrCode.eApiAuthError;
            }
            return resCode;
        }

        /// <summary>
        /// json読み込み処理
        /// </summary>
        /// <param name="jsonPath">json読み込みパス</param>
        /// <param name="basicInfoList">基本情報一覧</param>
        /// <param name="mailInfoList">メール情報一覧</param>
        /// <returns></returns>
        public SendMailErrCode GetDataSendMailJson(string jsonPath, out BasicInfoStruct[] basicInfoList, out MailInfoStruct[] mailInfoList)
        {
            basicInfoList = null;
            mailInfoList = null;
            var resCode = SendMailErrCode.sSucceeded;
            try
            {
                var basicInfoListTmp = new List<BasicInfoStruct>();
                var mailInfoListTmp = new List<MailInfoStruct>();

                // The file is decoded as Shift-JIS and parsed into a JObject; a missing file, bad
                // encoding or invalid JSON throws and is caught below.
                var processJsonFile = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(jsonPath, Encoding.GetEncoding("shift-jis")));

                // If the "BasicInfoList" key is absent the indexer yields null and the foreach
                // throws, which also ends in eExceptionOccurred; the same holds for
                // "MailInfoList".
                foreach (var item in processJsonFile["BasicInfoList"])
                {
                    basicInfoListTmp.Add(item.ToObject<BasicInfoStruct>());
                }

                foreach (var item in processJsonFile["MailInfoList"])
                {
                    mailInfoListTmp.Add(item.ToObject<MailInfoStruct>());
                }

                basicInfoList = basicInfoListTmp.ToArray();
                mailInfoList = mailInfoListTmp.ToArray();
            }
            catch (Exception)
            {
                // The exception text is dropped and both out arrays stay null, so callers only
                // learn that reading failed.
                return SendMailErrCode.eExceptionOccurred;
            }
            return resCode;
        }
        /// <summary>
        /// メール情報登録API
        /// </summary>
        /// <param name="sToken">トークン</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <param name="jsonPath">json読み込みパス</param>
        /// <returns></returns>
        public SendMailErrCode RegisterSendMail(string sToken, string jsonPath, out string errMsg)
        {
            errMsg = string.Empty;
            BasicInfoStruct[] basicInfoLstTmp;
            MailInfoStruct[] mailInfoLstTmp;
            var resCode = SendMailErrCode.sSucceeded;
            // Read before the try, so a failure to reach the settings propagates to the caller
            // rather than becoming a code; a split size of zero makes the page count divide by
            // zero inside the try and returns eExceptionOccurred.
            long maxSize = EnvFacade.Inst.ModConf.SplitSize;
            try
            {
                // A read or parse failure ends the call with its code before anything is uploaded.
                resCode = GetDataSendMailJson(jsonPath, out basicInfoLstTmp, out mailInfoLstTmp);
                if (resCode != SendMailErrCode.sSucceeded)
                {
                    return resCode;
                }

                var basicInfoLst = new List<BasicInfoStr>();
                // The null checks keep the method going only if the read step returned no array;
                // on success it always returns arrays, possibly empty.
                if (basicInfoLstTmp != null)
                {
                    foreach (var basicInfoItem in basicInfoLstTmp)
                    {
                        var basicInfo = new BasicInfoStr();
                        basicInfo.TokenGUID = basicInfoItem.TokenGUID;
                        basicInfo.RegistFrom = basicInfoItem.RegistFrom;
                        basicInfo.Symbol = basicInfoItem.Symbol;
                        basicInfo.CompanyID = basicInfoItem.CompanyID;
                        basicInfo.FileName = basicInfoItem.FileName;

                        var fileInfoOut = string.Empty;
                        // FileInfo from the JSON is used here as a local path to read; after the
                        // upload the same field on the outgoing record holds the value the server
                        // returned.
                        using (var fs = new FileStream(basicInfoItem.FileInfo, FileMode.Open, FileAccess.Read))
                        {
                            var pageCnt = 1;
                            // Ceiling division: a 250-byte file with a split size of 100 gives
                            // 250/100 = 2 plus 1 for the remainder, so 3 pages; an empty file
                            // gives 0 pages and SendFile is never called.
                            var maxPageCnt = fs.Length / maxSize + (fs.Length % maxSize == 0 ? 0 : 1L);
                            for (; pageCnt <= maxPageCnt; pageCnt++)
                            {
                                var remainSize = fs.Length;
                                // Every page but the last is a full split size; the last takes
                                // what is left, e.g. 250 − 2×100 = 50 bytes on page 3.
                                var sendSize = pageCnt < maxPageCnt ? maxSize : remainSize - (pageCnt - 1) * maxSize;
                                var bytes = new byte[sendSize];
                                // Pages are read one after another from the same stream, so each
                                // page continues where the previous read stopped.
                                fs.Read(bytes, 0, (int)sendSize);

                                // Each page is base64-encoded on its own, so the server receives
                                // separate base64 strings, numbered from 1 by pageCnt.
                                var enFile = Convert.ToBase64String(bytes);

                                // The first failing page ends the whole method with that code;
                                // pages and files already sent are not withdrawn, and nothing is
                                // registered.
                                resCode = GetWebFacade().SendFile(sToken, basicInfoItem.TokenGUID, basicInfoItem.SeikyusyoGUID, basicInfoItem.FileName, enFile, pageCnt, out fileInfoOut, out errMsg);
                                if (resCode != SendMailErrCode.sSucceeded)
                                {
                                    return resCode;
                                }
                            }
                        }

                        // Only the value from the last page's reply is kept; for an empty file it
                        // stays an empty string.
                        basicInfo.FileInfo = fileInfoOut;
                        basicInfo.NotifyMailAddress = basicInfoItem.NotifyMailAddress;
                        basicInfoLst.Add(basicInfo);
                    }
                }

                var mailInfoLst = new List<MailInfoStr>();
                if (mailInfoLstTmp != null)
                {
                    foreach (var mailInfoItem in mailInfoLstTmp)
                    {
                        // Form and send lists are always created, so a mail entry with no forms or
                        // recipients is sent with empty lists rather than null.
                        var mailInfo = new MailInfoStr { FormInfoList = new List<FormInfoStr>() };

                        if (mailInfoItem.FormInfoList != null)
                        {
                            foreach (var formInfoItem in mailInfoItem.FormInfoList)
                            {
                                var formInfo = new FormInfoStr();
                                formInfo.SeikyusyoGUID = formInfoItem.SeikyusyoGUID;
                                formInfo.Type = formInfoItem.Type;
                                formInfo.SaveSystemID = formInfoItem.SaveSystemID;
                                formInfo.HozonKikan = formInfoItem.HozonKikan;
                                formInfo.PublicationPeriodYMD = formInfoItem.PublicationPeriodYMD;
                                formInfo.HaishinURLEnabled = formInfoItem.HaishinURLEnabled;
                                formInfo.IsSetPass = formInfoItem.IsSetPass;
                                formInfo.PayType = formInfoItem.PayType;
                                formInfo.PayStatus = formInfoItem.PayStatus;
                                formInfo.TorihikiDate = formInfoItem.TorihikiDate;
                                formInfo.TorihikiAmt = formInfoItem.TorihikiAmt;
                                formInfo.TorihikiAmtSub = formInfoItem.TorihikiAmtSub;
                                formInfo.Shohizei08 = formInfoItem.Shohizei08;
                                formInfo.Shohizei10 = formInfoItem.Shohizei10;
                                formInfo.SubTotalAmt08 = formInfoItem.SubTotalAmt08;
                                formInfo.SubTotalAmt10 = formInfoItem.SubTotalAmt10;
                                mailInfo.FormInfoList.Add(formInfo);
                            }
                        }

                        mailInfo.SendInfoList = new List<SendInfoStr>();
                        if (mailInfoItem.SendInfoList != null)
                        {
                            foreach (var sendInfoItem in mailInfoItem.SendInfoList)
                            {
                                var sendInfo = new SendInfoStr();
                                sendInfo.SendTiming = sendInfoItem.SendTiming;
                                sendInfo.ReservationTime = sendInfoItem.ReservationTime;
                                sendInfo.Email = sendInfoItem.Email;
                                // A missing CC array becomes an empty list, so the request never
                                // carries a null CC.
                                sendInfo.CC = sendInfoItem.CC?.ToList() ?? new List<string>();
                                sendInfo.MailTitle = sendInfoItem.MailTitle;
                                sendInfo.MailContents = sendInfoItem.MailContents;
                                mailInfo.SendInfoList.Add(sendInfo);
                            }
                        }
                        
                        mailInfoLst.Add(mailInfo);
                    }
                }
                // Basic and mail entries are paired by position, so the counts must match. If both
                // lists are empty, nothing is registered; if the counts differ, nothing is
                // registered and eApiInvalidParameter is returned.
                if (mailInfoLst.Count != 0 && basicInfoLst.Count != 0 && basicInfoLst.Count == mailInfoLst.Count)
                {
                    // Resets the code, which at this point can only hold sSucceeded from the read
                    // and upload steps.
                    resCode = SendMailErrCode.sSucceeded;

                    //一回の呼び出しあたりの件数
                    var iBatchSize = 100;

                    //リストを処理単位
                    var tasks = new List<Task>();

                    // index / 100 assigns positions 0–99 to batch 0, 100–199 to batch 1, and so
                    // on; 250 entries give batches of 100, 100 and 50.
                    var basicInfoLstBatchList = basicInfoLst.Select((item, index) => new { item, index })
                                              .GroupBy(x => x.index / iBatchSize)
                                              .Select(g => g.Select(x => x.item).ToList())
                                              .ToList();


                    var mailInfoLstBatchList = mailInfoLst.Select((item, index) => new { item, index })
                                              .GroupBy(x => x.index / iBatchSize)
                                              .Select(g => g.Select(x => x.item).ToList())
                                              .ToList();

                    string sErrRegistSendMail = string.Empty;
                    var errMailList = new List<string>();
                    var lockObj = new object();
                    // Both lists have the same count and are split the same way, so batch i of
                    // basic entries lines up with batch i of mail entries.
                    for (int i = 0; i < basicInfoLstBatchList.Count; i++)
                    {
                        var basicInfoBatch = basicInfoLstBatchList[i];
                        var mailInfoBatch = mailInfoLstBatchList[i];
                        // The loop variables are copied into locals inside the loop body, so each
                        // task captures its own batch and not the final index.
                        tasks.Add(Task.Run(() =>
                        {
                            var client = GetWebFacade();
                            var errSendingMail = string.Empty;

                            var resCodePro = client.RegistSendMail(sToken, basicInfoBatch, mailInfoBatch, out errSendingMail);
                            // The shared message and failure list are only touched under this
                            // lock, as batches can finish in any order.
                            lock (lockObj)
                            {
                                if (resCodePro != SendMailErrCode.sSucceeded)
                                {
                                    //エラーメッセージ
                                    if (string.IsNullOrEmpty(sErrRegistSendMail))
                                    {
                                        // Each failed batch adds one line holding the code,
                                        // the server message and the batch size, even when
                                        // the server sent no message.
                                        sErrRegistSendMail = string.Format("エラー（{0}）：{1}（{2}メールを送信失敗しました。）", resCodePro, errSendingMail, basicInfoBatch.Count);
                                    }
                                    else
                                    {
                                        sErrRegistSendMail += Environment.NewLine + string.Format("エラー（{0}）：{1}（{2}メールを送信失敗しました。）", resCodePro, errSendingMail, basicInfoBatch.Count);
                                    }

                                    //失敗リストバッチ
                                    lock (errMailList)
                                    {
                                        foreach (var item in mailInfoBatch)
                                        {
                                            foreach (var formInfo in item.FormInfoList)
                                            {
                                                errMailList.Add(formInfo.SeikyusyoGUID);
                                            }
                                        }
                                    }
                                }
                            }
                        }));
                    }

                    // Waits for every batch before building the result; if any task throws,
                    // WaitAll throws an AggregateException, which the outer catch turns into
                    // eExceptionOccurred.
                    Task.WaitAll(tasks.ToArray());

                    if (!string.IsNullOrEmpty(sErrRegistSendMail))
                    {
                        errMsg = sErrRegistSendMail;
                        // Any batch failure turns the whole call into eApiInvalidData.
                        resCode = SendMailErrCode.eApiInvalidData;
                    }
                }
                else if (basicInfoLst.Count != mailInfoLst.Count)
                {
                    // Reached when exactly one of the lists is empty or the counts differ; with
                    // both empty neither branch runs and the call returns sSucceeded.
                    resCode = SendMailErrCode.eApiInvalidParameter;
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.ToString();
                return SendMailErrCode.eExceptionOccurred;
            }

            return resCode;
        }

        /// <summary>
        /// インターネット接続確認コード
        /// </summary>
        /// <returns>接続できるかどうか</returns>
        public bool ChkConToNetAPI()
        {
            // Returns the checker's answer directly, without touching the token or the environment
            // settings.
            var internetConectionChecker = new InternetConnectionChecker();
            return internetConectionChecker.IsConnected();
        }

        /// <summary>
        /// Emailチェック
        /// </summary>
        /// <param name="email">Eメール</param>
        /// <returns>Validかどうか</returns>
        public bool CheckInputEmail(string email)
		{
            // A string that fails IsHankaku is rejected before any other test.
            if (!email.IsHankaku())
            {
                return false;
            }
            // Requires a dot anywhere in the string, so "a.b@host" passes this test even though
            // its domain has no dot.
            if (email.IndexOf(".") < 0)
            {
                return false;
            }
            // The final test is whether MimeKit can parse the text as one mailbox; only a
            // FormatException counts as invalid, and any other exception reaches the caller.
            try { MimeKit.MailboxAddress.Parse(email); return true; }
            catch (FormatException) { return false; }
        }


        /// <summary>
        /// SMTP抑止リスト登録（ソフトバウンス、プロバイダブロック）確認
        /// </summary>
        /// <param name="sToken">トークン</param>
        /// <param name="mailList">メール送信先アドレス</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns></returns>
        public SendMailErrCode CheckSuppressionList(string sToken, ref string[] mailList, out string errMsg)
        {
            errMsg = string.Empty;

            // Built before the try, so a null mailList throws here and reaches the caller as an
            // exception instead of a code.
            List<MailSuppression> mailListSuppress = mailList.Select(email => new MailSuppression { Mail = email }).ToList();
            SendMailErrCode resCode = SendMailErrCode.sSucceeded;
            try
            {
                // The facade takes the list by ref and may remove or replace entries; the entries
                // left afterwards are taken as the addresses not on the suppression list.
                resCode = GetWebFacade().CheckSuppressionList(sToken, ref mailListSuppress, out errMsg);
                if (resCode == SendMailErrCode.sSucceeded)
                {
                    List<string> mailListNonSuppress = new List<string>();
                    foreach (var suppressItem in mailListSuppress)
                    {
                        if (!string.IsNullOrWhiteSpace(suppressItem.Mail))
                        {
                            mailListNonSuppress.Add(suppressItem.Mail.Trim());
                        }
                    }
                    // The caller's array is replaced only on success; on any other code or an
                    // exception it is left as passed in.
                    mailList = mailListNonSuppress.ToArray();
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.ToString();
                // As in GetMailDomain, an exception here is reported as eApiAuthError.
                return SendMailErrCode.eApiAuthError;
            }
            return resCode;
        }

        /// <summary>
        /// InvWebAPIからファイルをDOWNLOADして、メール再送信PDFファイルの一覧取得
        /// </summary>
        /// <param name="sToken">トークン</param>
        /// <param name="downloadFile"></param>
        /// <param name="arraySize"></param>
        /// <param name="pdfList"></param>
        /// <param name="errMsg">エラー</param>
        /// <returns></returns>
        public SendMailErrCode DownloadFile(string sToken, [In][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] DownloadFileStruct[] downloadFile, int arraySize, ref string[] pdfList, out string errMsg)
        {
            // arraySize has no use in the body; the marshaller uses it through SizeParamIndex = 2
            // to know how many structs the COM caller passed.
            errMsg = string.Empty;

            List<FilePDF> pdfLst = null;
            var resCode = SendMailErrCode.sSucceeded;

            try
            {
                var downloadFileInfoParamList = new List<DownloadFileInfoStr>();
                // A null or empty input array leaves the request list empty, so the method returns
                // sSucceeded without calling the API and pdfList is not changed.
                if (downloadFile != null)
                {
                    foreach (var item in downloadFile)
                    {
                        DownloadFileInfoStr downloadFileItem = new DownloadFileInfoStr();
                        downloadFileItem.TokenGUID = item.TokenGUID;
                        downloadFileItem.SeikyusyoGUID = item.SshnFileUuid;
                        downloadFileInfoParamList.Add(downloadFileItem);
                    }
                }
                if (downloadFileInfoParamList.Count != 0)
                {
                    // Batches of 10: 25 requests become three parallel calls for 10, 10 and 5
                    // files.
                    var iBatchSize = 10;

                    //リストを処理単位
                    var tasks = new List<Task>();

                    var lockObj = new object();

                    // Same index / size grouping as in RegisterSendMail, here with 10 per batch.
                    var downloadFileInfoLstBatchList = downloadFileInfoParamList.Select((item, index) => new { item, index })
                                                                                .GroupBy(x => x.index / iBatchSize)
                                                                                .Select(g => g.Select( x => x.item).ToList())
                                                                                .ToList();

                    string sErrDownloadFile = string.Empty;
                    for (int i = 0; i < downloadFileInfoLstBatchList.Count; i++)
                    {
                        var downloadFileInfoBatch = downloadFileInfoLstBatchList[i];
                        tasks.Add(Task.Run(() =>
                        {
                            var client = GetWebFacade();
                            var errDownloadFile = string.Empty;
                            List<FilePDF> pdfLstBatch = null;

                            // Each task asks for its own batch and adds the files it gets to the
                            // shared list under the lock.
                            var resCodePro = client.DownloadFile(sToken, ref downloadFileInfoBatch, ref pdfLstBatch, out errDownloadFile);
                            lock (lockObj)
                            {
                                // Files a batch returned are kept even if that batch also reported
                                // an error, and are appended in the order tasks finish, not input
                                // order.
                                if (pdfLstBatch != null)
                                {
                                    if (pdfLst == null)
                                    {
                                        pdfLst = new List<FilePDF>();
                                    }
                                    pdfLst.AddRange(pdfLstBatch);
                                }

                                if (resCodePro != SendMailErrCode.sSucceeded)
                                {
                                    //エラーメッセージ
                                    if (string.IsNullOrEmpty(sErrDownloadFile))
                                    {
                                        sErrDownloadFile = string.Format("エラー（{0}）：{1}（{2}メールを再送信失敗しました。）", resCodePro, errDownloadFile, downloadFileInfoBatch.Count);
                                    }
                                    else
                                    {
                                        sErrDownloadFile += Environment.NewLine + string.Format("エラー（{0}）：{1}（{2}メールを再送信失敗しました。）", resCodePro, errDownloadFile, downloadFileInfoBatch.Count);
                                    }
                                }
                            }
                        }));
                    }
                    // A task that throws makes WaitAll throw, which the outer catch turns into
                    // eExceptionOccurred before any file is written.
                    Task.WaitAll(tasks.ToArray());

                    if (!string.IsNullOrEmpty(sErrDownloadFile))
                    {
                        errMsg = sErrDownloadFile;
                        resCode = SendMailErrCode.eApiInvalidData;
                    }

                    // Files are written even when some batches failed, so the call can return
                    // eApiInvalidData together with a filled pdfList.
                    if (pdfLst != null)
                    {
                        var resPdfLst = new List<string>();
                        foreach (var item in pdfLst)
                        {
                            // Every file goes under a "BOX_orgdata" folder inside the TEMP
                            // directory; CreateDirectory does nothing if it already exists.
                            var versionDir = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "BOX_orgdata");
                            Directory.CreateDirectory(versionDir);

                            var baseDir = Path.GetFullPath(versionDir);
                            // GetFullPath resolves ".." segments, and Path.Combine returns
                            // item.Path unchanged if it is rooted, so both cases are covered by
                            // the check that follows.
                            var file = Path.GetFullPath(Path.Combine(baseDir, item.Path));
                            // A path that resolves outside the folder, e.g. "..\x.pdf", throws;
                            // files written earlier in this loop stay on disk, but pdfList is not
                            // assigned and the call returns eExceptionOccurred.
                            if (!IsUnderDirectory(baseDir, file))
                            {
                                throw new InvalidDataException(string.Format("ファイルパスが不正です。（{0}）", item.Path));
                            }
                            // FileMode.Create overwrites an existing file, so two entries with the
                            // same path leave only the last data while both paths appear in
                            // pdfList.
                            using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write))
                            {
                                fs.Write(item.PdfData, 0, item.PdfData.Length);
                            }
                            if (!string.IsNullOrWhiteSpace(file))
                            {
                                resPdfLst.Add(file.Trim());
                            }
                        }
                        // Holds the full local paths of the written files, in the merged order.
                        pdfList = resPdfLst.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.ToString();
                // Like the other methods, exceptions end in a code with the full exception text in
                // errMsg.
                return SendMailErrCode.eExceptionOccurred;
            }

            return resCode;
        }
        /// <summary>
        /// メールIDから受信結果を取得
        /// </summary>
        /// <param name="sToken">トークン</param>
        /// <param name="searchMail"></param>
        /// <param name="arraySize"></param>
        /// <param name="resultMailList"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public SendMailErrCode CheckMail(string sToken, [In][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] SearchMailStruct[] searchMail, int arraySize, out ResultMailStruct[] resultMailList, out string errMsg)
        {
            errMsg = string.Empty;
            resultMailList = null;

            var resCode = SendMailErrCode.sSucceeded;

            try
            {
                var searchMailInfoParamList = new List<SearchMailInfoStr>();
                if (searchMail != null)
                {
                    foreach (var item in searchMail)
                    {
                        SearchMailInfoStr searchMailItem = new SearchMailInfoStr();
                        searchMailItem.TokenGUID = item.TokenGUID;
                        searchMailItem.SeikyusyoGUID = item.SshnFileUuid;
                        searchMailInfoParamList.Add(searchMailItem);
                    }
                }
                // With no search entries the method returns sSucceeded and resultMailList stays
                // null rather than an empty array.
                if (searchMailInfoParamList.Count != 0)
                {
                    var iBatchSize = 100;

                    //リストを処理単位
                    var tasks = new List<Task>();

                    // Collects results from every batch; it is only written under lockObj because
                    // the batches run in parallel.
                    var allResultMailInfoParamList = new List<MailResultInfo>();

                    var lockObj = new object();


                    var searchMailInfoLstBatchList = searchMailInfoParamList.Select((item, index) => new { item, index })
                                              .GroupBy(x => x.index / iBatchSize)
                                              .Select(g => g.Select(x => x.item).ToList())
                                              .ToList();

                    string sErrResultMail = string.Empty;
                    for (int i = 0; i < searchMailInfoLstBatchList.Count; i++)
                    {
                        var resultMailInfoBatch = searchMailInfoLstBatchList[i];
                        // Each task captures its own batch; results come back in whichever order
                        // the calls finish.
                        tasks.Add(Task.Run(() =>
                        {
                            var client = GetWebFacade();
                            var errResultMail = string.Empty;
                            var resultMailInfo = new List<MailResultInfo>();

                            var resCodePro = client.CheckMail(sToken, resultMailInfoBatch, ref resultMailInfo, out errResultMail);
                            lock (lockObj)
                            {
                                // Results from a batch are merged even if that batch also returned
                                // an error code, so partial results can come back alongside
                                // eApiInvalidData.
                                allResultMailInfoParamList.AddRange(resultMailInfo);

                                if (resCodePro != SendMailErrCode.sSucceeded)
                                {
                                    //エラーメッセージ
                                    if (string.IsNullOrEmpty(sErrResultMail))
                                    {
                                        sErrResultMail = string.Format("エラー（{0}）：{1}（{2}メールを再送信失敗しました。）", resCodePro, errResultMail, searchMailInfoParamList.Count);
                                    }
                                    else
                                    {
                                        sErrResultMail += Environment.NewLine + string.Format("エラー（{0}）：{1}（{2}メールを再送信失敗しました。）", resCodePro, errResultMail, searchMailInfoParamList.Count);
                                    }
                                }
                            }
                        }));
                    }
                    Task.WaitAll(tasks.ToArray());

                    if (!string.IsNullOrEmpty(sErrResultMail))
                    {
                        errMsg = sErrResultMail;
                        resCode = SendMailErrCode.eApiInvalidData;
                    }
                    // Each merged result becomes one ResultMailStruct with MailResult and
                    // TransientCount copied into nMailResult and nTransientCount.
                    var resultMailListTmp = new List<ResultMailStruct>();
                    foreach (var item in allResultMailInfoParamList)
                    {
                        var resultMailItem = new ResultMailStruct
                        {
                            TokenGUID = item.TokenGUID,
                            SeikyusyoGUID = item.SeikyusyoGUID,
                            nMailResult = item.MailResult,
                            nTransientCount = item.TransientCount
                        };
                        resultMailListTmp.Add(resultMailItem);
                    }
                    // Assigned after the error check, so the array is filled even when errMsg
                    // carries batch failures.
                    resultMailList = resultMailListTmp.ToArray();
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.ToString();
                return SendMailErrCode.eExceptionOccurred;
            }

            return resCode;
        }

        /// <summary>
        /// 登録通知メール送信
        /// </summary>
        /// <param name="sToken">トークン</param>
        /// <param name="sMailAddress"></param>
        /// <param name="sTitle"></param>
        /// <param name="sBody"></param>
        public SendMailErrCode SendMailNoticeRegistered(string sToken, string sMailAddress, string sTitle, string sBody)
        {
            // No error text is returned; the caller gets only the facade's code.
            SendMailErrCode resCode = SendMailErrCode.sSucceeded;
            try
            {
                resCode = GetWebFacade().SendMailNoticeRegistered(sToken, sMailAddress, sTitle, sBody);
            }
            catch (Exception)
            {
                // Any exception, whatever its kind, is reported as eApiAuthError and its text is
                // discarded.
                return SendMailErrCode.eApiAuthError;
            }
            return resCode;
        }
    }
}
