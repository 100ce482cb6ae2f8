/*
 * Bridges the IWebFacade methods to per-endpoint client objects. Each method creates a new client,
 * fills its Token and RequestParam from the arguments, and calls SendRequest. It then reads
 * FinalErrCode, ReturnResult and RestReturn. Every method except SendMailNoticeRegistered follows
 * one rule: a sSucceeded code with a null ReturnResult becomes eFailed, and a non-empty
 * RestReturn.ErrMessage is copied into errMsg. Exceptions from a client reach the caller
 * unchanged, because every catch block only rethrows.
 */
using System.Collections.Generic;
using System.Linq;
using Evnevo.INVWebApi.Client.ComDef;
using Evnevo.INVWebApi.Client.ComStruct;
using Evnevo.INVWebApi.Client.Extensions;
using Evnevo.INVWebApi.Client.Web;
using Evnevo.INVWebApi.Client.Web.Client;
using Evnevo.INVWebApi.Client.Web.Param;
using Evnevo.INVWebApi.Client.Web.Result;

namespace Evnevo.INVWebApi.Client.Web
{
    internal class WebFacade : IWebFacade
    {
        /// <summary>
        /// Sends the ProductKey, Password and Token from account. authToken and authTokenGUID take
        /// the server's values, or stay empty when no result comes back. The out parameters start
        /// empty and errorCode starts at eFailed, so they are assigned on every path that returns
        /// normally.
        /// </summary>
        public SendMailErrCode AuthSendMail(SendMailAccountStruct account, out string authToken, out string authTokenGUID, out string errMsg)
        {
            errMsg = string.Empty;
            authToken = string.Empty;
            authTokenGUID = string.Empty;
            var errorCode = SendMailErrCode.eFailed;

            try
            {
                var authClient = new AuthClient();
                authClient.RequestParam.ProductKey = account.ProductKey;
                authClient.RequestParam.Password = account.Password;
                authClient.RequestParam.Token = account.Token;

                // 同期版のSendRequestを使用
                authClient.SendRequest();

                // FinalErrCode is taken as is first, and the checks below can only lower a success
                // to eFailed, never raise a failure.
                errorCode = authClient.FinalErrCode;

                // A missing result together with a sSucceeded code counts as failure, so the
                // caller never sees success without tokens from a result.
                if (authClient.ReturnResult != null)
                {
                    authToken = authClient.ReturnResult.Token;
                    authTokenGUID = authClient.ReturnResult.TokenGUID;
                }
                else if (errorCode == SendMailErrCode.sSucceeded)
                {
                    errorCode = SendMailErrCode.eFailed;
                }

                // The server message is copied whether the call succeeded or failed, so errMsg can
                // be non-empty alongside sSucceeded.
                if (authClient.RestReturn != null && !string.IsNullOrEmpty(authClient.RestReturn.ErrMessage))
                {
                    errMsg = authClient.RestReturn.ErrMessage;
                }
            }
            catch
            {
                throw;
            }

            return errorCode;
        }

        /// <summary>
        /// Registers mails in one request. The caller's two lists are assigned to RequestParam as
        /// the same instances, replacing the empty lists it was built with. Only the error code and
        /// errMsg come back, and the result's Token is not read.
        /// </summary>
        public SendMailErrCode RegistSendMail(string authToken, List<BasicInfoStr> BasicInfoList, List<MailInfoStr> MailInfoList, out string errMsg)
        {
            errMsg = string.Empty;
            var errorCode = SendMailErrCode.eFailed;

            try
            {
                var sendMailClient = new RegistSendMailClient();
                sendMailClient.Token = authToken;
                sendMailClient.RequestParam.BasicInfoList = BasicInfoList;
                sendMailClient.RequestParam.MailInfoList = MailInfoList;

                // 同期版のSendRequestを使用
                sendMailClient.SendRequest();

                errorCode = sendMailClient.FinalErrCode;

                // ReturnResult is only null-checked here, never read.
                if (sendMailClient.ReturnResult == null && errorCode == SendMailErrCode.sSucceeded)
                {
                    errorCode = SendMailErrCode.eFailed;
                }

                if (sendMailClient.RestReturn != null && !string.IsNullOrEmpty(sendMailClient.RestReturn.ErrMessage))
                {
                    errMsg = sendMailClient.RestReturn.ErrMessage;
                }
            }
            catch
            {
                throw;
            }

            return errorCode;
        }

        /// <summary>
        /// When a result is present, mailDomainList is replaced by the returned list; otherwise the
        /// caller's reference is left as it was.
        /// </summary>
        public SendMailErrCode GetMailDomain(string sToken, ref List<MailDomain> mailDomainList, out string errMsg)
        {
            errMsg = string.Empty;
            var errorCode = SendMailErrCode.eFailed;

            try
            {
                var getMailDomainClient = new GetMailDomainClient();
                getMailDomainClient.Token = sToken;

                // 同期版のSendRequestを使用
                getMailDomainClient.SendRequest();

                errorCode = getMailDomainClient.FinalErrCode;

                if (getMailDomainClient.ReturnResult != null)
                {
                    mailDomainList = getMailDomainClient.ReturnResult.MailDomainList;
                }
                else if (errorCode == SendMailErrCode.sSucceeded)
                {
                    errorCode = SendMailErrCode.eFailed;
                }

                if (getMailDomainClient.RestReturn != null && !string.IsNullOrEmpty(getMailDomainClient.RestReturn.ErrMessage))
                {
                    errMsg = getMailDomainClient.RestReturn.ErrMessage;
                }
            }
            catch
            {
                throw;
            }

            return errorCode;
        }

        /// <summary>
        /// Uploads one file, copying every argument into RequestParam. As in AuthSendMail, the
        /// token travels in the request body rather than through a client Token property.
        /// </summary>
        public SendMailErrCode SendFile(string Token, string TokenGUID, string SeikyusyoGUID, string FileName, string FileData, int IndexFile, out string blobPath, out string errMsg)
        {
            blobPath = string.Empty;
            errMsg = string.Empty;
            var errorCode = SendMailErrCode.eFailed;

            try
            {
                var sendFileClient = new SendFileClient();
                sendFileClient.RequestParam.Token = Token;
                sendFileClient.RequestParam.TokenGUID = TokenGUID;
                sendFileClient.RequestParam.SeikyusyoGUID = SeikyusyoGUID;
                sendFileClient.RequestParam.FileName = FileName;
                sendFileClient.RequestParam.FileData = FileData;
                sendFileClient.RequestParam.IndexFile = IndexFile;

                // 同期版のSendRequestを使用
                sendFileClient.SendRequest();

                errorCode = sendFileClient.FinalErrCode;

                // blobPath stays empty unless a result arrived. For example, if the client reports
                // eFailed but still has a result, its BlobPath is returned alongside eFailed.
                if (sendFileClient.ReturnResult != null)
                {
                    blobPath = sendFileClient.ReturnResult.BlobPath;
                }
                else if (errorCode == SendMailErrCode.sSucceeded)
                {
                    errorCode = SendMailErrCode.eFailed;
                }

                if (sendFileClient.RestReturn != null && !string.IsNullOrEmpty(sendFileClient.RestReturn.ErrMessage))
                {
                    errMsg = sendFileClient.RestReturn.ErrMessage;
                }
            }
            catch
            {
                throw;
            }

            return errorCode;
        }

        /// <summary>
        /// mailList is used in both directions. Each entry's Mail is copied into a new
        /// MailSuppressionInfoStr for the request, and when a result is present the whole list is
        /// replaced by the server's MailSuppressionList. For example, sending three addresses and
        /// getting one back leaves mailList holding that one entry. A null mailList makes Select
        /// throw before any request is sent.
        /// </summary>
        public SendMailErrCode CheckSuppressionList(string sToken, ref List<MailSuppression> mailList, out string errMsg)
        {
            errMsg = string.Empty;
            var errorCode = SendMailErrCode.eFailed;

            try
            {
                var mailSuppressionClient = new MailSuppressionClient();

                // ToList builds the request list at this point, as new objects separate from the
                // caller's MailSuppression entries.
                var paramList = mailList.Select(m => new MailSuppressionInfoStr { Mail = m.Mail }).ToList();
                mailSuppressionClient.Token = sToken;
                mailSuppressionClient.RequestParam.MailSuppressionList = paramList;

                // 同期版のSendRequestを使用
                mailSuppressionClient.SendRequest();

                errorCode = mailSuppressionClient.FinalErrCode;

                if (mailSuppressionClient.ReturnResult != null)
                {
                    mailList = mailSuppressionClient.ReturnResult.MailSuppressionList;
                }
                else if (errorCode == SendMailErrCode.sSucceeded)
                {
                    errorCode = SendMailErrCode.eFailed;
                }

                if (mailSuppressionClient.RestReturn != null && !string.IsNullOrEmpty(mailSuppressionClient.RestReturn.ErrMessage))
                {
                    errMsg = mailSuppressionClient.RestReturn.ErrMessage;
                }
            }
            catch
            {
                throw;
            }

            return errorCode;
        }

        /// <summary>
        /// Requests the files named in DownloadFileList and returns the server's FilePDFList
        /// through pdfList.
        /// </summary>
        public SendMailErrCode DownloadFile(string Token, ref List<DownloadFileInfoStr> DownloadFileList, ref List<FilePDF> pdfList, out string errMsg)
        {
            errMsg = string.Empty;
            var errorCode = SendMailErrCode.eFailed;

            try
            {
                var downloadFileClient = new DownloadFileClient();
                downloadFileClient.Token = Token;
                downloadFileClient.RequestParam.DownloadFileInfoList = DownloadFileList;

                // 同期版のSendRequestを使用
                downloadFileClient.SendRequest();

                errorCode = downloadFileClient.FinalErrCode;

                // The success downgrade happens before pdfList is touched. pdfList is replaced
                // only when both RestReturn and ReturnResult are non-null; otherwise the caller's
                // list is kept.
                if (downloadFileClient.ReturnResult == null && errorCode == SendMailErrCode.sSucceeded)
                {
                    errorCode = SendMailErrCode.eFailed;
                }

                if (downloadFileClient.RestReturn != null)
                {
                    if (downloadFileClient.ReturnResult != null)
                    {
                        pdfList = downloadFileClient.ReturnResult.FilePDFList;
                    }

                    if (!string.IsNullOrEmpty(downloadFileClient.RestReturn.ErrMessage))
                    {
                        errMsg = downloadFileClient.RestReturn.ErrMessage;
                    }
                }
            }
            catch
            {
                throw;
            }

            return errorCode;
        }

        /// <summary>
        /// Looks up results for the given SearchMailInfoStr entries. When a result is present,
        /// ResultMailList is replaced with the returned MailResultList, whose entries carry
        /// MailResult and TransientCount integers.
        /// </summary>
        public SendMailErrCode CheckMail(string Token, List<SearchMailInfoStr> SearchMailList, ref List<MailResultInfo> ResultMailList, out string errMsg)
        {
            errMsg = string.Empty;
            var errorCode = SendMailErrCode.eFailed;

            try
            {
                var resultMailClient = new ResultMailClient();
                resultMailClient.Token = Token;
                resultMailClient.RequestParam.SearchMailInfoList = SearchMailList;

                // 同期版のSendRequestを使用
                resultMailClient.SendRequest();

                errorCode = resultMailClient.FinalErrCode;

                if (resultMailClient.ReturnResult != null)
                {
                    ResultMailList = resultMailClient.ReturnResult.MailResultList;
                }
                else if (errorCode == SendMailErrCode.sSucceeded)
                {
                    errorCode = SendMailErrCode.eFailed;
                }

                if (resultMailClient.RestReturn != null && !string.IsNullOrEmpty(resultMailClient.RestReturn.ErrMessage))
                {
                    errMsg = resultMailClient.RestReturn.ErrMessage;
                }
            }
            catch
            {
                throw;
            }

            return errorCode;
        }

        /// <summary>
        /// Returns the client's error code with no result check and no message.
        /// </summary>
        public SendMailErrCode SendMailNoticeRegistered(string sToken, string sMailAddress, string sTitle, string sBody)
        {
            // Unlike the other methods, the client is built and filled before the try block. An
            // exception from either part still reaches the caller, because the catch only
            // rethrows.
            var sendMailClient = new SendMailClient();
            sendMailClient.Token = sToken;
            sendMailClient.RequestParam.MailAddress = sMailAddress;
            sendMailClient.RequestParam.Title = sTitle;
            sendMailClient.RequestParam.Body = sBody;

            try
            {
                // 同期版のSendRequestを使用
                sendMailClient.SendRequest();
                return sendMailClient.FinalErrCode;
            }
            catch
            {
                throw;
            }
        }
    }
}
