/*
 * Holds the player's stored records and the state of the current level behind a singleton that is
 * created on first use. On first access it loads the progression, score and mission records
 * through the storage object and checks each one against a SHA-256 hash; the Save methods
 * recompute that hash before writing. Between OnLevelStarted and OnLevelFinished it listens to
 * combat and pickup events, turns them into level-only resource counts and a multiplied level
 * score, and passes the changes on to the UI and to its own collection events. When the level
 * ends, the level counts are added to the banked totals, which stay in memory until a Save call
 * writes them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class PlayerProgressionKeeper {

	private static object syncLock = new object();
    private static volatile PlayerProgressionKeeper instance;

	/// <summary>
	/// Handlers receive the amount before the core doubler is applied, then the amount actually
	/// credited. For the R3 events the two values are always equal, because R3 is never doubled.
	/// </summary>
	public delegate void CollectionEvent(int baseAmount, int total);
	public event CollectionEvent OnR1Collection;
	public event CollectionEvent OnR3Collection;
	public event CollectionEvent OnR1EnemyCollection;
	public event CollectionEvent OnR3EnemyCollection;
	public event CollectionEvent OnR1BossCollection;
	public event CollectionEvent OnR3BossCollection;
	public event CollectionEvent OnEnemyRewards;

	private IPlayerDAO playerDAO;

    #region Game Actions

	private float baseMaxHitpoint;
	private float baseMaxShield;
	private float baseHitpointRegeneration;
	private float baseShieldRegeneration;
	private float baseShieldRegenerationDelay;
	
	private float baseAttackRate;
	
	private float baseGatlingDamage;
	private float baseGatlingRoF;
	private float baseGatlingBlitzChance;
	
	private float basePounderDamage;
	private float basePounderRoF;
	private float basePounderCriticalChance;
	
	private float baseMagnetDuration;
	private float baseWeaponPotencyDuration;
	private float baseScoreMultiplierDuration;
	
	private float baseHullRepairAmount;
	private float baseHeadstartCost;
	
	#endregion Game Actions
	
	#region Level Progression
	
	private int r1Collected;
	private int totalR1Collected;
	
	private int r2Collected;
	
	private int r3Collected;
	private int totalR3Collected;
	
	private int distance;
	
	private int levelScore;
	private int scoreMultiplier;
	private int scoreMultiplierBonus;
	
	private int enemiesKilled;

	private int bossesKilled;

	private int milestone = 1;
    private int lastBossR1Yield;
    private int lastBossR3Yield;
	
	private int reviveCount;
	
	private bool tutorialActive;

	private int deathByCrash;
	private int deathByEnemy;
	
	private int collectedScoreMultiplier;
	private int collectedWeaponPotency;

	private int collectedMagnet;
	private int collectedRepair;
	
	private int numberOfRuns;

    private string[] lastTwoSectors;
    private bool newRun;

    private int lastTipShown;

	#endregion LevelProgression
	
	#region Game Progression
	
	private PlayerProgression progression;
	private PlayerScore score;
	private MissionProgression missionProgression;
	
	#endregion Game Progression
	
	private PlayerProgressionKeeper() {
		
	}
	
	/// <summary>
	/// The first read creates the instance and runs Initialize on it inside the lock, so stored
	/// data is loaded only once per process.
	/// </summary>
	public static PlayerProgressionKeeper Instance {
        get {
	        if (instance == null) {
				lock (syncLock) {
			        if (instance == null) {
						instance = new PlayerProgressionKeeper();
						instance.Initialize();
					}
				}
			}
			
	        return instance;
		}
	}
	
	/// <summary>
	/// All three records are accepted only together. If any one of them is missing or fails its
	/// hash check, all three are replaced with fresh defaults. The starting R1 and R3 bank balances
	/// then come from GameData, and the multiplier starts at 1.
	/// </summary>
	private void Initialize() {
		playerDAO = PlayerPrefsDAO.Instance;
		
		PlayerProgression p = playerDAO.GetProgression();
		PlayerScore s = playerDAO.GetScore();
		MissionProgression m = playerDAO.GetMissionProgression();
		
		if (p != null && ValidateHash(p.HashData(), p.Hash) &&
		    s != null && ValidateHash(s.HashData(), s.Hash) &&
		    m != null && ValidateHash(m.HashData(), m.Hash)) {
			progression = p;
			score = s;
			missionProgression = m;
		}
		else {
			progression = new PlayerProgression(true); 
			score = new PlayerScore();
			score.R1 = GameData.Instance.InitialCores;
			score.R3 = GameData.Instance.InitialShards;
			missionProgression = new MissionProgression(true);

			progression.Multiplier = 1;
		}
	}

	/// <summary>
	/// The hash is recomputed over the current fields before each insert, so the record passes
	/// ValidateHash on the next load.
	/// </summary>
	public void SaveProgression() {
		progression.Hash = ComputeHash(progression.HashData());
		playerDAO.Insert(progression);
	}
	
	/// <summary>
	/// Play time is folded in before hashing, because PlayTime is part of HashData. The timer is
	/// then zeroed so the same interval is not added twice on the next save.
	/// </summary>
	public void SaveScore() {
		score.PlayTime += TimerUtility.Instance.BetweenSaveDuration;
		TimerUtility.Instance.BetweenSaveDuration = 0;
		score.Hash = ComputeHash(score.HashData());
		playerDAO.Insert(score);
	}
	
	public void SaveMissionProgression() {
		missionProgression.Hash = ComputeHash(missionProgression.HashData());
		playerDAO.Insert(missionProgression);
	}
	
	public void SaveAll() {
		SaveProgression();
		SaveScore();
		SaveMissionProgression();
	}

	/// <summary>
	/// Each Trigger method checks for subscribers first, so raising an event with no handlers does
	/// nothing.
	/// </summary>
	public void TriggerR1Collection(int baseAmount, int total) {
		if (OnR1Collection != null)
			OnR1Collection(baseAmount, total);
	}

	public void TriggerR3Collection(int baseAmount, int total) {
		if (OnR3Collection != null)
			OnR3Collection(baseAmount, total);
	}

	public void TriggerR1EnemyCollection(int baseAmount, int total) {
		if (OnR1EnemyCollection != null)
			OnR1EnemyCollection(baseAmount, total);
	}
	
	public void TriggerR3EnemyCollection(int baseAmount, int total) {
		if (OnR3EnemyCollection != null)
			OnR3EnemyCollection(baseAmount, total);
	}
	
	public void TriggerEnemyRewards(int r1, int r3) {
		if (OnEnemyRewards != null)
			OnEnemyRewards(r1, r3);
	}
	
	public void TriggerR1BossCollection(int baseAmount, int total) {
		if (OnR1BossCollection != null)
			OnR1BossCollection(baseAmount, total);
	}

	public void TriggerR3BossCollection(int baseAmount, int total) {
		if (OnR3BossCollection != null)
			OnR3BossCollection(baseAmount, total);
	}
	
	/// <summary>
	/// When a timed bonus is active, the bonus is divided out first, the increase is added, and the
	/// bonus is applied again. With a base of 3 and a bonus of 2 the multiplier is 6. An increase
	/// of 1 gives 6 * 0.5 = 3, then 3 + 1 = 4, then 4 * 2 = 8. Every step truncates to int.
	/// </summary>
	public void OnScoreMultiplierIncreaseBoost(float amount) {
		if (scoreMultiplierBonus > 0) {
			scoreMultiplier = (int) (scoreMultiplier * (1.0f/ scoreMultiplierBonus));
			scoreMultiplier += (int) amount;
			ChangeScoreMultiplier((float) scoreMultiplierBonus);
		}
		else {
			scoreMultiplier += (int) amount;
			UIManager.TriggerScoreMultiplierChanged(amount);
		}
	}
	
	/// <summary>
	/// These AddTo methods change only the in-level count. The AddToBank methods change the score
	/// record. A negative amount deducts, which is how the purchase methods spend.
	/// </summary>
	public void AddToR1(int amount) {
		r1Collected += amount;
		UIManager.TriggerR1AmountChanged(amount);
	}
	
	public void AddToBankR1(int amount) {
        score.R1 += amount;
		UIManager.TriggerR1BankAmountChanged(amount);
	}

	public void AddToR3(int amount) {
		r3Collected += amount;
		UIManager.TriggerR3AmountChanged(amount);
	}
	
	public void AddToBankR3(int amount) {
        score.R3 += amount;
		UIManager.TriggerR3BankAmountChanged(amount);
	}

    public void AddToBankR4(int amount)
    {
        score.R4 += amount;
        UIManager.TriggerR4BankAmountChanged(amount);
    }

	public bool AffordableWithResource(Cost cost, bool useLevelResource) {
		switch (cost.Type) {
		case Cost.CostType.Core:
			return AffordableWithR1(cost.Amount, useLevelResource);
		case Cost.CostType.Shard:
			return AffordableWithR3(cost.Amount, useLevelResource);
		default:
			throw new System.ArgumentException("Cost type not found!");
		}
	}
	
	/// <summary>
	/// With useLevelResource, the level pool and the bank are counted together. Without it, only
	/// the bank is counted.
	/// </summary>
	public bool AffordableWithR1(int price, bool useLevelResource) {
		if (useLevelResource) {
			if (r1Collected >= price)
				return true;
			if (r1Collected + score.R1 >= price)
				return true;
			return false;
		}
		else {
			if (score.R1 >= price)
				return true;
			return false;
		}
	}
	
	public bool AffordableWithR3(int price, bool useLevelResource) {
		if (useLevelResource) {
			if (r3Collected >= price)
				return true;
			if (r3Collected + score.R3 >= price)
				return true;
			return false;
		}
		else {
			if (score.R3 >= price)
				return true;
			return false;
		}
	}
	
	public bool PurchaseWithResource(Cost cost, bool useLevelResource) {
		switch (cost.Type) {
		case Cost.CostType.Core:
			return PurchaseWithR1(cost.Amount, useLevelResource);
		case Cost.CostType.Shard:
			return PurchaseWithR3(cost.Amount, useLevelResource);
		default:
			throw new System.ArgumentException("Cost type not found!");
		}
	}
	
	/// <summary>
	/// The level pool is spent first. If it falls short, it is emptied and the bank pays the rest.
	/// For example, with price 100, level 30 and bank 200, the level pool becomes 0 and the bank
	/// becomes 130. If neither source is enough, the method returns false and nothing changes. The
	/// bank change is not written here; it is persisted only when SaveScore runs.
	/// </summary>
	public bool PurchaseWithR1(int price, bool useLevelResource) {
		if (useLevelResource) {
			if (r1Collected >= price) {
				AddToR1(-price);
				return true;
			}
			if (r1Collected + score.R1 >= price) {
				int costInBank = price - r1Collected;
				int scoreToBeNulled = r1Collected;
				r1Collected = 0;
				// The UI event receives the amount removed as a negative delta, as AddToR1
				// passes for the same kind of change.
				UIManager.TriggerR1AmountChanged(-scoreToBeNulled);
				AddToBankR1(-costInBank);
				return true;
			}
			return false;
		}
		else {
			if (score.R1 >= price) {
				AddToBankR1(-price);
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// This follows the same spending order as PurchaseWithR1. Each successful path also reports
	/// the full price to analytics.
	/// </summary>
	public bool PurchaseWithR3(int price, bool useLevelResource) {
		if (useLevelResource) {
			if (r3Collected >= price) {
				AddToR3(-price);
		        Umeng.GA.Use("12", 1, price);
				return true;
			}
			if (r3Collected + score.R3 >= price) {
				int costInBank = price - r3Collected;
				int scoreToBeNulled = r3Collected;
				r3Collected = 0;
				UIManager.TriggerR3AmountChanged(-scoreToBeNulled);
				AddToBankR3(-costInBank);
		        Umeng.GA.Use("12", 1, price);
				return true;
			}
			return false;
		}
		else {
			if (score.R3 >= price) {
				AddToBankR3(-price);
		        Umeng.GA.Use("12", 1, price);
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Adds the milestone's run yield once per call. AddScore then scales it by the current
	/// multiplier.
	/// </summary>
	public void NewFrame() {
		AddScore(ScoreFormulas.RunYield(milestone));
	}

	/// <summary>
	/// Start and End must be given the same amount. Start multiplies by it and End divides it back
	/// out. With a multiplier of 3, Start(2) gives 6 and End(2) gives 3 again, apart from int
	/// truncation on odd values.
	/// </summary>
	public void OnScoreMultiplierBoostStart(float amount) {
		scoreMultiplierBonus += (int) amount;
		ChangeScoreMultiplier(amount);
	}
	
	public void OnScoreMultiplierBoostEnd(float amount) {
		scoreMultiplierBonus -= (int) amount;
		ChangeScoreMultiplier(1.0f / amount);
	}
	
	/// <summary>
	/// Each start must be paired with one OnLevelFinished. Starting twice without a finish adds the
	/// handlers again, so every kill and pickup would be counted twice.
	/// </summary>
	public void OnLevelStarted() {
		ResetValues();
		RegisterLevelEventHandlers();
	}
	
	/// <summary>
	/// The level totals are banked before the handlers are removed. The banked values live only in
	/// memory until a Save method is called.
	/// </summary>
	public void OnLevelFinished(bool forced) {
        LedgerLevelScore();
		DeregisterLevelEventHandlers();
	}
	
	public void OnTutorialStarted() {
		tutorialActive = true;
	}
	
	public void OnTutorialEnded() {
		tutorialActive = false;
	}
	
	/// <summary>
	/// Only stage 0 is counted, so a death is tallied once. Causes of death other than those listed
	/// are ignored.
	/// </summary>
	private void OnPlayerDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers) {
		if (stage == 0) {
			switch (cod) {
			case Warfare.CauseOfDeath.Crash:
				deathByCrash++;
				break;
			case Warfare.CauseOfDeath.Impact_Damage:
			case Warfare.CauseOfDeath.Continuous_Damage:
				deathByEnemy++;
				break;
			}
		}
	}

	/// <summary>
	/// The reward is taken at stage 1. R1 goes through the core doubler and R3 does not. R3 score
	/// and UI updates happen only when some R3 was yielded, but the R3 event fires even with 0.
	/// </summary>
	private void OnEnemyDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers) {
		if (stage == 1) {
			Enemy enemy = entity as Enemy;
			int r1Base = YieldFormulas.EnemyR1Yield(enemy);
			int r1Final = ComputeFinalR1(r1Base);
			int r3BaseFinal = YieldFormulas.EnemyR3Yield(enemy);
			
			r1Collected += r1Final;
			totalR1Collected += r1Final;
			AddScore(ScoreFormulas.EnemyR1Yield(milestone, r1Final));
			UIManager.TriggerR1AmountChanged(r1Final);
			
			if (r3BaseFinal > 0) {
				r3Collected += r3BaseFinal;
				totalR3Collected += r3BaseFinal;
				AddScore(ScoreFormulas.EnemyR3Yield(milestone, r3BaseFinal));
				UIManager.TriggerR3AmountChanged(r3BaseFinal);
			}
			
			TriggerR1EnemyCollection(r1Base, r1Final);
			TriggerR3EnemyCollection(r3BaseFinal, r3BaseFinal);
			TriggerEnemyRewards(r1Final, r3BaseFinal);
			
			enemiesKilled++;
		}
	}

	/// <summary>
	/// Unlike enemies, boss score uses the boss's own level rather than the milestone. The credited
	/// yields are kept so they can be read after the level through LastBossR1Yield and
	/// LastBossR3Yield.
	/// </summary>
	private void OnBossDying(WarfareEntity entity, Vector3 entityPosition, Quaternion entityRotation, int stage, Warfare.CauseOfDeath cod, WarfareEntity attacker, Warfare.WeaponType weapon, Dictionary<WarfareEntity, float> attackers) {
		if (stage == 1) {
			Boss boss = entity as Boss;
			int r1Base = YieldFormulas.BossR1Yield(boss);
			int r1Final = ComputeFinalR1(r1Base);
			lastBossR1Yield = r1Final;
			int r3Base = YieldFormulas.BossR3Yield(boss);
			lastBossR3Yield = r3Base;

			r1Collected += r1Final;
			totalR1Collected += r1Final;
			AddScore(ScoreFormulas.BossR1Yield(boss.BossLevel, r1Final));
			UIManager.TriggerR1AmountChanged(r1Final);

			r3Collected += r3Base;
			totalR3Collected += r3Base;
			AddScore(ScoreFormulas.BossR3Yield(boss.BossLevel, r3Base));
			UIManager.TriggerR3AmountChanged(r3Base);

			TriggerR1BossCollection(r1Base, r1Final);
			TriggerR3BossCollection(r3Base, r3Base);

			bossesKilled++;
		}
	}

	/// <summary>
	/// The event receives the raw pickup amount and the doubled amount that was credited.
	/// </summary>
	private void OnR1Collected(int amount) {
		int final = ComputeFinalR1(amount);

		r1Collected += final;
		totalR1Collected += final;
		AddScore(ScoreFormulas.R1Yield(milestone, final));
		UIManager.TriggerR1AmountChanged(final);

		TriggerR1Collection(amount, final);
	}

	private void OnR3Collected(int amount) {
		r3Collected += amount;
		totalR3Collected += amount;
		AddScore(ScoreFormulas.R3Yield(milestone, amount));
		UIManager.TriggerR3AmountChanged(amount);

		TriggerR3Collection(amount, amount);
	}
	
	private void OnLevelScoreMultiplierChanged(int amount) {
		scoreMultiplier *= amount;
		UIManager.TriggerScoreMultiplierChanged(amount);
	}
	
	/// <summary>
	/// These are static events, so this object keeps receiving them until
	/// DeregisterLevelEventHandlers removes the same handlers.
	/// </summary>
	private void RegisterLevelEventHandlers() {
		WarfareEventManager.OnPlayerDying += OnPlayerDying;
		WarfareEventManager.OnEnemyDying += OnEnemyDying;
		WarfareEventManager.OnBossDying += OnBossDying;
		
		CollectibleEventManager.OnR1Collected += OnR1Collected;
		CollectibleEventManager.OnR3Collected += OnR3Collected;
	}
	
	private void DeregisterLevelEventHandlers() {
		WarfareEventManager.OnPlayerDying -= OnPlayerDying;
		WarfareEventManager.OnEnemyDying -= OnEnemyDying;
		WarfareEventManager.OnBossDying -= OnBossDying;
		
		CollectibleEventManager.OnR1Collected -= OnR1Collected;
		CollectibleEventManager.OnR3Collected -= OnR3Collected;
	}
	
	/// <summary>
	/// Only what remains in the level pools is banked, so level resources already spent on
	/// purchases are not added again. The highest score is raised only when it is strictly beaten.
	/// </summary>
	private void LedgerLevelScore() {
		score.R1 += r1Collected;
		score.R2 += r2Collected;
		score.R3 += r3Collected;
		score.MaxMilestoneReached = Mathf.Max(score.MaxMilestoneReached, milestone);
		if (levelScore > score.HighestScore) {
			score.HighestScore = levelScore;
			UIManager.TriggerNewHighscore(levelScore);
		}
	}
	
	/// <summary>
	/// The multiplier restarts from the stored progression value. numberOfRuns counts level starts
	/// and is never persisted. The tutorial flag and the last boss yields are kept from earlier
	/// levels.
	/// </summary>
	private void ResetValues() {
		r1Collected = 0;
		totalR1Collected = 0;
		r2Collected = 0;
		r3Collected = 0;
		totalR3Collected = 0;
		distance = 0;
		levelScore = 0;
		
		scoreMultiplier = progression.Multiplier;
		scoreMultiplierBonus = 0;
		
		enemiesKilled = 0;
		bossesKilled = 0;
		
		milestone = 1;
		reviveCount = 0;
		
		deathByCrash = 0;
		deathByEnemy = 0;
		
		collectedMagnet = 0;
		collectedRepair = 0;
		collectedScoreMultiplier = 0;
		collectedWeaponPotency = 0;
		
		numberOfRuns++;
	}
	
	/// <summary>
	/// The result is truncated to int. For example, 3 * 1.5 becomes 4.
	/// </summary>
	private void ChangeScoreMultiplier(float multiplier) {
		scoreMultiplier = (int) (scoreMultiplier * multiplier);
		UIManager.TriggerScoreMultiplierChanged(multiplier);
	}
	
	/// <summary>
	/// During the tutorial, points are dropped entirely and no UI update is sent. Otherwise a base
	/// of 5 with a multiplier of 3 adds 15.
	/// </summary>
	private void AddScore(int scoreDif) {
		if (!tutorialActive) {
			scoreDif *= scoreMultiplier;
			levelScore += scoreDif;
			UIManager.TriggerScoreChanged(scoreDif);
		}
	}
	
	/// <summary>
	/// A null stored hash never matches, so a record without a hash counts as invalid.
	/// </summary>
	private bool ValidateHash(string toBeHashed, string probe) {
		string toBeProbe = ComputeHash(toBeHashed);
		return toBeProbe.Equals(probe);
	}
	
	private int ComputeFinalR1(int r1BaseAmount) {
		if (progression.CoreDoublerUnlocked) {
			return 2*r1BaseAmount;
		}
		else {
			return r1BaseAmount;
		}
	}

	/// <summary>
	/// The record text is followed by the storage seed and the AppInfo value, then digested. A
	/// different seed makes every stored hash fail, so Initialize would reset all three records.
	/// </summary>
	private string ComputeHash(string toBeHashed) {
        StringBuilder sb = new StringBuilder();
        sb.Append(toBeHashed).Append(playerDAO.GetSeed()).Append(AppInfo.Secret);
        return LanverenCipher.Instance.DigestSha256(sb.ToString());
    }

	public bool TutorialActive {
		get {
			return tutorialActive;
		}
	}

	#region Game Actions Getters and Setters

	/// <summary>
	/// The Base values are plain storage. This class neither reads nor saves them.
	/// </summary>
	public float BaseMaxHitpoint {
		get {
			return baseMaxHitpoint;
		}
		set {
			baseMaxHitpoint = value;
		}
	}
	
	public float BaseMaxShield {
		get {
			return baseMaxShield;
		}
		set {
			baseMaxShield = value;
		}
	}
	
	public float BaseHitpointRegeneration {
		get {
			return baseHitpointRegeneration;
		}
		set {
			baseHitpointRegeneration = value;
		}
	}

	public float BaseShieldRegeneration {
		get {
			return baseShieldRegeneration;
		}
		set {
			baseShieldRegeneration = value;
		}
	}

	public float BaseShieldRegenerationDelay {
		get {
			return baseShieldRegenerationDelay;
		}
		set {
			baseShieldRegenerationDelay = value;
		}
	}

	public float BaseAttackRate {
		get {
			return baseAttackRate;
		}
		set {
			baseAttackRate = value;
		}
	}

	public float BaseGatlingDamage {
		get {
			return baseGatlingDamage;
		}
		set {
			baseGatlingDamage = value;
		}
	}
	
	public float BaseGatlingRoF {
		get {
			return baseGatlingRoF;
		}
		set {
			baseGatlingRoF = value;
		}
	}

	public float BaseGatlingBlitzChance {
		get {
			return baseGatlingBlitzChance;
		}
		set {
			baseGatlingBlitzChance = value;
		}
	}
	
	public float BasePounderDamage {
		get {
			return basePounderDamage;
		}
		set {
			basePounderDamage = value;
		}
	}
	
	public float BasePounderRoF {
		get {
			return basePounderRoF;
		}
		set {
			basePounderRoF = value;
		}
	}
	
	public float BasePounderCriticalChance {
		get {
			return basePounderCriticalChance;
		}
		set {
			basePounderCriticalChance = value;
		}
	}

	public float BaseMagnetDuration {
		get {
			return baseMagnetDuration;
		}
		set {
			baseMagnetDuration = value;
		}
	}
	
	public float BaseWeaponPotencyDuration {
		get {
			return baseWeaponPotencyDuration;
		}
		set {
			baseWeaponPotencyDuration = value;
		}
	}

	public float BaseScoreMultiplierDuration {
		get {
			return baseScoreMultiplierDuration;
		}
		set {
			baseScoreMultiplierDuration = value;
		}
	}
	
	public float BaseHullRepairAmount {
		get {
			return baseHullRepairAmount;
		}
		set {
			baseHullRepairAmount = value;
		}
	}

	public float BaseHeadstartCost {
		get {
			return baseHeadstartCost;
		}
		set {
			baseHeadstartCost = value;
		}
	}
	
	#endregion Game Actions Getters and Setters
	
	#region Level Progression Getters and Setters
	
	public int R1Collected {
		get {
			return r1Collected;
		}
	}
	
	public int R2Collected {
		get {
			return r2Collected;
		}
	}

	public int R3Collected {
		get {
			return r3Collected;
		}
	}

	public int Distance {
		get {
			return distance;
		}
	}

	public int LevelScore {
		get {
			return levelScore;
		}
	}
	
	public int EnemiesKilled {
		get {
			return enemiesKilled;
		}
	}
	
	public int BossesKilled {
		get {
			return bossesKilled;
		}
	}

	/// <summary>
	/// Set from outside. It scales every milestone-based score formula used above.
	/// </summary>
	public int Milestone {
		get {
			return milestone;
		}
		set {
			milestone = value;
		}
	}

	public int ReviveCount {
		get {
			return reviveCount;
		}
		set {
			reviveCount = value;
		}
	}

	#endregion Level Progression Getters and Setters
	
	#region Game Progression Getters and Setters
	
	/// <summary>
	/// Replacing the progression is not saved until SaveProgression is called. The next level start
	/// reads its Multiplier.
	/// </summary>
	public PlayerProgression Progression {
		get {
			return progression;
		}
		set {
			progression = value;
		}
	}
	
	/// <summary>
	/// These return the live record objects, so changes made through them persist only when the
	/// matching Save method runs.
	/// </summary>
	public PlayerScore Score {
		get {
			return score;
		}
	}

	public MissionProgression MissionProgression {
		get {
			return missionProgression;
		}
	}
	
	#endregion Game Progression Getters and Setters

	#region Getters and Setters
	
	public int ScoreMultiplier {
		get {
			return scoreMultiplier;
		}
	}

	public int LastBossR1Yield {
		get {
			return lastBossR1Yield;
		}
	}

	public int LastBossR3Yield {
		get {
			return lastBossR3Yield;
		}
	}
	
	public int DeathByCrash {
		get {
			return deathByCrash;
		}
	}
	
	public int DeathByEnemy {
		get {
			return deathByEnemy;
		}
	}
	
	public int CollectedScoreMultiplier {
		get {
			return collectedScoreMultiplier;
		}
		set {
			collectedScoreMultiplier = value;
		}
	}

	public int CollectedWeaponPotency {
		get {
			return collectedWeaponPotency;
		}
		set {
			collectedWeaponPotency = value;
		}
	}
	
	public int CollectedMagnet {
		get {
			return collectedMagnet;
		}
		set {
			collectedMagnet = value;
		}
	}
	
	public int CollectedRepair {
		get {
			return collectedRepair;
		}
		set {
			collectedRepair = value;
		}
	}

	public int NumberOfRuns {
		get {
			return numberOfRuns;
		}
	}

    public string[] LastTwoSectors
    {
        get
        {
            return lastTwoSectors;
        }
        set
        {
            lastTwoSectors = value;
        }
    }

    public bool NewRun
    {
        get
        {
            return newRun;
        }
        set
        {
            newRun = value;
        }
    }

    public int LastTipShown
    {
        get
        {
            return lastTipShown;
        }
        set
        {
            lastTipShown = value;
        }
    }

	#endregion Getters and Setters
}
