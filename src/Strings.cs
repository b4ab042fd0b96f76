/*
 * The game's localised texts, read once from a table under Resources ("Strings/strings-en",
 * "Strings/strings-es") and kept for the whole run. One entry a line: the StringConsts name, a tab,
 * then the text; a literal \n in the text is a line break. Lines that name no StringConsts member
 * are skipped, so such a member reads as an empty string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Strings
{
	private static Dictionary<StringConsts, string> table;

	public static bool IsLoaded()
	{
		return table != null;
	}

	/// <summary>
	/// A missing or empty asset is logged and keeps the table already loaded.
	/// </summary>
	public static void LoadFromResources(string path)
	{
		TextAsset ta = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if (ta == null || ta.text.Length == 0)
		{
			Debug.Log(string.Format("[ERROR] Cannot load the string table: {0}", path));
			return;
		}

		Dictionary<StringConsts, string> t = new Dictionary<StringConsts, string>();
		foreach (string line in ta.text.Split('\n'))
		{
			int tab = line.IndexOf('\t');
			if (tab <= 0 || !Enum.IsDefined(typeof(StringConsts), line.Substring(0, tab)))
				continue;
			StringConsts id = (StringConsts)Enum.Parse(typeof(StringConsts), line.Substring(0, tab));
			t[id] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
		}
		table = t;
	}

	public static string Get(StringConsts id)
	{
		string s;
		if (table == null || !table.TryGetValue(id, out s))
			return string.Empty;
		return s;
	}
}
