using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class TextManager : MonoBehaviour
{
	private static TextManager instance;

	private static Hashtable textTable;

	private TextManager()
	{
	}

	private static TextManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject gameObject = new GameObject("Default TextManager");
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
				instance = (TextManager)gameObject.AddComponent(typeof(TextManager));
			}
			return instance;
		}
	}

	public static TextManager GetInstance()
	{
		return Instance;
	}

	public static bool LoadLanguage(string filename)
	{
		GetInstance();
		if (filename == null)
		{
			UnityEngine.Debug.Log("[TextManager] loading default language.");
			// A null filename drops the table, so GetText returns keys unchanged.
			textTable = null;
			return false;
		}
		string text = "text/localize_" + filename;
		TextAsset textAsset = (TextAsset)Resources.Load(text, typeof(TextAsset));
		if (textAsset == null)
		{
			UnityEngine.Debug.LogError("[TextManager] " + text + " file not found.");
			return false;
		}
		UnityEngine.Debug.Log("[TextManager] loading: " + text);
		if (textTable == null)
		{
			textTable = new Hashtable();
		}
		// The old table is cleared only after the file is found, so a missing file keeps the
		// previous language.
		textTable.Clear();
		StringReader stringReader = new StringReader(textAsset.text);
		string text2 = null;
		string text3 = null;
		string text4;
		while ((text4 = stringReader.ReadLine()) != null)
		{
			if (text4.StartsWith("msgid \""))
			{
				// Strips the 7-character prefix and assumes the line ends with a closing quote.
				text2 = text4.Substring(7, text4.Length - 8);
			}
			else if (text4.StartsWith("msgstr \""))
			{
				text3 = text4.Substring(8, text4.Length - 9);
				if (text2 != null && text3 != null)
				{
					// Hashtable.Add throws on a duplicate msgid.
					textTable.Add(text2, text3);
					text3 = null;
					text2 = null;
				}
			}
		}
		stringReader.Close();
		return true;
	}

	public static string GetText(string key)
	{
		if (key != null && textTable != null && textTable.ContainsKey(key))
		{
			string text = (string)textTable[key];
			// An empty translation falls back to the key.
			if (text.Length > 0)
			{
				key = text;
			}
		}
		return key;
	}
}
