/*
 * Splits path strings at the last separator or the last dot. A backslash is searched for only when
 * the string has no forward slash, so "a\b/c" splits at the slash. For example, "dir/sub/file.png"
 * gives path "dir/sub" and name "file.png". ExtraceFileExt returns "dir/sub/file". GetFileExt
 * returns ".png", dot included. ChangeFileExt appends strExt directly, so it needs its own dot.
 * The dot search covers the whole string, so "d.v/file" gives ".v/file".
 */
using UnityEngine;

public class FileUtil
{
	public static string GetFilePath(string strFilename)
	{
		// find last / in path      
		int idx = strFilename.LastIndexOf("/");
		if (idx == -1)
			idx = strFilename.LastIndexOf("\\");

		// if not found, return empty string
		if (idx == -1)
		{
			return string.Empty;
		}

		// return file path
		return strFilename.Substring(0, idx);
	}

	public static string GetFileName(string strFilename)
	{
		// find last / in path
		int idx = strFilename.LastIndexOf("/");
		if (idx == -1)
			idx = strFilename.LastIndexOf("\\");

		// if not found, return original one
		if (idx == -1)
		{
			return strFilename;
		}

		// return file name
		return strFilename.Substring(idx + 1, strFilename.Length - idx - 1);
	}

	public static string ExtraceFileExt(string strFilename)
	{
		// find last . in path
		int idx = strFilename.LastIndexOf(".");
		if (idx != -1)
		{
			return strFilename.Substring(0, idx);
		}

		// If not found, return original one.
		return strFilename;
	}

	public static string ChangeFileExt(string strFilename, string strExt)
	{
		// find last . in path
		int idx = strFilename.LastIndexOf('.');
		if (idx != -1)
		{
			return strFilename.Substring(0, idx) + strExt;
		}

		// If not found, add the extension.
		return strFilename + strExt;
	}

	public static string GetFileExt(string strFilename)
	{
		// find last . in path
		int idx = strFilename.LastIndexOf('.');
		if (idx != -1)
		{
			return strFilename.Substring(idx, strFilename.Length - idx);
		}

		// If not found, there is no extension.
		return string.Empty;
	}
}
