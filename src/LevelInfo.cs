/// <summary>
/// A level result: whether it was won and the time left, starting unwon with zero.
/// </summary>
public class LevelInfo
{
	public bool won;

	public int timeLeft;

	public LevelInfo()
	{
		this.won = false;
		this.timeLeft = 0;
	}
}
