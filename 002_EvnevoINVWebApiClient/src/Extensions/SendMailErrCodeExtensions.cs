/*
 * Turns a web API call result into a SendMailErrCode. A manually set error code is accepted only
 * when it is a defined member. Otherwise the HTTP status, shifted by the TypHttp offset, is
 * checked first. Unless only the status is wanted, the API error code shifted by the TypWebApi
 * offset is checked next, and finally a zero error code counts as success. Any exception during
 * the mapping yields eEvalResultExceptionOccurred.
 */
using Evnevo.INVWebApi.Client.ComDef;
using Evnevo.INVWebApi.Client.Web.Result;
using System;

namespace Evnevo.INVWebApi.Client.Extensions
{
    internal static class SendMailErrCodeExtensions
    {
        public static SendMailErrCode ToSendMailErrCode(this RestReturnWithProtect source, bool bStatsOnly = false)
        {
            SendMailErrCode result;
            try
            {
                if (source.ErrorCodeUpdateManualy)
                {
                    if (Enum.IsDefined(typeof(SendMailErrCode), source.ErrCode))
                    {
                        // The numeric value goes through its string form and Enum.Parse, which
                        // accepts digits as well as member names.
                        result = source.ErrCode.ToString().ToSendMailErrCode();
                    }
                    else
                    {
                        result = SendMailErrCode.eEvalResultExceptionOccurred;//サーバーを信用しない
                    }
                }
                else
                {
                    // WebApi\COM間における文字列定義
                    int chk = source.StatusCode + (int)SendMailErrCodeType.TypHttp;
                    // ① StatusCodeの判定
                    if (Enum.IsDefined(typeof(SendMailErrCode), chk))
                    {
                        // 定義の場合 StatusCodeの回避
                        result = chk.ToString().ToSendMailErrCode();
                    }
                    else if (bStatsOnly)
                    {
                        // 定義にない StatusCodeの場合
                        if (200 <= source.StatusCode
                            && source.StatusCode < 300)
                        {
                            // With bStatsOnly, an unlisted status is judged only by its class: any
                            // 2xx such as 204 is success, and everything else is a protocol error.
                            result = SendMailErrCode.sSucceeded;
                        }
                        else
                        {
                            result = SendMailErrCode.eHttpProtocolError;
                        }
                    }
                    else
                    {
                        // Reached only when the shifted status had no defined mapping and
                        // bStatsOnly is false.
                        chk = source.ErrCode + (int)SendMailErrCodeType.TypWebApi;
                        // ② ErrCode値の判定
                        if (Enum.IsDefined(typeof(SendMailErrCode), chk))
                        {
                            // 定義の場合 ErrCode値の回避
                            result = chk.ToString().ToSendMailErrCode();
                        }
                        // ③ 結果判定
                        else if (source.ErrCode == 0)
                        {
                            result = SendMailErrCode.sSucceeded;
                        }
                        else
                        {
                            result = SendMailErrCode.eFailed;
                        }
                    }
                }
            }
            catch
            {
                result = SendMailErrCode.eEvalResultExceptionOccurred;
            }
            return result;
        }

        public static SendMailErrCode ToSendMailErrCode(this string source)
        {
            try
            {
                // Enum.Parse accepts any numeric string even when it names no member. The callers
                // above pass only values they have already checked with IsDefined.
                return (SendMailErrCode)Enum.Parse(typeof(SendMailErrCode), source);
            }
            catch
            {
                // Null, empty or unknown names fall back to eFailed.
                return SendMailErrCode.eFailed;
            }
        }

    }
}
