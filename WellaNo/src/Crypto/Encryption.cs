using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Crypto
{
	/// <summary>
	/// Encrypts and decrypts whole files with AES, keyed from EncryptionKey. An encrypted file is
	/// salt (16 bytes), IV (16), the AES-CBC cipher text, and an HMAC-SHA256 (32) of all before it,
	/// so a wrong key or a damaged file is found before anything is written.
	/// </summary>
	public class Encryption
	{
		private const int SaltSize = 16;
		private const int MacSize = 32;
		private string encryptionKey = "";
		private string lastError = "";

		public string EncryptionKey
		{
			get { return encryptionKey; }
			set { encryptionKey = value; }
		}

		public string LastError
		{
			get { return lastError; }
		}

		/// <summary>Derives the AES key (32 bytes) and the MAC key (32 bytes) from the key and salt.</summary>
		private void DeriveKeys(byte[] salt, out byte[] aesKey, out byte[] macKey)
		{
			Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(encryptionKey), salt, 10000);
			aesKey = kdf.GetBytes(32);
			macKey = kdf.GetBytes(32);
		}

		public bool EncryptFile(string source, string destination)
		{
			try
			{
				byte[] salt = new byte[SaltSize];
				new RNGCryptoServiceProvider().GetBytes(salt);
				byte[] aesKey, macKey;
				DeriveKeys(salt, out aesKey, out macKey);
				MemoryStream output = new MemoryStream();
				output.Write(salt, 0, salt.Length);
				using (Aes aes = Aes.Create())
				{
					aes.Key = aesKey;
					output.Write(aes.IV, 0, aes.IV.Length);
					byte[] plain = File.ReadAllBytes(source);
					byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
					output.Write(cipher, 0, cipher.Length);
				}
				byte[] mac = new HMACSHA256(macKey).ComputeHash(output.ToArray());
				output.Write(mac, 0, mac.Length);
				File.WriteAllBytes(destination, output.ToArray());
				lastError = "";
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}

		public bool DecryptFile(string source, string destination)
		{
			try
			{
				byte[] data = File.ReadAllBytes(source);
				if (data.Length < SaltSize + 16 + 16 + MacSize)
				{
					lastError = "The file is not an encrypted file or is damaged.";
					return false;
				}
				byte[] salt = new byte[SaltSize];
				Array.Copy(data, salt, SaltSize);
				byte[] aesKey, macKey;
				DeriveKeys(salt, out aesKey, out macKey);
				byte[] mac = new HMACSHA256(macKey).ComputeHash(data, 0, data.Length - MacSize);
				int diff = 0;
				for (int i = 0; i < MacSize; i++)
					diff |= mac[i] ^ data[data.Length - MacSize + i];
				if (diff != 0)
				{
					lastError = "The password is wrong or the file is damaged.";
					return false;
				}
				using (Aes aes = Aes.Create())
				{
					aes.Key = aesKey;
					byte[] iv = new byte[16];
					Array.Copy(data, SaltSize, iv, 0, 16);
					aes.IV = iv;
					int start = SaltSize + 16;
					byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, start, data.Length - MacSize - start);
					File.WriteAllBytes(destination, plain);
				}
				lastError = "";
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}
	}
}
