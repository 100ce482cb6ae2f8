/*
 * Maps a RestReturnWithProtect reply, or a code string, onto ComDef.SendMailErrCode. The reply
 * form tries these checks in order: an ErrCode set by hand, the HTTP status offset by 30000, the
 * service ErrCode offset by 20000, and finally plain success or failure. Each match is turned into
 * its number string and passed to the string form, which parses it with Enum.Parse.
 */
using Evnevo.INVWebApi.Client.Web.Result ;

namespace Evnevo.INVWebApi.Client.Extensions
{
    using System;
    using ComDef          = Evnevo.INVWebApi.Client.ComDef;
    internal static class SendMailErrCodeExtensions
    {
        /// <summary>
        /// Convert to SendMailErrCode
        /// </summary>
        /// <param name="source">source error code object</param>
        /// <param name="bStatsOnly">convert status code only</param>
        /// <returns>Converted </returns>
        public static ComDef.SendMailErrCode ToSendMailErrCode(this RestReturnWithProtect source,bool bStatsOnly=false)
        {
            // Any exception thrown while checking, for example by Enum.IsDefined, is reported as
            // eEvalResultExceptionOccurred instead of being passed on.
            try
            {
                if (source.ErrorCodeUpdateManualy)
                {
                    if (Enum.IsDefined(typeof(Evnevo.INVWebApi.Client.ComDef.SendMailErrCode),
                                       source.ErrCode))
                    {
                        int nErrCode = (int)source.ErrCode;
                        return ToSendMailErrCode(nErrCode.ToString());
                    }
                    else
                    {
                        return Evnevo.INVWebApi.Client.ComDef.SendMailErrCode.eEvalResultExceptionOccurred;
                    }
                }

                int chkErrCode = 0;

                // The status lookup runs before the bStatsOnly test, so a status such as 404 is
                // first looked up as 30404 even in status-only mode.
                chkErrCode = source.StatusCode + 30000;
                if (Enum.IsDefined(typeof(Evnevo.INVWebApi.Client.ComDef.SendMailErrCode),
                                        chkErrCode))
                {
                    return ToSendMailErrCode(chkErrCode.ToString());
                }

                if (bStatsOnly)
                {
                    // When the status maps to no member, status-only mode reduces to 2xx success
                    // or eHttpProtocolError and never reads ErrCode.
                    if (200 <= source.StatusCode && source.StatusCode < 300)
                        return Evnevo.INVWebApi.Client.ComDef.SendMailErrCode.sSucceeded;
                    else
                        return Evnevo.INVWebApi.Client.ComDef.SendMailErrCode.eHttpProtocolError;
                }

                // For example, ErrCode 5 is looked up as 20005. A code that maps to no member
                // falls through: 0 then means success and any other value means eFailed.
                chkErrCode  = source.ErrCode + 20000;
                if (Enum.IsDefined(typeof(Evnevo.INVWebApi.Client.ComDef.SendMailErrCode),
                                        chkErrCode))
                {
                    return ToSendMailErrCode(chkErrCode.ToString());
                }

                if (0 == source.ErrCode)
                    return Evnevo.INVWebApi.Client.ComDef.SendMailErrCode.sSucceeded;

                return Evnevo.INVWebApi.Client.ComDef.SendMailErrCode.eFailed;
            }
            catch
            {
                return Evnevo.INVWebApi.Client.ComDef.SendMailErrCode.eEvalResultExceptionOccurred;
            }
        }

        /// <summary>
        /// Convert to SendMailErrCode
        /// </summary>
        /// <param name="source">source error code string</param>
        /// <returns>Converted SendMailErrCode</returns>
        public static ComDef.SendMailErrCode ToSendMailErrCode(this string source)
        {
            // Enum.Parse accepts a number string even when no member has that value, and the reply
            // form checks IsDefined before calling here. Null or unparsable text gives eFailed.
            try
            {
                return (ComDef.SendMailErrCode)Enum.Parse(typeof(ComDef.SendMailErrCode), source);
            }
            catch
            {
                return ComDef.SendMailErrCode.eFailed;
            }
        }
    }
}
