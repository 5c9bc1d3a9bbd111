/*
 * Declares async hashing and symmetric encryption over byte arrays: an MD5 digest returned as a
 * string, and password-based AES and Rijndael encrypt and decrypt pairs.
 */
using JetBrains.Annotations;
using System.Threading.Tasks;

namespace Allaren.Security
{
    [PublicAPI]
    public interface IAllarenCryptographyManager
    {
        Task<string> Md5Async(byte[] value);

        Task<byte[]> AesEncryptAsync(byte[] value, string password);
        Task<byte[]> AesDecryptAsync(byte[] value, string password);

        Task<byte[]> RijndaelEncryptAsync(byte[] value, string password);
        Task<byte[]> RijndaelDecryptAsync(byte[] value, string password);
    }
}
