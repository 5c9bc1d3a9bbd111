/*
 * Computes a hex digest of text plus an optional salt with MD5, SHA-1, SHA-256, SHA-384 or
 * SHA-512, chosen once in the constructor. Each Hash call creates its own algorithm instance
 * through CreateAlgorithm and disposes it afterwards, so no hashing state is shared between calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using ELMEVEX.Cryptography;

namespace Allaren.Utils
{
    /// <summary>
    /// Hashes text with one of the hashing algorithms: the UTF-8 bytes of the text (and the salt after it, when given),
    /// as lower-case hex.
    /// </summary>
    public sealed class HashManager
    {
        public HashManager(HashAlgorithmType algorithmType)
        {
            AlgorithmType = algorithmType;
        }

        public HashAlgorithmType AlgorithmType { get; }

        public string Hash(string input, string salt)
        {
            // A new instance per call means concurrent Hash calls on one HashManager never share a
            // HashAlgorithm object.
            using (var algorithm = CreateAlgorithm())
            {
                // A null input or salt counts as empty text, and the salt is appended rather than
                // mixed in. For example, input "abc" with salt "x" hashes the UTF-8 bytes of
                // "abcx", and a null salt hashes just "abc".
                var hash = algorithm.ComputeHash(Encoding.UTF8.GetBytes((input ?? string.Empty) + (salt ?? string.Empty)));
                // Each byte becomes two lower-case hex digits ("x2"). A SHA-256 digest of 32 bytes
                // therefore yields 64 characters.
                var sb = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        private HashAlgorithm CreateAlgorithm()
        {
            switch (AlgorithmType)
            {
                case HashAlgorithmType.MD5: return MD5.Create();
                case HashAlgorithmType.SHA1: return SHA1.Create();
                case HashAlgorithmType.SHA256: return SHA256.Create();
                case HashAlgorithmType.SHA384: return SHA384.Create();
                case HashAlgorithmType.SHA512: return SHA512.Create();
                // An enum value outside the five handled cases throws NotSupportedException
                // carrying that value's name, and it does so only when Hash is called.
                default: throw new NotSupportedException(AlgorithmType.ToString());
            }
        }
    }
}
