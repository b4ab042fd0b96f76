/// <summary>
/// Holds the scene names of four worlds, ten in each array. The first number in a name matches the
/// array, so w1Levels holds Level1-1 to Level1-10 and index 0 is the first level.
/// </summary>
public class Levels
{
	public static string[] w1Levels = new string[]
	{
		"Level1-1",
		"Level1-2",
		"Level1-3",
		"Level1-4",
		"Level1-5",
		"Level1-6",
		"Level1-7",
		"Level1-8",
		"Level1-9",
		"Level1-10"
	};

	public static string[] w2Levels = new string[]
	{
		"Level2-1",
		"Level2-2",
		"Level2-3",
		"Level2-4",
		"Level2-5",
		"Level2-6",
		"Level2-7",
		"Level2-8",
		"Level2-9",
		"Level2-10"
	};

	public static string[] w3Levels = new string[]
	{
		"Level3-1",
		"Level3-2",
		"Level3-3",
		"Level3-4",
		"Level3-5",
		"Level3-6",
		"Level3-7",
		"Level3-8",
		"Level3-9",
		"Level3-10"
	};

	public static string[] w4Levels = new string[]
	{
		"Level4-1",
		"Level4-2",
		"Level4-3",
		"Level4-4",
		"Level4-5",
		"Level4-6",
		"Level4-7",
		"Level4-8",
		"Level4-9",
		"Level4-10"
	};
}
