using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The interface's strings in the game's language, read at the start from the Locale table under
/// Resources: a line a key, then a tab and the key's string in each of Languages, in their order.
/// A change of the game's language shows after a restart.
/// </summary>
public class Locale
{
	public enum Languages
	{
		ENGLISH,
		RUSSIAN
	}

	private static Locale instance;

	public static Locale Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Locale(GlobalPlayerData.S.GameLanguage);
			}
			return instance;
		}
	}

	/// <summary>
	/// The strings are read again when next asked for, in the language the global data has then.
	/// </summary>
	public static void Reset()
	{
		instance = null;
	}

	private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

	private Locale(Languages language)
	{
		foreach (string line in Resources.Load<TextAsset>("Locale").text.Split('\n'))
		{
			string[] columns = line.TrimEnd('\r').Split('\t');
			if (columns.Length > 1 + (int)language)
			{
				strings[columns[0]] = columns[1 + (int)language];
			}
		}
	}

	/// <summary>
	/// A key with no string gives the key itself.
	/// </summary>
	public string Get(string key)
	{
		return Get(key, key);
	}

	public bool ContainsKey(string key)
	{
		return strings.ContainsKey(key);
	}

	/// <summary>
	/// A key with no string gives defaultValue.
	/// </summary>
	public string Get(string key, string defaultValue)
	{
		string text;
		return strings.TryGetValue(key, out text) ? text : defaultValue;
	}
}
