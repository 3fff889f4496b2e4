using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;

namespace IXSALIA.TMWeb.TMWebCore
{
    /// <summary>
    /// Encrypts stored secrets (e.g. the mail password) with AES-256. The key is made once from a
    /// random number generator and kept in a key file in the machine-wide application data folder
    /// of the program, next to its documents. An encrypted value is the random IV followed by the
    /// cipher text; strings are encrypted as UTF-8 and given as Base64.
    /// </summary>
    public class CryptoCore : ICryptoCore
    {
        private const string keyFileName = "CryptoCore.key";
        private const int keySizeInBytes = 32;
        private const int ivSizeInBytes = 16;

        private static readonly ILogger logger = LoggingFactory.CreateLogger<CryptoCore>();
        private static readonly object keyFileLock = new object();

        private readonly Lazy<byte[]> lazyKey = new Lazy<byte[]>(ReadOrCreateKey);

        public IEnumerable<byte> Encrypt(IEnumerable<byte> bytes)
        {
            CheckUtils.EnsureNotNull(bytes);

            using (Aes aes = CreateAes())
            {
                aes.GenerateIV();
                using (var encryptedStream = new MemoryStream())
                {
                    encryptedStream.Write(aes.IV, 0, aes.IV.Length);
                    using (var cryptoStream = new CryptoStream(encryptedStream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plainBytes = bytes.ToArray();
                        cryptoStream.Write(plainBytes, 0, plainBytes.Length);
                    }
                    return encryptedStream.ToArray();
                }
            }
        }

        public string Encrypt(string str)
        {
            CheckUtils.EnsureNotNull(str);

            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(str)).ToArray());
        }

        /// <summary>
        /// Throws when the bytes were not encrypted with the kept key.
        /// </summary>
        public async Task<IEnumerable<byte>> DecryptAsync(IEnumerable<byte> bytes, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(bytes);

            byte[] encryptedBytes = bytes.ToArray();
            if (encryptedBytes.Length < ivSizeInBytes)
            {
                throw new CryptographicException("encrypted data is too short to contain an initialization vector");
            }

            using (Aes aes = CreateAes())
            {
                aes.IV = encryptedBytes.Take(ivSizeInBytes).ToArray();
                using (var encryptedStream = new MemoryStream(encryptedBytes, ivSizeInBytes, encryptedBytes.Length - ivSizeInBytes))
                using (var cryptoStream = new CryptoStream(encryptedStream, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var decryptedStream = new MemoryStream())
                {
                    await cryptoStream.CopyToAsync(decryptedStream, 4096, cancellationToken);
                    return decryptedStream.ToArray();
                }
            }
        }

        public async Task<string> DecryptAsync(string encryptedStr, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(encryptedStr);

            IEnumerable<byte> decryptedBytes = await DecryptAsync(Convert.FromBase64String(encryptedStr), cancellationToken);
            return Encoding.UTF8.GetString(decryptedBytes.ToArray());
        }

        private Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.KeySize = keySizeInBytes * 8;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = lazyKey.Value;
            return aes;
        }

        /// <summary>
        /// The key file is read when it exists; otherwise a new random key is written to it. A key
        /// file of the wrong size throws, so an existing secret is never encrypted with a new key
        /// by accident.
        /// </summary>
        private static byte[] ReadOrCreateKey()
        {
            string directoryPath = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}{Path.DirectorySeparatorChar}" +
                                   $"CalveMex{Path.DirectorySeparatorChar}Calvemex WEB";
            string keyFilePath = Path.Combine(directoryPath, keyFileName);

            lock (keyFileLock)
            {
                if (!File.Exists(keyFilePath))
                {
                    Directory.CreateDirectory(directoryPath);

                    var newKey = new byte[keySizeInBytes];
                    using (var randomNumberGenerator = RandomNumberGenerator.Create())
                    {
                        randomNumberGenerator.GetBytes(newKey);
                    }

                    File.WriteAllBytes(keyFilePath, newKey);
                    logger.Info($"created new key file for stored secrets: {keyFilePath}");
                    return newKey;
                }

                byte[] key = File.ReadAllBytes(keyFilePath);
                if (key.Length != keySizeInBytes)
                {
                    throw new CryptographicException($"key file for stored secrets is invalid: {keyFilePath}");
                }

                return key;
            }
        }
    }
}
