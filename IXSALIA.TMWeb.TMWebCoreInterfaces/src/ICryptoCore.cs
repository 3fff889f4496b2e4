namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    /// <summary>
    /// Represents an interface for <see cref="ICryptoCore"/> functions.
    /// </summary>
    public interface ICryptoCore
    {
        /// <summary>
        /// Encrypts the specified byte sequence.
        /// </summary>
        /// <param name="bytes">Byte sequence which is to be encrypted.</param>
        /// <returns><paramref name="bytes"/> as encrypted form.</returns>
        System.Collections.Generic.IEnumerable<byte> Encrypt(System.Collections.Generic.IEnumerable<byte> bytes);

        /// <summary>
        /// Encrypts the specified string.
        /// </summary>
        /// <param name="str">String which is to be encrypted.</param>
        /// <returns><paramref name="str"/> as encrypted form.</returns>
        string Encrypt(string str);

        /// <summary>
        /// Decrypts the specified byte sequence asynchronously.
        /// </summary>
        /// <param name="bytes">Byte sequence which is to be decrypted.</param>
        /// <param name="cancellationToken">Optional. <see cref="System.Threading.CancellationToken"/> to use.</param>
        /// <remarks>This function may be called asynchronously.</remarks>
        /// <returns><paramref name="bytes"/> as decrypted form.</returns>
        System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<byte>> DecryptAsync(System.Collections.Generic.IEnumerable<byte> bytes, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Decrypts the specified encrypted string asynchronously.
        /// </summary>
        /// <param name="encryptedStr">Encrypted string which is to be decrypted.</param>
        /// <param name="cancellationToken">Optional. <see cref="System.Threading.CancellationToken"/> to use.</param>
        /// <remarks>This function may be called asynchronously.</remarks>
        /// <returns><paramref name="encryptedStr"/> as decrypted form.</returns>
        System.Threading.Tasks.Task<string> DecryptAsync(string encryptedStr, System.Threading.CancellationToken cancellationToken = default);
    }
}
