/*
 * Feeds road blocks one at a time from sectors supplied by the Contractor, or from a fixed test
 * sector, and replays the segments between START and END blocks. Each new sector is scanned once
 * into loop ranges. Reaching a START block activates that loop, and reaching its END either exits
 * it or jumps back to the start. Condition events mark UNTIL loops fulfilled, and a running
 * headstart forces every active loop to exit. Setup must run before GetNextRoadBlock; Kill drops
 * the event subscriptions and releases the Contractor.
 */
using UnityEngine;
using System.Collections.Generic;

public class Architect {
	
	/// <summary>
	/// A loop range inside currentSector.blocks: start and end are the indices of the START block
	/// and a matching END block with the same loopName.
	/// </summary>
	private class LoopStartEnd {
		public string name;
		public int start;
		public int end;
		public SectorTypes.ConditionalOrderType type;
		public GameConstants.StockConditions condition;
		public string parameter;
		public bool immediateStop;
		
		public LoopStartEnd( string name, int start, int end, SectorTypes.ConditionalOrderType type, GameConstants.StockConditions condition, string parameter, bool immediateStop ) {
			
			this.name = name;
			this.start = start;
			this.end = end;
			this.type = type;
			this.condition = condition;
			this.parameter = parameter;
			this.immediateStop = immediateStop;
		}
	}
	
	/// <summary>
	/// Runtime state of a loop entered in the current sector; fulfilled is set by OnCondition, and
	/// loopCounter counts finished REPEAT passes.
	/// </summary>
	private class ActiveConditionType {
		public bool fulfilled = false;
		public LoopStartEnd loop;
		public int loopCounter;
		
		public ActiveConditionType( LoopStartEnd loop ) {
			
			this.loop = loop;
		}
	}
	
	private SectorBlockType testSector;
	
	private SectorBlockType currentSector;
	private Contractor contractor;
	
	private int roadBlockIndex;
	/// <summary>
	/// True while a headstart runs; it makes every active loop exit at its next immediate or END
	/// check.
	/// </summary>
	private bool loopOverride = false;
	
	/// <summary>
	/// Rebuilt by AnalyseCurrentSector for each sector; its indices are only valid for
	/// currentSector.
	/// </summary>
	private List<LoopStartEnd> loopList;
	/// <summary>
	/// Loops entered and not yet exited in the current sector, reset whenever a new sector is
	/// loaded.
	/// </summary>
	private List<ActiveConditionType> activeConditions;

	#region Singleton Implementation
	private static volatile Architect instance;

	public Architect() {
	}

	private static object syncLock = new object();

	public static Architect Instance {
		get
		{
			if( instance == null ){
				lock (syncLock){
					if (instance == null){
						instance = new Architect();
					}
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Clears the instance so the next Instance access builds a fresh Architect.
	/// </summary>
	public static void Release() {
		lock (syncLock) {
			instance = null;
		}
	}
	#endregion

	public void Setup( SectorPooler sectorPooler, SectorBlockType testSector ) {
		// A null argument keeps any test sector left by an earlier Setup on this singleton.
		if( testSector != null ) {
			this.testSector = testSector;
		}

		contractor = Contractor.Instance;
		contractor.Setup( sectorPooler );

		Initialize();
	}

	public void Kill() {
		loopOverride = false;
		GamePlayEventManager.OnCondition -= OnCondition;
		LevelCreationEventManager.OnHeadstartUpdate -= OnHeadstart;

		contractor.Kill();

		// Releasing means the next Setup builds a new Contractor whose first-sector and
		// end-of-table flags start over.
		Contractor.Release();
	}

	public RoadBlockType GetNextRoadBlock() {

		// Runs first so that a fulfilled immediate-stop loop, or a headstart, can move
		// roadBlockIndex past the loop before a block is picked.
		CheckImmediateConditions();

		if( currentSector.blocks.Count > roadBlockIndex ) {
			
			RoadBlockType block = null;
			
			if( currentSector.blocks[ roadBlockIndex ].loopContent == SectorTypes.LoopContentType.START ) {
				// A jump back to the loop start returns this START block again;
				// RegisterNewCondition ignores a loop that is already active, so its pass counter
				// survives.
				RegisterNewCondition( roadBlockIndex, currentSector.blocks[ roadBlockIndex ] );

				block = currentSector.blocks[ roadBlockIndex ];

				if( roadBlockIndex == 0 ) {
					block.isFirst = currentSector.isFirst;
					block.isLast = currentSector.isLast;
				}

				roadBlockIndex++;

				block.sectorName = currentSector.name;
				return block;

			} else if( currentSector.blocks[ roadBlockIndex ].loopContent == SectorTypes.LoopContentType.END ) {

				block = currentSector.blocks[ roadBlockIndex ];

				// The END block is returned either way. The index advances only when the loop
				// exits; otherwise CheckNormalConditions has already reset it to the loop start.
				if( CheckNormalConditions( currentSector.blocks[ roadBlockIndex ].loopName ) ) {
					roadBlockIndex++;
				}

				block.sectorName = currentSector.name;
				return block;
				
			} else {
				block = currentSector.blocks[ roadBlockIndex ];

				if( roadBlockIndex == 0 ) {
					block.isFirst = currentSector.isFirst;
					block.isLast = currentSector.isLast;
				}

				block.sectorName = currentSector.name;
				roadBlockIndex++;
				return block;
			}

		} else{
			
			// Sector exhausted: load the next one and serve its first block.
			RetrieveNewSector();
			return GetNextRoadBlock();
		}
	}

	private void Initialize() {
		loopOverride = false;

		GamePlayEventManager.OnCondition += OnCondition;
		LevelCreationEventManager.OnHeadstartUpdate += OnHeadstart;

		RetrieveNewSector();
	}

	private void OnCondition( GameConstants.StockConditions condition, string parameter ) {

		for( int i = 0; i < activeConditions.Count; i++ ) {

			ActiveConditionType conditionType = activeConditions[ i ];

			// Only UNTIL loops are marked; REPEAT loops end by their pass count. CUSTOMEVENT also
			// needs the parameter string to match.
			if( conditionType.loop.type == SectorTypes.ConditionalOrderType.UNTIL ) {
				if( conditionType.loop.condition == condition ) {
					if( conditionType.loop.condition != GameConstants.StockConditions.CUSTOMEVENT ) {
						conditionType.fulfilled = true;
					} else {
						if( conditionType.loop.parameter == parameter ) {
							conditionType.fulfilled = true;
						}
					}
				}
			}
		}
	}

	private void OnHeadstart( bool isStarted ) {
		if( isStarted ) {
			loopOverride = true;
		} else {
			loopOverride = false;
		}
	}

	private void RetrieveNewSector() {

		// Active conditions hold block indices of the old sector, so they are dropped before the
		// new sector arrives.
		activeConditions = new List<ActiveConditionType>();

		if( testSector == null ) {
			currentSector = contractor.GetNextSector();
		} else {
			currentSector = testSector;
		}

		LevelCreationEventManager.TriggerChangeSector( currentSector.name, currentSector.type );

		AnalyseCurrentSector();

		roadBlockIndex = 0;
	}

	private void RegisterNewCondition( int roadBlockIndex, RoadBlockType roadBlock ) {

		bool isAlreadyRegistered = false;
		for( int i = 0; i < activeConditions.Count; i++ ) {

			ActiveConditionType conditionType = activeConditions[ i ];

			// Matched by start index rather than by name, so a re-entered loop is not registered
			// twice.
			if( conditionType.loop.start == roadBlockIndex ) {
				isAlreadyRegistered = true;
				break;
			}
		}

		if( !isAlreadyRegistered ) {

			LoopStartEnd lSE = null;

			for( int i = 0; i < loopList.Count; i++ ) {

				LoopStartEnd loop = loopList[ i ];

				if( loop.start == roadBlockIndex ) {
					lSE = loop;
					break;
				}
			}

			if( lSE != null ) {
				activeConditions.Add( new ActiveConditionType( lSE ) );
			}
		}
	}
	private void CheckImmediateConditions() {

		bool pulledOut = false;
		int zippedIndex = 0;

		// Walks backward so RemoveAt skips no entry. The test reads (fulfilled && immediateStop)
		// || loopOverride, so a headstart removes every active loop. If loops ending at 4 and 7
		// are removed, the index jumps to 8.
		for( int i = activeConditions.Count - 1; i > -1; i-- ) {

			ActiveConditionType conditionType = activeConditions[ i ];

			if( conditionType.fulfilled && conditionType.loop.immediateStop || loopOverride) {
				pulledOut = true;
				zippedIndex = Mathf.Max( zippedIndex, conditionType.loop.end + 1 );
				activeConditions.RemoveAt( i );
			}
		}

		if( pulledOut ) {
			roadBlockIndex = zippedIndex;
		}
	}

	private bool CheckNormalConditions( string loopName ) {
		for( int i = activeConditions.Count - 1; i > -1; i-- ) {

			ActiveConditionType conditionType = activeConditions[ i ];

			if( conditionType.loop.name == loopName ) {

				if( conditionType.fulfilled || loopOverride ) {
					activeConditions.RemoveAt( i );
					return true;
				} else {
					if( conditionType.loop.type == SectorTypes.ConditionalOrderType.REPEAT ) {
						int iter = 0;
						// REPEAT parameter is a total pass count; with 3, the counter climbs 0
						// then 1, and at 2 the third END exits. A value of zero or below exits at
						// once.
						if( int.TryParse( conditionType.loop.parameter, out iter )) {
							if( iter == 0 || iter < 0) {
								activeConditions.RemoveAt( i );
								return true;
							} else {
								if( conditionType.loopCounter == iter - 1 ) {
									activeConditions.RemoveAt( i );
									return true;
								} else if( conditionType.loopCounter < iter - 1 ) {
									conditionType.loopCounter++;
									roadBlockIndex = conditionType.loop.start;
								}
							}
						}
					} else {
						// An UNTIL loop whose condition is not fulfilled replays from its START
						// block.
						roadBlockIndex = conditionType.loop.start;
					}

					return false;
				}
			}
		}

		return false;
	}
	

	private void AnalyseCurrentSector() {

		loopList = new List<LoopStartEnd>();

		for( int i = 0; i < currentSector.blocks.Count; i++ ) {

			RoadBlockType block = currentSector.blocks[ i ];

			if( block.loopContent == SectorTypes.LoopContentType.START && block.conditional != SectorTypes.ConditionalOrderType.None ) {

				string loopName = block.loopName;

				// The scan starts at the START block itself, and every later END block with the
				// same name adds an entry.
				for( int j = i; j < currentSector.blocks.Count; j++ ) {

					RoadBlockType innerBlock = currentSector.blocks[ j ];

					if( innerBlock.loopContent == SectorTypes.LoopContentType.END && innerBlock.loopName == loopName ) {

						LoopStartEnd lSE = new LoopStartEnd( loopName, i, j, block.conditional, block.stockConditions, block.parameter, block.immediatelyBreakLoopOnCondition );
						loopList.Add( lSE );
					}
				}
			}
		}
	}
}
