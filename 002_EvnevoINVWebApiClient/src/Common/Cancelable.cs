/*
 * Wraps a manual-reset event as a one-way cancellation flag shared between the UI thread and a
 * worker. Cancel sets the flag, IsCancellationRequested polls it, and CancellationWaitHandle lets
 * a waiter block on it. Once set, the flag never resets. After Dispose, both properties, Cancel
 * and ThrowCancelledException throw ObjectDisposedException.
 */
using System;
using System.Threading;

namespace Evnevo.INVWebApi.Client.Common
{
    /// <summary>
    /// キャンセル可能オブジェクト
    /// </summary>
    internal class Cancelable : IDisposable
    {
        #region メンバー変数
		/// <summary>
		/// Set by the first Dispose call and never cleared, so a repeated Dispose does not close
		/// the event a second time.
		/// </summary>
		private bool _disposed = false;

        /// <summary>
        /// 排他用ロックオブジェクト
        /// </summary>
        private Object _syncLock = new object();

        /// <summary>
        /// キャンセル通知イベント
        /// </summary>
        private ManualResetEvent _cancellationEvent = new ManualResetEvent(false);
        #endregion


        #region プロパティ

        /// <summary>
        /// キャンセル要求イベント取得
        /// </summary>
        public WaitHandle CancellationWaitHandle
        {
            get
            {
                ThrowIfDisposed();
                lock (_syncLock)
                {
                    // Returns the event itself, so a worker can pass it to WaitHandle.WaitAny with
                    // its own handles and wake as soon as Cancel runs.
                    return _cancellationEvent;
                }
            }
        }

        /// <summary>
        ///  キャンセル要求フラグ取得
        /// </summary>
        public bool IsCancellationRequested
        {
            get
            {
                ThrowIfDisposed();
                lock (_syncLock)
                {
                    // A zero timeout turns WaitOne into a non-blocking poll. It returns false
                    // until Cancel is called, and true from then on, because a manual-reset event
                    // stays signaled.
                    return _cancellationEvent.WaitOne(0, false);
                }
            }
        }

        #endregion

        #region C'tor/D'tor

        public Cancelable()
        {
        }

        public void Dispose()
        {
            this.Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed == false)
            {
                if (disposing == true)
                {
                    // The event is closed only on explicit disposal. After that, every guarded
                    // member throws instead of touching the closed handle.
                    _cancellationEvent.Close();
                }
            }
            _disposed = true;
        }
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// キャンセル操作のための設定
        /// </summary>
        public void Cancel()
        {
            ThrowIfDisposed();
            lock (_syncLock)
            {
                _cancellationEvent.Set();
            }
        }
      
        #endregion

        #region プライベートメソッド

        private void ThrowIfDisposed()
        {
            if (_disposed == true)
            {
                throw new ObjectDisposedException("already disposed");
            }
        }
        #endregion

        #region デバック用
        /// <summary>
        /// キャンセルされた例外をスローする
        /// </summary>
        public void ThrowCancelledException()
        {
            ThrowIfDisposed();

            // Always throws once the disposed check passes, so a cancelled operation can unwind
            // with its own exception type.
            throw new CancelledException("operation cancelled");
        }
        #endregion
    }

    /// <summary>
    /// Exception type for cancelled work. The protected constructor supplies the serialization
    /// support expected of a Serializable exception.
    /// </summary>
    [Serializable]
    internal class CancelledException : Exception
    {
        public CancelledException()
        {
        }

        public CancelledException(String message)
            : base(message)
        {
        }

        protected CancelledException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public CancelledException(String message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
