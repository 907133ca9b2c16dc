/*
 * Converts bytes to and from a URL and filename form of Base64, in which '+' and '/' become '-'
 * and '_' and the '=' padding is dropped. Decoding reverses the character swaps and restores the
 * padding before Convert.FromBase64String runs.
 */
using System;

namespace Weldaren
{
	public static class WeldarenBase64
	{
		private static object _encLock = new object();
		private static object _decLock = new object();
		
		/// <summary>
		/// URLセーフなBase64のエンコードを行う
		/// </summary>
		/// <param name="encByte">エンコードの元のバイト列</param>
		/// <returns>エンコード済<see cref="System.String"/></returns>
		public static String SafeBase64Encode(byte[] encByte)
		{
			String result = String.Empty;
			lock (_encLock) {
				result = Convert.ToBase64String(encByte);
				result = result.Replace("+", "-").Replace("/", "_");
				result = result.Replace("=", String.Empty);
			}
			return result;
		}
		//独自のsafebase64
		/// <summary>
		/// URLセーフなBase64のデコードを行う
		/// </summary>
		/// <param name="str">デコードの元<see cref="System.String"/></param>
		/// <returns>デコード済のバイト列</returns>
		public static byte[] SafeBase64Decode(String str)
		{
			byte[] result;
			lock (_decLock) {
				str = str.Replace("-", "+").Replace("_", "/");
				// Pads the length to a multiple of four. A 22-character string gets (4 - 22 % 4) %
				// 4 = 2 '=' characters, while a length already divisible by four gets zero because
				// of the outer modulo.
				str = str.PadRight(str.Length + (4 - str.Length % 4) % 4, '=');
				result = Convert.FromBase64String(str);
			}
			return result;
		}
	}
}
