using Evnevo.INVWebApi.Client.ComDef;
using Evnevo.INVWebApi.Client.ComStruct;
using Evnevo.INVWebApi.Client.Web.Param;
using Evnevo.INVWebApi.Client.Web.Result;
using System.Collections.Generic;
using System.Security.Authentication;


namespace Evnevo.INVWebApi.Client.Web
{
    /// <summary>
    /// Facade over the web service calls. Every method reports its outcome as a SendMailErrCode and
    /// hands back any error text through errMsg rather than throwing. Methods marked with a 0.4
    /// second wait and two retries pause between attempts, so a failing call can take several
    /// attempts before it returns. Methods taking a ref list read the request from it and write
    /// results back into that same list, so callers should pass a list they own and read it again
    /// after the call. AuthSendMail yields the token and token GUID that the other calls expect.
    /// SendFile takes FileData as a string, not a stream, and returns the stored path through
    /// blobPath.
    /// </summary>
    interface IWebFacade
    {
        /// <summary>
        /// メールアカウント認証
        /// </summary>
        /// <param name="account">送信アカウント</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns>メールアカウント認証結果</returns>
        SendMailErrCode AuthSendMail(SendMailAccountStruct account, out string authToken, out string authTokenGUID, out string errMsg);
        /// <summary>
        /// メール送信
        /// </summary>
        /// <param name="authToken">認証トークン</param>
        /// <param name="BasicInfoList">基本情報リスト</param>
        /// <param name="MailInfoList">メール情報リスト</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns>メール送信結果</returns>
        SendMailErrCode RegistSendMail(string authToken, List<BasicInfoStr> BasicInfoList, List<MailInfoStr> MailInfoList, out string errMsg);
        /// <summary>
        /// PDF作成とBlobストレージ登録
        /// </summary>
        /// <param name="Token">認証トークン</param>
        /// <param name="TokenGUID">トークンGUID</param>
        /// <param name="SeikyusyoGUID">請求書GUID</param>
        /// <param name="FileName">ファイル名</param>
        /// <param name="FileData">画像ファイルStream</param>
        /// <param name="IndexFile">出力番号</param>
        /// <param name="blobPath">Blobストレージに登録されたパス</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns></returns>
        SendMailErrCode SendFile(string Token, string TokenGUID, string SeikyusyoGUID, 
            string FileName, string FileData, int IndexFile, out string blobPath, out string errMsg);
        /// <summary>
        /// [0.4秒待ち][リトライ2回] メールドメインチェック
        /// </summary>
        /// <param name="sToken">認証トークン</param>
        /// <param name="mailDomainList">メールドメインリスト （日本を受信可都は1を設定、日本を受信しない場合は0を設定）</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns>処理結果</returns>
        SendMailErrCode GetMailDomain(string sToken, ref List<MailDomain> mailDomainList, out string errMsg);
        /// <summary>
        /// [0.4秒待ち][リトライ2回] サプレスリストチェック
        /// </summary>
        /// <param name="sToken">認証トークン</param>
        /// <param name="mailList">チェック結果</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns>処理結果</returns>
        SendMailErrCode CheckSuppressionList(string sToken, ref List<MailSuppression> mailList, out string errMsg);

        /// <summary>
        /// 帳票保存ポータルから、指定日付期間内の帳票を取得
        /// </summary>
        /// <param name="Token"> 認証情報トークン</param>
        /// <param name="DownloadFileList">指定期間</param>
        /// <param name="pdfList">PDFファイルのリスト</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns>処理結果</returns>
        SendMailErrCode DownloadFile(string Token, ref List<DownloadFileInfoStr> DownloadFileList, ref List<FilePDF> pdfList, out string errMsg);
        /// <summary>
        /// メール送信結果取得
        /// </summary>
        /// <param name="Token">認証トークン</param>
        /// <param name="SearchMailList">メール送信要求GUIDのリスト</param>
        /// <param name="ResultMailList">送信結果リスト</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns>メール送信結果情報ファイル</returns>
        SendMailErrCode CheckMail(string Token, List<SearchMailInfoStr> SearchMailList, ref List<MailResultInfo> ResultMailList, out string errMsg);
        /// <summary>
        /// [0.4秒待ち][リトライ2回] メール送信通知登録
        /// </summary>        
        /// <param name="sToken">認証トークン</param>
        /// <param name="sMailAddress">メールアドレス</param>
        /// <param name="sTitle">送信先タイトル</param>
        /// <param name="sBody">送信先本文</param>
        /// <returns>処理結果</returns>
        SendMailErrCode SendMailNoticeRegistered(string sToken, string sMailAddress, string sTitle, string sBody);
    }
}
