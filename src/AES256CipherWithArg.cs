/*
 * Encrypts and decrypts strings with AES-256-CBC under two 32-byte keys that PBKDF2-SHA256 derives
 * from the password with a fixed salt and 10000 iterations. encryptString makes the IV from the
 * first 16 bytes of an HMAC-SHA256 of the UTF-8 text, then returns Base64 of IV followed by the
 * ciphertext. decryptString splits that IV off, decrypts, and recomputes the HMAC of the result.
 * It returns the text only when that HMAC matches the stored IV, and returns null on any failure.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace CalraDex
{
    /// <summary>
    /// AES-256 under a key derived from a password. The same text always gives the same
    /// ciphertext, because rows and JSON keys are looked up by their encrypted form: the IV is an
    /// HMAC of the text, so it also tells whether a value is ciphertext under this key.
    /// Output is Base64 followed by one "\n".
    /// </summary>
    public class AES256CipherWithArg
    {
        private static readonly byte[] SALT = Encoding.UTF8.GetBytes("CalraDex.AES256Cipher");
        private byte[] mAesKey;
        private byte[] mMacKey;

        public AES256CipherWithArg(string password)
        {
            // The first 32 bytes become the AES key and the next 32 the MAC key, so the call
            // order, salt and iteration count must stay fixed or stored ciphertext stops
            // decrypting.
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, SALT, 10000, HashAlgorithmName.SHA256))
            {
                mAesKey = kdf.GetBytes(32);
                mMacKey = kdf.GetBytes(32);
            }
        }

        public string encryptString(string plain)
        {
            byte[] plainBytes = Encoding.UTF8.GetBytes(plain);
            byte[] iv = createIv(plainBytes);
            using (Aes aes = createAes(iv))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                // PKCS7 always adds 1 to 16 bytes: 5 bytes of text give a 16-byte body and 16
                // bytes give 32, so even an empty string yields 16.
                byte[] body = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);
                byte[] all = new byte[iv.Length + body.Length];
                Buffer.BlockCopy(iv, 0, all, 0, iv.Length);
                Buffer.BlockCopy(body, 0, all, iv.Length, body.Length);
                // The empty-string case gives 32 bytes, which is 44 Base64 characters plus the
                // newline. FromBase64String skips that newline as whitespace.
                return Convert.ToBase64String(all) + "\n";
            }
        }

        /// <summary>
        /// 復号できない(null、Base64でない、別の鍵の暗号文)ときはnullを返す
        /// </summary>
        public string decryptString(string base64String)
        {
            try
            {
                byte[] all = Convert.FromBase64String(base64String);
                // Anything shorter than an IV plus one block, or not whole blocks, cannot come
                // from encryptString.
                if (all.Length < 32 || all.Length % 16 != 0)
                {
                    return null;
                }
                byte[] iv = new byte[16];
                Buffer.BlockCopy(all, 0, iv, 0, 16);
                using (Aes aes = createAes(iv))
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    // Under another key, the padding check usually throws, which the catch turns
                    // into null.
                    byte[] plainBytes = decryptor.TransformFinalBlock(all, 16, all.Length - 16);
                    byte[] check = createIv(plainBytes);
                    int diff = 0;
                    for (int i = 0; i < 16; i++)
                    {
                        // Every byte is compared before deciding. diff stays 0 only if all 16
                        // match.
                        diff |= check[i] ^ iv[i];
                    }
                    return diff == 0 ? Encoding.UTF8.GetString(plainBytes) : null;
                }
            }
            catch (Exception)
            {
                // Null input and bad Base64 also end here.
                return null;
            }
        }

        /// <summary>
        /// Only 16 of the 32 HMAC bytes are kept, to fit the AES block size.
        /// </summary>
        private byte[] createIv(byte[] plainBytes)
        {
            using (HMACSHA256 hmac = new HMACSHA256(mMacKey))
            {
                byte[] iv = new byte[16];
                Buffer.BlockCopy(hmac.ComputeHash(plainBytes), 0, iv, 0, 16);
                return iv;
            }
        }

        private Aes createAes(byte[] iv)
        {
            Aes aes = Aes.Create();
            aes.Key = mAesKey;
            aes.IV = iv;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }
    }
}
