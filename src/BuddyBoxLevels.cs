/// <summary>
/// Ten scene names, Level5-1 to Level5-10, in index order.
/// </summary>
public class BuddyBoxLevels
{
	public static string[] bbLevels = new string[]
	{
		"Level5-1",
		"Level5-2",
		"Level5-3",
		"Level5-4",
		"Level5-5",
		"Level5-6",
		"Level5-7",
		"Level5-8",
		"Level5-9",
		"Level5-10"
	};
}
