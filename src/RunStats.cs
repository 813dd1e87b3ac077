/// <summary>
/// Mutable per-run counters behind plain get/set properties, plus a Score computed on every read
/// from the three collected resources, enemy kills and boss kills times the multiplier. Distance,
/// duration, damage dealt and close misses are stored but do not feed Score. Nothing here checks or
/// clamps values.
/// </summary>
public class RunStats {
	// Score = Boost x [(30 x BRONZE) + (15 x SILVER) + (500 x GOLD) + (20 x Killed_Enemies) + (5000 x Killed_BOSS)]

	private RunState state;
	private int collectedR1, collectedR3;
	private long distanceElapsed;
	private float runDuration;
	private int killedEnemies;
	private int killedBoss;
	private long totalDamageDealt;
	private int collectedR2;
	private long closeMissCount;
	private int scoreMultiplier;
	
	public RunStats() {

	}
	
	public long Score {
		get {
			// Example: multiplier 2, 10 R1, 4 R2, 1 R3, 3 enemies and no boss gives 2 × (300 + 60
			// + 500 + 60) = 1840. A new instance has multiplier 0, so Score stays 0 until
			// ScoreMultiplier is set.
			long score = scoreMultiplier * ((30 * collectedR1) + (15 * collectedR2) + (500 * collectedR3) + (20 * killedEnemies) + (5000 * killedBoss));
			return score;
		}
	}
	
	public RunState State {
		get { return state; }
		set { state = value; }
	}
	
	public int CollectedR1 {
		get {return collectedR1; }
		set { collectedR1 = value; }
	}
	
	public int CollectedR3 {
		get {return collectedR3; }
		set { collectedR3 = value; }
	}
	
	public long DistanceElapsed {
		get { return distanceElapsed; }
		set { distanceElapsed = value; }
	}
	
	public float RunDuration {
		get { return runDuration; }
		set { runDuration = value; }
	}
	
	public int KilledEnemies {
		get { return killedEnemies; }
		set { killedEnemies = value; }
	}
	
	public int KilledBoss {
		get { return killedBoss; }
		set { killedBoss = value; }
	}
	
	public long TotalDamageDealt {
		get { return totalDamageDealt; }
		set { totalDamageDealt = value; }
	}
	
	public int CollectedR2 {
		get { return collectedR2; }
		set { collectedR2 = value; }
	}
	
	public long CloseMissCount {
		get { return closeMissCount; }
		set { closeMissCount = value; }
	}
	
	public int ScoreMultiplier {
		get { return scoreMultiplier; }
		set { scoreMultiplier = value; }
	}
	
	public enum RunState {
		PRERUN, IN_PROGRESS, TERMINATED
	}
	
}
