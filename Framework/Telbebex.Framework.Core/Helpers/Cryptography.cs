using System;
using System.Security.Cryptography;
using System.Text;

namespace Telbebex.Framework.Core.Helpers
{
    /// <summary>
    /// Decrypts the secrets of the local configuration: AES-256 (CBC, PKCS7) over base64 text, with the framework's key.
    /// </summary>
    public static class Cryptography
    {
        private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("Telbebex.Framework"));
        private static readonly byte[] IV = MD5.HashData(Encoding.UTF8.GetBytes("Telbebex.Framework"));

        public static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return cipherText;
            }

            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText), IV));
            }
        }
    }
}
