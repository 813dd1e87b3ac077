// The mission definitions, as MissionDefinitions' inspector held them: one CSV line a mission, in the
// fields MissionSystem parses (MissionSystem.cs:184-264):
//   type, description key, criteria key, takes argument, shows progression, objective, lifetime, period,
//   amount type, goal (scaled by the cycle), variable [, upgrade | , criteria, weapon [, boss | enemy]]
// Line n of each list is the n-th mission of its kind; the three advance together. After the last line
// a new cycle starts from subsequentStartPoint. Nothing shows the game's own list: these are the plainest
// that work, one mission a kind of event (collection, run, kill).
namespace Player
{
    public static class MissionData
    {
        public static void Fill(MissionDefinitions missions)
        {
            missions.subsequentStartPoint = 1;
            missions.scavengerMissions = new[]
            {
                "Scavenger,mission_collect_cores,mission_in_one_run,True,True,Collect,Run,WholeRun,XTimes,20,CollectedR1",
                "Scavenger,mission_collect_shards,mission_in_one_run,True,True,Collect,Run,WholeRun,XTimes,5,CollectedR3",
                "Scavenger,mission_collect_total_cores,mission_in_total,True,True,Collect,Cumulative,WholeRun,XTimes,500,TotalR1",
            };
            missions.survivorMissions = new[]
            {
                "Survivor,mission_play_runs,mission_in_total,True,True,Runs,Cumulative,WholeRun,XTimes,2,Run",
                "Survivor,mission_score,mission_in_one_run,True,True,Score,Run,WholeRun,XTimes,2000,Score",
                "Survivor,mission_reach_milestone,mission_in_one_run,True,False,Reach,Run,WholeRun,XTimes,3,Milestone",
            };
            missions.warlordMissions = new[]
            {
                "Warlord,mission_destroy_enemies,mission_in_total,True,True,Destroy,Cumulative,WholeRun,XTimes,5,EnemyAny,None,Any",
                "Warlord,mission_destroy_wingbots,mission_with_gatling,True,True,Destroy,Cumulative,WholeRun,XTimes,5,Enemy,None,Gatling,Wingbot",
                "Warlord,mission_destroy_boss,mission_in_total,True,True,Destroy,Cumulative,WholeRun,XTimes,1,BossAny,None,Any",
            };
        }
    }
}
