/*
 * Holds the dialogue script as one static list of parsed DialogLine and ObjectiveLine entries, and
 * answers queries about it by position or by id. One of the load methods must run first. Each load
 * replaces the list and passes a stream to DialogParser.ParseDialogStream, which fills it in
 * document order. The parser numbers both kinds of entry with one counter, so an entry's LineNum
 * equals its list index, and the index getters and the LineNum searches share one numbering.
 * Before any load the list is null, and only GetObjectiveGoTo checks for that.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Dialog
{
	private static ArrayList dialogueLines;
	
	public static bool LoadFromFile(string filename) 
	{
		dialogueLines = new ArrayList();
		
		FileStream fileStream;
		// Only a missing file returns false, with the list already reset to empty. Other open
		// failures, such as a missing directory or denied access, propagate as exceptions.
		try
		{
			fileStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
		}
		catch(FileNotFoundException exc)
		{
			return false;
		}
		
		try
		{
			DialogParser.ParseDialogStream(fileStream, dialogueLines);
		}
		finally
		{
			// The stream is closed even when parsing throws. In that case the list keeps the
			// entries added before the error.
			fileStream.Close();
		}
		
		return true;
	}

    public static void LoadFromByteArray(byte[] xmlData)
    {
        dialogueLines = new ArrayList();

        MemoryStream memStream = new MemoryStream(xmlData);

        DialogParser.ParseDialogStream(memStream, dialogueLines);
        memStream.Close();        
    }
	
	public static bool LoadFromResources(string strFile) 
	{
		TextAsset xmlDoc = Resources.Load(strFile) as TextAsset;
		
		// An empty asset is treated like a missing one; either leaves an empty list, as LoadFromFile does.
		dialogueLines = new ArrayList();
		if (xmlDoc == null || xmlDoc.bytes.Length == 0) return false;

        LoadFromByteArray(xmlDoc.bytes);

        return true;
	}
	
	public static bool IsDialogueText(int lineNum)
	{
		// An index outside 0..Count-1 throws here, unlike GetTxt, GetWho and GetExpression, which
		// catch it and return empty.
		return (dialogueLines[lineNum] as DialogLine) != null;
	}
	
	public static bool IsObjective(int lineNum)
	{
		return (dialogueLines[lineNum] as ObjectiveLine) != null;
	}
	
	public static string GetObjectiveNameAt(int lineNum)
	{
		for (int i = 0; i < dialogueLines.Count; i++)
		{
			ObjectiveLine obj = dialogueLines[i] as ObjectiveLine;
			if (obj != null)
			{
				if (obj.LineNum == lineNum)
					return obj.Id.ToString();
			}
		}		
		
		return string.Empty;
	}
	
	public static string GetObjectiveGoTo(string objName)
	{
        if (dialogueLines == null)
            return string.Empty;

		for (int i = 0; i < dialogueLines.Count; i++)
		{
			ObjectiveLine obj = dialogueLines[i] as ObjectiveLine;
			if (obj != null)
			{
				if (obj.Id == objName)
                {
					if (obj.GotoLine != null)
						return obj.GotoLine.ToString();
                    else
                        return string.Empty;
                }
			}
		}
				
		return string.Empty;
	}
	
	public static string GetObjectiveExcept(string objName)
	{
		for (int i = 0; i < dialogueLines.Count; i++)
		{
			ObjectiveLine obj = dialogueLines[i] as ObjectiveLine;
			if (obj != null)
			{
				if (obj.Id == objName)
                {
					if (obj.Except != null)
						return obj.Except.ToString();
                    else
                        return string.Empty;
                }
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Returns -1 for an unknown label.
	/// </summary>
	public static int GetLineNumAtLabel(string lbl)
	{
		for (int i = 0; i < dialogueLines.Count; i++)
		{
			DialogLine dl = dialogueLines[i] as DialogLine;
			if (dl != null)
			{
				if (dl.Id == lbl)
				{
					return dl.LineNum;
				}
			}
		}
		
		return -1;
	}
	
	public static string GetNextObjectiveName(int lineNum)
	{
		for (int i = 0; i < dialogueLines.Count; i++)
		{
			ObjectiveLine obj = dialogueLines[i] as ObjectiveLine;
			if (obj != null)
			{
				// Entries are in ascending LineNum order, so the first match is the nearest
				// objective after lineNum. With objectives at 2 and 5, lineNum 2 gives the one at
				// 5, and lineNum 5 gives empty.
				if (obj.LineNum > lineNum)
					return obj.Id;
			}
		}		
		
		return string.Empty;
	}
	
	public static string GetTxt(int lineNum)
	{
		try
		{			
			DialogLine line = dialogueLines[lineNum] as DialogLine;
			if (line != null)
				return line.Txt;
			else
				return string.Empty;

		}
		catch(System.Exception) 
		{
			return string.Empty;
		}
	}

	public static string GetLineId(int lineNum) 
	{
        try
        {
            // Builds the id from the number alone without reading the list; 7 gives "id7".
            return string.Format("id{0}", lineNum);
        }
        catch (System.Exception)
        {
            return string.Empty;
        }
    }
	
	public static string GetWho(int stringId) 
	{
		try
		{
			// If the entry is not a DialogLine, the cast yields null and reading Who throws. The
			// catch turns that into an empty string, as it does for an out-of-range index.
			DialogLine line = dialogueLines[stringId] as DialogLine;
			return line.Who;
		}
		catch(System.Exception) 
		{
			return string.Empty;
		}
	}
	
	public static string GetExpression(int lineNum) 
	{
		try
		{
			DialogLine line = dialogueLines[lineNum] as DialogLine;
			if (line != null)
				return line.Expression;
			else
				return string.Empty;
		}
		catch(System.Exception) 
		{
			return string.Empty;
		}
	}
	
	public static int GetStringTableLen() 
	{
		return (dialogueLines.Count);
	}
}
