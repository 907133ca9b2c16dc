using System;
using System.Security.Cryptography;
using System.Text;

namespace Weldaren
{
	/// <summary>
	/// AES (CBC, PKCS7) keyed by the common key, the bytes of the server's URL-safe Base64
	/// common_key (16, 24 or 32 bytes). A message is a fresh random IV followed by the cipher text,
	/// written as URL-safe Base64 so it can stand in a query unescaped.
	/// </summary>
	public class WeldarenAes
	{
		private byte[] _key;

		public void SetKey(byte[] key)
		{
			_key = key;
		}

		public string Encrypt(string plain)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = _key;
				byte[] iv = RandomNumberGenerator.GetBytes(16);
				byte[] body = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), iv);
				byte[] data = new byte[iv.Length + body.Length];
				iv.CopyTo(data, 0);
				body.CopyTo(data, iv.Length);
				return WeldarenBase64.SafeBase64Encode(data);
			}
		}

		/// <summary>
		/// Returns null when the text is not a message under this key.
		/// </summary>
		public string Decrypt(string text)
		{
			try
			{
				byte[] data = WeldarenBase64.SafeBase64Decode(text.Trim());
				using (Aes aes = Aes.Create())
				{
					aes.Key = _key;
					return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
				}
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
