/*
 * Command-line worker that edits or inspects PDF files through iTextSharp: it encrypts and removes
 * passwords, splits page ranges, joins two files, edits outline (bookmark) entries, sets
 * document-info properties, compresses files, counts pages and looks up font names. Main reads a
 * numeric mode from args[0] and calls CheckInput to validate the arguments and probe the files.
 * Only when CheckInput returns 0 does Main dispatch to at most one worker method, and a false
 * result from that worker becomes exit code 30. In-place edits write through a PdfStamper or
 * copier into a temporary file, which then replaces the source. The outline editors share the
 * static l_List tree, and the encrypt and remove-password modes read their password from two
 * static fields that Main sets before the call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Threading;
using System.util;
using iTextSharp.text.pdf;
using iTextSharp.text;
using System.Globalization;


namespace SRPDFWorker
{
    /// <summary>
    /// Holds every operation as a static method. Exit codes fall into groups: 0 for success, 10 and
    /// 11 for a bad mode or argument count, 20 to 24 for file and password problems, the 40s, 60s,
    /// 80s and 100 for mode-specific validation, and 30 for any failure inside a worker. The static
    /// fields l_List, l_sUserPassword and l_sOwnerPassword carry state between Main, the outline
    /// builders and the encryption helpers, so a call can depend on what an earlier call left in
    /// them.
    /// </summary>
    class ClSRPDFWorker
    {
        //----------------------------
        // 動作モード定義
        //----------------------------
        // 暗号化
        private const int MODE_ENCRYPT128 = 1;
        // ファイル分割
        private const int MODE_SPLIPTPDF = 2;
        // ファイル結合
        private const int MODE_JOINPDF = 3;
        // ガイド作成
        private const int MODE_GUIDEPDF = 4;
        // プロパティ
        private const int MODE_PROPERTYPDF = 5;
        // ガイド作成(複数)
        private const int MODE_MULTIGUIDEPDF = 6;

        // プロパティ
        private const int MODE_MULTIPROP = 7;

        // フォント名を取得する
        private const int MODE_GETFONTNAME = 8;
        // ページ取得
        private const int MODE_GETPAGECOUNT = 9;

        // パスワード削除
        private const int MODE_REMOVEPASS = 10;

        // PDF圧縮
        private const int MODE_COMPRESSIONPDF = 11;

        // PDFファイル分割(複数)
        private const int MODE_SETMULTISPLIPTLPDF = 12;

        //----------------------------
        // 戻り値定義
        //----------------------------
        // 正常終了
        private const int RET_SUCCESSFULLY = 0;
        // 暗号化失敗(128ビット)
        private const int RET_ENCRYPT128_FAILED = 30;
        // ファイル分割失敗
        private const int RET_SPLITPDF_FAILED = 30;
        // ファイル結合失敗
        private const int RET_JOINPDF_FAILED = 30;
        // ガイド作成失敗
        private const int RET_SETGUIDE_FAILED = 30;
        // プロパティ失敗
        private const int RET_SETPROPERTY_FAILED = 30;
        // ガイド作成失敗(複数)
        private const int RET_SETMULTIGUIDE_FAILED = 30;
        // プロパティ失敗(複数)
        private const int RET_SETMULTIPROP_FAILED = 30;
        // フォント名を取得することができません。
        private const int RET_GETFONTNAME_FAILED = 30;
        // ページを取得することができません。
        private const int RET_GETPAGECOUNT_FAILED = 30;
        // パスワードを解除できません。
        private const int RET_REMOVEPASS_FAILED = 30;
        // PDFファイル圧縮失敗
        private const int RET_COMPRESSIONPDF_FAILED = 30;
        // ファイル分割(複数)失敗
        private const int RET_SETMULTISPLIPTLPDF_FAILED = 30;

        //----------------------------
        // エラー定義
        //----------------------------

        //----------------------------
        // 初期処理
        //----------------------------
        // 動作モード不正
        private const int ERR_MODE = 10;
        // パラメータ数不正
        private const int RET_PARAMETER_INCORRECT = 11;

        //----------------------------
        // 共通
        //----------------------------
        // ファイルオープン失敗
        private const int ERR_FILE = 20;
        // パス指定不正
        private const int ERR_CMN_FILEPATH1 = 21;
        // ファイル指定不正
        private const int ERR_CMN_FILEPATH2 = 22;
        // パスワード指定不正
        private const int ERR_CMN_PASSWORD1 = 23;
        // パスワード指定不正(不正な文字列を使用)
        private const int ERR_CMN_PASSWORD2 = 24;

        //----------------------------
        // ファイル分割
        //----------------------------
        // 分割範囲不正
        private const int ERR_CMN_SLIPTPDF1 = 40;
        // 分割範囲不正
        private const int ERR_CMN_SLIPTPDF2 = 41;

        //----------------------------
        // ガイド作成
        //----------------------------
        // レベルNo不正
        private const int ERR_CMN_GUIDE1 = 60;
        // レベル指定不正
        private const int ERR_CMN_GUIDE2 = 61;
        // レベル指定不正
        private const int ERR_CMN_GUIDE3 = 62;
        // レベル指定不正
        private const int ERR_CMN_GUIDE4 = 63;
        // レベル指定不正
        private const int ERR_CMN_GUIDE5 = 64;
        // ガイド名指定不正
        private const int ERR_CMN_GUIDE_STITLE = 65;
        // ページNo不正
        private const int ERR_CMN_GUIDE_LINK1 = 66;
        // ページNo不正
        private const int ERR_CMN_GUIDE_LINK2 = 67;

        //----------------------------
        // プロパティ
        //----------------------------
        // 項目No不正
        private const int ERR_CMN_PROPERTY1 = 80;
        // 項目値不正
        private const int ERR_CMN_PROPERTY2 = 81;
        // 項目値不正(日付)
        private const int ERR_CMN_PROPERTY3 = 84;
        // 項目値不正(表示)
        private const int ERR_CMN_PROPERTY4 = 85;

        //----------------------------
        // ガイド作成(複数)
        //----------------------------
        // しおりファイルパス指定不正
        private const int ERR_CMN_MULTIGUIDE = 100;

        /// <summary>
        /// メインメソッド
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        static int Main(string[] args)
        {
            // 戻り値.
            int nRet = 0;
            // モード.
            int nMode = 0;

            // 引数指定なしの場合は、実行せずに復帰する.
            if (args.Length == 0)
            {
                // With no arguments the process touches no file and exits with 0, the same code a
                // successful run returns.
                return nRet;
            }
            // 入力チェック
            nRet = CheckInput(args);
            // Any non-zero validation code becomes the exit code before a worker runs. Every
            // worker can therefore rely on its args indices existing, and for the modes whose
            // numbers CheckInput converts, on those numbers parsing.
            if (nRet != 0)
            {
                return nRet;
            }
            // The mode is read after CheckInput, which has already checked that args[0] is numeric.
            nMode = Convert.ToInt32(args[0]);

            // Each mode number that CheckInput accepts has exactly one branch below, so the chain
            // picks a single worker.
            if (nMode == MODE_ENCRYPT128)
            {
                // 128ビットで暗号化
                l_sUserPassword = l_sOwnerPassword = args[1];
                // args[1] goes into both static password fields, which EncryptPdf128 reads instead
                // of taking parameters. An empty password skips encryption entirely, and the run
                // still exits with 0.
                if (l_sUserPassword != "")
                {
                    // The target is args[2]. CheckInput has already confirmed that it exists, that
                    // it opens as a PDF without a password, and that it can be opened for writing.
                    if (EncryptPdf128(args[2]) == false)
                    {
                        // Every worker failure constant is 30, so the exit code does not say which
                        // worker failed; the caller knows that from the mode it passed.
                        return RET_ENCRYPT128_FAILED;
                    }
                }
            }
            else if (nMode == MODE_SPLIPTPDF)
            {
                // ファイル分割
                if (SplitPdf(args[1], args[2], Convert.ToInt32(args[3]), Convert.ToInt32(args[4]), args[5]) == false)
                {
                    // Split takes these arguments: args[1] is the source, args[2] its password,
                    // args[3] and args[4] the 1-based first and last pages, and args[5] the output
                    // path.
                    return RET_SPLITPDF_FAILED;
                }
            }
            else if (nMode == MODE_JOINPDF)
            {
                // ファイル結合
                if (JoinPdf(args[1], args[2], args[3], args[4], args[5]) == false)
                {
                    // Join takes args[1]/args[2] and args[3]/args[4] as two path/password pairs,
                    // copies their pages in that order, and writes the result to args[5].
                    return RET_JOINPDF_FAILED;
                }
            }
            else if (nMode == MODE_GUIDEPDF)
            {
                // ガイド作成
                if (SetGuide(args[1], args[2], Convert.ToInt32(args[3]), Convert.ToInt32(args[4]), Convert.ToInt32(args[5]), args[6], Convert.ToInt32(args[7])) == false)
                {
                    // Outline edit takes args[3] to args[5] as the level-1, level-2 and level-3
                    // positions, where 0 means that level is not addressed. args[6] is the title
                    // and args[7] the target page.
                    return RET_SETGUIDE_FAILED;
                }
            }
            else if (nMode == MODE_PROPERTYPDF)
            {
                // プロパティ
                if (SetProperty(args[1], args[2], Convert.ToInt32(args[3]), args[4], (args.Length > 5 ? args[5] : string.Empty)) == false)
                {
                    // args[3] is the property item number and args[4] its value. args[5] is the
                    // key name used by items 20 and 21; it is optional and becomes an empty string
                    // when absent.
                    return RET_SETPROPERTY_FAILED;
                }
            }
            else if (nMode == MODE_MULTIGUIDEPDF)
            {
                // ガイド作成(複数)
                if (SetMultiGuide(args[1], args[2], args[3]) == false)
                {
                    // args[3] is a tab-separated outline file whose lines are applied to args[1],
                    // which is opened with password args[2].
                    return RET_SETMULTIGUIDE_FAILED;
                }
            }
            else if (nMode == MODE_MULTIPROP)
            {
                // プロパティ(複数)
                if (SetMultiProp(args[1]) == false)
                {
                    // The only argument is a tab-separated settings file; each of its lines names
                    // its own PDF, password and property groups.
                    return RET_SETMULTIPROP_FAILED;
                }
            }

            // フォント名を取得する
            else if (nMode == MODE_GETFONTNAME)
            {
                // フォント名取得
                if (GetFontName(args[1], args[2]) == false)
                {
                    // args[1] is the font family name to look up and args[2] the text file that
                    // receives its English name.
                    return RET_GETFONTNAME_FAILED;
                }
            }

            // ページを取得する
            else if (nMode == MODE_GETPAGECOUNT)
            {
                // ページ数取得
                if (GetPageCount(args[1], args[2]) == false)
                {
                    // args[1] is the PDF and args[2] the text file that receives its page count.
                    return RET_GETPAGECOUNT_FAILED;
                }
            }

            // パスワード削除
            else if (nMode == MODE_REMOVEPASS)
            {
                // パスワード解除
                l_sUserPassword = l_sOwnerPassword = args[1];
                // Same layout as encryption: args[1] is the current password, stored in both
                // static fields, and args[2] is the file. An empty password means nothing is done
                // and the exit code is 0.
                if (l_sUserPassword != "")
                {
                    if (RemovePass(args[2]) == false)
                    {
                        return RET_REMOVEPASS_FAILED;
                    }
                }
            }
            // PDFファイル圧縮
            else if (nMode == MODE_COMPRESSIONPDF)
            {
                // args[1] is rewritten in place, and args[2] is the password used both to open it
                // and to re-encrypt the result. CheckInput checks only the argument count for this
                // mode, so a missing or unreadable file surfaces here as 30.
                if (!CompressPdf(args[1], args[2]))
                {
                    return RET_COMPRESSIONPDF_FAILED;
                }
            }

            // PDFファイル分割(複数)
            else if (nMode == MODE_SETMULTISPLIPTLPDF)
            {
                // ファイル分割(複数)
                if (SetMultiSpliptPdf(args[1]) == false)
                {
                    // The tab-separated file args[1] lists one split per line. CheckInput has only
                    // confirmed that this file exists and can be opened for writing.
                    return RET_SETMULTISPLIPTLPDF_FAILED;
                }
            }
            // nRet still holds the 0 returned by CheckInput at this point.
            return nRet;
        }

        /// <summary>
        /// 入力チェック
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private static int CheckInput(string[] args)
        {
            // Checks run in a fixed order: mode, then argument count, then mode-specific file and
            // value checks. The first non-zero code found is returned. File probes open streams or
            // readers and release them again at once, so nothing stays open when the worker
            // starts.
            int nRet = 0;

            // The outer catch maps any exception that escapes the checks to ERR_MODE (10). The
            // most direct case is a non-numeric args[0] such as x.
            try
            {
                // モード取得
                int mode = Convert.ToInt32(args[0]);
                // モード未定義?
                if (mode != MODE_ENCRYPT128
                    && mode != MODE_SPLIPTPDF
                    && mode != MODE_JOINPDF
                    && mode != MODE_GUIDEPDF
                    && mode != MODE_PROPERTYPDF
                    && mode != MODE_MULTIGUIDEPDF
                    && mode != MODE_MULTIPROP
                    // フォント名を取得する
                    && mode != MODE_GETFONTNAME
                    // パスワード削除
                    && mode != MODE_REMOVEPASS
                    // PDF圧縮
                    && mode != MODE_COMPRESSIONPDF
                    // ファイル分割(複数)
                    && mode != MODE_SETMULTISPLIPTLPDF
                    // ページ取得
                    && mode != MODE_GETPAGECOUNT
                    )
                {
                    // Any number outside the twelve defined modes, for example 0 or 13, gives
                    // ERR_MODE (10).
                    return ERR_MODE;
                }
                // 引数チェック
                if (mode == MODE_ENCRYPT128 && args.Length < 3
                    || mode == MODE_SPLIPTPDF && args.Length < 6
                    || mode == MODE_JOINPDF && args.Length < 6
                    || mode == MODE_GUIDEPDF && args.Length < 8
                    || mode == MODE_PROPERTYPDF && args.Length < 5
                    || mode == MODE_MULTIGUIDEPDF && args.Length < 4
                    || mode == MODE_MULTIPROP && args.Length < 2
                    // フォント名を取得する
                    || mode == MODE_GETFONTNAME && args.Length < 3
                    // パスワード削除
                    || mode == MODE_REMOVEPASS && args.Length < 3
                    // PDF圧縮
                    || mode == MODE_COMPRESSIONPDF && args.Length < 3
                    // ファイル分割(複数)
                    || mode == MODE_SETMULTISPLIPTLPDF && args.Length < 2
                    // ページ取得
                    || mode == MODE_GETPAGECOUNT && args.Length < 3
                    )
                {
                    // The counts include args[0]; split, for example, needs at least six entries,
                    // the mode plus five values. Extra arguments are ignored, except that property
                    // mode reads an optional sixth entry as a key name.
                    return RET_PARAMETER_INCORRECT;
                }

                // PDFReader
                PdfReader reader = null;
                // FileStream
                FileStream fs = null;
                // エンコーディング
                UTF8Encoding enc = new UTF8Encoding();

                // 動作モード:暗号化
                if (mode == MODE_ENCRYPT128)
                {
                    // Encryption opens the source without a password, so a file that cannot be
                    // opened that way fails here with ERR_FILE (20). OpenWrite serves only as a
                    // probe: it throws when the file is locked or read-only, and its stream is
                    // released in finally.
                    try
                    {
                        // ファイルが存在するか
                        if (!File.Exists(args[2]))
                        {
                            // A missing file gives ERR_FILE (20) in this mode, whereas the other
                            // file checks report ERR_CMN_FILEPATH2 (22).
                            return ERR_FILE;
                        }
                        // PDFReader確認
                        reader = new PdfReader(args[2]);
                        // FileStream確認
                        fs = File.OpenWrite(args[2]);
                        // ファイルの読み取り専用チェック
                        if ((File.GetAttributes(args[2]) & FileAttributes.ReadOnly) != 0)
                        {
                            return ERR_FILE;
                        }
                    }
                    catch
                    {
                        return ERR_FILE;
                    }
                    finally
                    {
                        // The reader and the probe stream are released on every path, including
                        // the early returns above.
                        if (reader != null) reader.Close();
                        if (fs != null) fs.Dispose();
                    }
                }

                // 動作モード:その他(共通)
                if (mode == MODE_SPLIPTPDF || mode == MODE_JOINPDF || mode == MODE_GUIDEPDF || mode == MODE_PROPERTYPDF || mode == MODE_MULTIGUIDEPDF)
                {
                    // ファイルパスチェック
                    if (mode == MODE_SPLIPTPDF || mode == MODE_JOINPDF)
                    {
                        // args[5] is the output file for split and join. Only its parent folder
                        // has to exist; the file itself need not.
                        nRet = CheckFolderPath(args[5]);
                        if (nRet != 0)
                        {
                            return nRet;
                        }
                    }

                    // パスワードチェック(1)
                    nRet = CheckPassword(args[2]);
                    // args[2] is the password for every mode in this block, and any non-ASCII
                    // character in it gives ERR_CMN_PASSWORD1 (23). For join, args[4] is checked
                    // the same way before any file is opened.
                    if (nRet != 0)
                    {
                        return nRet;
                    }
                    // パスワードチェック(2)
                    if (mode == MODE_JOINPDF)
                    {
                        nRet = CheckPassword(args[4]);
                        if (nRet != 0)
                        {
                            return nRet;
                        }
                    }

                    // ファイルチェック(1)
                    nRet = CheckFile(args[1], args[2]);
                    // CheckFile returns 22 when the file is missing, read-only or locked, and 24
                    // when it will not open as a PDF with that password. For join, the second
                    // input is checked only after the first one passes.
                    if (nRet != 0)
                    {
                        return nRet;
                    }
                    // ファイルチェック(2)
                    if (mode == MODE_JOINPDF)
                    {
                        nRet = CheckFile(args[3], args[4]);
                        if (nRet != 0)
                        {
                            return nRet;
                        }
                    }
                }

                // 動作モード:ファイル分割
                if (mode == MODE_SPLIPTPDF)
                {
                    // Both range values must be positive integers, otherwise the result is 40.
                    // Start must not exceed end, and neither may exceed the page count; both of
                    // those cases give 41. For example, start 3 and end 5 on a 4-page file give
                    // 41, and a start of a fails conversion and gives 40.
                    int iStartNo = 0;
                    int iEndNo = 0;

                    try
                    {
                        iStartNo = System.Convert.ToInt32(args[3]);
                        iEndNo = System.Convert.ToInt32(args[4]);
                        // 分割範囲(開始・終了)妥当性
                        if (iStartNo <= 0 || Double.IsNaN(System.Convert.ToDouble(args[3])) || iEndNo <= 0 || Double.IsNaN(System.Convert.ToDouble(args[4])))
                        {
                            return ERR_CMN_SLIPTPDF1;
                        }
                        // 分割範囲(終了)妥当性
                        if (iStartNo > iEndNo)
                        {
                            return ERR_CMN_SLIPTPDF2;
                        }
                        // PDFリーダ(1)の初期化
                        try
                        {
                            // Opening the file with its password also catches a wrong password.
                            // The inner catch reports that as ERR_CMN_PASSWORD2 (24) before the
                            // outer catch could turn it into 40.
                            reader = new PdfReader(args[1], enc.GetBytes(args[2]));
                            if (reader != null)
                            {
                                if (iStartNo > reader.NumberOfPages || iEndNo > reader.NumberOfPages)
                                {
                                    return ERR_CMN_SLIPTPDF2;
                                }
                            }
                        }
                        catch
                        {
                            return ERR_CMN_PASSWORD2;
                        }
                        finally
                        {
                            // PDFの終了
                            if (reader != null)
                            {
                                reader.Close();
                            }
                        }
                    }
                    catch
                    {
                        return ERR_CMN_SLIPTPDF1;
                    }
                }

                // 動作モード:ガイド作成
                if (mode == MODE_GUIDEPDF)
                {
                    // PDFリーダ(1)の初期化
                    try
                    {
                        // The reader is opened only to give CheckInputGuide the page count, and a
                        // failure to open it maps to 24.
                        reader = new PdfReader(args[1], enc.GetBytes(args[2]));
                        // ガイド内容にパスワードなどが指定されていると正常に処理が行えないため、入力チェックを行う
                        nRet = CheckInputGuide(reader, args[3], args[4], args[5], args[6], args[7]);
                        if (nRet != 0)
                        {
                            return nRet;
                        }

                    }
                    catch
                    {
                        return ERR_CMN_PASSWORD2;
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            reader.Close();
                        }
                    }
                }

                // 動作モード:プロパティ
                if (mode == MODE_PROPERTYPDF)
                {
                    // Property mode validates the item number and, for items 4, 5 and 8, the
                    // value. The optional name argument is not checked.
                    nRet = CheckProperty(args[3], args[4]);
                    if (nRet != 0)
                    {
                        return nRet;
                    }
                }

                // 動作モード:ガイド作成(複数)
                if (mode == MODE_MULTIGUIDEPDF)
                {
                    // 設定ファイルのチェック
                    if (!File.Exists(args[3]))
                    {
                        // Only the outline file's existence is checked here; each of its lines is
                        // validated while SetMultiGuide applies it.
                        return ERR_CMN_MULTIGUIDE;
                    }
                }

                // 動作モード:プロパティ(複数)
                if (mode == MODE_MULTIPROP)
                {
                    // 入力チェック（プロパティファイルの存在チェック）
                    try
                    {
                        // For the multi-property file, a missing file gives 22, and OpenWrite
                        // probes that it is not read-only or locked. The PDFs it lists are checked
                        // line by line later, in SetMultiProp.
                        try
                        {
                            if (!File.Exists(args[1]))
                            {
                                return ERR_CMN_FILEPATH2;
                            }
                            fs = File.OpenWrite(args[1]);
                        }
                        catch
                        {
                            //  ファイルの存在エラーか設定ファイルの読み取り専用フラグエラー
                            return ERR_CMN_FILEPATH2;
                        }
                    }
                    finally
                    {
                        if (fs != null) fs.Dispose();
                    }                  
                }

                // 動作モード:フォント名を取得する
                if (mode == MODE_GETFONTNAME)
                {
                    // 出力ファイルの書き込みチェック
                    try
                    {
                        try
                        {
                            // File.OpenWrite creates the output file when it does not exist, so
                            // this probe checks the path and may leave an empty file behind. A bad
                            // folder or a read-only file gives 22.
                            fs = File.OpenWrite(args[2]);
                        }
                        catch
                        {
                            //  ファイルの存在エラーか設定ファイルの読み取り専用フラグエラー
                            return ERR_CMN_FILEPATH2;
                        }
                    }
                    finally
                    {
                        if (fs != null) fs.Dispose();
                    }
                }

                // 動作モード:ページ取得
                if (mode == MODE_GETPAGECOUNT)
                {
                    // PDFファイルの読み取りチェック
                    try
                    {
                        // The PDF only has to open for reading here, otherwise 22. It is not
                        // parsed as a PDF at this stage, so a file iTextSharp cannot open fails
                        // later, in GetPageCount.
                        fs = File.OpenRead(args[1]);
                    }
                    catch
                    {
                        //  ファイルの存在エラーか設定ファイルの読み取り専用フラグエラー
                        return ERR_CMN_FILEPATH2;
                    }
                    finally
                    {
                        if (fs != null) fs.Dispose();
                    }

                    // 出力ファイルの書き込みチェック
                    try
                    {
                        // As in font-name mode, OpenWrite creates the output file if it does not
                        // exist yet.
                        fs = File.OpenWrite(args[2]);
                    }
                    catch
                    {
                        //  ファイルの存在エラーか設定ファイルの読み取り専用フラグエラー
                        return ERR_CMN_FILEPATH2;
                    }
                    finally
                    {
                        if (fs != null) fs.Dispose();
                    }
                }

                // 動作モード:パスワード削除
                if (mode == MODE_REMOVEPASS)
                {
                    // 対象ファイルのチェック
                    try
                    {
                        // Password removal checks only that the file exists and can be opened for
                        // writing. Whether args[1] actually opens it is found out only when
                        // RemovePass runs.
                        try
                        {
                            if (!File.Exists(args[2]))
                            {
                                return ERR_CMN_FILEPATH2;
                            }
                            fs = File.OpenWrite(args[2]);
                        }
                        catch
                        {
                            //  ファイルの存在エラーか設定ファイルの読み取り専用フラグエラー
                            return ERR_CMN_FILEPATH2;
                        }
                    }
                    finally
                    {
                        if (fs != null) fs.Dispose();
                    }
                }

                // 動作モード:ファイル分割(複数)
                if (mode == MODE_SETMULTISPLIPTLPDF)
                {
                    // 設定ファイルのチェック
                    try
                    {
                        // Same existence and writability probe for the split list; its lines are
                        // checked one by one in SetMultiSpliptPdf.
                        try
                        {
                            if (!File.Exists(args[1]))
                            {
                                return ERR_CMN_FILEPATH2;
                            }
                            fs = File.OpenWrite(args[1]);
                        }
                        catch
                        {
                            //  ファイルの存在エラーか設定ファイルの読み取り専用フラグエラー
                            return ERR_CMN_FILEPATH2;
                        }
                    }
                    finally
                    {
                        if (fs != null) fs.Dispose();
                    }
                }
            }
            catch
            {
                // 数値変換に失敗したモード値は動作モード不正として返却
                return ERR_MODE;
            }

            // Reaching here means every check for the mode passed and nRet is 0.
            return nRet;
        }

        /// <summary>
        /// 暗号化(128ビット)メソッド
        /// </summary>
        /// <param name="sFileName">ファイルパス</param>
        /// <returns></returns>
        private static bool EncryptPdf128(String sFileName)
        {
            // PDFリーダ作成
            PdfReader oPdfReader = null;

            // スタンプ作成
            PdfStamper oPdfStamper = null;

            // テンポラリファイルパス
            String tempPath = string.Empty;
            // 処理成功フラグ
            bool bSucceeded = false;

            // The encrypted copy goes to a temporary file, which replaces the source only after
            // the stamper and reader are closed, because the stamper finishes writing on Close.
            // The passwords come from the static fields set in Main.
            try
            {
                // テンポラリファイルパスの取得
                tempPath = Path.GetTempFileName();

                // PDFリーダ作成
                oPdfReader = new PdfReader(sFileName);

                // スタンプ作成
                oPdfStamper = new PdfStamper(oPdfReader, new FileStream(tempPath, FileMode.Create));

                // ■重要■暗号化
                if (l_sUserPassword != "" && l_sOwnerPassword != "")
                {
                    // The first argument true selects 128-bit strength. User and owner passwords
                    // are the same string, and the only permissions granted are printing and
                    // copying.
                    oPdfStamper.SetEncryption(true, l_sUserPassword, l_sOwnerPassword, PdfWriter.ALLOW_PRINTING | PdfWriter.ALLOW_COPY);
                }
                // The flag is set only after the stamper was configured without throwing, so the
                // finally block overwrites the source only on this path.
                bSucceeded = true;
            }
            catch
            {
                // finally still runs after this return: it closes the handles and deletes the
                // temporary file without copying it.
                return false;
            }
            finally
            {
                // スタンプを閉じる
                if (oPdfStamper != null) oPdfStamper.Close();
                // リーダーを閉じる
                if (oPdfReader != null) oPdfReader.Close();

                // テンポラリファイルを実ファイルに戻す
                if (System.IO.File.Exists(tempPath))
                {
                    // The source file is overwritten only when the work succeeded, and the temporary
                    // file deleted, once both handles are released.
                    if (bSucceeded) File.Copy(tempPath, sFileName, true);
                    File.Delete(tempPath);
                }
            }
            return true;
        }

        /// <summary>
        /// ファイル分割メソッド
        /// </summary>
        /// <param name="sFPath">PDFファイルパス</param>
        /// <param name="sPass">PDFパスワード</param>
        /// <param name="iStartNo">開始</param>
        /// <param name="iEndNo">終了</param>
        /// <param name="sNewFPath">新規ファイルパス</param>
        /// <returns></returns>
        private static bool SplitPdf(string sFPath, string sPass, int iStartNo, int iEndNo, string sNewFPath)
        {
            // ドキュメント
            Document document = null;
            // リーダー
            PdfReader reader = null;
            // エンコーディング
            UTF8Encoding enc = new UTF8Encoding();

            // Builds a new document and draws each source page into it from an imported page
            // rather than copying page objects, so AddRotatedTemplate has to handle rotation. When
            // the source has a password, the output is encrypted with that same password as both
            // user and owner password.
            try
            {
                // PDFリーダ
                reader = new PdfReader(sFPath, enc.GetBytes(sPass));

                // ドキュメント＆ドキュメントライター
                document = new Document(reader.GetPageSizeWithRotation(iStartNo));
                // The document starts with the first copied page's rotated size. Each loop pass
                // sets the size before NewPage, because a size change applies only to the next
                // page opened. FileMode.Create replaces any existing file at the output path.
                PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(sNewFPath, FileMode.Create));

                if (sPass != "")
                {
                    // 暗号化
                    writer.SetEncryption(true, sPass, sPass, PdfWriter.ALLOW_PRINTING | PdfWriter.ALLOW_COPY);
                }

                // ドキュメントを開く
                document.Open();
                // PdfContentByte取得
                PdfContentByte cb = writer.DirectContent;

                // ページ毎に処理
                for (int ipg = iStartNo; ipg <= iEndNo; ipg++)
                {
                    // ページサイズ設定
                    document.SetPageSize(reader.GetPageSizeWithRotation(ipg));
                    // ページを開く
                    document.NewPage();
                    // 読込ページ取得
                    PdfImportedPage page = writer.GetImportedPage(reader, ipg);

                    // ページ回転処理
                    AddRotatedTemplate(cb, page, reader, ipg);
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                // ドキュメントを閉じる
                if (document != null) document.Close();
                // PDFを閉じる
                if (reader != null) reader.Close();
            }

            return true;
        }

        /// <summary>
        /// ファイル結合メソッド
        /// </summary>
        /// <param name="sFPath1">ファイルパス 1</param>
        /// <param name="sPass1">ファイルパス 1 のパスワード</param>
        /// <param name="sFPath2">ファイルパス 2</param>
        /// <param name="sPass2">ファイルパス 2 のパスワード</param>
        /// <param name="sNewFPath">新規ファイルパス</param>
        /// <returns></returns>
        private static bool JoinPdf(string sFPath1, string sPass1, string sFPath2, string sPass2, string sNewFPath)
        {
            // ドキュメント
            Document document = null;
            // ドキュメント＆ドキュメントライター
            PdfCopy copy = null;

            // Paths and passwords are paired by index in two lists, so the loop handles the first
            // file and then the second with the same code.
            List<String> sFPath = new List<String>();
            sFPath.Add(sFPath1);
            sFPath.Add(sFPath2);

            List<String> sPass = new List<String>();
            sPass.Add(sPass1);
            sPass.Add(sPass2);

            // エンコーディング
            UTF8Encoding enc = new UTF8Encoding();

            // The output document and PdfCopy are created inside the loop from the first file's
            // page 1 size. If the first file fails to open, no output file is created.
            try
            {
                // ファイル回数でループ
                for (int i = 0; i < sFPath.Count; i++)
                {
                    // PDFリーダ
                    PdfReader reader = new PdfReader(sFPath[i], enc.GetBytes(sPass[i]));

                    // 初回
                    if (i == 0)
                    {
                        // ドキュメント＆ドキュメントライター
                        document = new Document(reader.GetPageSizeWithRotation(1));
                        // PdfCopy copies whole pages with their own size and rotation, so no
                        // AddRotatedTemplate step is needed as in splitting. SetEncryption is
                        // never called here, so the joined file has no password even when the
                        // inputs had one.
                        copy = new PdfCopy(document, new FileStream(sNewFPath, FileMode.Create));
                        // ドキュメントを開く
                        document.Open();
                    }

                    // ページ数でループ
                    for (int j = 1; j <= reader.NumberOfPages; j++)
                    {
                        // 読込ページ取得
                        PdfImportedPage page = copy.GetImportedPage(reader, j);
                        // ページ追加
                        copy.AddPage(page);
                    }

                    // フォームがある場合はコピー
                    if (reader.AcroForm != null)
                    {
                        // Form fields of each input are merged in after that input's pages, so
                        // fields from both files end up in the joined document.
                        copy.CopyAcroForm(reader);
                    }

                    // リーダーを閉じる
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                // ドキュメントを閉じる
                if (document != null) document.Close();
                // 結合用クラスを閉じる
                if (copy != null) copy.Close();
            }

            return true;
        }

        /// <summary>
        /// ファイルチェック
        /// </summary>
        /// <param name="sFPath"></param>
        /// <param name="sPass"></param>
        /// <returns></returns>
        private static int CheckFile(String sFPath, String sPass)
        {
            // PDFリーダ
            PdfReader reader = null;
            // FileStream
            FileStream fs = null;

            // ファイルの存在チェック
            try
            {
                // The order of the probes decides the code returned. A missing, read-only or
                // locked file gives ERR_CMN_FILEPATH2 (22) before any password is tried.
                if (!File.Exists(sFPath))
                {
                    return ERR_CMN_FILEPATH2;
                }
                // File.Exists was checked first, so OpenWrite does not create a new file here. It
                // only detects read-only or locked files, and the stream is disposed at once.
                fs = File.OpenWrite(sFPath);
            }
            catch
            {
                return ERR_CMN_FILEPATH2;
            }
            finally
            {
                if (fs != null) fs.Dispose();
            }

            // ファイルのオープンチェック
            try
            {
                UTF8Encoding enc = new UTF8Encoding();
                // Any reader failure, whether a wrong password or a file that is not a PDF, is
                // reported as ERR_CMN_PASSWORD2 (24). The password is passed as UTF-8 bytes, which
                // is how every worker opens files.
                reader = new PdfReader(sFPath, enc.GetBytes(sPass));
            }
            catch
            {
                // オープン失敗はパスワード指定エラー
                return ERR_CMN_PASSWORD2;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
            return 0;
        }

        /// <summary>
        /// フォルダパスチェック
        /// </summary>
        /// <param name="sFPath"></param>
        /// <returns></returns>
        private static int CheckFolderPath(String sFPath)
        {
            // 出力先ファイルパスのチェック
            try
            {
                // The folder is rebuilt from every segment before the last backslash, keeping a
                // trailing backslash; for example, dir\sub\a.pdf gives dir\sub\. A path with no
                // backslash gives an empty folder, which Directory.Exists rejects, so a bare name
                // such as a.pdf returns 21.
                String[] folderPath = sFPath.Split('\\');
                String workFolder = string.Empty;
                for (int i = 0; i < folderPath.Length - 1; i++)
                {
                    workFolder += folderPath[i] + "\\";
                }
                // フォルダパスが存在しない
                if (!Directory.Exists(workFolder))
                {
                    return ERR_CMN_FILEPATH1;
                }
                // アクセス権限(フォルダに書き込めるか)の確認
                if (Environment.OSVersion.Platform == PlatformID.Win32NT && Directory.GetAccessControl(workFolder) == null)
                {
                    // On Windows NT-family systems the folder's access control is read as well. An
                    // exception from that read, or from any other step here, lands in the catch
                    // and gives 21.
                    return ERR_CMN_FILEPATH1;
                }
            }
            catch
            {
                return ERR_CMN_FILEPATH1;
            }

            return 0;
        }

        /// <summary>
        /// パスワードチェック
        /// </summary>
        /// <param name="sPass"></param>
        /// <returns></returns>
        private static int CheckPassword(String sPass)
        {
            UTF8Encoding enc = new UTF8Encoding();

            // 暗号化時にパスワード解読失敗はパスワード指定エラー(マルチバイト文字に対するチェック)
            for (int i = 0; i < sPass.Length; i++)
            {
                // Each character is encoded on its own, and any character that needs two or more
                // UTF-8 bytes gives ERR_CMN_PASSWORD1 (23). So abc1 passes, while a password with
                // an accented letter or a Japanese character fails. An empty string passes.
                int byteCount = enc.GetByteCount(sPass[i].ToString());
                if (byteCount >= 2)
                {
                    return ERR_CMN_PASSWORD1;
                }
            }

            return 0;
        }

        /// <summary>
        /// ガイド作成入力チェックメソッド
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="sLvl1No"></param>
        /// <param name="sLvl2No"></param>
        /// <param name="sLvl3No"></param>
        /// <param name="sTitle"></param>
        /// <param name="sPageNo"></param>
        /// <returns></returns>
        private static int CheckInputGuide(PdfReader reader, String sLvl1No, String sLvl2No, String sLvl3No, String sTitle, String sPageNo)
        {
            // Checks one outline instruction against an open reader. Level numbers must be
            // non-negative integers (60), level 1 must be at least 1 (61), and a level 3 needs a
            // non-zero level 2 (62). The title must not be blank after trimming (65), and the page
            // must be a positive integer (66) no greater than the page count (67). For example,
            // levels 1, 0, 2 give 62, and page 9 in an 8-page file gives 67. Whether the positions
            // exist in the outline is decided later, by SetGuideContent.
            int iLvl1No = 0;
            int iLvl2No = 0;
            int iLvl3No = 0;

            // レベル＆レベル＆レベル
            try
            {
                iLvl1No = System.Convert.ToInt32(sLvl1No);
                iLvl2No = System.Convert.ToInt32(sLvl2No);
                iLvl3No = System.Convert.ToInt32(sLvl3No);
                if (iLvl1No < 0 || Double.IsNaN(System.Convert.ToDouble(sLvl1No)) || iLvl2No < 0 || Double.IsNaN(System.Convert.ToDouble(sLvl2No)) || iLvl3No < 0 || Double.IsNaN(System.Convert.ToDouble(sLvl3No)))
                {
                    return ERR_CMN_GUIDE1;
                }
            }
            catch
            {
                return ERR_CMN_GUIDE1;
            }

            // レベル1
            if (iLvl1No == 0)
            {
                return ERR_CMN_GUIDE2;
            }
            // レベル2
            if (iLvl2No == 0 && iLvl3No > 0)
            {
                return ERR_CMN_GUIDE3;
            }

            // ガイド名
            if (sTitle.Trim() == "")
            {
                return ERR_CMN_GUIDE_STITLE;
            }

            // ページ数
            int iPageNo = 0;
            try
            {
                iPageNo = System.Convert.ToInt32(sPageNo);
                if (iPageNo <= 0 || Double.IsNaN(System.Convert.ToDouble(sPageNo)))
                {
                    return ERR_CMN_GUIDE_LINK1;
                }
            }
            catch
            {
                return ERR_CMN_GUIDE_LINK1;
            }
            if (iPageNo > reader.NumberOfPages)
            {
                return ERR_CMN_GUIDE_LINK2;
            }

            return 0;
        }

        /// <summary>
        /// プロパティ入力チェックメソッド
        /// </summary>
        /// <param name="sItemNo"></param>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private static int CheckProperty(String sItemNo, String sValue)
        {
            // Accepted item numbers are 0 to 8 and 20 to 21. A number outside those ranges gives
            // 81, while a non-numeric or negative item gives 80.
            int iItemNo = 0;

            //  項目No
            try
            {
                iItemNo = System.Convert.ToInt32(sItemNo);
                if (iItemNo < 0 || Double.IsNaN(System.Convert.ToDouble(sItemNo)))
                {
                    return ERR_CMN_PROPERTY1;
                }
            }
            catch
            {
                return ERR_CMN_PROPERTY1;
            }
            // プロパティ
            if ((iItemNo < 0 || iItemNo > 8) && (iItemNo < 20 || iItemNo > 21))
            {
                return ERR_CMN_PROPERTY2;
            }

            // 作成日時＆更新日時
            if (iItemNo == 4 || iItemNo == 5)
            {
                try
                {
                    // Items 4 and 5 must parse as dates under the invariant culture, so the same
                    // string is accepted whatever the machine's locale; a failure gives 84.
                    DateTime.Parse(sValue, CultureInfo.InvariantCulture);
                }
                catch
                {
                    return ERR_CMN_PROPERTY3;
                }
            }

            // 表示
            if (iItemNo == 8)
            {
                try
                {
                    // Item 8 must be 0 or 1, otherwise 85. A non-numeric item-8 value lands in the
                    // catch and is reported as 80, not 85. Items other than 4, 5 and 8 accept any
                    // value, including an empty one.
                    int val = Convert.ToInt32(sValue);
                    if (val != 0 && val != 1)
                    {
                        return ERR_CMN_PROPERTY4;
                    }
                }
                catch
                {
                    return ERR_CMN_PROPERTY1;
                }
            }

            return 0;
        }

        /// <summary>
        /// ガイド作成内容メソッド
        /// </summary>
        /// <param name="iLvl1No"></param>
        /// <param name="iLvl2No"></param>
        /// <param name="iLvl3No"></param>
        /// <param name="sTitle"></param>
        /// <param name="sPageNo"></param>
        /// <returns></returns>
        private static bool SetGuideContent(int iLvl1No, int iLvl2No, int iLvl3No, String sTitle, String sPageNo)
        {
            // ガイド作成内容
            Hashtable wht1 = new Hashtable();
            // 一時リスト
            ArrayList list = new ArrayList();

            // リストが存在しない、またはリストサイズと一致比較
            if ((l_List == null && iLvl1No > 1)
                || (l_List != null && (l_List.Count + 1) < iLvl1No))
            {
                // SetGuideContent edits the shared l_List outline in place. Each entry is a
                // Hashtable with Title, Action, Page and an optional Kids list, and positions are
                // 1-based. A level-1 position may name an existing entry or the slot just after
                // the last one; anything further is a gap and is refused. For example, with 2
                // entries position 3 appends and position 5 returns false, and position 2 returns
                // false when l_List is null.
                return false;
            }

            // リストが存在しない、またはインデックス番号を取得できない場合.
            if (l_List == null || (l_List != null && l_List.Count < iLvl1No))
            {
                // レベル2 or 3.
                if (iLvl2No > 0)
                {
                    // A new level-1 entry cannot be created in the same call as a child of it. A
                    // non-zero level 2 here returns false, so parents must be added before their
                    // children.
                    return false;
                }

                // 差し込み情報に情報を追加.
                // タイトル.
                if (wht1.ContainsKey("Title")) wht1.Remove("Title");
                // A new entry gets the page number as a string for Page and GoTo for Action; no
                // other keys are set.
                wht1.Add("Title", sTitle);
                // アクション.
                if (wht1.ContainsKey("Action")) wht1.Remove("Action");
                wht1.Add("Action", "GoTo");
                // ページ.
                if (wht1.ContainsKey("Page")) wht1.Remove("Page");
                wht1.Add("Page", sPageNo);

                // リスト情報に追加情報.
                if (l_List != null)
                {
                    // 既にデータがあれば末尾へ追加.
                    l_List.Add(wht1);
                }
                else
                {
                    // データがなければnewして先頭へ.
                    l_List = new ArrayList() { wht1 };
                }
            }
            else
            {
                // レベル1のループ
                for (int i = 0; i < l_List.Count; i++)
                {
                    // For an existing position, the loop finds index iLvl1No-1, reads that entry's
                    // title, page and Kids, and builds a replacement wht1 that takes the same
                    // index. Keys on the old entry other than Title, Action, Page and Kids are not
                    // carried over.
                    Hashtable wht0 = (Hashtable)l_List[i];

                    // 指定レベル1階層を取得
                    if ((i + 1) == iLvl1No)
                    {
                        // 情報が格納されているリストを回す.
                        String sTitle_w = string.Empty;
                        String sPage_w = string.Empty;
                        foreach (DictionaryEntry de in wht0)
                        {
                            if ((string)de.Key == "Title") sTitle_w = de.Value.ToString();
                            if ((string)de.Key == "Page") sPage_w = de.Value.ToString();
                            // list now refers to the same ArrayList held by the old entry, so
                            // appending to it also changes that object. An entry without Kids
                            // leaves list as the empty list created at the start.
                            if ((string)de.Key == "Kids") list = (ArrayList)de.Value;
                        }

                        // レベル2 or 3.
                        if (iLvl2No == 0)
                        {
                            // レベル1.
                            // 差し込み情報に情報を追加.
                            // タイトル.
                            if (wht1.ContainsKey("Title")) wht1.Remove("Title");
                            wht1.Add("Title", sTitle);
                            // アクション.
                            if (wht1.ContainsKey("Action")) wht1.Remove("Action");
                            wht1.Add("Action", "GoTo");
                            // ページ.
                            if (wht1.ContainsKey("Page")) wht1.Remove("Page");
                            wht1.Add("Page", sPageNo);
                            // 情報が格納されているリストに情報を追加.
                            if (list.Count > 0)
                            {
                                // A level-1 retitle keeps the existing children by attaching the
                                // same list as Kids. An entry without children gets no Kids key.
                                wht1.Add("Kids", list);
                            }
                        }
                        else
                        {
                            // レベル2～.
                            Hashtable wht2 = new Hashtable();
                            // 一時リスト
                            ArrayList list2 = new ArrayList();

                            // 差し込み情報に情報を追加.
                            // タイトル.
                            if (wht1.ContainsKey("Title")) wht1.Remove("Title");
                            // When a deeper level is addressed, the level-1 entry keeps its old
                            // title and page, read from wht0, and only its Kids change.
                            wht1.Add("Title", sTitle_w);
                            // アクション.
                            if (wht1.ContainsKey("Action")) wht1.Remove("Action");
                            wht1.Add("Action", "GoTo");
                            // ページ.
                            if (wht1.ContainsKey("Page")) wht1.Remove("Page");
                            wht1.Add("Page", sPage_w);

                            // リストが存在しない、またはリストサイズと一致比較
                            if ((list.Count == 0 && iLvl2No > 1)
                                || (list.Count > 0 && iLvl2No > (list.Count + 1)))
                            {
                                // The same gap rule applies one level down. With 3 children,
                                // level-2 position 4 appends and position 5 returns false; with no
                                // children, only position 1 is allowed.
                                return false;
                            }

                            // リストが存在しない、またはインデックス番号を取得できない場合.
                            if (list.Count == 0
                                || (list.Count > 0 && iLvl2No > list.Count))
                            {
                                // レベル3.
                                if (iLvl3No > 0)
                                {
                                    // As at level 1, a new level-2 entry cannot be created in the
                                    // same call as a level-3 child of it.
                                    return false;
                                }

                                // 差し込み情報に情報を追加.
                                // タイトル.
                                if (wht2.ContainsKey("Title")) wht2.Remove("Title");
                                wht2.Add("Title", sTitle);
                                // アクション.
                                if (wht2.ContainsKey("Action")) wht2.Remove("Action");
                                wht2.Add("Action", "GoTo");
                                // ページ.
                                if (wht2.ContainsKey("Page")) wht2.Remove("Page");
                                wht2.Add("Page", sPageNo);

                                // リスト情報に追加情報.
                                if (list.Count == 0)
                                {
                                    // With no existing children, a fresh list2 holding the new
                                    // entry becomes Kids; otherwise the entry is appended to the
                                    // existing list. For example, (2,1,0,B1,4) on an entry without
                                    // children gives it Kids [B1].
                                    list2.Add(wht2);
                                    if (wht1.ContainsKey("Kids")) wht1.Remove("Kids");
                                    wht1.Add("Kids", list2);
                                }
                                else
                                {
                                    list.Add(wht2);
                                    if (wht1.ContainsKey("Kids")) wht1.Remove("Kids");
                                    wht1.Add("Kids", list);
                                }
                            }
                            else
                            {
                                // レベル2のループ
                                for (int j = 0; j < list.Count; j++)
                                {
                                    // The loop finds the child at position iLvl2No-1 and replaces
                                    // it with wht2, built the same way as wht1. wht2 is retitled
                                    // when level 3 is 0; otherwise it keeps its title and page and
                                    // only its own Kids change.
                                    Hashtable wht1_2 = (Hashtable)list[j];

                                    // 情報が格納されているリストを回す
                                    String sTitle_2 = string.Empty;
                                    String sPage_2 = string.Empty;

                                    // レベル3以降のリスト追加.
                                    if ((j + 1) == iLvl2No)
                                    {
                                        // 情報が格納されているリストを回す.
                                        foreach (DictionaryEntry de in wht1_2)
                                        {
                                            if ((string)de.Key == "Title") sTitle_2 = de.Value.ToString();
                                            if ((string)de.Key == "Page") sPage_2 = de.Value.ToString();
                                            if ((string)de.Key == "Kids") list2 = (ArrayList)de.Value;
                                        }

                                        // レベル2.
                                        if (iLvl3No == 0)
                                        {
                                            // 差し込み情報に情報を追加.
                                            // タイトル.
                                            if (wht2.ContainsKey("Title")) wht2.Remove("Title");
                                            wht2.Add("Title", sTitle);
                                            // アクション.
                                            if (wht2.ContainsKey("Action")) wht2.Remove("Action");
                                            wht2.Add("Action", "GoTo");
                                            // ページ.
                                            if (wht2.ContainsKey("Page")) wht2.Remove("Page");
                                            wht2.Add("Page", sPageNo);
                                            // 情報が格納されているリストに情報を追加.
                                            if (list2.Count > 0)
                                            {
                                                if (wht2.ContainsKey("Kids")) wht2.Remove("Kids");
                                                // wht2 keeps any existing level-3 children by
                                                // reusing list2.
                                                wht2.Add("Kids", list2);
                                            }
                                        }
                                        else
                                        {
                                            // レベル3～.
                                            Hashtable wht3 = new Hashtable();
                                            // 一時リスト
                                            ArrayList list3 = new ArrayList();

                                            // 差し込み情報に情報を追加.
                                            // タイトル.
                                            if (wht2.ContainsKey("Title")) wht2.Remove("Title");
                                            wht2.Add("Title", sTitle_2);
                                            // アクション.
                                            if (wht2.ContainsKey("Action")) wht2.Remove("Action");
                                            wht2.Add("Action", "GoTo");
                                            // ページ.
                                            if (wht2.ContainsKey("Page")) wht2.Remove("Page");
                                            wht2.Add("Page", sPage_2);

                                            // リストが存在しない、またはリストサイズと一致比較
                                            if ((list2.Count == 0 && iLvl3No > 1)
                                                || (list2.Count > 0 && iLvl3No > (list2.Count + 1)))
                                            {
                                                // Gap rule at level 3: the position may be at most
                                                // one past the last existing grandchild, and only 1
                                                // when there are none.
                                                return false;
                                            }

                                            // リストが存在しない、またはインデックス番号を取得できない場合.
                                            if (list2.Count == 0
                                                || (list2.Count > 0 && iLvl3No > list2.Count))
                                            {
                                                // 差し込み情報に情報を追加.
                                                // タイトル.
                                                if (wht3.ContainsKey("Title")) wht3.Remove("Title");
                                                wht3.Add("Title", sTitle);
                                                // アクション.
                                                if (wht3.ContainsKey("Action")) wht3.Remove("Action");
                                                wht3.Add("Action", "GoTo");
                                                // ページ.
                                                if (wht3.ContainsKey("Page")) wht3.Remove("Page");
                                                wht3.Add("Page", sPageNo);

                                                // リスト情報に追加情報.
                                                if (list2.Count == 0)
                                                {
                                                    // New level-3 entries are leaves, since the method
                                                    // takes only three positions.
                                                    list3.Add(wht3);
                                                    if (wht2.ContainsKey("Kids")) wht2.Remove("Kids");
                                                    wht2.Add("Kids", list3);
                                                }
                                                else
                                                {
                                                    list2.Add(wht3);
                                                    if (wht2.ContainsKey("Kids")) wht2.Remove("Kids");
                                                    wht2.Add("Kids", list2);
                                                }
                                            }
                                            else
                                            {
                                                // レベル3のループ
                                                for (int k = 0; k < list2.Count; k++)
                                                {
                                                    // 変更する
                                                    if ((k + 1) == iLvl3No)
                                                    {
                                                        // 差し込み情報に情報を追加.
                                                        // タイトル.
                                                        if (wht3.ContainsKey("Title")) wht3.Remove("Title");
                                                        // A replaced level-3 entry is a fresh Hashtable with
                                                        // only Title, Action and Page, so any Kids the old
                                                        // entry had are not kept.
                                                        wht3.Add("Title", sTitle);
                                                        // アクション.
                                                        if (wht3.ContainsKey("Action")) wht3.Remove("Action");
                                                        wht3.Add("Action", "GoTo");
                                                        // ページ.
                                                        if (wht3.ContainsKey("Page")) wht3.Remove("Page");
                                                        wht3.Add("Page", sPageNo);

                                                        // 取得したリストを削除.
                                                        list2.RemoveAt(k);
                                                        // 差し込み情報を挿入.
                                                        list2.Insert(k, wht3);
                                                    }
                                                }

                                                // list2, with its entry at iLvl3No-1 swapped,
                                                // becomes wht2's Kids.
                                                if (wht2.ContainsKey("Kids")) wht2.Remove("Kids");
                                                // レベル2にデータを入れる.
                                                wht2.Add("Kids", list2);
                                            }
                                        }

                                        // 取得したリストを削除.
                                        list.RemoveAt(j);
                                        // レベル2のHashを挿入.
                                        list.Insert(j, wht2);
                                    }
                                }

                                if (wht1.ContainsKey("Kids")) wht1.Remove("Kids");
                                // レベル1にデータを入れる.
                                wht1.Add("Kids", list);
                            }
                        }

                        // 取得したリストを削除.
                        l_List.RemoveAt(i);
                        // レベル1のHashを挿入.
                        l_List.Insert(i, wht1);
                    }
                }
            }
            // true means an entry was added or replaced. false means a position gap, or an attempt
            // to create a parent and its child in one call.
            return true;
        }

        /// <summary>
        /// ガイド作成メソッド
        /// </summary>
        /// <param name="sFPath"></param>
        /// <param name="sPass"></param>
        /// <param name="iLvl1No"></param>
        /// <param name="iLvl2No"></param>
        /// <param name="iLvl3No"></param>
        /// <param name="sTitle"></param>
        /// <param name="iPageNo"></param>
        /// <returns></returns>
        private static bool SetGuide(string sFPath, string sPass, int iLvl1No, int iLvl2No, int iLvl3No, String sTitle, int iPageNo)
        {
            // エンコーディング
            UTF8Encoding enc = new UTF8Encoding();

            // 一時ファイルパス
            String sTempPath = string.Empty;
            // PDFリーダ
            PdfReader reader = null;
            // スタンプ作成
            PdfStamper stamp = null;

            // Loads the existing outline into l_List, applies one SetGuideContent change, writes
            // the result through a stamper into a temporary file and copies that file over the
            // source. The stamper must be closed before the copy because it finishes writing the
            // temporary file on Close. The reader is closed only in finally.
            try
            {
                // テンポラリファイルパスの取得
                sTempPath = Path.GetTempFileName();

                // PDFリーダ（ファイル指定）
                reader = new PdfReader(sFPath, enc.GetBytes(sPass));

                // しおり情報を新規しおり情報にコピー
                ArrayList bookmarks = ToArrayList(SimpleBookmark.GetBookmark(reader));

                // しおり情報をPDFに追加
                stamp = new PdfStamper(reader, new FileStream(sTempPath, FileMode.Create));

                // しおりに作用させるとき、先に l_List に代入しておく.
                l_List = bookmarks;

                // The output is re-encrypted with the password used to open it, as both user and
                // owner password, so an unprotected source stays unprotected.
                if (sPass != "")
                {
                    // 暗号化
                    stamp.SetEncryption(true, sPass, sPass, PdfWriter.ALLOW_PRINTING | PdfWriter.ALLOW_COPY);
                }


                // あとは、入力したガイド情報に合わせて、しおりの変更を行う.
                if (!SetGuideContent(iLvl1No, iLvl2No, iLvl3No, sTitle, Convert.ToString(iPageNo)))
                {
                    // The page number reaches SetGuideContent as a decimal string; 7, for example,
                    // becomes 7 in Page. A refused change returns here, before the stamper is
                    // closed and the copy made, so the source file is not overwritten.
                    return false;
                }

                // スタンプにガイドの内容を設定する.
                stamp.Outlines = ToBookmarkList(l_List);

                // ファイルストリームを閉じてから上書きする.
                stamp.Close();

                // 一時ファイルに出力された情報を元ファイルへコピーする.
                if (System.IO.File.Exists(sTempPath))
                {
                    // The source is overwritten only after the new outline was set and the stamper
                    // closed; the temporary file is then deleted.
                    System.IO.File.Copy(sTempPath, sFPath, true);
                    System.IO.File.Delete(sTempPath);
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                // スタンプを閉じる
                if (stamp != null) stamp.Close();
                // リーダーを閉じる
                if (reader != null) reader.Close();
            }

            return true;
        }

        /// <summary>
        /// プロパティメソッド
        /// </summary>
        /// <param name="property"></param>
        /// <param name="iItemNo"></param>
        /// <param name="sValue"></param>
        /// <param name="sName"></param>
        /// <returns></returns>
        private static Hashtable SetPropertyContent(Hashtable property, int iItemNo, String sValue, String sName)
        {
            // Maps an item number to the document-info key it replaces, removing any existing
            // value first so Add cannot throw on a duplicate key. Items 0 to 7 use fixed keys,
            // item 20 sets the caller-named key, and item 21 stores null under that key. Item 8,
            // and any other number, falls through with the table unchanged, because the callers
            // apply the viewer setting themselves.
            switch (iItemNo)
            {
                case 0:
                    // タイトル
                    if (property.ContainsKey("Title")) property.Remove("Title");
                    property.Add("Title", sValue);
                    break;
                case 1:
                    // 作成者
                    if (property.ContainsKey("Author")) property.Remove("Author");
                    property.Add("Author", sValue);
                    break;
                case 2:
                    // 件名
                    if (property.ContainsKey("Subject")) property.Remove("Subject");
                    property.Add("Subject", sValue);
                    break;
                case 3:
                    // キーワード
                    if (property.ContainsKey("Keywords")) property.Remove("Keywords");
                    property.Add("Keywords", sValue);
                    break;
                case 4:
                    // 作成日時
                    if (property.ContainsKey("CreationDate")) property.Remove("CreationDate");
                    // A date becomes a PDF date string: slashes, spaces and colons are dropped, a
                    // D: prefix is added, and a fixed +09'00' offset is appended. For example,
                    // YYYY/MM/DD hh:mm:ss becomes D:YYYYMMDDhhmmss+09'00'. The digits are used
                    // exactly as typed.
                    property.Add("CreationDate", "D:" + sValue.Replace("/", "").Replace(" ", "").Replace(":", "") + "+09'00'");
                    break;
                case 5:
                    // 更新日時
                    if (property.ContainsKey("ModDate")) property.Remove("ModDate");
                    property.Add("ModDate", "D:" + sValue.Replace("/", "").Replace(" ", "").Replace(":", "") + "+09'00'");
                    break;
                case 6:
                    // 作成アプリケーション(作成)
                    if (property.ContainsKey("Creator")) property.Remove("Creator");
                    property.Add("Creator", sValue);
                    break;
                case 7:
                    // 作成アプリケーション(作成製品)
                    if (property.ContainsKey("Producer")) property.Remove("Producer");
                    property.Add("Producer", sValue);
                    break;
                case 20:
                    // 設定ファイルに設定されたNameとValueをキーに設定する.
                    if (property.ContainsKey(sName)) property.Remove(sName);
                    property.Add(sName, sValue);
                    break;
                case 21:
                    //　取消
                    if (property.ContainsKey(sName)) property.Remove(sName);
                    //　項目を取り消す為に、nullを設定して保存を行う.
                    property.Add(sName, null);
                    break;
            }

            return property;
        }

        /// <summary>
        /// プロパティメソッド
        /// </summary>
        /// <param name="sFPath"></param>
        /// <param name="sPass"></param>
        /// <param name="iItemNo"></param>
        /// <param name="sValue"></param>
        /// <param name="sName"></param>
        /// <returns></returns>
        private static bool SetProperty(String sFPath, String sPass, int iItemNo, String sValue, String sName)
        {
            // PDFリーダ
            PdfReader reader = null;
            // スタンプ作成
            PdfStamper stamp = null;

            // Reads the current info dictionary, applies one change, and writes the result back
            // through MoreInfo. The stamper writes to a temporary file that is then copied over
            // the source. The source password, if any, is reapplied as both user and owner
            // password.
            try
            {
                // UTF8エンコーディング
                UTF8Encoding enc = new UTF8Encoding();

                // テンポラリファイルパスの取得
                String sTempPath = Path.GetTempFileName();

                // PDFリーダ（ファイル指定）
                reader = new PdfReader(sFPath, enc.GetBytes(sPass));

                // プロパティをPDFに追加
                stamp = new PdfStamper(reader, new FileStream(sTempPath, FileMode.Create));

                if (sPass != "")
                {
                    // 暗号化
                    stamp.SetEncryption(true, sPass, sPass, PdfWriter.ALLOW_PRINTING | PdfWriter.ALLOW_COPY);
                }

                // プロパティを取得
                Hashtable property = ToHashtable(reader.Info);

                // 入力したプロパティ情報に合わせて、プロパティの変更を行う.
                property = SetPropertyContent(property, iItemNo, sValue, sName);

                // 変更が表示にあった場合
                if (iItemNo == 8)
                {
                    // CheckProperty has already limited the value to 0 or 1. A value of 0 hides
                    // the outline panel (PageModeUseNone) and 1 shows it (PageModeUseOutlines).
                    int pNumber = Convert.ToInt32(sValue);

                    // 表示
                    int intval = 0;
                    if (pNumber == 0)
                    {
                        // しおりパネルを表示しない
                        intval = PdfWriter.PageModeUseNone;
                    }
                    else if (pNumber == 1)
                    {
                        // しおりパネルを表示
                        intval = PdfWriter.PageModeUseOutlines;
                    }
                    // ViewerPreferences is set only when item 8 is the item being changed.
                    stamp.ViewerPreferences = intval;

                }

                // スタンプにプロパティの内容を設定する.
                stamp.MoreInfo = ToInfoDictionary(property);
                // プロパティ後にとにかく変更がかからないように出力する可能性のあるフォームをFormFlatteningという命令で平面化する。
                stamp.FormFlattening = true;

                // ファイルストリームを閉じてから上書きする.
                stamp.Close();

                // 一時ファイルに出力された情報を元ファイルへコピーする.
                if (System.IO.File.Exists(sTempPath))
                {
                    // The copy runs only after Close has finished the temporary file. Because
                    // FormFlattening is set, form fields in the source become fixed page content
                    // in the result, whichever property was changed.
                    System.IO.File.Copy(sTempPath, sFPath, true);
                    System.IO.File.Delete(sTempPath);
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                // スタンプを閉じる
                if (stamp != null) stamp.Close();
                // リーダーを閉じる
                if (reader != null) reader.Close();
            }

            return true;
        }

        /// <summary>
        /// ガイド作成(複数)メソッド
        /// </summary>
        /// <param name="sFPath"></param>
        /// <param name="sPass"></param>
        /// <param name="sSioriPath"></param>
        /// <returns></returns>
        private static bool SetMultiGuide(string sFPath, string sPass, string sSioriPath)
        {
            // 設定ファイル
            StreamReader sr = new StreamReader(sSioriPath, Encoding.GetEncoding("Shift_JIS"));
            // エラーフラグ
            bool bErrorFlag = true;

            // 一時ファイルパス
            String sTempPath = string.Empty;
            // PDFリーダ
            PdfReader reader = null;
            // スタンプ作成
            PdfStamper stamp = null;

            // 引数情報
            string sLvl1No = string.Empty;
            string sLvl2No = string.Empty;
            string sLvl3No = string.Empty;
            string sTitle = string.Empty;
            string sPageNo = string.Empty;

            // Applies every line of the Shift_JIS outline file to one PDF. Each tab-separated line
            // holds level 1, level 2, level 3, title and page, with surrounding quotes stripped.
            // Lines are applied in order to the shared l_List, so a line may add a child under an
            // entry added by an earlier line; for example, 1 0 0 A 1 followed by 1 1 0 A1 2. A
            // line that fails validation or SetGuideContent is skipped and the failure flag is
            // set.
            try
            {
                // UTF8エンコーディング
                UTF8Encoding enc = new UTF8Encoding();

                // テンポラリファイルパスの取得
                sTempPath = Path.GetTempFileName();

                // PDFリーダ
                reader = new PdfReader(sFPath, enc.GetBytes(sPass));

                // しおり情報を新規しおり情報にコピー
                ArrayList bookmarks = ToArrayList(SimpleBookmark.GetBookmark(reader));

                // しおり情報をPDFに追加
                stamp = new PdfStamper(reader, new FileStream(sTempPath, FileMode.Create));

                if (sPass != "")
                {
                    // 暗号化
                    stamp.SetEncryption(true, sPass, sPass, PdfWriter.ALLOW_PRINTING | PdfWriter.ALLOW_COPY);
                }

                // しおりに作用させるとき、先に l_List に代入しておく.
                l_List = bookmarks;

                // しおり用csvの行数分ループ
                while (sr.EndOfStream == false)
                {
                    // 読み取った行を配列に入れる
                    string[] sLineParts = sr.ReadLine().Split('\t');

                    // 出力ファイル
                    sLvl1No = ReplaceQuotation(sLineParts[0]);
                    // A line with fewer than five tab-separated fields makes this indexing throw.
                    // The outer catch then ends the whole run with false, and the source file is
                    // not changed.
                    sLvl2No = ReplaceQuotation(sLineParts[1]);
                    sLvl3No = ReplaceQuotation(sLineParts[2]);
                    sTitle = ReplaceQuotation(sLineParts[3]);
                    sPageNo = ReplaceQuotation(sLineParts[4]);

                    // 入力チェック
                    if (CheckInputGuide(reader, sLvl1No, sLvl2No, sLvl3No, sTitle, sPageNo) != 0)
                    {
                        bErrorFlag = false;
                        continue;
                    }

                    // The level strings passed CheckInputGuide, so these conversions succeed. The
                    // page text, however, goes to SetGuideContent as read, so 007 is stored as
                    // 007.
                    int iLvl1No = Convert.ToInt32(sLvl1No);
                    int iLvl2No = Convert.ToInt32(sLvl2No);
                    int iLvl3No = Convert.ToInt32(sLvl3No);

                    if (!SetGuideContent(iLvl1No, iLvl2No, iLvl3No, sTitle, sPageNo))
                    {
                        bErrorFlag = false;
                        continue;
                    }
                }

                // スタンプにガイドの内容を設定する.
                stamp.Outlines = ToBookmarkList(l_List);

                // エラーが発生している場合は戻り値に設定
                if (bErrorFlag == false)
                {
                    // If any line failed, the method returns here, before Close and the copy, so
                    // the source keeps its old outline even though the valid lines were applied to
                    // l_List. Every line must pass for the file to change.
                    return false;
                }

                // ファイルストリームを閉じてから上書きする.
                stamp.Close();

                // 一時ファイルに出力された情報を元ファイルへコピーする.
                if (System.IO.File.Exists(sTempPath))
                {
                    System.IO.File.Copy(sTempPath, sFPath, true);
                    System.IO.File.Delete(sTempPath);
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                // スタンプを閉じる
                if (stamp != null) stamp.Close();
                // リーダーを閉じる
                if (reader != null) reader.Close();

                // The settings reader is created before the try block, and it is closed here on
                // every path that enters the try.
                if (sr != null)
                {
                    sr.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// プロパティ(複数)メソッド
        /// </summary>
        /// <param name="sPropPath"></param>
        /// <returns></returns>
        private static bool SetMultiProp(string sPropPath)
        {
            // 設定ファイル
            StreamReader sr = new StreamReader(sPropPath, Encoding.GetEncoding("Shift_JIS"));
            // csv1行分
            string[] sLineParts = null;
            // 動作モード
            int iItemNo;
            // 対象ファイルパス
            string sFilePath = string.Empty;
            // PDFパスワード
            string sPass = string.Empty;
            // プロパティ項目
            string sItemNo = string.Empty;
            // 値
            string sValue = string.Empty;
            // 任意の項目名
            string sName = string.Empty;
            // エラーフラグ
            bool bErrorFlag = true;

            // Processes the Shift_JIS settings file line by line. Each line holds a target path
            // and password, then repeating groups of item and value, with a third field, the key
            // name, for items 20 and 21. Each PDF is checked, rewritten and copied back before the
            // next line is read, so earlier files stay changed even when later lines fail; a
            // failure only makes the final result false.
            try
            {
                // プロパティファイルの行数分ループ
                while (sr.EndOfStream == false)
                {
                    // 読み取った行を配列に入れる
                    sLineParts = sr.ReadLine().Split('\t');

                    // 対象ファイル
                    sFilePath = ReplaceQuotation(sLineParts[0]);
                    // PDFパスワード
                    sPass = ReplaceQuotation(sLineParts[1]);
                    // ファイルチェック
                    if (CheckFile(sFilePath, sPass) != 0)
                    {
                        // A line is skipped when its file is missing, read-only, locked or cannot
                        // be opened with the given password, or when its password contains
                        // non-ASCII characters.
                        bErrorFlag = false;
                        continue;
                    }
                    // パスワードチェック
                    if (CheckPassword(sPass) != 0)
                    {
                        bErrorFlag = false;
                        continue;
                    }

                    // 一時ファイルパス
                    string sTempPath = string.Empty;
                    // PDFリーダ
                    PdfReader reader = null;
                    // スタンプ作成
                    PdfStamper stamp = null;

                    // プロパティ全てを回す
                    try
                    {
                        // UTF8エンコーディング
                        UTF8Encoding enc = new UTF8Encoding();

                        // テンポラリファイルパスの取得
                        sTempPath = Path.GetTempFileName();

                        // PDFリーダ
                        reader = new PdfReader(sFilePath, enc.GetBytes(sPass));

                        // プロパティをPDFに追加
                        stamp = new PdfStamper(reader, new FileStream(sTempPath, FileMode.Create));

                        if (sPass != "")
                        {
                            // 暗号化
                            stamp.SetEncryption(true, sPass, sPass, PdfWriter.ALLOW_PRINTING | PdfWriter.ALLOW_COPY);
                        }

                        // プロパティを取得
                        Hashtable property = ToHashtable(reader.Info);

                        // 項目が続く限り抽出する.
                        for (int i = 2; i < sLineParts.Length; i++)
                        {
                            // プロパティリストを回す
                            sItemNo = ReplaceQuotation(sLineParts[i]);
                            // Groups are read from index 2. For example, the fields path, pw, 0,
                            // T, 20, v, Key, 8, 1 are read as: at index 2, Title=T, moving to 4;
                            // at 4, custom key Key=v, moving to 7; at 7, viewer mode 1, ending at
                            // 9.
                            sValue = ReplaceQuotation(sLineParts[i + 1]);
                            if (CheckProperty(sItemNo, sValue) != 0)
                            {
                                // A group that fails its check is skipped with its value, so the
                                // next field read is the next group's item.
                                bErrorFlag = false;
                                // A failed group is skipped together with its value, but the other
                                // groups on the line are still applied and the file is still
                                // written.
                                i++;
                                continue;
                            }

                            iItemNo = Convert.ToInt32(sItemNo);

                            // Items 0 to 8 use two fields and items 20 to 21 use three; the for
                            // loop's own increment supplies the last step.
                            if ((iItemNo >= 0 && iItemNo <= 8))
                            {
                                i++;
                            }
                            else if ((iItemNo >= 20 && iItemNo <= 21))
                            {
                                sName = ReplaceQuotation(sLineParts[i + 2]);
                                i += 2;
                            }

                            // 入力したプロパティ情報に合わせて、プロパティの変更を行う.
                            property = SetPropertyContent(property, iItemNo, sValue, sName);

                            // 変更が表示にあった場合
                            if (iItemNo == 8)
                            {
                                // Same 0/1 mapping of viewer mode as in SetProperty, applied each
                                // time item 8 appears on the line.
                                int pNumber = Convert.ToInt32(sValue);

                                // 表示
                                int intval = 0;
                                if (pNumber == 0)
                                {
                                    // しおりパネルを表示しない
                                    intval = PdfWriter.PageModeUseNone;
                                }
                                else if (pNumber == 1)
                                {
                                    // しおりパネルを表示
                                    intval = PdfWriter.PageModeUseOutlines;
                                }
                                stamp.ViewerPreferences = intval;
                            }
                        }

                        // スタンプにプロパティの内容を設定する.
                        stamp.MoreInfo = ToInfoDictionary(property);
                        // プロパティ後にとにかく変更がかからないように出力する可能性のあるフォームをFormFlatteningという命令で平面化する。
                        stamp.FormFlattening = true;

                        // ファイルストリームを閉じてから上書きする.
                        stamp.Close();

                        // 一時ファイルに出力された情報を元ファイルへコピーする.
                        if (System.IO.File.Exists(sTempPath))
                        {
                            // The temporary file replaces the source only after the stamper is
                            // closed, and FormFlattening flattens forms here as in SetProperty.
                            System.IO.File.Copy(sTempPath, sFilePath, true);
                            System.IO.File.Delete(sTempPath);
                        }
                    }
                    catch
                    {
                        // An exception on one file sets the flag and the loop moves on to the next
                        // line; finally closes this line's stamper and reader either way.
                        bErrorFlag = false;
                    }
                    finally
                    {
                        // スタンプを閉じる
                        if (stamp != null) stamp.Close();
                        // リーダーを閉じる
                        if (reader != null) reader.Close();
                    }
                }

                // エラーが発生している場合は戻り値に設定
                if (bErrorFlag == false)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// フォント名を取得する
        /// </summary>
        /// <param name="sFontName"></param>
        /// <param name="sFilePath"></param>
        /// <returns></returns>
        private static bool GetFontName(string sFontName, string sFilePath)
        {

            // An empty name returns false before the output file is touched.
            if (sFontName.Length == 0)
            {
                return false;
            }


            // The writer creates or truncates the output in Shift_JIS before the search, so a
            // failed or unmatched lookup leaves an empty file.
            StreamWriter sw = new StreamWriter(sFilePath, false, Encoding.GetEncoding("Shift_JIS"));

            try
            {
                // FontFamily.Name reports the name in the language of the current UI culture.
                // Switching this thread to ja-JP makes sFontName match a family's Japanese name
                // where the font defines one.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture("ja-JP");
                InstalledFontCollection ifc = new InstalledFontCollection();

                foreach (System.Drawing.FontFamily ff in ifc.Families)
                {
                    if (sFontName == ff.Name)
                    {
                        // 1033 is the LCID for English (United States), so the file receives the
                        // English family name. If no installed family matches, nothing is written
                        // and the method still returns true.
                        sw.WriteLine(ff.GetName(1033));
                        break;
                    }
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                // The writer is closed on every path, including the false return.
                sw.Close();
            }

            return true;
        }

        /// <summary>
        /// ページを取得する
        /// </summary>
        /// <param name="sPDFPath"></param>
        /// <param name="sFilePath"></param>
        /// <returns></returns>
        private static bool GetPageCount(string sPDFPath, string sFilePath)
        {
            // The output file is created or truncated first, so after a failure it is left empty
            // and the method returns false. The PDF itself is opened without a password.
            StreamWriter sw = new StreamWriter(sFilePath, false, Encoding.GetEncoding("Shift_JIS"));

            try
            {
                // PDFリーダ
                PdfReader reader = new PdfReader(sPDFPath);

                // ページ総数
                int iPageCount = reader.NumberOfPages;

                reader.Close();
                // The count is written as one decimal line, for example 12 followed by a line
                // break.
                sw.WriteLine(iPageCount.ToString());

            }
            catch
            {
                return false;
            }
            finally
            {
                sw.Close();
            }

            return true;
        }

        /// <summary>
        /// 1行分のテキストから囲み文字（"）を削除する
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private static string ReplaceQuotation(String sValue)
        {
            // ダブルクォーテーション
            String wsQuotation = string.Empty;

            // Null or empty fields become an empty string, which the callers treat like any other
            // value.
            if(string.IsNullOrEmpty(sValue)){
                return string.Empty;
            }

            // 先頭の文字列を取得し、ダブルクォーテーションの場合は、文字列を置換える
            wsQuotation = sValue.Substring(0, 1);
            // Strips at most one opening and one closing mark, where a mark is an ASCII double
            // quote or either curly double quote; the two ends are checked independently. For
            // example, "abc" and “abc” both become abc, ""abc"" becomes "abc", and abc" becomes
            // abc. Quotes inside the text are kept.
            if (wsQuotation == "\"" || wsQuotation == "“" || wsQuotation == "”")
            {
                sValue = sValue.Substring(1, sValue.Length - 1);
            }

            // 末尾の文字列を取得し、ダブルクォーテーションの場合は、文字列を置換える
            wsQuotation = sValue.Substring(sValue.Length - 1, 1);
            if (wsQuotation == "\"" || wsQuotation == "“" || wsQuotation == "”")
            {
                sValue = sValue.Substring(0, sValue.Length - 1);
            }
            return sValue;
        }

        /// <summary>
        /// パスワード削除
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        private static bool RemovePass(string sFileName)
        {

            // PDFリーダ
            PdfReader oPdfReader = null;
            // スタンプ作成
            PdfStamper oPdfStamper = null;
            // Opens the file with the password from l_sUserPassword and stamps it to a temporary
            // file without calling SetEncryption, so the copy written back has no password.
            // FormFlattening also turns any form fields into page content.
            try
            {
                 // UTF8エンコーディング
                 UTF8Encoding enc = new UTF8Encoding();

                 // テンポラリファイルパスの取得
                 String sTempPath = Path.GetTempFileName();

                 // PDFリーダ（ファイル指定）
                 oPdfReader = new PdfReader(sFileName, enc.GetBytes(l_sUserPassword));

                 // 情報をPDFに追加
                 oPdfStamper = new PdfStamper(oPdfReader, new FileStream(sTempPath, FileMode.Create));

                // プロパティ後にとにかく変更がかからないように出力する
                // 可能性のあるフォームをFormFlatteningという命令で平面化する。
                oPdfStamper.FormFlattening = true;
                // ファイルストリームを閉じてから上書きする.
                oPdfStamper.Close();

                // 一時ファイルに出力された情報を元ファイルへコピーする.
                if (File.Exists(sTempPath))
                {
                    // The copy runs only after Close has finished the temporary file. A wrong
                    // password throws when the reader opens, so the method returns false and the
                    // source is left unchanged.
                    File.Copy(sTempPath, sFileName, true);
                    File.Delete(sTempPath);
                }
           }
            catch
            {
                return false;
            }
            finally
            {
                // スタンプを閉じる
                if (oPdfStamper != null) oPdfStamper.Close();
                // リーダーを閉じる
                if (oPdfReader != null) oPdfReader.Close();
            }

            return true;
        }

        /// <summary>
        /// PDF圧縮
        /// </summary>
        /// <param name="sInputFilePath"></param>
        /// <param name="sPass"></param>
        /// <returns> true:成功 false:失敗</returns>
        private static bool CompressPdf(string sInputFilePath, string sPass)
        {

            // Rebuilds the whole file through PdfSmartCopy, which can store identical resources
            // shared by several pages only once, writing streams at the highest compression level.
            // The result then replaces the source.
            PdfReader reader = null;
            FileStream outFs = null;
            Document outpdf = null;
            PdfSmartCopy copy = null;

            UTF8Encoding enc = new UTF8Encoding();
            // The temporary file is created before the try block, and the catch deletes it again,
            // so a failed run leaves the source as it was.
            string tmpFile = Path.GetTempFileName();

            try
            {
                // リーダー取得
                reader = new PdfReader(sInputFilePath, enc.GetBytes(sPass));

                // 一時ファイルに書き込み
                outFs = new FileStream(tmpFile, FileMode.Create, FileAccess.Write);

                // PdfSmartCopyの準備
                outpdf = new Document();
                copy = new PdfSmartCopy(outpdf, outFs);
                // BEST_COMPRESSION selects the highest deflate level iTextSharp offers for the
                // copied streams.
                copy.CompressionLevel = PdfStream.BEST_COMPRESSION;

                // 暗号化
                if (sPass != "")
                {
                    // Encryption is set before the document is opened, as the writer needs it
                    // before any output. The source password becomes both user and owner password,
                    // so an unprotected file stays unprotected.
                    copy.SetEncryption(true, sPass, sPass, PdfWriter.ALLOW_PRINTING | PdfWriter.ALLOW_COPY);
                }

                // PdfSmartCopy開始
                outpdf.Open();

                // PDFの読み込みと書き込みを同時に行う
                for (int i = 1; i <= reader.NumberOfPages; i++)
                {
                    // 読込ページ取得
                    PdfImportedPage page = copy.GetImportedPage(reader, i);
                    // ページ追加
                    copy.AddPage(page);
                }

                // ドキュメントを閉じる
                outpdf.Close();
                // writerを閉じる
                copy.Close();
                // ファイルストリームを閉じる
                outFs.Close();
                // リーダーを閉じる
                reader.Close();

                // 元ファイルを消す
                File.Delete(sInputFilePath);

                // 一時ファイルを置き換える
                File.Move(tmpFile, sInputFilePath);
            }
            catch (Exception)
            {
                // ファイルが作成されていない場合はnullになる
                if (copy != null)
                {
                    // Each object is closed only if it was created, in the same order as on
                    // success, before the temporary file is removed below.
                    copy.Close();
                }
                // ファイルが作成されていない場合はnullになる
                if (outpdf != null)
                {
                    outpdf.Close();
                }
                // 使用していない場合はnullになる
                if (outFs != null)
                {
                    outFs.Close();
                }
                // ファイルが存在しないとnullになる
                if (reader != null)
                {
                    reader.Close();
                }

                // On failure the partial temporary file is removed once its stream is closed, and
                // the source is left as it was.
                if (File.Exists(tmpFile))
                {
                    File.Delete(tmpFile);
                }
                return false;
            }
            // On success the source path holds the rewritten file. The source was deleted, and the
            // temporary file moved into its place, only after the reader, copier and stream were
            // closed.
            return true;
        }

        /// <summary>
        /// ファイル分割(複数)メソッド
        /// </summary>
        /// <param name="sPropPath"></param>
        /// <returns></returns>
        private static bool SetMultiSpliptPdf(string sPropPath)
        {
            // 設定ファイル
            StreamReader sr = new StreamReader(sPropPath, Encoding.GetEncoding("Shift_JIS"));
            // csv1行分
            string[] sLineParts = null;
            // 開始ページ
            int iStartNo = 0;
            // 終了ページ
            int iEndNo = 0;

            // 入力ファイル
            string sFPath1 = string.Empty;
            // 新規ファイルパス
            string sNewFilePath = string.Empty;
            // 入力ファイルのパスワード
            string sPass1 = string.Empty;
            // エラーフラグ
            bool bErrorFlag = true;

            // Each line of the Shift_JIS settings file holds source path, password, first page,
            // last page and output path. A line whose file or password fails the checks is skipped
            // and the flag set. A non-numeric page, or any error while writing a split, ends the
            // whole run with false and leaves later lines unprocessed.
            try
            {
                // ファイル分割ファイルの行数分ループ
                while (sr.EndOfStream == false)
                {
                    // 読み取った行を配列に入れる
                    sLineParts = sr.ReadLine().Split('\t');

                    // 入力ファイル(1)
                    sFPath1 = ReplaceQuotation(sLineParts[0]);
                    sPass1 = ReplaceQuotation(sLineParts[1]);
               
                    if (CheckFile(sFPath1, sPass1) != 0)
                    {
                        bErrorFlag = false;
                        continue;
                    }
                    
                    // パスワードチェック
                    if (CheckPassword(sPass1) != 0)
                    {
                        bErrorFlag = false;
                        continue;
                    }

                    // 開始ページ
                    iStartNo = System.Convert.ToInt32(ReplaceQuotation(sLineParts[2]));
                    // 終了ページ
                    iEndNo = System.Convert.ToInt32(ReplaceQuotation(sLineParts[3]));
                    // 新規ファイルパス
                    sNewFilePath = ReplaceQuotation(sLineParts[4]);

                    // ドキュメント
                    Document document1 = null;
                    // PDFリーダ
                    PdfReader reader1 = null;

                    // エンコーディング
                    UTF8Encoding enc1 = new UTF8Encoding();
                    try
                    {
                        // PDFリーダ
                        reader1 = new PdfReader(sFPath1, enc1.GetBytes(sPass1));

                        // ドキュメント＆ドキュメントライター
                        document1 = new Document(reader1.GetPageSizeWithRotation(iStartNo));
                        // Same page-drawing approach as SplitPdf, writing to the line's own output
                        // path, which FileMode.Create replaces if it exists.
                        PdfWriter writer = PdfWriter.GetInstance(document1, new FileStream(sNewFilePath, FileMode.Create));

                        // SplitPdf と同じく、パスワード付きの入力は同じパスワードで暗号化する
                        if (sPass1 != "")
                        {
                            // 暗号化
                            writer.SetEncryption(true, sPass1, sPass1, PdfWriter.ALLOW_PRINTING | PdfWriter.ALLOW_COPY);
                        }

                        // ドキュメントを開く
                        document1.Open();
                        // PdfContentByte取得
                        PdfContentByte cb = writer.DirectContent;

                        // ページ毎に処理
                        for (int ipg = iStartNo; ipg <= iEndNo; ipg++)
                        {
                            // ページサイズ設定
                            document1.SetPageSize(reader1.GetPageSizeWithRotation(ipg));
                            // ページを開く
                            document1.NewPage();
                            // 読込ページ取得
                            PdfImportedPage page = writer.GetImportedPage(reader1, ipg);

                            // ページ回転処理 (SplitPdf と同じ)
                            AddRotatedTemplate(cb, page, reader1, ipg);
                        }

                    }
                    catch
                    {
                        // Returning here skips the remaining lines. finally still closes this
                        // line's document and reader, and the outer finally closes the settings
                        // reader.
                        return false;
                    }
                    finally
                    {
                        // ドキュメントを閉じる
                        if (document1 != null) document1.Close();
                        // PDFを閉じる
                        if (reader1 != null) reader1.Close();
                    }
                }

                // エラーが発生している場合は戻り値に設定
                if (bErrorFlag == false)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// 読込ページを元ページと同じ向きに見えるよう配置する
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="page"></param>
        /// <param name="reader"></param>
        /// <param name="ipg"></param>
        private static void AddRotatedTemplate(PdfContentByte cb, PdfImportedPage page, PdfReader reader, int ipg)
        {
            // Imported pages are drawn without their rotation, so the rotation is applied here
            // through a transformation matrix; the caller has already given the output page the
            // rotated size. GetPageRotation returns the source page's rotation in degrees, and
            // GetPageSizeWithRotation returns its box with width and height swapped for 90 and
            // 270.
            int rotation = reader.GetPageRotation(ipg);
            Rectangle size = reader.GetPageSizeWithRotation(ipg);
            if (rotation == 90)
            {
                // Pages with a /Rotate of 90 are drawn through the matrix
                // (0,-1,1,0,0,H), which maps a source point (x,y) to (y, H-x). H is the
                // height of the rotated page box. For a 595x842 page rotated 90, the box
                // is 842 wide and 595 high, so the source origin (0,0) lands at (0,595)
                // and the content shows as on the source page.
                cb.AddTemplate(page, 0, -1f, 1f, 0, 0, size.Height);
            }
            else if (rotation == 180)
            {
                // 180: (x,y) becomes (W-x, H-y), W and H being the rotated page box.
                cb.AddTemplate(page, -1f, 0, 0, -1f, size.Width, size.Height);
            }
            else if (rotation == 270)
            {
                // 270: (x,y) becomes (W-y, x). Any other rotation value is copied with the
                // identity matrix.
                cb.AddTemplate(page, 0, 1f, -1f, 0, size.Width, 0);
            }
            else
            {
                cb.AddTemplate(page, 1f, 0, 0, 1f, 0, 0);
            }
        }

        /// <summary>
        /// しおり情報(iTextSharp)をArrayList(Hashtable)へ複写する
        /// </summary>
        /// <param name="bookmarks"></param>
        /// <returns></returns>
        private static ArrayList ToArrayList(IList<INullValueDictionary<string, object>> bookmarks)
        {
            // A document with no outline yields null. SetGuideContent treats null as an empty
            // outline, and ToBookmarkList turns it back into null.
            if (bookmarks == null)
            {
                return null;
            }
            ArrayList list = new ArrayList();
            foreach (INullValueDictionary<string, object> bookmark in bookmarks)
            {
                Hashtable wht = new Hashtable();
                foreach (KeyValuePair<string, object> kv in bookmark)
                {
                    // Only Kids values are converted, recursively, into ArrayLists of Hashtables
                    // so that SetGuideContent can cast them; every other value is stored as it is.
                    wht.Add(kv.Key, kv.Key == "Kids" ? ToArrayList(kv.Value as IList<INullValueDictionary<string, object>>) : kv.Value);
                }
                list.Add(wht);
            }
            return list;
        }

        /// <summary>
        /// ArrayList(Hashtable)のしおり情報をiTextSharpの形式へ複写する
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private static IList<INullValueDictionary<string, object>> ToBookmarkList(ArrayList list)
        {
            if (list == null)
            {
                return null;
            }
            List<INullValueDictionary<string, object>> bookmarks = new List<INullValueDictionary<string, object>>();
            foreach (Hashtable wht in list)
            {
                NullValueDictionary<string, object> bookmark = new NullValueDictionary<string, object>();
                foreach (DictionaryEntry de in wht)
                {
                    // This is the inverse of ToArrayList: Kids lists become bookmark lists again,
                    // recursively. Every other value, including the Page strings written by
                    // SetGuideContent, is stored as it is.
                    bookmark[(string)de.Key] = (string)de.Key == "Kids" ? ToBookmarkList(de.Value as ArrayList) : de.Value;
                }
                bookmarks.Add(bookmark);
            }
            return bookmarks;
        }

        /// <summary>
        /// プロパティ情報(iTextSharp)をHashtableへ複写する
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private static Hashtable ToHashtable(INullValueDictionary<string, string> info)
        {
            // Copies every info entry into a Hashtable under the same names, so SetPropertyContent
            // can replace or add keys; a null value stays null.
            Hashtable property = new Hashtable();
            foreach (KeyValuePair<string, string> kv in info)
            {
                property.Add(kv.Key, kv.Value);
            }
            return property;
        }

        /// <summary>
        /// Hashtableのプロパティ情報をiTextSharpの形式へ複写する
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        private static INullValueDictionary<string, string> ToInfoDictionary(Hashtable property)
        {
            NullValueDictionary<string, string> info = new NullValueDictionary<string, string>();
            foreach (DictionaryEntry de in property)
            {
                // Every value must be a string or null, which holds for everything
                // SetPropertyContent stores. The null entries from item 21 reach MoreInfo as null.
                info[(string)de.Key] = (string)de.Value;
            }
            return info;
        }

        // しおり情報リスト
        private static ArrayList l_List = null;
        // ユーザーパスワード
        private static string l_sUserPassword = "";
        // オーナーパスワード
        private static string l_sOwnerPassword = "";

    }
}
