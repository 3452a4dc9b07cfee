/*
 * Encrypts and decrypts strings with a passphrase. A 256-bit key is derived with PBKDF2
 * (Rfc2898DeriveBytes) from a fresh random salt, and the text is encrypted with Rijndael in CBC
 * mode under a fresh random IV. Salt, IV and cipher bytes are packed into one Base64 string, which
 * Decrypt splits apart again.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
namespace ElsaFen.Serialization
{
	public static class SerializationEncryption
	{
		/// <summary>
		/// Used both as the key size and as the Rijndael block size, in bits; Keysize / 8 gives the
		/// 32-byte length of the key, salt and IV.
		/// </summary>
		private const int Keysize = 256;
		private const int DerivationIterations = 1000;

		public static string Encrypt(string plainText, string passPhrase) 
		{     
			var saltStringBytes = Generate256BitsOfRandomEntropy();
			var ivStringBytes = Generate256BitsOfRandomEntropy();
			var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
			var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations);
			var keyBytes = password.GetBytes(Keysize / 8);
			
			using (var symmetricKey = new RijndaelManaged())
	 		{
				symmetricKey.BlockSize = Keysize;
				symmetricKey.Mode = CipherMode.CBC;
				symmetricKey.Padding = PaddingMode.PKCS7;
				using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes))
				{
					using (var memoryStream = new MemoryStream())
					{
						using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
						{
							cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
							cryptoStream.FlushFinalBlock();
							// The output layout is salt (32 bytes), then IV (32 bytes), then
							// cipher bytes. For a 5-byte UTF-8 text, PKCS7 pads to one 32-byte
							// block, so the 96 bytes become 128 Base64 characters.
							var cipherTextBytes = saltStringBytes;
							cipherTextBytes = cipherTextBytes.Concat(ivStringBytes).ToArray();
							cipherTextBytes = cipherTextBytes.Concat(memoryStream.ToArray()).ToArray();
							memoryStream.Close();
							cryptoStream.Close();
							return Convert.ToBase64String(cipherTextBytes);
						}
					}
				}
			}
		}

		public static string Decrypt(string cipherText, string passPhrase)
		{
			// Throws FormatException if the input is not valid Base64; the slices below assume the
			// layout written by Encrypt.
			var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
			var saltStringBytes = cipherTextBytesWithSaltAndIv.Take(Keysize / 8).ToArray();
			var ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
			var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip((Keysize / 8) * 2).Take(cipherTextBytesWithSaltAndIv.Length - ((Keysize / 8) * 2)).ToArray();
			var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations);
			var keyBytes = password.GetBytes(Keysize / 8);
			using (var symmetricKey = new RijndaelManaged())
			{
				symmetricKey.BlockSize = Keysize;
				symmetricKey.Mode = CipherMode.CBC;
				symmetricKey.Padding = PaddingMode.PKCS7;
				using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes))
				{
					using (var memoryStream = new MemoryStream(cipherTextBytes))
					{
						using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
						{
							// PKCS7 always adds padding, so the cipher length is never smaller
							// than the plain length and this buffer is large enough;
							// decryptedByteCount trims the unused tail.
							var plainTextBytes = new byte[cipherTextBytes.Length];
							var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
							memoryStream.Close();
							cryptoStream.Close();
							return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
						}
					}
				}
			}
		}

		/// <summary>
		/// Called twice per Encrypt, so salt and IV differ each time and the same text and
		/// passphrase yield different output.
		/// </summary>
		private static byte[] Generate256BitsOfRandomEntropy() 
		{
			var randomBytes = new byte[32]; 
			using (var rngCsp = new RNGCryptoServiceProvider())
			{
				rngCsp.GetBytes(randomBytes);
			}
			return randomBytes;
		}
    }
}
