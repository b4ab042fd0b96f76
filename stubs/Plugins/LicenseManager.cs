// Stand-in for the licence server plug-in: it refuses every request. Authorize returns the refusal
// code and never sends the game the Response message that would let it go on.
public class LicenseManager
{
	public const int NOT_LICENSED = 1;

	public static int Authorize(string appId)
	{
		return NOT_LICENSED;
	}
}
