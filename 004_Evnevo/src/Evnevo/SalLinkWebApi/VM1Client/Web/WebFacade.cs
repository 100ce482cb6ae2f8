/*
 * Turns each of four remote operations (sign-in, sign-out, sales record upload and office
 * authentication) into one request on a freshly built client object. Each method fills the
 * client's RequestParam, calls SendRequest, then reads FinalErrCode, ReturnResult and RestReturn.
 * Three of the methods downgrade a success code to eFailed when no typed result came back, so
 * their callers never get success without a result. Error text is copied from RestReturn whenever
 * it is non-empty, whatever the code. No state is kept between calls.
 */
using Quanevex.SalLinkWebApi.VM1Client.ComDef;
using Quanevex.SalLinkWebApi.VM1Client.ComStruct;
using Evnevo.SalLinkWebApi.VM1Client.Extensions;
using Evnevo.SalLinkWebApi.VM1Client.Web.Client;
using Evnevo.SalLinkWebApi.VM1Client.Web.Param;
using Evnevo.SalLinkWebApi.VM1Client.Web.Result;
using System.Collections.Generic;

namespace Evnevo.SalLinkWebApi.VM1Client.Web
{
    /// <summary>
    /// RESTアクセスするFacadeクラスです。
    /// </summary>
    internal class WebFacade : IWebFacade
    {
        /// <summary>
        /// ユーザー認証を行います
        /// </summary>
        /// <param name="account">アカウント情報</param>
        /// <param name="jigyoshoList">事業所情報</param>
        /// <param name="authToken">認証トークン</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns>SLCErrCodeVM1</returns>
        public SLCErrCodeVM1 Authenticate(SLCAccountVM1Struct account, ref List<JigyoshoInfo> jigyoshoList, out string authToken, out string errMsg)
        {
            // The out values are assigned before anything else, so every return path leaves them
            // defined.
            errMsg = string.Empty;
            authToken = string.Empty;
            SLCErrCodeVM1 rValue = SLCErrCodeVM1.eFailed;

            try
            {
                // SALをユーザー認証を行うインスタンスを生成
                SalAuthClient salAuth = new SalAuthClient();

                // アカウント情報を渡す
                salAuth.RequestParam.KikCd = account.KikCd;
                salAuth.RequestParam.UserId = account.UserId;
                // Only the password goes through EncryptPassProtect; the other two fields are sent
                // as given.
                salAuth.RequestParam.Password = account.Password.EncryptPassProtect();

                // RESTアクセス
                salAuth.SendRequest();
                // FinalErrCode is the starting answer, and the checks below can only turn a
                // success into a failure, never the reverse.
                rValue = salAuth.FinalErrCode;

                // Token and list are copied only when a result body exists; otherwise jigyoshoList
                // keeps whatever the caller passed in by ref.
                if (salAuth.ReturnResult != null)
                {
                    // 認証トークンを取得
                    authToken = salAuth.ReturnResult.Token;
                    // 事業所情報をマッピング
                    jigyoshoList = salAuth.ReturnResult.JigyoshoList;
                }
                else if (rValue == SLCErrCodeVM1.sSucceeded)
                {
                    // Example: FinalErrCode is sSucceeded but ReturnResult is null, so the method
                    // returns eFailed with an empty authToken.
                    rValue = SLCErrCodeVM1.eFailed;
                }

                if (salAuth.RestReturn != null)
                {
                    // A null or empty message leaves errMsg as string.Empty, so errMsg can carry
                    // server text even when the code is success.
                    if (!string.IsNullOrEmpty(salAuth.RestReturn.ErrMessage))
                    {
                        errMsg = salAuth.RestReturn.ErrMessage;
                    }
                }
            }
            catch
            {
                // The catch rethrows unchanged, so exceptions reach SLCVM1Access, which turns them
                // into eExceptionOccurred.
                throw;
            }

            return rValue;
        }

        /// <summary>
        /// ユーザー取消を行います
        /// </summary>
        /// <param name="authToken">認証トークン</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns>SLCErrCodeVM1</returns>
        public SLCErrCodeVM1 DeAuthenticate(string authToken, out string errMsg)
        {
            SLCErrCodeVM1 rValue = SLCErrCodeVM1.eFailed;

            // 戻り値の初期化
            errMsg = string.Empty;

            try
            {
                // SALを取消を行うインスタンスを生成
                DeAuthClient deAuth = new DeAuthClient();

                // アカウント情報を渡す
                deAuth.RequestParam.Token = authToken;

                // RESTアクセス
                deAuth.SendRequest();
                // Sign-out has no typed result to check here, so FinalErrCode alone decides the
                // outcome.
                rValue = deAuth.FinalErrCode;

                if (deAuth.RestReturn != null)
                {
                    if (!string.IsNullOrEmpty(deAuth.RestReturn.ErrMessage))
                    {
                        errMsg = deAuth.RestReturn.ErrMessage;
                    }
                }
            }
            catch
            {
                throw;
            }

            return rValue;
        }

        /// <summary>
        /// 販売仕入情報をアップロードを行います
        /// </summary>
        /// <param name="authToken">認証トークン</param>
        /// <param name="UniKCd">ユニバーサルコード</param>
        /// <param name="hanbaiInfoList">販売仕入情報リスト</param>
        /// <param name="groupNo_bak">前回のアップロードで取得したグループNo</param>
        /// <param name="result">認証結果</param>
        /// <param name="groupNo">販売仕入情報No</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns>SLCErrCodeVM1</returns>
        public SLCErrCodeVM1 HanbaiUploadData(
            string authToken,
            long UniKCd,
            List<HanbaiFileInfo> hanbaiInfoList,
            string groupNo_bak,
            out long result,
            out string groupNo,
            out string errMsg)
        {
            // 戻り値の初期化
            result = 0;
            errMsg = string.Empty;
            groupNo = string.Empty;

            SLCErrCodeVM1 rValue = SLCErrCodeVM1.eFailed;

            try
            {
                // SALへ販売仕入情報のアップロードを行うインスタンスを生成
                HanbaiUploadDataInfoClient hanbaiUpload = new HanbaiUploadDataInfoClient();

                // アカウント情報を渡す
                hanbaiUpload.RequestParam.Token = authToken;
                hanbaiUpload.RequestParam.UniKCd = UniKCd;
                hanbaiUpload.RequestParam.DataInfoList = hanbaiInfoList;
                // groupNo_bak goes out as the request's GroupNo. SLCVM1Access sends an empty
                // string for its first record and the previous reply's GroupNo after that.
                hanbaiUpload.RequestParam.GroupNo = groupNo_bak;

                // RESTアクセス
                hanbaiUpload.SendRequest();
                rValue = hanbaiUpload.FinalErrCode;

                // With a result body, result receives the UniKCd echoed back and groupNo the new
                // GroupNo; without one, groupNo stays string.Empty.
                if (hanbaiUpload.ReturnResult != null)
                {
                    result = hanbaiUpload.ReturnResult.UniKCd;
                    groupNo = hanbaiUpload.ReturnResult.GroupNo;
                }
                else if (rValue == SLCErrCodeVM1.sSucceeded)
                {
                    // Same downgrade as in Authenticate: a success without a result body becomes
                    // eFailed.
                    rValue = SLCErrCodeVM1.eFailed;
                }

                if (hanbaiUpload.RestReturn != null)
                {
                    if (!string.IsNullOrEmpty(hanbaiUpload.RestReturn.ErrMessage))
                    {
                        errMsg = hanbaiUpload.RestReturn.ErrMessage;
                    }
                }
            }
            catch
            {
                throw;
            }

            return rValue;
        }

        /// <summary>
        /// 事業所認証を行います
        /// </summary>
        /// <param name="authToken">認証トークン</param>
        /// <param name="UniKCd">ユニバーサルコード</param>
        /// <param name="result">認証結果</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns>SLCErrCodeVM1</returns>
        public SLCErrCodeVM1 JigyoshoAuth(
            string authToken,
            long UniKCd,
            out long result,
            out string errMsg)
        {
            // 戻り値の初期化
            result = 0;
            errMsg = string.Empty;
            SLCErrCodeVM1 rValue = SLCErrCodeVM1.eFailed;

            try
            {
                // SALを事業所認証するインスタンスを生成
                JigyoshoAuthClient getAuth = new JigyoshoAuthClient();

                // アカウント情報を渡す
                getAuth.RequestParam.Token = authToken;
                getAuth.RequestParam.UniKCd = UniKCd;

                // RESTアクセス
                getAuth.SendRequest();
                rValue = getAuth.FinalErrCode;

                if (getAuth.ReturnResult != null)
                {
                    // result is the UniKCd the server returns, and stays 0 when there is no result
                    // body.
                    result = getAuth.ReturnResult.UniKCd;
                }
                else if (rValue == SLCErrCodeVM1.sSucceeded)
                {
                    // Without a result body a success code becomes eFailed, so a result of 0 never
                    // comes back together with success.
                    rValue = SLCErrCodeVM1.eFailed;
                }

                if (getAuth.RestReturn != null)
                {
                    if (!string.IsNullOrEmpty(getAuth.RestReturn.ErrMessage))
                    {
                        errMsg = getAuth.RestReturn.ErrMessage;
                    }
                }
            }
            catch
            {
                throw;
            }

            return rValue;
        }
    }
}
