/*
 * Maps a web reply onto SLCErrCodeVM1 by trying candidate values in a fixed order and returning
 * the first one that is a defined member: a manually set ErrCode as it is, then the HTTP status
 * plus TypHttp, then, unless only the status is wanted, ErrCode plus TypWebApi. Numbers become
 * enum values through the string overload.
 */
using System;

using Quanevex.SalLinkWebApi.VM1Client.ComDef;
using Evnevo.SalLinkWebApi.VM1Client.Web.Result;

namespace Evnevo.SalLinkWebApi.VM1Client.Extensions
{
    /// <summary>
    /// SLCErrCode拡張メソッドクラス
    /// </summary>
    static class SLCErrCodeExtensions
    {
        public static SLCErrCodeVM1 ToSLCErrCode(this RestReturnWithProtect source
                                                     ,bool bStatsOnly = false
                                                     )
        {
            SLCErrCodeVM1 ret = SLCErrCodeVM1.eFailed;

            try
            {
                // A manually set ErrCode must already be a member value; no offset is added and
                // the HTTP status is ignored.
                if(source.ErrorCodeUpdateManualy == true)
                {
                    if(Enum.IsDefined(typeof(SLCErrCodeVM1)
                                      ,source.ErrCode
                                      ) == true
                       )
                    {
                        int errorCode = source.ErrCode;

                        ret = ToSLCErrCode(errorCode.ToString());

                        return ret;

                    }
                    else
                    {
                        ret = SLCErrCodeVM1.eEvalResultExceptionOccurred;

                        return ret;
                    }
                }

                // A status with its own member wins over ErrCode: for example 404 becomes 404 +
                // TypHttp, and if that value is defined it is returned without looking further.
                int statusCode = source.StatusCode + (int)SLCErrCodeTypeVM1.TypHttp;

                if (Enum.IsDefined(typeof(SLCErrCodeVM1), statusCode) == true)
                {
                    ret = ToSLCErrCode(statusCode.ToString());

                    return ret;
                }

                // With bStatsOnly, any 2xx status not mapped above counts as success and every
                // other status as a protocol error.
                if (bStatsOnly == true)
                {
                    if (source.StatusCode >= 200 && source.StatusCode < 300)
                    {
                        ret = SLCErrCodeVM1.sSucceeded;

                        return ret;
                    }
                    else
                    {
                        ret =  SLCErrCodeVM1.eHttpProtocolError;

                        return ret;
                    }
                }

                statusCode = source.ErrCode + (int)SLCErrCodeTypeVM1.TypWebApi;

                if (Enum.IsDefined(typeof(SLCErrCodeVM1), statusCode) == true)
                {
                    ret = ToSLCErrCode(statusCode.ToString());

                    return ret;
                }
                else if (source.ErrCode == 0)
                {
                    // Reached when ErrCode is 0 and 0 + TypWebApi is not a member.
                    ret = SLCErrCodeVM1.sSucceeded;
                    
                    return ret;
                }
                else
                {
                    ret = SLCErrCodeVM1.eFailed;
                }
            }
            catch
            {
                // This also covers a null source, because reading its properties throws here.
                ret = SLCErrCodeVM1.eEvalResultExceptionOccurred;
            }

            return ret;
        }

        public static SLCErrCodeVM1 ToSLCErrCode(this string source)
        {
            try
            {
                // Parse accepts a member name or a number, case-sensitively; null, empty or
                // unknown names throw and come back as eFailed.
                return (SLCErrCodeVM1)Enum.Parse(typeof(SLCErrCodeVM1)
                                                , source
                                                );
            }
            catch
            {
                return SLCErrCodeVM1.eFailed;
            }
        }
    }
}
