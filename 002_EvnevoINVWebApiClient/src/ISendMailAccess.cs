using System.Runtime.InteropServices;
using Evnevo.INVWebApi.Client.ComDef;
using Evnevo.INVWebApi.Client.ComStruct;

namespace Evnevo.INVWebApi.Client
{
    /// <summary>
    /// メール送信共通ＤＬＬ用クラス
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISendMailAccess
    {
        /// <summary>
        /// 初期設定確認
        /// </summary>
        /// <param name="exceptionMsg"></param>
        /// <returns></returns>
        /// <remarks>
        /// 初期設定を呼出して未処理な事項（リソース開放等）がないかを確認する
        /// </remarks>
        SendMailErrCode Init(out string exceptionMsg);

        /// <summary>
        /// 認証処理
        /// </summary>
        /// <param name="account">[i] 疎明アカウント情報</param>
        /// <param name="authToken">[o] 認証トークン</param>
        /// <param name="authTokenGUID">[o] 認証トークンGUID</param>
        /// <param name="errMsg">[o] エラーメッセージ</param>
        /// <returns></returns>
        /// <remarks>
        /// 認証処理(Login)関数を呼び出して認証を行う。
        /// 認証時に払い出す認証トークン、認証トークンGUIDがDLL利用者に返却される。
        /// </remarks>
        SendMailErrCode AuthSendMail([In] ref SendMailAccountStruct account, out string authToken, out string authTokenGUID, out string errMsg);

        //処理時間が掛かるのでprogressバーを表示しGUIのフリーズを防ぐためメソッドを分けた
        /// <summary>
        /// jsonデータアップロード
        /// </summary>
        /// <param name="jsonPath">[i] jsonデータファイルパス</param>
        /// <param name="basicInfoList">[o] 返却の際の必要情報リスト</param>
        /// <param name="mailInfoList">[o] メール情報リスト</param>
        /// <returns></returns>
        SendMailErrCode GetDataSendMailJson(string jsonPath, out BasicInfoStruct[] basicInfoList, out MailInfoStruct[] mailInfoList);

        /// <summary>
        /// メール処理の登録
        /// </summary>
        /// <param name="sToken">[i] 認証トークン</param>
        /// <param name="jsonPath">[i] jsonデータファイルパス</param>
        /// <param name="errMsg">[o] エラーメッセージ</param>
        /// <returns></returns>
        /// <remarks>
        /// jsonデータファイルから、登録処理(Regist)関数を呼び出し、メール処理の登録を行う
        /// 戻りにて、結果コード、および、処理に失敗した明細情報、処理メッセージを取得可能
        /// </remarks>
        SendMailErrCode RegisterSendMail(string sToken, string jsonPath, out string errMsg);

        /// <summary>
        /// ドメインマスターを取得する
        /// </summary>
        /// <param name="sToken">[i] 認証トークン</param>
        /// <param name="maiDomainList">[o] ドメインマスターの配列</param>
        /// <param name="errMsg">[o] エラーメッセージ</param>
        /// <returns></returns>
        /// <remarks>
        /// ドメインマスター(Domain)関数を呼び出して、ドメインマスターを取得する
        /// 利用者側でマスターチェックを行って確認を求める処理が必須につき提供するための戻り値です。
        /// </remarks>
        SendMailErrCode GetMailDomain(string sToken, out DomainStruct[] maiDomainList, out string errMsg);

        /// <summary>
        /// インターネット接続チェック
        /// </summary>
        /// <returns>true:接続している false:接続失敗</returns>
        /// <remarks>
        /// インターネットの接続状態を判定する関数
        /// </remarks>
        bool ChkConToNetAPI();

        /// <summary>
        /// email文字列の形式チェック
        /// </summary>
        /// <param name="email">[i] 任意のメール文字列</param>
        /// <returns>OK:true NG:false</returns>
        /// <remarks>
        /// 任意の文字列がメール文字列として問題ないかを判定して返す関数
        /// </remarks>
        bool CheckInputEmail(string email);

        /// <summary>
        /// メール送信禁止者リスト
        /// </summary>
        /// <param name="sToken">[i] 認証トークン</param>
        /// <param name="mailList">[i/o] 抑止リストメールアドレス</param>
        /// <param name="errMsg">[o] エラーメッセージ</param>
        /// <returns></returns>
        /// <remarks>
        /// メール処理について、メールを送信してはいけない送信禁止者が含まれていないかをチェックする処理
        /// </remarks>
        SendMailErrCode CheckSuppressionList(string sToken, ref string[] mailList, out string errMsg);

        /// <summary>
        /// PDF ファイルをダウンロードし、指定したパスに保存する
        /// </summary>
        /// <param name="sToken">[i] 認証トークン</param>
        /// <param name="downloadFile">[i] ダウンロード条件配列</param>
        /// <param name="arraySize">[i] ダウンロード条件配列数</param>
        /// <param name="pdfList">[i/o] 保存先ファイルパス入り配列</param>
        /// <param name="errMsg">[o] エラーメッセージ</param>
        /// <returns></returns>
        /// <remarks>
        /// JSON出力の際に返却された、証憑または請求書情報を条件として送信して、ダウンロードを行う。
        /// </remarks>
        SendMailErrCode DownloadFile(string sToken, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] DownloadFileStruct[] downloadFile, int arraySize, ref string[] pdfList, out string errMsg);

        /// <summary>
        /// メール処理可否チェック
        /// </summary>
        /// <param name="sToken">[i] 認証トークン</param>
        /// <param name="searchMail">[i] メール検索条件配列</param>
        /// <param name="arraySize">[i] メール検索条件配列数</param>
        /// <param name="resultMailList">[o] 送信可否チェック結果配列</param>
        /// <param name="errMsg">[o] エラーメッセージ</param>
        /// <returns></returns>
        /// <remarks>
        /// JSON出力の際に返却された申請一連番号を条件として送信して、メール処理可否チェック処理
        /// </remarks>
        SendMailErrCode CheckMail(string sToken, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] SearchMailStruct[] searchMail, int arraySize, out ResultMailStruct[] resultMailList, out string errMsg);

        /// <summary>
        /// メールアドレス登録通知
        /// </summary>
        /// <param name="sToken">[i] 認証トークン</param>
        /// <param name="sMailAddress">[i] 経理申請電子データ連携共通ＤＬＬ側で取得したメールアドレス文字列</param>
        /// <param name="sTitle">[i] メールアドレス登録通知を出すためのメールの件名</param>
        /// <param name="sBody">[i] メールアドレス登録通知を出すためのメールの本文</param>
        /// <returns></returns>
        SendMailErrCode SendMailNoticeRegistered(string sToken, string sMailAddress, string sTitle, string sBody);
    }
}
