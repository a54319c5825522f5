using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GeneralLib.PasswordUtil
{
    /// <summary>
    /// Reversible encryption of the passwords and values kept in settings files and the registry.
    /// </summary>
    public static class PasswordUtils
    {
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("GeneralLib.PasswordUtil.PasswordUtils"));

        /// <summary>
        /// Encrypts the text (AES, random IV in front) into a Base64 string; "" stays "".
        /// </summary>
        public static string GetEncryptPasswordString(string password)
        {
            if (string.IsNullOrEmpty(password))
                return string.Empty;

            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                using (MemoryStream stream = new MemoryStream())
                {
                    stream.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(password);
                        crypto.Write(plain, 0, plain.Length);
                    }
                    return Convert.ToBase64String(stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Decrypts a string made by GetEncryptPasswordString; "" stays "".
        /// </summary>
        public static string GetDecryptedPasswordString(string encrypted)
        {
            if (string.IsNullOrEmpty(encrypted))
                return string.Empty;

            byte[] data = Convert.FromBase64String(encrypted);
            using (Aes aes = Aes.Create())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.Key = Key;
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
