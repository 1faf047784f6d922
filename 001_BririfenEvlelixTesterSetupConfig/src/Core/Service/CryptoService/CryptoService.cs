/*
 * Encrypts and decrypts short strings with an RSA key pair owned by each CryptoService instance,
 * and exposes the public half as PEM text. The pair is created lazily on the first use of Encrypt,
 * Decrypt or PublicKeyString, and the PEM string is built once from it, so all three share one
 * key. Text encrypted with that public key can be decrypted only through the same instance.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Common.Logging;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.CryptoService
{
	public class CryptoService : ICryptoService
	{
		private readonly Lazy<RSACryptoServiceProvider> _cryptoServiceProvider;

		private readonly Lazy<string> _publicKeyString;

		private static readonly ILog Logger = LogManager.GetLogger<CryptoService>();

		public CryptoService()
		{
			_cryptoServiceProvider = new Lazy<RSACryptoServiceProvider>(() =>
			{
				return new RSACryptoServiceProvider(2048);
			});

			_publicKeyString = new Lazy<string>(() =>
			{
				return KeyExporter.GetPublicKeyAsPemString(_cryptoServiceProvider.Value);
			});
		}

		public string PublicKeyString => _publicKeyString.Value;

		/// <summary>
		/// Expects Base64 of OAEP SHA-1 ciphertext. Null or empty input, bad Base64, or data this
		/// key cannot decrypt all return an empty string, and failures are logged as warnings.
		/// </summary>
		public string Decrypt(string encryptedString)
		{
			if (string.IsNullOrEmpty(encryptedString))
			{
				return string.Empty;
			}
			try
			{
				byte[] bytes = Convert.FromBase64String(encryptedString);
				var data = _cryptoServiceProvider.Value.Decrypt(bytes, RSAEncryptionPadding.OaepSHA1);
				return Encoding.UTF8.GetString(data);
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is CryptographicException || e is DecoderFallbackException)
			{
				Logger.Warn("Error while decrypting string, will return empty string", e);
				return string.Empty;
			}
		}

		/// <summary>
		/// With the 2048-bit key and OAEP SHA-1, one call fits at most 214 bytes of UTF-8 (256 −
		/// 2×20 − 2), and the result is Base64 text.
		/// </summary>
		public string Encrypt(string unencryptedString)
		{
			if (string.IsNullOrEmpty(unencryptedString))
			{
				return string.Empty;
			}
			try
			{
				byte[] bytes = Encoding.UTF8.GetBytes(unencryptedString);
				var encryptedBytes = _cryptoServiceProvider.Value.Encrypt(bytes, RSAEncryptionPadding.OaepSHA1);
				return Convert.ToBase64String(encryptedBytes);
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is CryptographicException || e is DecoderFallbackException)
			{
				Logger.Warn("Error while encrypting string, will return empty string", e);
				return string.Empty;
			}
		}
	}

	internal static class KeyExporter
	{
		/// <summary>
		/// Writes the nested DER parts into separate MemoryStreams from the inside out, so each
		/// part's length is known and encoded before its bytes are copied into the enclosing
		/// stream.
		/// </summary>
		internal static string GetPublicKeyAsPemString(RSACryptoServiceProvider csp)
		{
			RSAParameters parameters = csp.ExportParameters(includePrivateParameters: false);
			using var ms = new MemoryStream();

			var writer = new BinaryWriter(ms);
			writer.Write((byte)0x30); // SEQUENCE
			using var innerStream = new MemoryStream();
			var innerWriter = new BinaryWriter(innerStream);
			innerWriter.Write((byte)0x30); // SEQUENCE
			// The 13 counts what follows in this SEQUENCE: the identifier tag and length (2), its
			// 9 bytes, and the NULL tag and length (2).
			EncodeLength(innerWriter, 13);
			innerWriter.Write((byte)0x06); // OBJECT IDENTIFIER
			byte[] rsaEncryptionOid = new byte[] { 0x2a, 0x86, 0x48, 0x86, 0xf7, 0x0d, 0x01, 0x01, 0x01 };
			EncodeLength(innerWriter, rsaEncryptionOid.Length);
			innerWriter.Write(rsaEncryptionOid);
			innerWriter.Write((byte)0x05); // NULL
			EncodeLength(innerWriter, 0);
			innerWriter.Write((byte)0x03); // BIT STRING
			using var bitStringStream = new MemoryStream();
			var bitStringWriter = new BinaryWriter(bitStringStream);
			bitStringWriter.Write((byte)0x00); // # of unused bits
			bitStringWriter.Write((byte)0x30); // SEQUENCE
			using (var paramsStream = new MemoryStream())
			{
				var paramsWriter = new BinaryWriter(paramsStream);
				EncodeIntegerBigEndian(paramsWriter, parameters.Modulus); // Modulus
				EncodeIntegerBigEndian(paramsWriter, parameters.Exponent); // Exponent
				var paramsLength = (int)paramsStream.Length;
				EncodeLength(bitStringWriter, paramsLength);
				// GetBuffer can be longer than the data it holds, so only Length bytes are copied,
				// here and at each later copy.
				bitStringWriter.Write(paramsStream.GetBuffer(), 0, paramsLength);
			}
			var bitStringLength = (int)bitStringStream.Length;
			EncodeLength(innerWriter, bitStringLength);
			innerWriter.Write(bitStringStream.GetBuffer(), 0, bitStringLength);
			var length = (int)innerStream.Length;
			EncodeLength(writer, length);
			writer.Write(innerStream.GetBuffer(), 0, length);

			var base64 = Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length).ToCharArray();
			var sb = new StringWriter();
			sb.WriteLine("-----BEGIN PUBLIC KEY-----");
			// PEM lines hold 64 characters, and Math.Min sizes the last one; for example, 392
			// characters give six full lines and one line of 8.
			for (var i = 0; i < base64.Length; i += 64)
			{
				sb.WriteLine(base64, i, Math.Min(64, base64.Length - i));
			}
			sb.Write("-----END PUBLIC KEY-----");

			return sb.ToString();
		}

		/// <summary>
		/// Drops leading zero bytes and writes an all-zero value as a single 0. With forceUnsigned,
		/// it prepends 0 when the top bit is set so the two's-complement value stays positive; for
		/// example, {00, 80} becomes 02 02 00 80.
		/// </summary>
		private static void EncodeIntegerBigEndian(BinaryWriter stream, byte[] value, bool forceUnsigned = true)
		{
			stream.Write((byte)0x02); // INTEGER
			var prefixZeros = 0;
			for (var i = 0; i < value.Length; i++)
			{
				if (value[i] != 0)
				{
					break;
				}

				prefixZeros++;
			}

			if (value.Length - prefixZeros == 0)
			{
				EncodeLength(stream, 1);
				stream.Write((byte)0);
			}
			else
			{
				if (forceUnsigned && value[prefixZeros] > 0x7f)
				{
					// Add a prefix zero to force unsigned if the MSB is 1
					EncodeLength(stream, value.Length - prefixZeros + 1);
					stream.Write((byte)0);
				}
				else
				{
					EncodeLength(stream, value.Length - prefixZeros);
				}

				for (var i = prefixZeros; i < value.Length; i++)
				{
					stream.Write(value[i]);
				}
			}
		}

		/// <summary>
		/// Lengths below 0x80 take one byte. Longer ones write 0x80 plus the byte count, then the
		/// bytes big-endian; for example, 270 becomes 82 01 0E.
		/// </summary>
		private static void EncodeLength(BinaryWriter stream, int length)
		{
			if (length < 0)
			{
				throw new ArgumentOutOfRangeException(nameof(length), "Length must be non-negative");
			}

			if (length < 0x80)
			{
				// Short form
				stream.Write((byte)length);
			}
			else
			{
				// Long form
				var temp = length;
				var bytesRequired = 0;
				while (temp > 0)
				{
					temp >>= 8;
					bytesRequired++;
				}

				stream.Write((byte)(bytesRequired | 0x80));
				for (var i = bytesRequired - 1; i >= 0; i--)
				{
					stream.Write((byte)((length >> (8 * i)) & 0xff));
				}
			}
		}
	}
}
