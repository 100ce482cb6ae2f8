using System.Runtime.InteropServices;
using Quanevex.SalLinkWebApi.VM1Client.ComDef;
using Quanevex.SalLinkWebApi.VM1Client.ComStruct;

namespace Quanevex.SalLinkWebApi.VM1Client
{
    /// <summary>
    /// 商工DBへのWebアクセス機能を提供するCOMインタフェース
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISLCVM1Access
    {
        /// <summary>
        /// 初期化
        /// </summary>
        SLCErrCodeVM1 Init(out string exceptionMsg);

        /// <summary>
        /// 認証処理
        /// </summary>
        /// <param name="account">アカウント情報</param>
        /// <param name="jigyoshoList">事業所リスト</param>
        /// <param name="authToken">認証トークン（認証が成功した場合のみ返される）</param>
        /// <param name="errMsg">エラーメッセージ</param>
        SLCErrCodeVM1 Authenticate([In] ref SLCAccountVM1Struct account,
            out JigyoshoVM1Struct[] jigyoshoList,
            out string authToken,
            out string errMsg);

        /// <summary>
        /// 認証解除処理
        /// </summary>
        /// <param name="authToken">認証トークン
        /// </param>
        /// <param name="errMsg">エラーメッセージ</param>
        SLCErrCodeVM1 DeAuthenticate(string authToken,
                       out string errMsg);

        /// <summary>
        /// 事業所認証処理
        /// </summary>
        /// <param name="authToken">認証トークン
        /// </param>
        /// <param name="errMsg">エラーメッセージ</param>
        SLCErrCodeVM1 JigyoshoAuth(string authToken,
            long UniKCd,
            out long result,
            out string errMsg);

        /// <summary>
        /// アップロード済みのデータを取得する
        /// </summary>
        SLCErrCodeVM1 GetDataJsonFile(
                        JsonPathVM1Struct[] jsonPath,
                        out HanbaiDataInfoVM1Struct[] hanbaiInfoList
                                    );

        /// <summary>
        /// アップロード処理
        /// </summary>
        /// <param name="authToken">認証トークン
        /// </param>
        /// <param name="jsonPatht">対象ファイル</param>
        /// <param name="errMsg">エラーメッセージ</param>
        SLCErrCodeVM1 HanbaiUploadData(string authToken,
                        long UniKCd,
                        [MarshalAs(UnmanagedType.LPArray,
                        SizeParamIndex = 3), In] JsonPathVM1Struct[] jsonPatht,
                        int arraySize,
                        out long result,
                        out string errMsg);


        /// <summary>
        /// The interface is dual, so COM clients bind to members by vtable order: add new members
        /// after the last one and do not reorder. HanbaiUploadData above marshals jsonPatht with
        /// the length given in arraySize, its parameter at index 3 counting authToken as 0.
        /// </summary>
        bool ChkConToNetVM1();

        /// <summary>
        /// システム連携仕様を変更する
        /// </summary>
        void SetRenkeiMode(int RenkeiMode);

        /// <summary>
        /// ポータルサイトを開く
        /// </summary>
        /// <param name="webPortalUrl">URL</param>
        /// <param name="errorMessage">エラーメッセージ</param>
        SLCErrCodeVM1 OpenPortalURL(
            [In] ref SLCAccountVM1Struct account,
            string webPortalUrl,
            out string errorMessage);
    }
}
