using System.Runtime.InteropServices;

namespace Evnevo.INVWebApi.Client.ComStruct
{
    /// <summary>
    /// メール送信禁止
    /// </summary>
    [ComVisible(true)]
    public struct EmailSuppressionStruct
    {
        /// <summary>
        /// メールアドレス
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Mail;
    }
}
