/// <summary>
/// Ten scene names, Level6-1 to Level6-10, in index order.
/// </summary>
public class MayaLevels
{
	public static string[] mayaLevels = new string[]
	{
		"Level6-1",
		"Level6-2",
		"Level6-3",
		"Level6-4",
		"Level6-5",
		"Level6-6",
		"Level6-7",
		"Level6-8",
		"Level6-9",
		"Level6-10"
	};
}
