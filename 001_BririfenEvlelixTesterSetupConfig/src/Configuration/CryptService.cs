/*
 * Encrypts strings with AES into Base64 text and turns such text back into the original string.
 * Encrypt takes the random IV of a fresh Aes instance, EncryptStringToBytesAes writes the
 * ciphertext and puts that IV in front, and the result is Base64-encoded. Decrypt Base64-decodes,
 * SplitByteArray cuts off the first 16 bytes as IV, and DecryptStringFromBytesAes reads the text
 * back. Both directions use the static key field, so text only decrypts with the key it was
 * encrypted with. Null or whitespace input passes through unchanged in both directions.
 */
using System.Security.Cryptography;

using Common.Logging;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration
{
   public static class CryptService
   {
      private static readonly ILog Logger = LogManager.GetLogger(typeof(CryptService));

      /// <summary>
      /// Shared by every Encrypt and Decrypt call; its 32 bytes make AES run with a 256-bit key.
      /// </summary>
      private static byte[] key = new byte[32];

      public static string Decrypt(string encrypted)
      {
         // Null, empty and whitespace-only values come back as given, so "  " stays "  " and is
         // never Base64-decoded.
         if (string.IsNullOrWhiteSpace(encrypted))
         {
            return encrypted;
         }

         string decrypted = string.Empty;

         try
         {
            using (Aes aesAlg = Aes.Create())
            {
               // Expects the layout Encrypt produces: 16 IV bytes followed by ciphertext. Text
               // that is not valid Base64, or decodes to fewer than 16 bytes, throws here. Exactly
               // 16 bytes leaves an empty ciphertext, which DecryptStringFromBytesAes rejects.
               var splitData = SplitByteArray(System.Convert.FromBase64String(encrypted));
               var iv = splitData.Item1;
               var cipherText = splitData.Item2;

               decrypted = DecryptStringFromBytesAes(cipherText, key, iv);
            }
         }
         catch (System.Exception ex)
         {
            Logger.Error($"CryptService decrypt failed. Cause: '{ex.Message}'");
            Logger.Debug($"StackTrace:{System.Environment.NewLine}{ex.StackTrace}");
            // Failures are logged and then rethrown, so the caller still sees the exception.
            throw;
         }

         return decrypted;
      }

      public static string Encrypt(string original)
      {
         if (string.IsNullOrWhiteSpace(original))
         {
            return original;
         }

         string encrypted = string.Empty;
         try
         {
            using (Aes aesAlg = Aes.Create())
            {
               // Aes.Create generates a random IV for each instance, so encrypting the same text
               // twice gives different output. The IV is stored inside the result so that Decrypt
               // can recover it.
               byte[] encryptMsg = EncryptStringToBytesAes(original, key, aesAlg.IV);

               encrypted = System.Convert.ToBase64String(encryptMsg);
            }
         }
         catch (System.Exception ex)
         {
            Logger.Error($"CryptService encrypt failed. Cause: '{ex.Message}'");
            Logger.Debug($"StackTrace:{System.Environment.NewLine}{ex.StackTrace}");
         }

         // If an exception was caught, this is still the initial string.Empty, so the caller gets
         // "" rather than an exception.
         return encrypted;
      }

      /// <summary>
      /// Returns a new array holding first, then second. For example, a 16-byte IV and 32
      /// ciphertext bytes give 48 bytes, with the ciphertext starting at index 16.
      /// </summary>
      private static byte[] CombineByteArrays(byte[] first, byte[] second)
      {
         byte[] buffer = new byte[first.Length + second.Length];
         System.Buffer.BlockCopy(first, 0, buffer, 0, first.Length);
         System.Buffer.BlockCopy(second, 0, buffer, first.Length, second.Length);
         return buffer;
      }

      private static string DecryptStringFromBytesAes(byte[] cipherText, byte[] key, byte[] initializationVector)
      {
         // An empty array is treated like null and reported as ArgumentNullException.
         if (cipherText == null || cipherText.Length <= 0)
         {
            throw new System.ArgumentNullException("cipherText");
         }

         if (key == null || key.Length <= 0)
         {
            throw new System.ArgumentNullException("key");
         }

         if (initializationVector == null || initializationVector.Length <= 0)
         {
            throw new System.ArgumentNullException("initializationVector");
         }

         string plaintext = null;

         using (Aes aesAlg = Aes.Create())
         {
            aesAlg.Key = key;
            aesAlg.IV = initializationVector;

            ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

            // Reading through the CryptoStream decrypts the data and removes the padding.
            // ReadToEnd decodes the bytes as UTF-8 unless a byte order mark says otherwise, which
            // matches the StreamWriter used in EncryptStringToBytesAes.
            using (System.IO.MemoryStream msDecrypt = new System.IO.MemoryStream(cipherText))
            {
               using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
               {
                  using (System.IO.StreamReader srDecrypt = new System.IO.StreamReader(csDecrypt))
                  {
                     plaintext = srDecrypt.ReadToEnd();
                  }
               }
            }
         }

         return plaintext;
      }

      private static byte[] EncryptStringToBytesAes(string plainText, byte[] key, byte[] initializationVector)
      {
         // Empty text is rejected here, but Encrypt never passes it on because it returns early
         // for such input.
         if (string.IsNullOrEmpty(plainText))
         {
            throw new System.ArgumentNullException("plainText");
         }

         if (key == null || key.Length <= 0)
         {
            throw new System.ArgumentNullException("key");
         }

         if (initializationVector == null || initializationVector.Length <= 0)
         {
            throw new System.ArgumentNullException("initializationVector");
         }

         byte[] encrypted;

         using (Aes aesAlg = Aes.Create())
         {
            aesAlg.Key = key;
            aesAlg.IV = initializationVector;

            ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

            using (System.IO.MemoryStream msEncrypt = new System.IO.MemoryStream())
            {
               using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
               {
                  using (System.IO.StreamWriter swEncrypt = new System.IO.StreamWriter(csEncrypt))
                  {
                     swEncrypt.Write(plainText);
                  }

                  // Read only after the StreamWriter's using block has ended: disposing the writer
                  // flushes and closes the CryptoStream, and that writes the final padded block.
                  // For example, "abc" is 3 UTF-8 bytes and becomes one 16-byte block under the
                  // default PKCS7 padding.
                  encrypted = msEncrypt.ToArray();
               }
            }
         }

         // Putting the IV first gives 16 + 16 = 32 bytes for "abc", which Encrypt turns into 44
         // Base64 characters.
         return CombineByteArrays(initializationVector, encrypted);
      }

      private static System.Tuple<byte[], byte[]> SplitByteArray(byte[] data)
      {
         // 16 is the AES block size, so it matches the length of the IV that
         // EncryptStringToBytesAes writes in front.
         var splitBuffer = new byte[16];
         System.Buffer.BlockCopy(data, 0, splitBuffer, 0, splitBuffer.Length);

         var encrypted = new byte[data.Length - splitBuffer.Length];
         System.Buffer.BlockCopy(data, splitBuffer.Length, encrypted, 0, encrypted.Length);

         return System.Tuple.Create(splitBuffer, encrypted);
      }
   }
}
