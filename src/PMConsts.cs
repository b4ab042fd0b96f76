/// <summary>
/// String constants for named events. The WON_ entries are composite-format patterns taking three,
/// two or one placeholder values, each with an _FT twin; the others are fixed names used as they
/// are.
/// </summary>
public class PMConsts
{
	public const string PM_WON_ROOM = "WON_ROOM_{0}_{1}_{2}";
	public const string PM_WON_ROOM_FT = "WON_ROOM_FT_{0}_{1}_{2}";
	public const string PM_WON_LVL = "WON_LVL_{0}_{1}";
	public const string PM_WON_LVL_FT = "WON_LVL_FT_{0}_{1}";
	public const string PM_WON_WORLD = "WON_WORLD_{0}";
	public const string PM_WON_WORLD_FT = "WON_WORLD_FT_{0}";
	
	public const string PM_GET_IN_EXTRAS = "GET_IN_EXTRAS";
	public const string PM_CLEAR_DATA = "CLEAR_DATA";
	public const string PM_RESET_ROOM = "RESET_ROOM";
	public const string PM_HOW_TO_PLAY_IG = "HOW_TO_PLAY_IG";
	public const string PM_HOW_TO_PLAY_MM = "HOW_TO_PLAY_MM";
	public const string PM_NORMAL_SPD = "CHANGE_TO_NORMAL_SPEED";
	public const string PM_FAST_SPD = "CHANGE_TO_FAST_SPEED";
	public const string PM_NO_DIALOGS = "DIALOGS_NO";
	public const string PM_YES_DIALOGS = "DIALOGS_YES";
}
