using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks whole sectors from the level flow: an optional tutorial first, then milestone steps,
/// repeating the last milestone once the table runs out.
/// </summary>
public class Contractor {
	#region Singleton Implementation
	private static volatile Contractor instance;
	private bool firstSector = true;

	private Contractor() {
	}

	private static object syncLock = new object();

	public static Contractor Instance {
		get
		{
			if( instance == null ){
				lock (syncLock){
					if (instance == null){
						instance = new Contractor();
					}
				}
			}
			return instance;
		}
	}

	public static void Release() {
		lock (syncLock) {
			instance = null;
		}
	}
	#endregion

	private LevelFlow currentLevelFlow;

	private List<string> shownBosses;
	private int milestoneIndex;
	private int milestoneStepIndex;
	private bool headstartMode;
	private bool writeTutorialData = false;
	private int headstartTargetMilestone;

	private IPlayerDAO playerDAO;

	private bool endOfPremade = false;
	private int premadeMilestoneCounter = 0;

	public void Setup( SectorPooler sectorPooler ) {

		milestoneIndex = 0;
		milestoneStepIndex = 0;
		headstartMode = false;
		headstartTargetMilestone = 0;

		// The level flow is cloned because occurence counts are written on chosen blocks, and
		// Initialize clones again when a flow exists.
		currentLevelFlow = SectorManager.Instance.CurrentLevelFlow.Clone();

		Initialize();
	}

	private void Initialize() {

		//Setup the campaign
		if( SectorManager.Instance.CurrentLevelFlow != null ) {
			currentLevelFlow = SectorManager.Instance.CurrentLevelFlow.Clone();
			milestoneIndex = 0;
		}

		playerDAO = PlayerPrefsDAO.Instance;

		GamePlayEventManager.OnLaunchHeadstart += OnLaunchHeadstart;
	}

	public void Kill() {

		GamePlayEventManager.OnLaunchHeadstart -= OnLaunchHeadstart;
	}

	/// <summary>
	/// The stock headstart lasts until milestone index 2 is reached.
	/// </summary>
	public void OnLaunchHeadstart() {

		LaunchHeadStart( 2 );
	}

	public void LaunchHeadStart( int targetMilestone ) {

		headstartMode = true;
		headstartTargetMilestone = targetMilestone;

		UpdateHeadstart( true );
	}

	public SectorBlockType GetNextSector() {

		LevelProgression levelProgression = playerDAO.GetLevelProgression();
		if( levelProgression == null ) {
			levelProgression = new LevelProgression();
			levelProgression.FirstSectors = new List<string>();
			playerDAO.Insert( levelProgression );
		}

		bool tutorialActive = false;

		// Only the very first request can select the tutorial; the flag is cleared here whatever
		// the outcome.
		if( this.firstSector ) {

			if( currentLevelFlow.overrideTutorialRegistry ) {
				DebugWrapper.Log( "[Contractor]Overriding tutorial switch" );
				tutorialActive = true;
			} else {
				tutorialActive = SectorManager.Instance.IsTutorialActive;
			}

			this.firstSector = false;
		}

		#region Tutorial Section
		if( tutorialActive ) { //Tutorial play


			// The tutorial counts as milestone 0, before the regular milestones numbered from 1.
			GamePlayEventManager.TriggerMilestoneChanged( 0 );

			SectorBlockType tutorialBlock = SectorManager.Instance.SectorDatabase.FindFirstName( currentLevelFlow.tutorialSectorName );

			if( currentLevelFlow.overrideTutorialRegistry ) {
				writeTutorialData = false;
			} else {
				writeTutorialData = true;
			}

			if( tutorialBlock != null ) {
				return tutorialBlock;
			} else { //Assuming we're dealing with a no tutorial here

				DebugWrapper.LogWarning( "[Contractor] Tutorial Sector doesn't exist. ( Check Engineer / Director ) If this is intended, ignore this message." );

				this.firstSector = false;
				writeTutorialData = false;

				// The tutorial block is missing, so the call falls through to regular play at
				// once.
				return GetNextSector();
			}
		}
		#endregion

		#region Regular Play Section
		else {
			bool firstSector = false;

			List<string> firstNonTutNames = levelProgression.FirstSectors;
			if( firstNonTutNames == null ) {
				firstNonTutNames = new List<string>();
			}
			
			// Milestone change is announced only on the first step; after the premade table ends
			// the number keeps counting up from where the table stopped. A pass past the table's
			// end announces nothing: the repeat it turns into does.
			if( milestoneStepIndex == 0 && milestoneIndex < currentLevelFlow.milestoneData.Count ) {
				if( !endOfPremade ) {
					GamePlayEventManager.TriggerMilestoneChanged( milestoneIndex + 1 );
				} else {
					premadeMilestoneCounter += 1;
					GamePlayEventManager.TriggerMilestoneChanged( premadeMilestoneCounter );
				}
			}

			if( milestoneIndex < currentLevelFlow.milestoneData.Count ) {

				if( milestoneStepIndex < currentLevelFlow.milestoneData[ milestoneIndex ].steps.Count ) {

					//Check if the sector is the lastSector of the LevelFlow
					bool lastSector = false;
					bool firstWaveOfStep = false;
					if( milestoneStepIndex == currentLevelFlow.milestoneData[ milestoneIndex ].steps.Count - 1 ) {
						lastSector = true;
					} 
					if( milestoneStepIndex == 0 ) {
						firstWaveOfStep = true;
						if( milestoneIndex == 0 ) {
							firstSector = true;
						}
					}

					//Get Sector names
					List<string> sectorNameOptions = currentLevelFlow.milestoneData[ milestoneIndex ].steps[ milestoneStepIndex ].sectorNameList;

					List<SectorBlockType> tmpBlockOptionList = new List<SectorBlockType>();

					// Sectors with the lowest occurence win, so options are used evenly. A lower
					// count resets the tally, and only the last validBlockCounter entries of the
					// list are kept.
					int currentOccurence = 99999999; //Hopefully high enough
					int validBlockCounter = 0; //Count for checking if the sectorNames are valid

					//Convert the names to actual sector blocks and find the one which occured fewest
					for( int i = 0; i < sectorNameOptions.Count; i++ ) {
						string options = sectorNameOptions[ i ];

						SectorBlockType block = SectorManager.Instance.SectorDatabase.FindFirstName( options );
						if( block != null ) {

							//If we've got a tut sector that has already been chosen, skip it
							if( !firstNonTutNames.Contains( block.name ) || !firstSector ) {
								if( currentOccurence > block.occurence ) {
									validBlockCounter = 0;
									currentOccurence = block.occurence;
									tmpBlockOptionList.Add( block );
									validBlockCounter++;
								} else if( currentOccurence == block.occurence ) {
									currentOccurence = block.occurence;
									tmpBlockOptionList.Add( block );
									validBlockCounter++;
								} 
							}
						}
					}

					if( validBlockCounter > 0 ) {
						tmpBlockOptionList.RemoveRange( 0, tmpBlockOptionList.Count - validBlockCounter );
					} else {
						DebugWrapper.LogError( "[Contractor] Something's wrong. 0 Sectors found in milestone run. Is Levelflow empty? ( Check Engineer / Director )" );
					}

					//Set this check when we already got our non-tut sector
					//Just to avoid choosing the same as the tut sector
					if( firstSector && tmpBlockOptionList.Count == 0 ) {
						if( firstNonTutNames.Count > 0 ) {
							tmpBlockOptionList.Add( SectorManager.Instance.SectorDatabase.FindFirstName( firstNonTutNames[0] ) ); //If there's a tut sector, there's ony one name
						}
					}

					//Now pick a random sector from occurences and spawn it
					int bluePrintAmount = tmpBlockOptionList.Count - 1;
					// Min guards against Random.value being 1, which would index one past the end.
					// With no options at all the list stays empty and the lookup throws.
					int index = Mathf.Min( Mathf.FloorToInt( Random.value * ( bluePrintAmount + 1 ) ), bluePrintAmount ); //random index
					SectorBlockType block2 = tmpBlockOptionList[ index ];
					milestoneStepIndex++;

					block2.occurence++;

					block2.isFirst = firstWaveOfStep;
					block2.isLast = lastSector;

					if( firstSector ) {

						//Register the tut sector name
						if( firstNonTutNames.Count > 1 ) {
							firstNonTutNames.RemoveRange( 0, firstNonTutNames.Count - 1 );
						}
						firstNonTutNames.Add( block2.name );
						levelProgression.FirstSectors = firstNonTutNames;

						if( writeTutorialData ) {
							writeTutorialData = false;
						}

						playerDAO.Insert( levelProgression );

						firstSector = false;
					}

					return block2;
				} else { //Milestone, but no stepping in between occured

					milestoneStepIndex = 0;
					milestoneIndex++;

					// Headstart ends when the milestone index reaches the target, after the
					// milestone before it is used up.
					if( headstartMode && milestoneIndex == headstartTargetMilestone ) {
						UpdateHeadstart( false );
						headstartMode = false;
						headstartTargetMilestone = 0;
					}

					return GetNextSector(); //Do it again + regard the headstart side
				}
			} else { //End of the level-table, point of no return
				if( !endOfPremade ) {
					endOfPremade = true;
					premadeMilestoneCounter = milestoneIndex;
				}

				// Past the table, the last milestone replays endlessly.
				milestoneIndex = currentLevelFlow.milestoneData.Count - 1;
				milestoneStepIndex = 0;
				return GetNextSector();
			}
		}
		#endregion
	}	
	
	/// <summary>
	/// Headstart widens the camera, grants immortality and limits passable lanes; ending restores
	/// camera and mortality but not the lane count.
	/// </summary>
	private void UpdateHeadstart( bool headStart ) {
		if( headStart ) {
			GamePlayEventManager.TriggerChangeCameraFov( 75, 2.0f );
			GamePlayEventManager.TriggerStartImmortality( true );

			LevelCreationEventManager.TriggerChangePassableLaneCount( 1, 1 );
		} else {
			GamePlayEventManager.TriggerChangeCameraFov( 35, 2.0f );
			GamePlayEventManager.TriggerEndImmortality();
		}
		LevelCreationEventManager.TriggerHeadstartUpdate( headStart );
	}

	#region debugging
	public int MilestoneIndex {
		get {
			return milestoneIndex;
		}
	}
	
	public int MilestoneStepIndex {
		get {
			return milestoneStepIndex;
		}
	}
	#endregion
	
}
