/*
 * Holds a one-way cancel flag in a ManualResetEvent that one thread sets and others poll or wait
 * on. Cancel signals the event, and nothing resets it. IsCancellationRequested tests it without
 * blocking, and ThrowCancelledException turns a set flag into a CancelledException so worker code
 * can unwind. The two getters, Cancel and ThrowCancelledException throw ObjectDisposedException
 * once Dispose has run.
 */
using System;
using System.Threading;

namespace Evnevo.SalLinkWebApi.BOXClient.Common
{
    /// <summary>
    /// 進捗とキャンセル状態を管理するクラス。本クラス自体はスレッドセーフである
    /// </summary>
    internal class Cancelable : IDisposable
    {
        #region インスタンス変数

        /// <summary>
        /// Serializes access to the event across the UI and worker threads.
        /// </summary>
        private object _syncLock = new object();

        /// <summary>
        /// Created unsignaled; once set, it stays set for the life of this instance.
        /// </summary>
        private ManualResetEvent _cancellationEvent = new ManualResetEvent(false);

        private bool _disposed = false;

        #endregion

        #region プロパティ
        /// <summary>
        /// 取消発生の終了待ち用Waitハンドル
        /// </summary>
        public WaitHandle CancellationWaitHandle
        {
            get
            {
                // 廃棄済みだったら
                ThrowIfDisposed();

                lock (_syncLock)
                {
                    return _cancellationEvent;
                }
            }
        } // CancellationWaitHandle

        /// <summary>
        /// キャンセル要求を受けているならば、true
        /// </summary>
        public bool IsCancellationRequested
        {
            get
            {
                // 廃棄済みだったら
                ThrowIfDisposed();

                lock (_syncLock)
                {
                    // A zero timeout makes WaitOne return at once: true when the event is
                    // signaled, false otherwise.
                    return _cancellationEvent.WaitOne(0, false);
                }
            } // get
        } // IsCancellationRequested

        #endregion

        #region 制御

        #region 解放

        /// <summary>
        /// リソースを解放する（Disposeパターン）
        /// </summary>
        public void Dispose()
        {
            // このメソッドは、次のメソッドを呼び出す（trueは，マネージド オブジェクトとアンマネージド オブジェクトの双方を解放）
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Disposeパターンを定義したメソッド
        protected virtual void Dispose(bool disposing)
        {
            // 引数disposingがtrueならば，マネージ リソースとアンマネージ リソース双方を解放する。
            // 引数disposingがfalseならば，アンマネージ リソースのみ解放する。
            if (!_disposed && disposing)
            {
                // このクラスが保持しているラッパオブジェクトを解放する
                _cancellationEvent.Close();
            }
            // Set on both paths, so after a call with false the guards still throw even though the
            // event was not closed.
            _disposed = true;
        }

        #endregion

        #region キャンセル管理

        /// <summary>
        /// キャンセル要求を発生させる。本メソッドは別スレッドから呼び出し可能
        /// </summary>
        public void Cancel()
        {
            // 廃棄済みだったら
            ThrowIfDisposed();

            lock (_syncLock)
            {
                // Calling this again after the first time leaves the event set and has no further
                // effect.
                _cancellationEvent.Set();
            }
        }

        /// <summary>
        /// 廃棄済みだったら、ObjectDisposedExceptionをスローする
        /// </summary>
        private void ThrowIfDisposed()
        {
            // 廃棄済みだったら
            if (_disposed)
            {
                throw new ObjectDisposedException("already disposed");
            }
        }

        /// <summary>
        /// キャンセルされたならばキャンセル中断例外をスローする
        /// </summary>
        public void ThrowCancelledException()
        {
            // 廃棄済みだったら
            ThrowIfDisposed();

            // キャンセル要求を受けているならば
            if (IsCancellationRequested)
            {
                throw new CancelledException("operation cancelled");
            }
        }

        #endregion

        #endregion

    }
}
