/**
 * @brief Contains the static class to parse Aurora Sprites
 */
using UnityEngine;
using System;

/// <summary>
/// Static parser that turns sprite definition text into a ModuleSpriteEntity through a line-by-line
/// state machine. All parse state lives in static fields, so only one file is parsed at a time, and
/// FromFile resets the state before each run.
/// </summary>
public class AuroraSpriteParser
{
	public const string COMMENT_STRING = "//";
	
	// File path to the sprite file
	private static string _filePath;
	
	/// <summary>
	/// Index read from the latest FRAME header; FM and 0x lines in FrameDef attach to this frame
	/// until the next header replaces it.
	/// </summary>
	private static int _activeFrameIndex;
	
	/// <summary>
	/// Same role as _activeFrameIndex for ANIM headers and the AF and 0x lines that follow them.
	/// </summary>
	private static int _activeAnimIndex;
	
	private static TextAsset _ta;
	
	/// <summary>
	/// Unknown waits for the sprite marker and SpriteDef is the top level. ModuleDef, FrameDef and
	/// AnimDef nest under SpriteDef, and MappingDef nests under ModuleDef; each is left by a line
	/// starting with "}". Nothing returns to Unknown.
	/// </summary>
	enum States {
		Unknown,
		SpriteDef,
		ModuleDef,
		FrameDef,
		AnimDef,
		MappingDef
	};
	
	private static States _state = States.Unknown;
	
	public static ModuleSpriteEntity FromFile(string spriteFilename)
	{
		// The name passes through FileUtil.ExtraceFileExt before Resources.Load; a missing or
		// empty asset is logged and gives null, so callers must check the result.
		string resFilename = FileUtil.ExtraceFileExt(spriteFilename);
		TextAsset ta = Resources.Load(resFilename, typeof(TextAsset)) as TextAsset;
		
		if (ta == null || ta.text.Length == 0)
		{
			Debug.Log(string.Format("[ERROR][SPRITE LOADING] Cannot load the sprite file (filename: {0})", resFilename));
			
			return null;
		}

		// Initialize parser state
		_state = States.Unknown;
		
		// Create an abstract modulesprite entity to hold data
		ModuleSpriteEntity mse = new ModuleSpriteEntity();
		// The entity keeps the name as given, not the resource name used for loading.
		mse.SetName(spriteFilename);

		Parse(mse, ta.text);
		
		return mse;
	}
	
	private static void Parse(ModuleSpriteEntity mse, string spriteContent)
	{
		// Splits on '\n' only, so any '\r' stays at the end of each line.
		string[] nLines = spriteContent.Split('\n');
		foreach (string line in nLines) 
		{
			// Lines that start with the comment marker at column zero are dropped here; indented
			// comment lines still reach ProcessLine, where the count lines are matched after
			// trimming.
			if (!line.StartsWith(COMMENT_STRING))
			{
				ProcessLine(mse, line);
			}
		}
	}
	
	private static void ProcessLine(ModuleSpriteEntity mse, string line)
	{
		switch (_state)
		{
		case States.Unknown:
			
			// Remove whitespace
			line = line.TrimStart();
				
			// Every line before this marker is ignored.
			if (line.StartsWith("/*SPRITE*/"))
		    {
				// Transit into SPRITE_DEF state
				_state = States.SpriteDef;
			}
				
			break;
			
		case States.SpriteDef:
			
			// Remove whitespace
			line = line.TrimStart();
		
			if ( line.StartsWith("// Images:") )
			{
				// The count is the text after the first colon; for example, "// Frames: 12" gives
				// " 12", which Convert.ToInt32 reads as 12.
				string[] strArr = line.Split(':');
				mse.SetImageCount( Convert.ToInt32(strArr[1]) );
			}
			else if ( line.StartsWith("// Modules:") )
			{
				string[] strArr = line.Split(':');
				mse.SetModuleCount( Convert.ToInt32(strArr[1]) );
			}
			else if ( line.StartsWith("// Frames:") )
            {
				string[] strArr = line.Split(':');
				mse.SetFrameCount( Convert.ToInt32(strArr[1]) );
            }
			else if ( line.StartsWith("// Anims:") )
            {
				string[] strArr = line.Split(':');
				mse.SetAnimCount( Convert.ToInt32(strArr[1]) );
            }
			else if ( line.StartsWith("IMAGE") )
			{
				ProcessImageLine(mse, line);
			}
			else if ( line.StartsWith("MODULES") )
			{
				// Transit into SPRITE_MODULE_DEF state
				_state = States.ModuleDef;
			}
			else if ( line.StartsWith("FRAME") )
			{
				// The name is the text between the first pair of quotes before the first '/'.
				// Tokens come from the text after the second '/', split on space and comma with
				// empty tokens kept. For example, " n = 3, m = 2" gives token 3 "3" (the frame
				// index) and token 7 "2".
				string[] slashParts = line.Split('/');
				string[] quoteParts = slashParts[0].Split('"');
				string[] tokens = slashParts[2].Split(' ', ',');
				
				// Index of the new frame
				_activeFrameIndex = Convert.ToInt32(tokens[3]);
				// Create one frame (uniquely identified by name) [1] and index [3]
				mse.AddFrame( quoteParts[1], _activeFrameIndex, Convert.ToInt32(tokens[7]) );
				
				// Transit into SPRITE_FRAME_DEF state
				_state = States.FrameDef;
			}
			else if ( line.StartsWith("ANIM") )
			{
				// Same layout as FRAME: name from the quotes, index from token 3 and the third
				// argument from token 7.
				string[] slashParts = line.Split('/');
				string[] quoteParts = slashParts[0].Split('"');
				string[] tokens = slashParts[2].Split(' ', ',');
			
				// Index of the new anim
				_activeAnimIndex = Convert.ToInt32(tokens[3]);
				// Create one anim (uniquely identified by name) [1] and index [3]
				mse.AddAnim( quoteParts[1], _activeAnimIndex, Convert.ToInt32(tokens[7]) );
				
				// Transit into SPRITE_ANIM_DEF state
				_state = States.AnimDef;
			}
			break;
			
		case States.ModuleDef:
			
			// Remove whitespace
			line = line.TrimStart();
	
			if ( line.StartsWith("MD") )
			{
				ProcessModuleDefLine(mse, line);
			}
			else if ( line.StartsWith("MAPPING") )
			{
				// The mapping name is the text between the first pair of double quotes.
				string[] strArr = line.Split('"');
				// Create mapping by the name
				mse.AddMapping( strArr[1] );
				
				// Transit into SPRITE_MAPPING_DEF state
				_state = States.MappingDef;
			}
			else if ( line.StartsWith("}") )
			{
				// Be sure to transit back to para state on exit
				_state = States.SpriteDef;
			}
			break;
			
		case States.FrameDef:
			
			// Remove whitespace
			line = line.TrimStart();
			
			// Inside a frame block, a line starting with 0x sets the id of the active frame
			// instead of adding a module.
			if ( line.StartsWith("0x") )
			{
				mse.SetFrameId(_activeFrameIndex, StringUtil.ConvertToHex(line));
			}
			else if ( line.StartsWith("FM") )
            {
				ProcessFrameDefLine(mse, line);
            }
			else if ( line.StartsWith("}") )
            {
				// Be sure to transit back to para state on exit
				_state = States.SpriteDef;
            }
				
			break;
			
		case States.AnimDef:
			
			// Remove whitespace
			line = line.TrimStart();
			
			if ( line.StartsWith("0x") )
			{
				mse.SetAnimId(_activeAnimIndex, StringUtil.ConvertToHex(line));
			}
			else if ( line.StartsWith("AF") )
            {
				ProcessAnimDefLine(mse, line);
            }
			else if ( line.StartsWith("}") )
			{
				// Be sure to transit back to para state on exit
				_state = States.SpriteDef;
			}
			break;

		case States.MappingDef:
			
			// Remove whitespace
			line = line.TrimStart();
			
			// Inside a mapping block, a 0x line sets the mapping id and MAP lines add pairs; "}"
			// returns to ModuleDef, because mappings sit inside the modules block.
			if ( line.StartsWith("0x") )
			{
				mse.SetMappingId(StringUtil.ConvertToHex(line));
			}
			else if ( line.StartsWith("MAP") )
			{
				// Tokens 1 and 2 are both read with StringUtil.ConvertToHex; consecutive
				// separators give empty tokens, so the values must be separated by exactly one
				// space or tab.
				string[] strArr = line.Split(' ', '\t'); //split by space and tab
				mse.AddMappingModule(StringUtil.ConvertToHex(strArr[1]), StringUtil.ConvertToHex(strArr[2]));
			}
			else if ( line.StartsWith("}") )
			{
				// Be sure to transit back to para state on exit
				_state = States.ModuleDef;
			}
			break;
		}
	}
	
	private static void ProcessImageLine(ModuleSpriteEntity mse, string line)
    {
        // Token 2 is the quoted file path and token 4 the color mask; stripping the first and last
        // character removes the quotes.
        string[] words = line.Split(' ', '\t');

        // Remove " "
        string imagePath = words[2].Substring(1, (words[2].Length - 2));
        long mask = StringUtil.ConvertToHex(words[4]);

        // Splits the mask into 8-bit channels with alpha highest, each scaled to 0..1 for Color;
        // for example, 0x80FF0000 gives a=128, r=255, g=0, b=0.
        int a = (int)((0xFF000000 & mask) >> 24);
        int r = (int)((0x00FF0000 & mask) >> 16);
        int g = (int)((0x0000FF00 & mask) >> 8);
        int b = (int)(0x000000FF & mask);

        Color color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        mse.SetImage(FileUtil.ExtraceFileExt(FileUtil.GetFileName(imagePath)), color);			
    }
	
	private static void ProcessModuleDefLine(ModuleSpriteEntity mse, string line)
    {
		string[] words = line.Split(' ', '\t');
        if (words == null) return;

		string text = string.Empty;
		// Token 1 is the module id, read with StringUtil.ConvertToHex.
		int id = StringUtil.ConvertToHex(words[1]);
		
        if (words[2] == "MD_IMAGE")
        {
            // Nine tokens means the quoted text sits at token 8; dropping its first and last
            // character removes the quotes.
            if (words.Length == 9)
            {
                // Remove " "
                text = words[8].Substring(1, (words[8].Length - 2));
            }
            else if (words.Length == 10 && words[8] == "\"" && words[9] == "\"")
            {
                // A text of a single space splits into two tokens that are each a lone quote, so
                // this case restores " "; any other token count leaves the text empty.
                text = " ";
            }
			
            // MD_IMAGE modules pass five decimal integers from tokens 3 to 7.
            mse.AddModule(text, id, Convert.ToInt32(words[3]), Convert.ToInt32(words[4]), 
                                    Convert.ToInt32(words[5]), Convert.ToInt32(words[6]), Convert.ToInt32(words[7]));   
        }
        else
        {
            // Other module types carry only two integers, from tokens 4 and 5, with the text at
            // token 6 (seven or eight tokens by the same quote rule).
            if (words.Length == 7)
            {
                // Remove " "
                text = words[6].Substring(1, (words[6].Length - 2));
            }
            else if (words.Length == 8 && words[6] == "\"" && words[7] == "\"")
            {
                text = " ";
            }

            mse.AddModule(text, id, Convert.ToInt32(words[4]), Convert.ToInt32(words[5]));
        }
	}
	
	private static void ProcessFrameDefLine(ModuleSpriteEntity mse, string line)
    {
		string[] words = line.Split(' ', '\t');
        if (words == null) return;

		// Module id is read with StringUtil.ConvertToHex; the x and y offsets at tokens 2 and 3
		// are decimal.
		int moduleId = StringUtil.ConvertToHex(words[1]);

		int px = Convert.ToInt32(words[2]); 
		int py = Convert.ToInt32(words[3]);
		
        // Flags are searched anywhere in the line, so their order and position don't matter.
        bool mirrored = (line.IndexOf("+FLIP_X") == -1) ? false : true;
        bool flipped = (line.IndexOf("+FLIP_Y") == -1) ? false : true;
        bool rotated = (line.IndexOf("+ROT_90") == -1) ? false : true;

		// Create one module frame by specifying moduleId and frame index references
        mse.AddFrameModule(_activeFrameIndex, moduleId, px, py, mirrored, flipped, rotated);
	}

	private static void ProcessAnimDefLine(ModuleSpriteEntity mse, string line)
    {
		string[] words = line.Split(' ', '\t');
        if (words == null) return;

		int moduleId = StringUtil.ConvertToHex(words[1]);

		int px = Convert.ToInt32(words[2]); 
		int py = Convert.ToInt32(words[3]);
		
		// Same layout as an FM line plus a duration at token 4; the result goes to the anim from
		// the latest ANIM header.
		int dur = Convert.ToInt32(words[4]);
		
        bool mirrored = (line.IndexOf("+FLIP_X") == -1) ? false : true;
        bool flipped = (line.IndexOf("+FLIP_Y") == -1) ? false : true;
        bool rotated = (line.IndexOf("+ROT_90") == -1) ? false : true;

		// Create one anim frame by specifying moduleId and frame index references
        mse.AddAnimFrame(_activeAnimIndex, moduleId, px, py, dur, mirrored, flipped, rotated);
	}
}
