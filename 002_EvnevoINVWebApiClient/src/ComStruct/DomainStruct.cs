using System.Runtime.InteropServices;

namespace Evnevo.INVWebApi.Client.ComStruct
{
    /// <summary>
    /// ドメインマスター
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [ComVisible(true)]
    public struct DomainStruct
    {
        /// <summary>
        /// ドメイン名
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Domain;
    }
}
