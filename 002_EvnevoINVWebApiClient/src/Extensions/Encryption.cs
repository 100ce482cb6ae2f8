/*
 * Provides string extension methods that encrypt and decrypt according to EncType. ToDB and
 * ToWebKC go through the PassProtect2 library's AES string helpers, using a password picked from
 * EncPassPairs. ToScloud uses a local AES routine (128-bit key and block, CBC, PKCS7) whose key
 * and IV are both derived from a fixed password, so equal input always yields equal ciphertext.
 * The local routine reports failures as an empty string plus an error message in the out parameter
 * rather than as an exception, and an unknown EncType throws ArgumentException.
 */
using Evnevo.PassProtect2;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.Text;

namespace Evnevo.INVWebApi.Client.Extensions
{
    public static class Encryption
    {
        private static readonly string ENC_PASS_TODB = "YOUR_DB_ENCRYPTION_PASSWORD";
        private static readonly string ENC_PASS_TOSCD = "YOUR_SCD_ENCRYPTION_PASSWORD";
        /// <summary>
        /// Number of attempts the IACC helpers make. At 1 each call is made once; a larger value
        /// repeats the call while it returns an empty string.
        /// </summary>
        private static readonly int DEC_RETRY_CNT = 1;
        /// <summary>
        /// Maps each supported EncType to its password, with ToDB and ToWebKC sharing the same
        /// entry. An EncType missing from this map throws KeyNotFoundException in the IACC helpers.
        /// </summary>
        private static readonly ReadOnlyDictionary<EncType, string> EncPassPairs =
            new ReadOnlyDictionary<EncType, string>(
                new Dictionary<EncType, string>()
                {
                    { EncType.ToDB,ENC_PASS_TODB},
                    { EncType.ToWebKC,ENC_PASS_TODB},
                    { EncType.ToScloud,ENC_PASS_TOSCD}
                }
             );

        public static string Encrypt(this string src, EncType enc, out string errMsg)
        {
            errMsg = string.Empty;
            string ret = string.Empty;
            switch (enc)
            {
                case EncType.ToDB:
                case EncType.ToWebKC:
                    // Both types share one routine, and enc only selects the password.
                    ret = EncryptToIACC(enc, src, out errMsg);
                    break;
                case EncType.ToScloud:
                    ret = EncrypToSCD(src, out errMsg);
                    break;
                default:
                    throw new ArgumentException(@"不正な暗号化タイプ");
            }
            return ret;
        }

        /// <summary>
        /// 復号化
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string Decrypt(this string src, EncType enc, out string errMsg)
        {
            errMsg = string.Empty;
            string ret = string.Empty;
            switch (enc)
            {
                case EncType.ToDB:
                case EncType.ToWebKC:
                    ret = DecryptToIACC(enc, src, out errMsg);
                    break;
                case EncType.ToScloud:
                    ret = DecryptToSCD(src, out errMsg);
                    break;
                default:
                    throw new ArgumentException("不正な暗号化タイプ");
            }
            return ret;
        }

        /// <summary>
        /// 暗号化 To掌人
        /// </summary>
        /// <param name="src"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        private static string EncrypToSCD(string src, out string errMsg)
        {
            string encryptedText = string.Empty;
            errMsg = string.Empty;
            string password = EncPassPairs[EncType.ToScloud];

            RijndaelManaged rijndaelManaged = InitRijndael();

            //Assign the password, key size, block size to the class instance
            byte[] encryptedBytes = null;

            try
            {
                byte[] key, iv;
                // Key and IV are re-derived from the same password on every call, so decryption
                // reproduces them without storing anything.
                GenerateKeyFromPassword(password, rijndaelManaged.KeySize, out key, rijndaelManaged.BlockSize, out iv);
                rijndaelManaged.Key = key;
                rijndaelManaged.IV = iv;

                // For example, "abc" is 3 UTF-8 bytes, which PKCS7 pads to one 16-byte block that
                // Base64-encodes to 24 characters.
                byte[] plainTextBytes = Encoding.UTF8.GetBytes(src);

                using (var encryptor = rijndaelManaged.CreateEncryptor())
                {
                    encryptedBytes = encryptor.TransformFinalBlock(plainTextBytes, 0, plainTextBytes.Length);
                }

            }
            catch (Exception e)
            {
                errMsg = e.Message;
                return string.Empty;
            }

            // '/' is swapped for ';' so the text carries no slash. Base64 never produces ';', so
            // DecryptToSCD can swap it back without ambiguity.
            return Convert.ToBase64String(encryptedBytes).Replace(@"/", ";");
        }

        private static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
        {
            // NOTE: Normally you'd just use a random salt
            // We don't want that behaviour, so we're working 
            // with a known/required salt and iterations value
            // a unique salt prevents dictionary attacks from being useful

            byte[] salt = Encoding.UTF8.GetBytes(password); // must use same bytes each DecryptString call

            // The salt is the password's own UTF-8 bytes, so with 1000 iterations the same
            // password always gives the same key and IV.
            var derivedBytes = new Rfc2898DeriveBytes(password, salt);
            derivedBytes.IterationCount = 1000;
            // The key is taken first and the IV from the following bytes of the same stream, 16
            // then 16 bytes for 128-bit sizes. Swapping that order would make existing ciphertext
            // undecryptable.
            key = derivedBytes.GetBytes(keySize / 8);
            iv = derivedBytes.GetBytes(blockSize / 8);
        }

        private static RijndaelManaged InitRijndael()
        {
            return new RijndaelManaged()
            {
                BlockSize = 128,
                KeySize = 128,
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7
            };
        }

        /// <summary>
        /// 復号化 To掌人
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        private static string DecryptToSCD(string src, out string errMsg)
        {
            string password = EncPassPairs[EncType.ToScloud];
            // Undoes the '/'-to-';' swap made when encrypting, before Base64 decoding.
            src = src.Replace(@";", @"/");

            errMsg = string.Empty;
            RijndaelManaged rijndaelManaged = InitRijndael();

            byte[] decryptedBytes = null;

            try
            {
                byte[] key = null;
                byte[] iv = null;
                GenerateKeyFromPassword(password, rijndaelManaged.KeySize, out key, rijndaelManaged.BlockSize, out iv);
                rijndaelManaged.Key = key;
                rijndaelManaged.IV = iv;

                byte[] encryptedBytes = Convert.FromBase64String(src);

                using (var decryptor = rijndaelManaged.CreateDecryptor())
                {
                    // A wrong password or altered text typically fails the PKCS7 padding check and
                    // lands in the catch, which returns empty together with the message.
                    decryptedBytes = decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
                }
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                return string.Empty;
            }
            return Encoding.UTF8.GetString(decryptedBytes);
        }

        public static string EncryptToIACC(EncType enc, string src, out string strRet)
        {
            // A null input is encrypted as the empty string instead of being passed on.
            if (src == null)
            {
                src = string.Empty;
            }

            string retValue = string.Empty;
            strRet = string.Empty;
            string pass = string.Empty;
            int retryCnt = 0;

            pass = EncPassPairs[enc];

            // With no password the method returns empty without setting strRet.
            if (string.IsNullOrEmpty(pass))
            {
                return retValue;
            }

            // The loop runs at least once and stops at the first non-empty result or after
            // DEC_RETRY_CNT attempts.
            do
            {
                retValue = Protect.EncryptStringAES(src, pass, out strRet);
                retryCnt++;
            } while (retValue == string.Empty && retryCnt < DEC_RETRY_CNT);

            return retValue;
        }

        private static string DecryptToIACC(EncType enc, string src, out string errMsg)
        {
            string retValue = string.Empty;
            errMsg = string.Empty;
            string pass = string.Empty;
            int retryCnt = 0;

            pass = EncPassPairs[enc];

            if (string.IsNullOrEmpty(pass))
            {
                return retValue;
            }

            do
            {
                // errMsg carries the library's message from the last attempt only.
                retValue = Decode.DecryptStringAES(src, pass, out errMsg);
                retryCnt++;
            } while (retValue == string.Empty && retryCnt < DEC_RETRY_CNT);

            return retValue;
        }

    }
}
