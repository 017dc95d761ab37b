using System;
using System.Security.Cryptography;
using System.Text;

namespace Encryption
{
    /// <summary>
    /// AES with a key derived from the pass phrase (PBKDF2, SHA256, random salt) and a random IV;
    /// the result is Base64 of salt, IV and ciphertext.
    /// </summary>
    public static class StringCipher
    {
        private const int Iterations = 10000;

        public static string Encrypt(string plainText, string passPhrase)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(16);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Rfc2898DeriveBytes.Pbkdf2(passPhrase, salt, Iterations, HashAlgorithmName.SHA256, 32);
                byte[] iv = aes.IV;
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), iv);

                byte[] result = new byte[salt.Length + iv.Length + cipher.Length];
                salt.CopyTo(result, 0);
                iv.CopyTo(result, salt.Length);
                cipher.CopyTo(result, salt.Length + iv.Length);
                return Convert.ToBase64String(result);
            }
        }
    }
}
