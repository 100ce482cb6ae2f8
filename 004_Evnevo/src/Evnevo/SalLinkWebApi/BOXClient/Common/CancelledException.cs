/*
 * Exception raised by Cancelable.ThrowCancelledException when a cancel has been requested; it adds
 * no state beyond the standard Exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.BOXClient.Common
{
    /// <summary>
    /// キャンセル中断例外
    /// </summary>
    [Serializable]
    internal class CancelledException : Exception
    {
        public CancelledException()
        {
        }

        public CancelledException(string message) : base(message)
        {
        }

        /// <summary>
        /// Rebuilds the exception during serialization, as a [Serializable] exception requires.
        /// </summary>
        protected CancelledException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public CancelledException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
