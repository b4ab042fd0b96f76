/// <summary>
/// Holds three score thresholds for a level. The one-argument form derives them from a gold time:
/// 10 gives StartScore 40, SilverScore 20 and GoldScore 30. Default is one shared instance.
/// </summary>
public class LevelScoreInfo{
	public int StartScore;
	public int SilverScore;
	public int GoldScore;

	public LevelScoreInfo(int startScore, int silverScore, int goldScore){
		StartScore = startScore;
		SilverScore = silverScore;
		GoldScore = goldScore;
	}

	public LevelScoreInfo(int goldTime){
		StartScore = goldTime * 4;
		SilverScore = StartScore /2;
		GoldScore = StartScore - goldTime;

	}

	public static LevelScoreInfo Default = new LevelScoreInfo(300, 100, 200);
}
