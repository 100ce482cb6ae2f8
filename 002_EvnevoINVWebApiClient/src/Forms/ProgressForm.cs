/*
 * Shows a modal progress dialog while caller-supplied work runs on a BackgroundWorker. RunWorker
 * stores the handler and argument, creates a Cancelable and blocks in ShowDialog. The Load event
 * sizes the dialog and starts the worker, whose DoWork passes this form as sender so the work can
 * report messages and percentages or watch Cancelable. On completion the outcome becomes
 * DialogResult and Result and the form closes, while a close attempt during the run turns into a
 * cancellation request. RunWorker disposes the form afterwards.
 */
using Evnevo.INVWebApi.Client.Common;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Evnevo.INVWebApi.Client.Forms
{
    /// <summary>
    /// バックグラウンドで処理を実行しているときにプログレスバーを表示するフォーム
    /// </summary>
    internal partial class ProgressForm : Form
    {
        /// <summary>
        /// キャンセル可能クラス
        /// </summary>
        private Cancelable _cancelable;

        /// <summary>
        /// バックグラウンドで実行する処理
        /// </summary>
        private DoWorkEventHandler _doWorkHandler;

        /// <summary>
        /// バックグラウンドで実行する処理へ渡す引数
        /// </summary>
        private Object _doWorkArg;

        /// <summary>
        /// 処理結果
        /// </summary>
        private ProgressResult _result;

        /// <summary>
        /// 処理結果情報
        /// </summary>
        public ProgressResult Result { get => _result; }
                
        /// <summary>
        /// 親フォーム
        /// </summary>
        public IWin32Window ParentWnd { get; set; }
        
        /// <summary>
        /// プログレスバーは不明瞭か
        /// </summary>
        public bool IsIndeterminate { get; set; }
        
        /// <summary>
        /// 処理のキャンセルが可能か
        /// </summary>
        public bool CanCancel { get; set; }
        
        /// <summary>
        /// 処理のキャンセル情報
        /// </summary>
        public Cancelable Cancelable
        {
            get
            {
                // Valid only from RunWorker's start until disposal; reading it at any other time
                // throws.
                if (_cancelable == null)
                {
                    throw new System.FieldAccessException("_cancelable");
                }
                return _cancelable;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProgressForm()
        {
            InitializeComponent();

            ParentWnd = null;
            CanCancel = true;
            IsIndeterminate = true;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ProgressForm()
        {
            Dispose(false);
        }

        /// <summary>
        /// バックグラウンドで処理を実行する
        /// </summary>
        /// <param name="doWork">処理実行ベントハンドラ</param>
        /// <param name="doWorkArg">処理実行引数</param>
        public void RunWorker(DoWorkEventHandler doWork, object doWorkArg)
        {
            _doWorkHandler = doWork;
            _doWorkArg = doWorkArg;
            // Created before ShowDialog so it already exists when Load starts the worker.
            _cancelable = new Cancelable();

            try
            {
                ShowDialog(ParentWnd);
            }
            finally
            {
                // Runs even if ShowDialog throws, so the form is disposed once the dialog ends
                // whatever happened.
                _doWorkHandler = null;
                _doWorkArg = null;
                Dispose(true);
            }
        }

        /// <summary>
        /// プログレスバーのメッセージを処理する
        /// </summary>
        /// <param name="message">表示メッセージ</param>
        public void ReportProgressMessage(string message)
        {
            // Invoke blocks the worker thread until the UI thread has run the nested call, which
            // then takes the non-Invoke path.
            if (this.InvokeRequired)
            {
                // 別スレッドからの呼び出しの場合：Invokeによるメイン・スレッドでの処理
                this.Invoke(new Action(() =>
                {
                    ReportProgressMessage(message);
                    return;
                }));
                return;
            }

            // Once cancellation is requested, later messages are dropped so the cancelling text
            // set in FormClosing stays visible.
            if(_cancelable != null && _cancelable.IsCancellationRequested)
            {
                return;
            }

            // A null or empty message keeps the current text.
            if (!string.IsNullOrEmpty(message))
            {
                messageLabel.Text = message;
            }
        }

        /// <summary>
        /// プログレスバーの進捗度を表示する
        /// </summary>
        /// <param name="percentage">パーセント</param>
        public void ReportProgressPercentage(int percentage)
        {
            if (this.InvokeRequired)
            {
                // 別スレッドからの呼び出しの場合：Invokeによるメイン・スレッドでの処理
                this.Invoke(new Action(() =>
                {
                    ReportProgressPercentage(percentage);
                    return;
                }));
                return;
            }

            if (_cancelable != null && _cancelable.IsCancellationRequested)
            {
                return;
            }

            // Percentages apply only to a determinate bar.
            if (IsIndeterminate)
            {
                return;
            }

            // Negative values are ignored and others are clamped, e.g. 150 shows as the Maximum of
            // 100.
            if (percentage >= 0)
            {
                if (percentage < progressBar1.Minimum)
                {
                    progressBar1.Value = progressBar1.Minimum;
                }
                else if (progressBar1.Maximum < percentage)
                {
                    progressBar1.Value = progressBar1.Maximum;
                }
                else
                {
                    //バックグラウンド処理の進行に合わせてプログレスバーの進行状況を取得
                    progressBar1.Value = percentage;
                }
            }
        }

        private void ProgressForm_Load(object sender, EventArgs e)
        {
            cancelButton.Visible = CanCancel;
            cancelButton.Enabled = CanCancel;
            // Without a cancel button, the dialog shrinks by the button's height of 23 pixels.
            if (!CanCancel)
            {
                this.Height -= cancelButton.Height;
            }

            progressBar1.IsIndeterminate = IsIndeterminate;
            progressBar1.Maximum = 100;
            progressBar1.MinHeight = 0;
            progressBar1.Value = 0;

            // The worker starts only once the form is loaded, so the window exists before the work
            // can report to it.
            backgroundWorker.RunWorkerAsync(_doWorkArg);
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Follows the same rules as ReportProgressPercentage, but is driven by the worker's
            // ProgressChanged event, with optional message text in UserState. It runs on the UI
            // thread, so no Invoke is needed.
            if (_cancelable != null && _cancelable.IsCancellationRequested)
            {
                return;
            }

            // バックグラウンドからのメッセージを画面表示
            string userState = e.UserState as string;
            if (!string.IsNullOrEmpty(userState))
            {
                messageLabel.Text = userState;
            }

            if (progressBar1.IsIndeterminate)
            {
                return;
            }

            if (e.ProgressPercentage >= 0)
            {
                if (e.ProgressPercentage < progressBar1.Minimum)
                {
                    progressBar1.Value = progressBar1.Minimum;
                }
                else if (progressBar1.Maximum < e.ProgressPercentage)
                {
                    progressBar1.Value = progressBar1.Maximum;
                }
                else
                {
                    //バックグラウンド処理の進行に合わせてプログレスバーの進行状況を取得
                    progressBar1.Value = e.ProgressPercentage;
                }
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Error holds an exception thrown by the handler, and its full text goes into
            // Result.Err.
            if (e.Error != null)
            {
                _result = new ProgressResult() { Err = e.Error.ToString() };
                this.DialogResult = DialogResult.Abort;
            }
            else if (e.Cancelled)
            {
                // e.Cancelled is true when the handler set DoWorkEventArgs.Cancel. Result keeps
                // whatever it held, which is null on a first run.
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                // A result that is not a ProgressResult becomes null here.
                _result = e.Result as ProgressResult;
                this.DialogResult = DialogResult.OK;
            }

            // The worker is no longer busy by now, so FormClosing lets this close through and
            // ShowDialog returns.
            this.Close();
        }

        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Esc or the cancel button also try to close the form. While work runs, the close is
            // refused and turned into a cancellation request instead.
            if (backgroundWorker.IsBusy)
            {
                e.Cancel = true; // クローズをキャンセル

                // バックグラウンド処理のキャンセルを実行
                if(!Cancelable.IsCancellationRequested)
                {
                    // The guard stops repeated presses from requesting cancellation twice. Both
                    // the worker flag and Cancelable are set, so the handler can check either one.
                    messageLabel.Text = @"処理をキャンセルしています...";
                    cancelButton.Enabled = false;
                    backgroundWorker.CancelAsync();
                    Cancelable.Cancel();
                }

                return;
            }
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread, and passes the form rather than the worker as sender.
            _doWorkHandler(this, e);
        }

        /// <summary>
        /// 使用リソースを解放
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // Runs from both Dispose(true) and the finalizer; nulling the field makes a second
            // pass skip it.
            if (_cancelable != null)
            {
                _cancelable.Dispose();
                _cancelable = null;
            }

            base.Dispose(disposing);
        }
    }
}
