using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ELMEVEX.Cryptography;

namespace Allaren.Utils
{
    /// <summary>
    /// Provides access to symmetric algorithms functions.
    /// </summary>
    public sealed class SymmetricCipher : IDisposable
    {
        private readonly bool m_needDispose;
        private SymmetricAlgorithm m_algorithm;
        private Encoding _encoding;

        /// <summary>
        /// Gets or sets encoding.
        /// </summary>
        public Encoding Encoding
        {
            get => _encoding ?? Encoding.UTF8;
            set
            {
                VendoGuard.ArgumentNotNull(value, nameof(value));
                _encoding = value;
            }
        }
        /// <summary>
        /// Algorithm type.
        /// </summary>
        public SymmetricAlgorithmType AlgorithmType { get; }

        /// <summary>
        /// Initialize instance of the SymmetricCipher class.
        /// </summary>
        /// <param name="algorithm">SymmetricAlgorithm to encrypt or decrypt.</param>
        public SymmetricCipher(SymmetricAlgorithm algorithm)
        {
            VendoGuard.ArgumentNotNull(algorithm, nameof(algorithm));

            m_needDispose = false;
            m_algorithm = algorithm;

            if (algorithm is Aes)
                AlgorithmType = SymmetricAlgorithmType.AES;
            else if (algorithm is DESCryptoServiceProvider)
                AlgorithmType = SymmetricAlgorithmType.DES;
            else if (algorithm is TripleDESCryptoServiceProvider)
                AlgorithmType = SymmetricAlgorithmType.TripleDES;
            else if (algorithm is RijndaelManaged)
                AlgorithmType = SymmetricAlgorithmType.Rijndael;
            else AlgorithmType = SymmetricAlgorithmType.Unknown;
        }
        /// <summary>
        /// Initialize instance of the SymmetricCipher class with the specified algorithmType.
        /// </summary>
        /// <param name="algorithmType">Algorithm to create.</param>
        public SymmetricCipher(SymmetricAlgorithmType algorithmType)
        {
            m_needDispose = true;
            AlgorithmType = algorithmType;

            switch (algorithmType)
            {
                case SymmetricAlgorithmType.AES:
                    m_algorithm = Aes.Create();
                    break;
                case SymmetricAlgorithmType.DES:
                    m_algorithm = DES.Create();
                    break;
                case SymmetricAlgorithmType.TripleDES:
                    m_algorithm = TripleDES.Create();
                    break;
                case SymmetricAlgorithmType.Rijndael:
                    m_algorithm = Rijndael.Create();
                    break;
                default:
                    VendoGuard.ThrowNotSupportedArgumentValue(algorithmType, nameof(algorithmType));
                    break;
            }
        }

        /// <summary>
        /// Encrypt the specified value.
        /// </summary>
        /// <param name="value">The value to encrypt.</param>
        /// <param name="password">The password.</param>
        /// <param name="salt">The salt to key encrypt, must be None or at least eight characters in length.</param>
        /// <returns>Based64 encrypted value.</returns>
        public string EncryptUsingBase64(string value, string password, string salt = null)
        {
            using (var encryptor = CreateEncryptor(password, salt))
            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                using (var writer = new StreamWriter(cryptoStream, Encoding))
                    writer.Write(value);

                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }
        /// <summary>
        /// Decrypt the specified value.
        /// </summary>
        /// <param name="value">The value to decrypt.</param>
        /// <param name="password">The password.</param>
        /// <param name="salt">The salt to key encrypt, must be None or at least eight characters in length.</param>
        public string DecryptUsingBase64(string value, string password, string salt = null)
        {
            using (var decryptor = CreateDecryptor(password, salt))
            using (var memoryStream = new MemoryStream(Convert.FromBase64String(value)))
            using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
            using (var reader = new StreamReader(cryptoStream, Encoding))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Encrypt the specified sourceFileName and writes result to destinationFileName.
        /// </summary>
        /// <param name="sourceFileName">Path to source file.</param>
        /// <param name="destinationFileName">Path to destination file.</param>
        /// <param name="password">The password.</param>
        /// <param name="salt">The salt to key encrypt, must be None or at least eight characters in length.</param>
        public void EncryptFile(string sourceFileName, string destinationFileName, string password, string salt = null)
        {
            using (var inputStream = File.OpenRead(sourceFileName))
            using (var outputStream = File.Create(destinationFileName))
                Encrypt(inputStream, outputStream, password, salt);
        }
        /// <summary>
        /// Decrypt the specified sourceFileName and writes result to destinationFileName.
        /// </summary>
        /// <param name="sourceFileName">Path to source file.</param>
        /// <param name="destinationFileName">Path to destination file.</param>
        /// <param name="password">The password.</param>
        /// <param name="salt">The salt to key encrypt, must be None or at least eight characters in length.</param>
        public void DecryptFile(string sourceFileName, string destinationFileName, string password, string salt = null)
        {
            using (var inputStream = File.OpenRead(sourceFileName))
            using (var outputStream = File.Create(destinationFileName))
                Decrypt(inputStream, outputStream, password, salt);
        }

        /// <summary>
        /// Encrypt the specified source stream and writes result to destination stream.
        /// </summary>
        /// <param name="source">Source stream to encrypt.</param>
        /// <param name="destination">Destination stream to encrypt to.</param>
        /// <param name="password">The password.</param>
        /// <param name="salt">The salt to key encrypt, must be None or at least eight characters in length.</param>
        public void Encrypt(Stream source, Stream destination, string password, string salt = null)
        {
            using (var encryptor = CreateEncryptor(password, salt))
            {
                var cryptoStream = new CryptoStream(destination, encryptor, CryptoStreamMode.Write);
                source.CopyTo(cryptoStream);
                cryptoStream.FlushFinalBlock();
            }
        }
        /// <summary>
        /// Decrypt the specified source stream and writes result to destination stream.
        /// </summary>
        /// <param name="source">Source stream to decrypt.</param>
        /// <param name="destination">Destination stream to decrypt to.</param>
        /// <param name="password">The password.</param>
        /// <param name="salt">The salt to key encrypt, must be None or at least eight characters in length.</param>
        public void Decrypt(Stream source, Stream destination, string password, string salt = null)
        {
            using (var decryptor = CreateDecryptor(password, salt))
            using (var cryptoStream = new CryptoStream(source, decryptor, CryptoStreamMode.Read))
                cryptoStream.CopyTo(destination);
        }

        private ICryptoTransform CreateEncryptor(string password, string salt)
        {
            return CreateTransform(password, salt, false);
        }
        private ICryptoTransform CreateDecryptor(string password, string salt)
        {
            return CreateTransform(password, salt, true);
        }
        private ICryptoTransform CreateTransform(string password, string salt, bool decryptor)
        {
            VendoGuard.ArgumentNotNullOrEmpty(password, nameof(password));

            if (salt == null || salt.Length < 8)
                salt = (salt ?? string.Empty) + "SALT_PLACEHOLDER";

            var der = new Rfc2898DeriveBytes(Encoding.GetBytes(password), Encoding.GetBytes(salt), 1000);
            var key = der.GetBytes(m_algorithm.KeySize >> 3);
            var iv = der.GetBytes(m_algorithm.BlockSize >> 3);
            der.Dispose();

            if (!decryptor)
                return m_algorithm.CreateEncryptor(key, iv);
            return m_algorithm.CreateDecryptor(key, iv);
        }

        /// <summary>
        /// Release all resources used by SymmetricCipher.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Release the unmanaged resources used by SymmetricCipher and optionally releases the managed resources.
        /// </summary>
        // ReSharper disable once FlagArgument
        private void Dispose(bool disposing)
        {
            if (m_needDispose && disposing && m_algorithm != null)
            {
                try
                {
                    m_algorithm.Dispose();
                }
                finally
                {
                    m_algorithm = null;
                }
            }
        }

        /// <summary>
        /// Encrypt the specified value using algorithm.
        /// </summary>
        /// <param name="algorithm">Instance of new SymmetricAlgorithm object to encrypt.</param>
        /// <param name="value">The value to encrypt.</param>
        /// <param name="password">The password.</param>
        /// <param name="salt">The salt to key encrypt, must be None or at least eight characters in length.</param>
        /// <returns>Based64 encrypted value.</returns>
        public static string EncryptUsingBase64(SymmetricAlgorithmType algorithm, string value, string password, string salt = null)
        {
            using (var c = new SymmetricCipher(algorithm))
                return c.EncryptUsingBase64(value, password, salt);
        }
        /// <summary>
        /// Decrypt the specified value using algorithm.
        /// </summary>
        /// <param name="algorithm">Instance of new SymmetricAlgorithm object to decrypt.</param>
        /// <param name="value">The value to decrypt.</param>
        /// <param name="password">The password.</param>
        /// <param name="salt">The salt to key encrypt, must be None or at least eight characters in length.</param>
        /// <returns>Decrypted value.</returns>
        public static string DecryptUsingBase64(SymmetricAlgorithmType algorithm, string value, string password, string salt = null)
        {
            using (var c = new SymmetricCipher(algorithm))
                return c.DecryptUsingBase64(value, password, salt);
        }

        /// <summary>
        /// Encrypt the specified sourceFileName using new instance of SymmetricAlgorithm object and writes result to destinationFileName.
        /// </summary>
        /// <param name="algorithm">Instance of new SymmetricAlgorithm object to encrypt.</param>
        /// <param name="sourceFileName">Path to source file.</param>
        /// <param name="destinationFileName">Path to destination file.</param>
        /// <param name="password">The password.</param>
        /// <param name="salt">The salt to key encrypt, must be None or at least eight characters in length.</param>
        public static void EncryptFile(SymmetricAlgorithmType algorithm, string sourceFileName, string destinationFileName, string password, string salt = null)
        {
            using (var c = new SymmetricCipher(algorithm))
                c.EncryptFile(sourceFileName, destinationFileName, password, salt);
        }
        /// <summary>
        /// Decrypt the specified sourceFileName using new instance of SymmetricAlgorithm object and writes result to destinationFileName.
        /// </summary>
        /// <param name="algorithm">Instance of new SymmetricAlgorithm object to encrypt.</param>
        /// <param name="sourceFileName">Path to source file.</param>
        /// <param name="destinationFileName">Path to destination file.</param>
        /// <param name="password">The password.</param>
        /// <param name="salt">The salt to key encrypt, must be None or at least eight characters in length.</param>
        public static void DecryptFile(SymmetricAlgorithmType algorithm, string sourceFileName, string destinationFileName, string password, string salt = null)
        {
            using (var c = new SymmetricCipher(algorithm))
                c.DecryptFile(sourceFileName, destinationFileName, password, salt);
        }

        /// <summary>
        /// Encrypt the specified source stream using new instance of SymmetricAlgorithm object and writes result to destination stream.
        /// </summary>
        /// <param name="algorithm">Instance of new SymmetricAlgorithm object to encrypt.</param>
        /// <param name="source">Source stream to encrypt.</param>
        /// <param name="destination">Destination stream to encrypt to.</param>
        /// <param name="password">The password.</param>
        /// <param name="salt">The salt to key encrypt, must be None or at least eight characters in length.</param>
        public static void Encrypt(SymmetricAlgorithmType algorithm, Stream source, Stream destination, string password, string salt = null)
        {
            using (var c = new SymmetricCipher(algorithm))
                c.Encrypt(source, destination, password, salt);
        }
        /// <summary>
        /// Decrypt the specified source stream using new instance of SymmetricAlgorithm object and writes result to destination stream.
        /// </summary>
        /// <param name="algorithm">Instance of new SymmetricAlgorithm object to encrypt.</param>
        /// <param name="source">Source stream to encrypt.</param>
        /// <param name="destination">Destination stream to encrypt to.</param>
        /// <param name="password">The password.</param>
        /// <param name="salt">The salt to key encrypt, must be None or at least eight characters in length.</param>
        public static void Decrypt(SymmetricAlgorithmType algorithm, Stream source, Stream destination, string password, string salt = null)
        {
            using (var c = new SymmetricCipher(algorithm))
                c.Decrypt(source, destination, password, salt);
        }
    }
}
