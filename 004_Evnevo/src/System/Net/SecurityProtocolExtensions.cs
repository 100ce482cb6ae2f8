/*
 * Constants that alias selected SecurityProtocolType and SslProtocols members, placed in the
 * framework namespaces so code there can name them through these static classes.
 */
namespace System.Net
{
    /// <summary>
    /// セキュリティプロトコル種別の定数
    /// </summary>
    public static class SecurityProtocolTypeExtensions
    {
        public const SecurityProtocolType Tls12 = SecurityProtocolType.Tls12;
        public const SecurityProtocolType Tls11 = SecurityProtocolType.Tls11;
        public const SecurityProtocolType SystemDefault = SecurityProtocolType.SystemDefault;
    }
}

namespace System.Security.Authentication
{
    /// <summary>
    /// SSLプロトコル種別の定数
    /// </summary>
    public static class SslProtocolsExtensions
    {
        public const SslProtocols Tls12 = SslProtocols.Tls12;
        public const SslProtocols Tls11 = SslProtocols.Tls11;
    }
}
