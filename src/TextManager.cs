/*
 * Holds a static table of translated strings read from a text resource of msgid and msgstr lines,
 * plus a lazily created instance on a GameObject kept across scene loads. LoadLanguage must run
 * before GetText returns translations. Until then, and for keys with no translation or an empty
 * one, GetText returns the key itself.
 */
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
			textTable = null;
			return false;
		}
		string resourcePath = "text/localize_" + filename;
		TextAsset textAsset = (TextAsset)Resources.Load(resourcePath, typeof(TextAsset));
		// A missing file returns before Clear, so the previous table stays in use.
		if (textAsset == null)
		{
			UnityEngine.Debug.LogError("[TextManager] " + resourcePath + " file not found.");
			return false;
		}
		UnityEngine.Debug.Log("[TextManager] loading: " + resourcePath);
		if (textTable == null)
		{
			textTable = new Hashtable();
		}
		textTable.Clear();
		StringReader stringReader = new StringReader(textAsset.text);
		string msgId = null;
		string msgStr = null;
		string line;
		// Each msgid line is held until the next msgstr line. Only single-line, unescaped values
		// are read: msgid "abc" (11 characters) gives Substring(7, 3) = abc. A repeated msgid
		// makes Hashtable.Add throw.
		while ((line = stringReader.ReadLine()) != null)
		{
			if (line.StartsWith("msgid \""))
			{
				msgId = line.Substring(7, line.Length - 8);
			}
			else if (line.StartsWith("msgstr \""))
			{
				msgStr = line.Substring(8, line.Length - 9);
				if (msgId != null && msgStr != null)
				{
					textTable.Add(msgId, msgStr);
					msgStr = null;
					msgId = null;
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
			if (text.Length > 0)
			{
				key = text;
			}
		}
		return key;
	}
}
