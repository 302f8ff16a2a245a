/*
 * Internal two-value enum that picks encryption or decryption.
 */
namespace Ionic.Zip
{
    internal enum CryptoMode
    {
        Encrypt,
        Decrypt
    }
}
