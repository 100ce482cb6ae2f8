/*
 * Modal progress dialog that runs a caller's DoWork handler on a BackgroundWorker and shows a
 * message and a progress bar until the handler finishes. RunWorker stores the handler and its
 * argument, creates a fresh Cancelable and opens the dialog. Load then starts the worker, and the
 * handler gets this form as sender so it can report progress, poll Cancelable and set e.Result. A
 * close attempt while the worker is busy is refused and turned into a cancel request. The
 * completion handler maps error, cancel or success onto DialogResult and Result, then closes the
 * form.
 */
using Evnevo.SalLinkWebApi.BOXClient.Common;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Evnevo.SalLinkWebApi.BOXClient.Forms
{

    /// <summary>
    /// 進捗ダイアログ
    /// </summary>
    internal partial class ProgressForm : Form
    {
        #region インスタンス変数

        /// <summary>
        /// 進捗管理情報
        /// </summary>
        private Cancelable _cancelable = null;

        /// <summary>
        /// Stays null on cancel, and on error holds only Err. As a plain field, it is still
        /// readable after RunWorker has disposed the form.
        /// </summary>
        private ProgressResult _result = null;

        private DoWorkEventHandler _doWorkHandler;
        private object _doWorkArg;

        #endregion

        #region プロパティ
        /// <summary>
        /// 処理結果取得
        /// </summary>
        public ProgressResult Result { 
            get
            {
                return _result;
            }
        }
        /// <summary>
        /// 親ウィンドウ
        /// </summary>
        public IWin32Window ParentWnd { get; set; }

        /// <summary>
        /// 不定進捗モードか
        /// </summary>
        public bool IsIndeterminate { get; set; }

        /// <summary>
        /// キャンセル可能か
        /// </summary>
        public bool CanCancel { get; set; }

        /// <summary>
        /// 進捗管理情報を返す
        /// </summary>
        public Cancelable Cancelable
        {
            get
            {
                // 未初期化なら
                if (null == _cancelable)
                {
                    // Thrown before RunWorker has run and after it returns, because the form's
                    // Dispose sets the field to null.
                    throw new System.FieldAccessException(nameof(_cancelable));
                }

                return _cancelable;
            }
        }

        #endregion


        #region 制御

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProgressForm()
        {
            // GUIコンポーネントの初期化
            InitializeComponent();

            ParentWnd = null;

            // The defaults show the cancel button and run the bar in indeterminate mode, so
            // percentages are ignored unless the caller sets IsIndeterminate to false before
            // RunWorker.
            CanCancel = true;
            IsIndeterminate = true;
        }

        ~ProgressForm()
        {
            this.Dispose(false);
        }

        #endregion

        #region 実行
        /// <summary>
        /// Blocks until the dialog closes and then disposes the form, so each ProgressForm instance
        /// runs only one job; read Result afterwards.
        /// </summary>
        public void RunWorker(DoWorkEventHandler doWork, object doWorkArg)
        {
            _doWorkHandler = doWork;

            _doWorkArg = doWorkArg;

            // A new Cancelable for each run; Load and FormClosing reach it through the Cancelable
            // property.
            _cancelable = new Cancelable();
            try
            {
                // ダイアログを開く
                ShowDialog(ParentWnd);
            }
            finally
            {
                _doWorkHandler = null;

                _doWorkArg = null;

                this.Dispose(true);
            }
        } // RunWorker()

        /// <summary>
        /// 途中メッセージを報告する。本メソッドは別スレッドから呼び出し可能
        /// </summary>
        /// <param name="message">人に表示するメッセージ</param>
        public void ReportProgressMessage(string message)
        {
            // 非UIスレッドからの呼び出しのためにInvokeRequiredチェック
            if (InvokeRequired)
            {
                // Invoke blocks the worker thread until the UI thread has run the call, so the
                // label is updated before the worker continues.
                Invoke(new Action(() => {
                    ReportProgressMessage(message);
                }));
                return;
            }

            // キャンセル要求されている場合には、画面表示を更新しない。
            // このチェックによって、進捗ダイアログを閉じる処理中である時は、
            // ダイアログを再び表示することを防ぐ。
            if (null != _cancelable && _cancelable.IsCancellationRequested)
            {
                return;
            }

            // メッセージが存在する場合は
            if (!string.IsNullOrEmpty(message))
            {
                // メッセージをユーザに表示する
                this.messageLabel.Text = message;
            }
        } // ReportProgressMessage()

        /// <summary>
        /// 進捗報告を行う（パーセンテージ表示バージョン）。本メソッドは別スレッドから呼び出し可能
        /// </summary>
        /// <param name="percentage">処理の進捗を表わす割合（0-100）</param>
        public void ReportProgressPercentage(int percentage)
        {
            // 非UIスレッドからの呼び出しのためにInvokeRequiredチェック
            if (InvokeRequired)
            {
                Invoke(new Action(() => {
                    ReportProgressPercentage(percentage);
                }));
                return;
            }

            // キャンセル要求されている場合には、画面表示を更新しない。
            // このチェックによって、進捗ダイアログを閉じる処理中である時は、
            // ダイアログを再び表示することを防ぐ。
            if (null != _cancelable && _cancelable.IsCancellationRequested)
            {
                return;
            }

            // 不定進捗モードであれば
            if (IsIndeterminate)
            {
                return;
            }

            // 進捗が範囲内であれば
            if (percentage >= 0)
            {
                // Negative values are ignored, and other values are clamped to the bar's range:
                // with Maximum 100, 150 shows as 100 and 40 shows as 40.
                if (percentage < this.progressBar1.Minimum)
                {
                    this.progressBar1.Value = progressBar1.Minimum;
                }
                else if (this.progressBar1.Maximum < percentage)
                {
                    this.progressBar1.Value = progressBar1.Maximum;
                }
                else
                {
                    this.progressBar1.Value = percentage;
                }
            } // if
        } // ReportProgressPercentage()

        #endregion

        #region イベント

        /// <summary>
        /// このフォームがロードされた時に呼び出される
        /// </summary>
        private void ProgressForm_Load(object sender, EventArgs e)
        {
            // 処理中止ボタンの表示・非表示と有効・無効
            this.cancelButton.Visible = CanCancel;
            this.cancelButton.Enabled = CanCancel;

            // キャンセル不可ならボタン分だけ高さを縮める
            if(!this.CanCancel)
            {
                this.Height -= this.cancelButton.Height;
            }

            // プログレスバーの設定
            progressBar1.IsIndeterminate = IsIndeterminate;
            progressBar1.Maximum = 100;
            progressBar1.MinHeight = 0;
            // Reset before the worker starts. The start happens from Load, so the work begins only
            // once the dialog is opening, and _doWorkArg reaches the handler as e.Argument.
            progressBar1.Value = 0;

            // 処理の開始
            this.backgroundWorker.RunWorkerAsync(_doWorkArg);
        } // ProgressForm_Load()


        /// <summary>
        /// 進捗報告を受けた場合に呼び出される
        /// </summary>
        private void backgroundWorker_ProgressChanged(object sender,
            ProgressChangedEventArgs e)
        {
            // キャンセル要求されている場合には、画面表示を更新しない。
            // このチェックによって、進捗ダイアログを閉じる処理中である時は、
            // ダイアログを再び表示することを防ぐ。
            if (null != _cancelable && _cancelable.IsCancellationRequested)
            {
                // Runs on the UI thread for each ReportProgress call by the worker; after a cancel
                // request, both the message and the percentage are dropped.
                return;
            }

            // 進捗情報を取得
            var message = e.UserState as string;

            // 画面に表示する途中メッセージが存在する場合は
            if (!string.IsNullOrEmpty(message))
            {
                // メッセージをユーザに示す
                this.messageLabel.Text = message;
            }

            // 不定進捗モードであれば
            if (progressBar1.IsIndeterminate)
            {
                return;
            }

            // 進捗が範囲内であれば
            if (e.ProgressPercentage >= 0)
            {
                // パーセンテージを表示する
                if (e.ProgressPercentage < this.progressBar1.Minimum)
                {
                    this.progressBar1.Value = progressBar1.Minimum;
                }
                else if (this.progressBar1.Maximum < e.ProgressPercentage)
                {
                    this.progressBar1.Value = progressBar1.Maximum;
                }
                else
                {
                    this.progressBar1.Value = e.ProgressPercentage;
                }
            } // if
        } // backgroundWorker_ProgressChanged()

        /// <summary>
        /// バックグラウンドで動作する処理が完了した時に呼び出される
        /// 処理が正常に終了した時、エラーが発生した時、処理が中止された時、の何れの場合でも呼び出される。
        /// アプリケーションの状態を初期化し、フォームをクローズする必要がある
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            // 処理が終了した時
            // - 処理中に発生した例外オブジェクト。例外がない場合はnull
            // - 処理がキャンセルされたかどうか。trueならキャンセルが行われたとみなす
            if (null != e.Error)
            {
                // ToString keeps the exception type and stack trace; exceptions thrown by the
                // DoWork handler arrive here as e.Error.
                _result = new ProgressResult { Err = e.Error.ToString() };
                this.DialogResult = DialogResult.Abort;
            }
            else if (e.Cancelled)
            {
                // e.Cancelled is true only if the handler set e.Cancel, and _result stays null on
                // this path.
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                // Null if the handler left e.Result unset or stored a type other than
                // ProgressResult.
                _result = e.Result as ProgressResult;
                this.DialogResult = DialogResult.OK;
            }
            // By the time this handler runs, the worker no longer reports busy, so FormClosing
            // lets this close go through.
            this.Close();
        } // backgroundWorker_RunWorkerCompleted()

        #endregion

        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The cancel button, which Esc also triggers through CancelButton, starts a close via
            // its Cancel DialogResult. While the worker runs, that close is refused and becomes a
            // cancel request instead.
            if (this.backgroundWorker.IsBusy)//別スレッド動作中なら
            {
                e.Cancel = true;

                // 取消処理中でなければ
                if (!this.Cancelable.IsCancellationRequested)
                {
                    // Guarded so that repeated presses issue the request only once.
                    this.messageLabel.Text = "処理をキャンセルしています...";
                    this.cancelButton.Enabled = false;  //キャンセルボタン無効化
                    // Both cancel signals are raised so the handler can watch either
                    // CancellationPending or Cancelable. The worker stops only when the handler
                    // checks one of them and returns.
                    this.backgroundWorker.CancelAsync();
                    this.Cancelable.Cancel();
                }
                return;
            }
        }

        /// <summary>
        /// 別スレッドメソッドを実行。
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread with this form as sender; whatever the handler puts in
            // e.Result, or throws, reaches RunWorkerCompleted.
            _doWorkHandler(this, e);
        } 
    }




    /// <summary>
    /// 色んな戻り値を格納できるクラス。
    /// Argumentの時とResult1～4を使い分ける。
    /// 複数ある場合はResult1に辞書型、Result2にリストを格納させるとか
    /// </summary>
    public class ProgressResult
    {
        /// <summary>
        /// Empty by default and filled only on the error path, so an empty value means no error was
        /// recorded.
        /// </summary>
        public String Err { get; set; }
        public Object Result1 { get; set; }
        public Object Result2 { get; set; }
        public Object Result3 { get; set; }
        public Object Result4 { get; set; }

        public ProgressResult()
        {
            Err = String.Empty;
            Result1 = null;
            Result2 = null;
            Result3 = null;
            Result4 = null;
        }
    }
}
