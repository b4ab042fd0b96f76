/*
 * Draws the localised texts. A label is drawn twice: first in the back style one pixel right and
 * down, as a shadow, then in the text style in the rect. For Korean the texts are pre-rendered
 * images under Resources ("Strings/ko/MENU_PLAY", "Strings/ko/Level1-1/id3"), drawn at their size
 * times scale and cached until DeleteAllStringTexs. Also reads the "0x..." hex ids of sprite files.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class StringUtil
{
	private const float SHADOW_OFFSET = 1f;

	private static Dictionary<string, Texture> stringTexs = new Dictionary<string, Texture>();

	public static void DrawLabel(Rect rct, StringConsts id, GUIStyle text)
	{
		DrawLabel(rct, id, text, null, false, 1f);
	}

	public static void DrawLabel(Rect rct, StringConsts id, GUIStyle text, GUIStyle back)
	{
		DrawLabel(rct, id, text, back, false, 1f);
	}

	public static void DrawLabel(Rect rct, StringConsts id, GUIStyle text, GUIStyle back, bool disabled)
	{
		DrawLabel(rct, id, text, back, disabled, 1f);
	}

	public static void DrawLabel(Rect rct, StringConsts id, GUIStyle text, GUIStyle back, float scale)
	{
		DrawLabel(rct, id, text, back, false, scale);
	}

	/// <summary>
	/// Scale and disabled change only the Korean images; a disabled image is drawn dimmed.
	/// </summary>
	private static void DrawLabel(Rect rct, StringConsts id, GUIStyle text, GUIStyle back, bool disabled, float scale)
	{
		if (ConfigParams.language == "ko")
		{
			DrawStringTex(rct, "Strings/ko/" + id.ToString(), scale, disabled);
			return;
		}

		string s = Strings.Get(id);
		if (back != null)
			GUI.Label(new Rect(rct.x + SHADOW_OFFSET, rct.y + SHADOW_OFFSET, rct.width, rct.height), s, back);
		GUI.Label(rct, s, text);
	}

	/// <summary>
	/// Korean only: the image of a dialogue line of the loaded level, e.g. "id3" from Dialog.GetLineId.
	/// </summary>
	public static void DrawDialogLabel(Rect rct, string lineId, GUIStyle text, GUIStyle back, float scale)
	{
		DrawStringTex(rct, string.Format("Strings/ko/{0}/{1}", Application.loadedLevelName, lineId), scale, false);
	}

	private static void DrawStringTex(Rect rct, string path, float scale, bool disabled)
	{
		Texture tex;
		if (!stringTexs.TryGetValue(path, out tex))
		{
			tex = Resources.Load(path, typeof(Texture)) as Texture;
			stringTexs[path] = tex;
		}
		if (tex == null)
			return;

		Color c = GUI.color;
		if (disabled)
			GUI.color = new Color(c.r, c.g, c.b, c.a * 0.5f);
		GUI.DrawTexture(new Rect(rct.x, rct.y, tex.width * scale, tex.height * scale), tex);
		GUI.color = c;
	}

	public static void DeleteAllStringTexs()
	{
		stringTexs.Clear();
	}

	/// <summary>
	/// "0x1000" gives 4096; a trailing "\r" is ignored and values from 0x80000000 wrap to negative
	/// ints, e.g. "0xFFFFFFFF" gives -1.
	/// </summary>
	public static int ConvertToHex(string str)
	{
		str = str.Trim();
		if (str.StartsWith("0x") || str.StartsWith("0X"))
			str = str.Substring(2);
		return unchecked((int)uint.Parse(str, NumberStyles.AllowHexSpecifier));
	}
}
