namespace ELMEVEX.Cryptography
{
    /// <summary>
    /// Represents available symmetric encryption/decryption algorithms.
    /// </summary>
    public enum SymmetricAlgorithmType : int
    {
        Unknown = 0,
        AES,
        DES,
        TripleDES,
        Rijndael
    }

    /// <summary>
    /// Represents available hashing algorithms.
    /// </summary>
    public enum HashAlgorithmType : int
    {
        Unknown = 0,
        MD5,
        SHA1,
        SHA256,
        SHA384,
        SHA512
    }
}
