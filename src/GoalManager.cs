/*
 * Tracks goal plates for the current level in static state that GameManager.Awake clears. Each
 * registration raises idCounter, and plates report crates arriving or leaving. All crates are on
 * goals when the two counts match, for example three plates with three covered, but never when no
 * plate has registered.
 */
using System.Collections;

public class GoalManager {
	private static ArrayList goalsRowCols = new ArrayList();
	private static int idCounter = 0;
	private static int curCratesOnGoals = 0;

	public static void Reset(){
		goalsRowCols.Clear();
		idCounter = 0;
		curCratesOnGoals = 0;
	}

	public static int RegisterGoal(int row, int col, CrateGoalTrigger cgt){
		goalsRowCols.Add(new GoalTriggerProps(row, col, cgt));
		return idCounter++;
	}

	/// <summary>
	/// Linear search that returns null when no plate is at that cell.
	/// </summary>
	public static CrateGoalTrigger GetGoalTriggerAt(int row, int col){
		for(int i=0;i<goalsRowCols.Count;i++){
			GoalTriggerProps goal = goalsRowCols[i] as GoalTriggerProps;
			if(goal.row == row && goal.col == col){
				return goal.cgt;
			}
		}
		return null;
	}

	public static void SetCrateOnGoal(bool val){
		if(val){
			curCratesOnGoals++;
		}else{
			curCratesOnGoals--;
		}
	}
	public static bool AreAllCratesOnGoals(){
		if(idCounter == 0){
			return false;
		}
		return idCounter == curCratesOnGoals;
	}

	private class GoalTriggerProps{
		public int row;
		public int col;
		public CrateGoalTrigger cgt;

		public GoalTriggerProps(int row, int col, CrateGoalTrigger cgt){
			this.row = row;
			this.col = col;
			this.cgt = cgt;
		}
	}
}
