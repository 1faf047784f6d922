// Part of the stand-in for the Diagnosis Platform (a host, not rebuilt): encrypts a secret with
// the RSA public key a caller passes as PEM (SubjectPublicKeyInfo), OAEP with SHA-1, Base64 out.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Evlelix.DiagnosisPlatform
{
    internal static class PublicKeyEncryptor
    {
        internal static string Encrypt(string publicKeyPem, string text)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(ReadPublicKey(publicKeyPem));
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), true));
            }
        }

        private static RSAParameters ReadPublicKey(string publicKeyPem)
        {
            var base64 = string.Concat((publicKeyPem ?? string.Empty).Split('\n').Select(l => l.Trim()).Where(l => !l.StartsWith("-----", StringComparison.Ordinal)));
            var der = Convert.FromBase64String(base64);
            var position = 0;

            ReadHeader(der, ref position, 0x30); // SubjectPublicKeyInfo
            var algorithmLength = ReadHeader(der, ref position, 0x30); // algorithm, skipped
            position += algorithmLength;
            ReadHeader(der, ref position, 0x03); // subjectPublicKey
            position++; // unused bits
            ReadHeader(der, ref position, 0x30); // RSAPublicKey

            return new RSAParameters
            {
                Modulus = ReadInteger(der, ref position),
                Exponent = ReadInteger(der, ref position)
            };
        }

        private static byte[] ReadInteger(byte[] der, ref int position)
        {
            var length = ReadHeader(der, ref position, 0x02);
            var value = der.Skip(position).Take(length).SkipWhile(b => b == 0).ToArray();
            position += length;
            return value;
        }

        /// <summary>Reads a DER tag and length; returns the length of the content that follows.</summary>
        private static int ReadHeader(byte[] der, ref int position, byte tag)
        {
            if (position >= der.Length || der[position++] != tag)
            {
                throw new CryptographicException("The public key is not an RSA public key in PEM form.");
            }

            int length = der[position++];
            if (length >= 0x80)
            {
                var count = length & 0x7f;
                length = 0;
                for (var i = 0; i < count; i++)
                {
                    length = (length << 8) | der[position++];
                }
            }

            return length;
        }
    }
}
