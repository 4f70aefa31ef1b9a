using System;
using System.Security.Cryptography;
using System.Text;

namespace Pro.Common
{
    /// <summary>
    /// 加密解密(AES, Base64 文本)。Local: 本机客户端之间(启动器 → 客户端)使用的密钥
    /// </summary>
    public class MyEncryptor
    {
        public static readonly MyEncryptor Local = new MyEncryptor("Pro.Client.Local");

        private readonly byte[] _Key;
        private readonly byte[] _IV;

        private MyEncryptor(string aSecret)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(aSecret));
            _Key = hash;
            _IV = MD5.HashData(hash);
        }

        /// <summary>
        /// 加密
        /// </summary>
        public string MyEncryption(string aText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = _Key;
                byte[] data = Encoding.UTF8.GetBytes(aText);
                return Convert.ToBase64String(aes.EncryptCbc(data, _IV));
            }
        }

        /// <summary>
        /// 解密
        /// </summary>
        public string MyDecryption(string aText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = _Key;
                byte[] data = Convert.FromBase64String(aText);
                return Encoding.UTF8.GetString(aes.DecryptCbc(data, _IV));
            }
        }
    }
}
