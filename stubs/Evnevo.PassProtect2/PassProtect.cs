// スタンドイン: メーカー独自の暗号化ライブラリ Evnevo.PassProtect2 は入手できないため、
// このツリーが呼ぶ Protect.EncryptStringAES / Decode.DecryptStringAES だけを実装する.
// パスワードから鍵を導出 (Rfc2898DeriveBytes)、IV は毎回乱数、結果は Base64 文字列.
// 失敗時は msg に理由を入れ、戻り値は "" とする.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Evnevo.PassProtect2
{
    /// <summary>
    /// 暗号化
    /// </summary>
    public static class Protect
    {
        /// <summary>
        /// 文字列をAESで暗号化する
        /// </summary>
        /// <param name="src">平文</param>
        /// <param name="password">パスワード</param>
        /// <param name="msg">失敗時の理由</param>
        /// <returns>Base64文字列 (失敗時は "")</returns>
        public static string EncryptStringAES(string src, string password, out string msg)
        {
            msg = string.Empty;
            try
            {
                byte[] salt = new byte[16];
                byte[] iv = new byte[16];
                using (var rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(salt);
                    rng.GetBytes(iv);
                }
                byte[] aesKey, macKey;
                AesKeys.Derive(password, salt, out aesKey, out macKey);
                byte[] plain = Encoding.UTF8.GetBytes(src);
                byte[] cipher;
                using (var aes = Aes.Create())
                using (var enc = aes.CreateEncryptor(aesKey, iv))
                {
                    cipher = enc.TransformFinalBlock(plain, 0, plain.Length);
                }
                byte[] body = salt.Concat(iv).Concat(cipher).ToArray();
                using (var hmac = new HMACSHA256(macKey))
                {
                    return Convert.ToBase64String(body.Concat(hmac.ComputeHash(body)).ToArray());
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// 復号化
    /// </summary>
    public static class Decode
    {
        /// <summary>
        /// EncryptStringAES の結果を復号する
        /// </summary>
        /// <param name="src">Base64文字列</param>
        /// <param name="password">パスワード</param>
        /// <param name="msg">失敗時の理由</param>
        /// <returns>平文 (失敗時は "")</returns>
        public static string DecryptStringAES(string src, string password, out string msg)
        {
            msg = string.Empty;
            try
            {
                byte[] data = Convert.FromBase64String(src);
                if (data.Length < 16 + 16 + 16 + 32)
                {
                    throw new CryptographicException("暗号文が短すぎます");
                }
                byte[] salt = data.Take(16).ToArray();
                byte[] aesKey, macKey;
                AesKeys.Derive(password, salt, out aesKey, out macKey);
                byte[] body = data.Take(data.Length - 32).ToArray();
                using (var hmac = new HMACSHA256(macKey))
                {
                    if (!hmac.ComputeHash(body).SequenceEqual(data.Skip(data.Length - 32)))
                    {
                        throw new CryptographicException("パスワードが一致しません");
                    }
                }
                using (var aes = Aes.Create())
                using (var dec = aes.CreateDecryptor(aesKey, body.Skip(16).Take(16).ToArray()))
                {
                    byte[] plain = dec.TransformFinalBlock(body, 32, body.Length - 32);
                    return Encoding.UTF8.GetString(plain);
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// パスワードからAES鍵とHMAC鍵を導出する
    /// </summary>
    internal static class AesKeys
    {
        internal static void Derive(string password, byte[] salt, out byte[] aesKey, out byte[] macKey)
        {
            using (var kdf = new Rfc2898DeriveBytes(password ?? string.Empty, salt, 1000))
            {
                aesKey = kdf.GetBytes(32);
                macKey = kdf.GetBytes(32);
            }
        }
    }
}
