/*
 * Turns level events into score points. Each formula multiplies a base rate by the amount and by
 * 1.15 raised to one less than the level, then truncates the result to int.
 */
using UnityEngine;

public class ScoreFormulas {

    private const float levelX = 1.15f;

	private const int runX = 5;
	private const int r1CollectionX = 5;
	private const int r3CollectionX = 100;
	
	private const int r1EnemyX = 10;
	private const int r3EnemyX = 200;
	
	private const int r1BossX = 20;
	private const int r3BossX = 400;

	public ScoreFormulas () {

	}

	/// <summary>
	/// Level 1 yields 5. At level 3 the value is 5 * 1.3225 = 6.6, which truncates to 6.
	/// </summary>
	public static int RunYield(int level) {
		return (int) (runX * Mathf.Pow(ScoreFormulas.levelX, level - 1));
	}

	/// <summary>
	/// For example, 3 cores at level 2 give 3 * 5 * 1.15 = 17.25, which truncates to 17.
	/// </summary>
	public static int R1Yield(int level, int r1) {
		return (int) (r1 * r1CollectionX * Mathf.Pow(ScoreFormulas.levelX, level - 1));
	}

	public static int R3Yield(int level, int r3) {
		return (int) (r3 * r3CollectionX * Mathf.Pow(ScoreFormulas.levelX, level - 1));
	}

	public static int EnemyR1Yield(int level, int r1) {
		return (int) (r1 * r1EnemyX * Mathf.Pow(ScoreFormulas.levelX, level - 1));
	}

	public static int EnemyR3Yield(int level, int r3) {
		return (int) (r3 * r3EnemyX * Mathf.Pow(ScoreFormulas.levelX, level - 1));
	}

	public static int BossR1Yield(int level, int r1) {
		return (int) (r1 * r1BossX * Mathf.Pow(ScoreFormulas.levelX, level - 1));
	}

	public static int BossR3Yield(int level, int r3) {
		return (int) (r3 * r3BossX * Mathf.Pow(ScoreFormulas.levelX, level - 1));
	}
}
