/*
 * Parses key=value query pairs into a Hashtable. ParseFullURL reads Unity's Application.srcValue
 * by default and takes the text after the first '?', returning null if there is none. ParseArgs
 * parses a raw string and never returns null. Pairs are split on '&' and '=', and a piece without
 * exactly one '=' is skipped. Values are not URL-decoded.
 */
using UnityEngine;
using System.Collections;

public class ParserSrcValue
{
	public static Hashtable ParseFullURL()
	{
		return ParseFullURL(Application.srcValue);
	}

	/// <summary>
	/// parse url
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static Hashtable ParseFullURL(string str)
	{
		string[] splited = str.Split('?');
		if (splited.Length > 1)
		{
			Hashtable ht = new Hashtable();
			string[] argSplited = splited[1].Split('&');
			if (argSplited.Length > 0)
			{
				for (int i = 0; i < argSplited.Length; i++)
				{
					string[] keyValue = argSplited[i].Split('=');
					// For example "a=b=c" is skipped, and "x?lvl=3&m=k" yields {lvl:"3", m:"k"}.
					if (keyValue.Length == 2)
					{
						// Hashtable.Add throws on a repeated key, so "?a=1&a=2" raises
						// ArgumentException.
						ht.Add(keyValue[0], keyValue[1]);
					}
				}
			}
			return ht;
		}
		return null;
	}


	/// <summary>
	/// parse vars..
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static Hashtable ParseArgs(string str)
	{
		Hashtable ht = new Hashtable();
		string[] argSplited = str.Split('&');
		if (argSplited.Length > 0)
		{
			for (int i = 0; i < argSplited.Length; i++)
			{
				string[] keyValue = argSplited[i].Split('=');
				if (keyValue.Length == 2)
				{
					ht.Add(keyValue[0], keyValue[1]);
				}
			}
		}
		return ht;
	}
}
