/*
 * Shows a modal progress dialog while a caller-supplied DoWork handler runs on a BackgroundWorker.
 * RunWorker stores the handler and its argument, creates a fresh Cancelable and calls ShowDialog,
 * and the Load event then starts the worker. The handler receives this form as sender, which lets
 * it report progress and poll Cancelable. When the worker ends, the completion handler records the
 * outcome and closes the dialog. While the worker is busy, any close is refused and turned into a
 * single cancellation request.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Controls;
using SystemWindows = System.Windows;
using Evnevo.INVWebApi.Client.Common;

namespace Evnevo.INVWebApi.Client.Forms
{
    /// <summary>
    /// 進捗ダイアログ
    /// </summary>
    internal class ProgressForm : System.Windows.Forms.Form
    {
        #region メンバー変数

        /// <summary>
        /// キャンセル可能オブジェクト
        /// </summary>
        private Cancelable _cancelable;

        /// <summary>
        /// 実行結果
        /// </summary>
        private ProgressResult _result = null;

        /// <summary>
        /// DoWorkイベントハンドラー
        /// </summary>
        private DoWorkEventHandler _doWorkHandler;

        /// <summary>
        /// DoWorkイベントに与える任意の引数
        /// </summary>
        private object _doWorkArg;

        /// <summary>
        /// 必要なデザイナー変数
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        private System.Windows.Forms.Button cancelButton;

        /// <summary>
        /// バックグラウンド処理
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker;

        /// <summary>
        /// メッセージ欄
        /// </summary>
        private System.Windows.Forms.Label messageLabel;

        /// <summary>
        /// 進捗バーを配置するホスト
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost scaleControlHost;

        /// <summary>
        /// UserControlクラスを再配置してチューニングしたもの。ElementHostに配置できるようコントロールを薄くするため。
        /// </summary>
        private ScaleControl progressBar1 ;

        #endregion
       
        #region プロパティ

        /// <summary>
        /// 実行結果を返却
        /// </summary>
        public ProgressResult Result
        {
            // Still null after cancellation. After a failure it holds only Err. On success it
            // holds the ProgressResult the handler left in e.Result, or null if the handler stored
            // any other type.
            get { return _result; }
        }

        /// <summary>
        /// このフォームの親となるウィンドウ
        /// </summary>
        public IWin32Window ParentWnd { get; set; }

        /// <summary>
        /// 進捗表示を不確定モードにするかどうか。
        /// </summary>
        public bool IsIndeterminate { get; set; }

        /// <summary>
        /// キャンセルボタンを表示するかどうか
        /// true -> 表示
        /// false -> 非表示
        /// </summary>
        public bool CanCancel { get; set; }

        /// <summary>
        /// キャンセル取得
        /// </summary>
        public Cancelable Cancelable
        {
            get
            {
                // Throws before RunWorker has created the object and after Dispose has released
                // it.
                if (_cancelable == null) { throw new System.FieldAccessException("_cancelable"); }
                return _cancelable;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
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
            Dispose(disposing: false);
        }

        #endregion
       
        #region パブリックメソッド

        /// <summary>
        /// 処理実行
        /// </summary>
        /// <param name="doWork"></param>
        /// <param name="doWorkArg"></param>
        public void RunWorker(DoWorkEventHandler doWork, object doWorkArg)
        {
            _doWorkHandler = doWork;
            _doWorkArg = doWorkArg;
            _cancelable = new Cancelable();

            try
            {
                this.ShowDialog(this.ParentWnd);
            }
            finally
            {
                _doWorkHandler = null;
                _doWorkArg = null;
                // The form is disposed here, so one instance serves a single run. Result stays
                // readable afterwards because it only returns the stored field.
                Dispose(disposing: true);
            }
        }

        /// <summary>
        /// バックグランドからメッセージを更新する
        /// </summary>
        /// <param name="message"></param>
        public void ReportProgressMessage(string message)
        {
            //別スレッドから進捗ダイアログのメッセージを表示するためのおきまりの処理
            if (this.InvokeRequired)
            {
                // Invoke is synchronous, so the background thread waits until the UI thread has
                // re-entered this method and updated the label.
                this.Invoke((System.Action)(() => this.ReportProgressMessage(message)));
                return;
            }
            // Once cancellation has started, messages are dropped so that the cancelling notice
            // written by FormClosing is not overwritten.
            if (_cancelable != null && _cancelable.IsCancellationRequested) { return; }
            if (!string.IsNullOrEmpty(message))
            {
                this.messageLabel.Text = message;
            }
        }

        /// <summary>
        /// バックグランドで進捗度パーセンテージを更新する
        /// </summary>
        /// <param name="percentage"></param>
        public void ReportProgressPercentage(int percentage)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((System.Action)(() => this.ReportProgressPercentage(percentage)));
                return;
            }
            if (_cancelable != null && _cancelable.IsCancellationRequested) { return; }
            if (this.IsIndeterminate) { return; }
            // Negative values are skipped, and other values are clamped to the bar's range. With
            // Maximum set to 100, a value of 150 shows as 100.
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
                    progressBar1.Value = percentage;
                }
            }
        }

        #endregion

        #region イベント

        private void ProgressForm_Load(object sender, EventArgs e)
        {
            cancelButton.Visible = CanCancel;
            cancelButton.Enabled = CanCancel;
            // Without a cancel button, the dialog shrinks by the button's height.
            if (!CanCancel) { this.Height -= cancelButton.Height; }

            progressBar1.IsIndeterminate = this.IsIndeterminate;
            progressBar1.Maximum = 100;
            progressBar1.MinHeight = 0;
            progressBar1.Value = 0;

            // Because the worker starts from Load, the window handle already exists when the
            // handler first reaches Invoke through the report methods.
            backgroundWorker.RunWorkerAsync(_doWorkArg);
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (_cancelable != null && _cancelable.IsCancellationRequested) { return; }		//キャンセルされた場合は保留されているイベントハンドラーをキャンセル

            var msg = e.UserState as string;
            if (!string.IsNullOrEmpty(msg))
            {
                this.messageLabel.Text = msg;
            }
            // Follows the same rules as ReportProgressPercentage: no percentages in indeterminate
            // mode, negative values skipped, other values clamped.
            if (progressBar1.IsIndeterminate) { return; }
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
                    progressBar1.Value = e.ProgressPercentage;
                }
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // Err keeps the full exception text, including the stack trace. Abort tells the
                // caller that the handler threw.
                this._result = new ProgressResult() { Err = e.Error.ToString() };
                this.DialogResult = DialogResult.Abort;
            }
            else if (e.Cancelled)
            {
                // This branch is taken only if the handler set e.Cancel. A handler that just
                // returns after noticing cancellation ends in the OK branch.
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                this._result = e.Result as ProgressResult;
                this.DialogResult = DialogResult.OK;
            }
            // The worker is no longer busy at this point, so FormClosing lets this close through
            // and ShowDialog returns to RunWorker.
            this.Close();
        }

        /// <summary>
        /// Esc or the cancel button sets DialogResult to Cancel, which starts a close. While the
        /// worker runs, that close is refused here, and the later Close from the completion handler
        /// is the one that succeeds.
        /// </summary>
        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (backgroundWorker.IsBusy)
            {
                e.Cancel = true;		// 処理が終わりきるまでは、呼び出し元にフォームを制御を返却しない

                if (this.Cancelable.IsCancellationRequested == false)	// 一度しかキャンセル処理しない
                {
                    messageLabel.Text = "処理をキャンセルしています...";
                    cancelButton.Enabled = false;
                    // Sets both the worker's pending-cancel flag and the Cancelable. The
                    // Cancelable is the flag the handler can reach through its sender.
                    backgroundWorker.CancelAsync();
                    this.Cancelable.Cancel();
                }
            }
            else
            {
                return;
            }
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Passes this form, not the BackgroundWorker, as sender, so the handler casts it to
            // ProgressForm to report progress and check for cancellation.
            _doWorkHandler(this, e);
        }

        /// <summary>
        /// この破棄対象フォームのリソースをクリーンアップする。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Released on both the explicit and the finalizer path. The field is then nulled, so a
            // repeated Dispose skips it and the Cancelable property throws.
            if (_cancelable != null)
            {
                _cancelable.Dispose();
                _cancelable = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region デザイナー

        /// <summary>
        /// デザイナー サポートに必要なメソッド
        /// </summary>
        private void InitializeComponent()
        {
            this.cancelButton = new System.Windows.Forms.Button();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.messageLabel = new System.Windows.Forms.Label();
            this.scaleControlHost = new System.Windows.Forms.Integration.ElementHost();
            this.progressBar1 = new ScaleControl();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(155, 65);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(90, 23);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "キャンセル(Esc)";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Visible = false;
            this.cancelButton.Enabled = false;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new System.Drawing.Point(12, 9);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Padding = new System.Windows.Forms.Padding(5);
            this.messageLabel.Size = new System.Drawing.Size(370, 23);
            this.messageLabel.TabIndex = 2;
            this.messageLabel.Text = "しばらくお待ちください...";
            this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scaleControlHost
            // 
            this.scaleControlHost.Location = new System.Drawing.Point(14, 36);
            this.scaleControlHost.Name = "scaleControlHost";
            this.scaleControlHost.Size = new System.Drawing.Size(368, 23);
            this.scaleControlHost.TabIndex = 3;
            this.scaleControlHost.TabStop = false;
            this.scaleControlHost.Child = this.progressBar1;
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(394, 100);
            this.ControlBox = false;
            this.Controls.Add(this.scaleControlHost);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "連携中...";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressForm_FormClosing);
            this.Load += new System.EventHandler(this.ProgressForm_Load);
            this.ResumeLayout(false);
        }

        #endregion

    }

    /// <summary>
    /// 進捗ダイアログ処理時のワークエリアを疎結合で表現した型
    /// </summary>
    public class ProgressResult
    {
        /// <summary>
        /// Err stays empty unless the worker threw. Result1 to Result4 are untyped slots whose
        /// meaning the DoWork handler and the caller of RunWorker agree between themselves.
        /// </summary>
        public string Err { get; set; }
        public Object Result1 { get; set; }
        public Object Result2 { get; set; }
        public Object Result3 { get; set; }
        public Object Result4 { get; set; }

        public ProgressResult()
        {
            Err = string.Empty;
            Result1 = null;
            Result2 = null;
            Result3 = null;
            Result4 = null;
        }
    }
}
