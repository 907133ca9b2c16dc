/*
 * Converts a string by encoding it with the source encoding, converting the bytes, then decoding
 * them with the target.
 */
using System.Text;
using UnityEngine;

public static class SsEncoding
{
	public static Encoding SJIS { get { return Encoding.GetEncoding(932); } }
	public static Encoding UTF8 { get { return Encoding.GetEncoding("utf-8"); } }

	public static string ConvertTo(Encoding srcEnc, Encoding dstEnc, string srcStr)
	{
		var bs1 = srcEnc.GetBytes(srcStr);
		var bs2 = Encoding.Convert(srcEnc, dstEnc, bs1);

		// The buffer length is counted from the converted bytes, so it fits exactly.
		var cs = new char[dstEnc.GetCharCount(bs2, 0, bs2.Length)];
		dstEnc.GetChars(bs2, 0, bs2.Length, cs, 0);
		
		return new string(cs);
	}
}
