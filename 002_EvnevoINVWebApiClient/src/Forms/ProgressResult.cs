namespace Evnevo.INVWebApi.Client.Forms
{
    /// <summary>
    /// バックグラウンド処理結果データ
    /// </summary>
    public class ProgressResult
    {
        /// <summary>
        /// 処理結果リザルトデータ１（使用用途は自由です）
        /// </summary>
        public object Result1 { get; set; }

        /// <summary>
        /// 処理結果リザルトデータ２（使用用途は自由です）
        /// </summary>
        public object Result2 { get; set; }

        /// <summary>
        /// 処理結果リザルトデータ３（使用用途は自由です）
        /// </summary>
        public object Result3 { get; set; }

        /// <summary>
        /// 処理結果リザルトデータ４（使用用途は自由です）
        /// </summary>
        public object Result4 { get; set; }

        /// <summary>
        /// エラーが発生した場合のエラーデータ
        /// 
        /// 通信の時点でFailになってしまった時のバックグラウンド処理結果データを格納する画面用データ（純粋にBGWの結果を格納する時用）
        /// </summary>
        public string Err { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProgressResult()
        {
            // Err starts empty rather than null, so callers can test it without a null check.
            // Result1 to Result4 are untyped, and the handler and caller must agree on what each
            // holds.
            Err = string.Empty;

            Result1 = null;
            Result2 = null;
            Result3 = null;
            Result4 = null;
        }
    }
}
