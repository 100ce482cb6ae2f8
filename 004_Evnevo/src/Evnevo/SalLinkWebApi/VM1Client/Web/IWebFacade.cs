using System.Collections.Generic;
using Quanevex.SalLinkWebApi.VM1Client.ComDef;
using Quanevex.SalLinkWebApi.VM1Client.ComStruct;
using Evnevo.SalLinkWebApi.VM1Client.Web.Param;
using Evnevo.SalLinkWebApi.VM1Client.Web.Result;

namespace Evnevo.SalLinkWebApi.VM1Client.Web
{
    /// <summary>
    /// Webアクセスルーチンインタフェース
    /// </summary>
    internal interface IWebFacade
    {
        /// <summary>
        /// 認証処理
        /// </summary>
        SLCErrCodeVM1 Authenticate(SLCAccountVM1Struct account, ref List<JigyoshoInfo> jigyoshoList, out string authToken, out string errMsg);

        /// <summary>
        /// 認証解除処理
        /// </summary>
        SLCErrCodeVM1 DeAuthenticate(string authToken, out string errMsg);

        /// <summary>
        /// 事業所認証処理
        /// </summary>
        SLCErrCodeVM1 JigyoshoAuth(string authToken, long UniKCd, out long result, out string errMsg);

        /// <summary>
        /// アップロード処理
        /// </summary>
        SLCErrCodeVM1 HanbaiUploadData(string authToken, long UniKCd, List<HanbaiFileInfo> hanbaiInfoList, string groupNo_bak, out long result, out string groupNo, out string errMsg);
    }
}
