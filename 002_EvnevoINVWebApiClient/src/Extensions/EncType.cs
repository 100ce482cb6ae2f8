namespace Evnevo.INVWebApi.Client.Extensions
{
    /// <summary>
    /// 暗号化の種類 (Encryption の暗号化パスワードを選ぶ)
    /// </summary>
    public enum EncType
    {
        /// <summary>
        /// DB向け
        /// </summary>
        ToDB,
        /// <summary>
        /// WebKC向け
        /// </summary>
        ToWebKC,
        /// <summary>
        /// 掌人向け
        /// </summary>
        ToScloud,
    }
}
