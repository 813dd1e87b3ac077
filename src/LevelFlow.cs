using System;
using System.Collections.Generic;

/// <summary>
/// The order of sectors in a run: an optional tutorial sector, then milestones, each a list of
/// steps, each step a list of sector names to choose from. Contractor repeats the last milestone
/// once the list runs out.
/// </summary>
[Serializable]
public class LevelFlow
{
    [Serializable]
    public class Step
    {
        public List<string> sectorNameList;

        public Step()
        {
            sectorNameList = new List<string>();
        }
    }

    [Serializable]
    public class Milestone
    {
        public List<Step> steps;

        public Milestone()
        {
            steps = new List<Step>();
        }
    }

    // Plays the tutorial sector whatever the player's saved tutorial state is.
    public bool overrideTutorialRegistry;
    public string tutorialSectorName;
    public List<Milestone> milestoneData;

    public LevelFlow()
    {
        milestoneData = new List<Milestone>();
    }

    //Copies every milestone, step and name list
    public LevelFlow Clone()
    {
        LevelFlow clone = new LevelFlow();
        clone.overrideTutorialRegistry = overrideTutorialRegistry;
        clone.tutorialSectorName = tutorialSectorName;
        foreach (Milestone milestone in milestoneData)
        {
            Milestone milestoneClone = new Milestone();
            foreach (Step step in milestone.steps)
            {
                Step stepClone = new Step();
                stepClone.sectorNameList = new List<string>(step.sectorNameList);
                milestoneClone.steps.Add(stepClone);
            }
            clone.milestoneData.Add(milestoneClone);
        }
        return clone;
    }
}
