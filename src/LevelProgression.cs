/*
 * Holds which sectors come first and whether the tutorial is done, as a plain object whose
 * properties map to fixed JSON key names for saving.
 */
using System.Collections.Generic;

public class LevelProgression
{

	private List<string> firstSectors;
	private bool tutorialCompleted;

	public LevelProgression()
	{

	}
	

	[Pathfinding.Serialization.JsonFx.JsonName("firstSectors")]
	public List<string> FirstSectors {
		get {
			return firstSectors;
		}
		set {
			firstSectors = value;
		}
	}

	[Pathfinding.Serialization.JsonFx.JsonName("tutorialCompleted")]
	public bool TutorialCompleted {
		get {
			return tutorialCompleted;
		}
		set {
			tutorialCompleted = value;
		}
	}
}
