/*
 * Declares a contract that exposes a public key as a string and converts strings between encrypted
 * and plain form.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.CryptoService
{
    public interface ICryptoService
    {
        string PublicKeyString { get; }

        string Decrypt(string encryptedString);

        string Encrypt(string unencryptedString);
    }
}
