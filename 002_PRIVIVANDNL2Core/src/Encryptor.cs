using System;
using System.IO;
using System.Security.Cryptography;

namespace PRIVIVAN.DNL2.Core
{
	/// <summary>
	/// Password-based symmetric decryption: the key and the IV come from the password and salt
	/// through PBKDF2 (Rfc2898DeriveBytes), the cipher runs in CBC mode with PKCS7 padding.
	/// </summary>
	public class Encryptor
	{
		public enum Algorithm
		{
			AES
		}

		public enum KeySizes
		{
			Bits128 = 128,
			Bits192 = 192,
			Bits256 = 256
		}

		private readonly byte[] _key;
		private readonly byte[] _iv;

		/// <summary>
		/// The salt must be at least 8 bytes long, or Rfc2898DeriveBytes throws.
		/// </summary>
		public Encryptor(Algorithm algorithm, KeySizes keySize, string password, byte[] salt)
		{
			using (var kdf = new Rfc2898DeriveBytes(password, salt))
			{
				_key = kdf.GetBytes((int)keySize / 8);
				_iv = kdf.GetBytes(16);
			}
		}

		/// <summary>
		/// Reads the stream to its end and returns the plaintext; a wrong password or a damaged
		/// file throws CryptographicException.
		/// </summary>
		public byte[] Decrypt(Stream input)
		{
			using (var aes = Aes.Create())
			using (var decryptor = aes.CreateDecryptor(_key, _iv))
			using (var crypto = new CryptoStream(input, decryptor, CryptoStreamMode.Read))
			using (var plain = new MemoryStream())
			{
				crypto.CopyTo(plain);
				return plain.ToArray();
			}
		}
	}
}
