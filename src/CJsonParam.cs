using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class CJsonParam : MonoBehaviour
{
	public static Dictionary<string, object> json;

	/// <summary>
	/// mini json対応 
	/// jsonをDictionaryに読みこむ
	/// </summary>
	/// <param name="jsonStr">読み込んだjsonファイル</param>
	/// <returns>jsonをDictionary化したデータ</returns>
	public static Dictionary<string, object> analizeJson(string jsonStr)
	{
		Dictionary<string, object> data = null;
		if (jsonStr != null)
		{
			// A JSON root that is not an object gives null here, which the getters treat as no
			// data.
			data = Json.Deserialize(jsonStr) as Dictionary<string, object>;
		}
		// The last parsed result replaces the shared json that the one-argument getters read, even
		// when it is null.
		json = data;
		return data;
	}

	/// <summary>
	/// mini json対応 
	/// string型の文字列取得
	/// </summary>
	/// <param name="param">取得した文字列を変数に代入する際の文字列</param>
	/// <returns>取得した値</returns>
	public static string getParamString(string param)
	{
		return getParamString(json, param);
	}

	/// <summary>
	/// mini json対応 
	/// string型の文字列取得
	/// </summary>
	/// <param name="jsonData">jsonを変換したデータ</param>
	/// <param name="param">取得した文字列を変数に代入する際の文字列</param>
	/// <returns>取得した値</returns>
	public static string getParamString(Dictionary<string, object> jsonData, string param)
	{
		string retValue = string.Empty;
		if (jsonData == null)
		{
			// A missing dictionary or key gives null, not an empty string.
			return null;
		}
		if (jsonData.ContainsKey(param) == false) { return null; }
		// Values must be JSON strings; a number or bool throws on this cast.
		retValue = (string)jsonData[param];

		return retValue;
	}

	/// <summary>
	/// mini json対応 
	/// int型の文字列取得
	/// </summary>
	/// <param name="param">取得した文字列を変数に代入する際の文字列</param>
	/// <returns>取得した値</returns>
	public static int getParamInt(string param)
	{
		return getParamInt(json, param);
	}

	/// <summary>
	/// mini json対応 
	/// int型の文字列取得
	/// </summary>
	/// <param name="jsonData">jsonに記載の値</param>
	/// <param name="param">取得した文字列を変数に代入する際の文字列</param>
	/// <returns>取得した値</returns>
	public static int getParamInt(Dictionary<string, object> jsonData, string param)
	{
		string txt = string.Empty;
		int num = 0;
		if (jsonData == null)
		{
			// A missing dictionary or key gives 0, so a stored 0 cannot be told apart from an
			// absent key.
			return num;
		}
		if (jsonData.ContainsKey(param) == false) { return num; }
		txt = (string)jsonData[param];
		// Values are held as strings and parsed; a non-numeric string throws FormatException.
		num = int.Parse(txt);

		return num;
	}

	/// <summary>
	/// mini json対応 
	/// float型の文字列取得
	/// </summary>
	/// <param name="param">取得した文字列を変数に代入する際の文字列</param>
	/// <returns>取得した値</returns>
	public static float getParamFloat(string param)
	{
		return getParamFloat(json, param);
	}

	/// <summary>
	/// mini json対応 
	/// float型の文字列取得
	/// </summary>
	/// <param name="jsonData">jsonに記載の値</param>
	/// <param name="param">取得した文字列を変数に代入する際の文字列</param>
	/// <returns>取得した値</returns>
	public static float getParamFloat(Dictionary<string, object> jsonData, string param)
	{
		string txt = string.Empty;
		float num = 0.0f;
		if (jsonData == null)
		{
			return num;
		}
		if (jsonData.ContainsKey(param) == false) { return num; }
		txt = (string)jsonData[param];
		// float.Parse uses the invariant culture, so a dotted decimal such as "1.5" parses in
		// every locale.
		num = float.Parse(txt, System.Globalization.CultureInfo.InvariantCulture);

		return num;
	}

	/// <summary>
	/// mini json対応 
	/// int型配列の文字列取得
	/// </summary>
	/// <param name="param">取得した文字列を変数に代入する際の文字列</param>
	/// <param name="c">値を区切る文字</param>
	/// <returns>取得した値</returns>
	public static int[] getParamIntArray(string param, char c)
	{
		return getParamIntArray(json, param, c);
	}

	/// <summary>
	/// mini json対応 
	/// int型配列の文字列取得
	/// </summary>
	/// <param name="jsonData">jsonに記載の値</param>
	/// <param name="param">取得した文字列を変数に代入する際の文字列</param>
	/// <param name="c">値を区切る文字</param>
	/// <returns>取得した値</returns>
	public static int[] getParamIntArray(Dictionary<string, object> jsonData, string param, char c)
	{
		string txt = string.Empty;
		if (jsonData == null)
		{
			return null;
		}
		if (jsonData.ContainsKey(param) == false) { return null; }
		txt = (string)jsonData[param];
		// The null check comes after comparing with Empty; an empty or null value gives null, not
		// an empty array.
		if (txt == string.Empty || txt == null) { return null; }
		// Each part must parse; "1,,2" has an empty middle part and throws.
		string[] parts = txt.Split(c);
		int[] retArray = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			retArray[i] = int.Parse(parts[i]);
		}
		return retArray;
	}

	/// <summary>
	/// mini json対応 
	/// string型配列の文字列取得
	/// </summary>
	/// <param name="param">取得した文字列を変数に代入する際の文字列</param>
	/// <param name="c">値を区切る文字</param>
	/// <returns>取得した値</returns>
	public static string[] getParamStringArray(string param, char c)
	{
		return getParamStringArray(json, param, c);
	}

	/// <summary>
	/// mini json対応 
	/// string型配列の文字列取得
	/// </summary>
	/// <param name="jsonData">jsonに記載の値</param>
	/// <param name="param">取得した文字列を変数に代入する際の文字列</param>
	/// <param name="c">値を区切る文字</param>
	/// <returns>取得した値</returns>
	public static string[] getParamStringArray(Dictionary<string, object> jsonData, string param, char c)
	{
		string txt = string.Empty;
		if (jsonData == null)
		{
			return null;
		}
		if (jsonData.ContainsKey(param) == false) { return null; }
		txt = (string)jsonData[param];
		if (txt == string.Empty || txt == null) { return null; }
		// Empty parts are kept, so "a,,b" gives three items.
		string[] retArray = txt.Split(c);
		return retArray;
	}
}
