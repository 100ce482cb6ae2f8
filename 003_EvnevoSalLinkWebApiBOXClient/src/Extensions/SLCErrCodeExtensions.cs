/*
 * Maps the outcome of a web call, held in RestReturnWithProtect, onto one SLCErrCode. The checks
 * run in a fixed order. A manually set error code wins first, then the HTTP status plus 30000.
 * Unless only the status is wanted, the application error code plus 20000 comes next, and last a
 * zero-or-not test. Each matching number goes through the string overload, and any exception
 * becomes eEvalResultExceptionOccurred.
 */
using System;
using Evnevo.PassProtect2;
using Evnevo.SalLinkWebApi.BOXClient.ComDef;
using Evnevo.SalLinkWebApi.BOXClient.Web.Result;

namespace Evnevo.SalLinkWebApi.BOXClient.Extensions
{
    static class SLCErrCodeExtensions
    {
        public static SLCErrCode ToSLCErrCode(this RestReturnWithProtect source, bool bStatsOnly = false)
        {
            try
            {
                // RestReturnWithProtectのエラーコードが上書きされてる場合
                if (source.ErrorCodeUpdateManualy)
                {
                    if (Enum.IsDefined(typeof(SLCErrCode), source.ErrCode))
                    {
                        int nErrCode = source.ErrCode;
                        return ToSLCErrCode(nErrCode.ToString());
                    }
                    else
                    {
                        return SLCErrCode.eEvalResultExceptionOccurred;
                    }
                }

                // Example: status 404 gives 30404; if the enum has that value, it is returned
                // before ErrCode is looked at.
                int nEvalValue = source.StatusCode + 30000;

                if (Enum.IsDefined(typeof(SLCErrCode), nEvalValue))
                {
                    return ToSLCErrCode(nEvalValue.ToString());
                }

                // With bStatsOnly the application code is ignored. Any 2xx status with no
                // 30000-range member counts as success, and any other status is an HTTP protocol
                // error.
                if (bStatsOnly)
                {
                    if (200 <= source.StatusCode && source.StatusCode < 300)
                    {
                        return SLCErrCode.sSucceeded;
                    }
                    else
                    {
                        return SLCErrCode.eHttpProtocolError;
                    }
                }

                nEvalValue = source.ErrCode + 20000;

                if (Enum.IsDefined(typeof(SLCErrCode), nEvalValue))
                {
                    return ToSLCErrCode(nEvalValue.ToString());
                }

                if (source.ErrCode == 0)
                {
                    return SLCErrCode.sSucceeded;
                }
                else
                {
                    return SLCErrCode.eFailed;
                }
            }
            
            catch
            {
                return SLCErrCode.eEvalResultExceptionOccurred;
            }
        }

        public static SLCErrCode ToSLCErrCode(this string source)
        {
            try
            {
                // Accepts a member name or a number as text. A number parses even when no member
                // has it, while an unknown name throws and becomes eFailed.
                return (SLCErrCode)Enum.Parse(typeof(SLCErrCode), source);
            }
            catch
            {
                return SLCErrCode.eFailed;
            }
        }
    }
}
