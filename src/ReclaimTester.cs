/*
 * Responds to the test refresh event by asking the server for upgrade shop data and a player
 * progression. On success it installs both and rebuilds the mission state to match the new
 * multiplier. GameManager is notified of the outcome whether or not the request succeeded.
 */
using UnityEngine;

using Pathfinding.Serialization.JsonFx;

public class ReclaimTester : BaseService {

	private string requestMapping = "/m/pub/dev/upgrades";

	void OnEnable() {
		GameManager.OnRefreshTestData += OnRefreshTestData;
	}

	void OnDisable() {
		GameManager.OnRefreshTestData -= OnRefreshTestData;
	}
	
	protected override void MakeServerRequest() {
		UpgradeTestDataRequest request = new UpgradeTestDataRequest(GameInfo.Language, GameInfo.Game, SystemInfo.deviceUniqueIdentifier);
		MakeServerRequest(CreateEndpointUrl(AppInfo.ServerUrl, requestMapping), request, typeof(UpgradeTestDataResponse));
	}
	
	protected override void OnResponseReceived(bool success, object response) {
		if (success) {
			UpgradeTestDataResponse r = (UpgradeTestDataResponse) response;

			GameData.Instance.UpgradeShop = r.UpgradeShop;
			PlayerProgressionKeeper.Instance.Progression = r.PlayerProgression;
			
			MissionProgression m = PlayerProgressionKeeper.Instance.MissionProgression;
			int level = PlayerProgressionKeeper.Instance.Progression.Multiplier;
			int missionDefLength = MissionSystem.Instance.MissionsDefLength;
			int subsequentStartPoint = MissionSystem.Instance.SubsequentStartPoint;

			int cycle = 1;
			int mission = 0;

			// The first missionDefLength levels map one to one onto missions in cycle 1. After
			// that, missions repeat from subsequentStartPoint. Take, say, 10 definitions and a
			// start point of 4. Level 11 gives (0 % 6) + 4 = 4, with cycle 1 + 1/6 = 1, raised to
			// 2 by the remainder. Level 16 gives mission 9 in cycle 2. Level 17 wraps to mission 4
			// in cycle 3.
			if (level - 1 - missionDefLength >= 0) {
				mission = ((level - 1 - missionDefLength) % (missionDefLength - subsequentStartPoint)) + subsequentStartPoint;

				cycle = 1 + (level - missionDefLength) / (missionDefLength - subsequentStartPoint);
				if ((level - missionDefLength) % (missionDefLength - subsequentStartPoint) > 0) {
					cycle++;
				}
			}
			else {
				mission = level - 1;
				cycle = 1;
			}

			m.Cycle = cycle;
			m.ScavengerMission = mission;
			m.SurvivorMission = mission;
			m.WarlordMission = mission;

			// All three trackers restart from zero on stand-by, so progress from the old mission
			// does not carry over.
			m.ScavengerTrackee.Mission = mission;
			m.ScavengerTrackee.Status = Mission.MissionStatus.StandBy;
			m.ScavengerTrackee.Tracked = 0;
			m.SurvivorTrackee.Mission = mission;
			m.SurvivorTrackee.Status = Mission.MissionStatus.StandBy;
			m.SurvivorTrackee.Tracked = 0;
			m.WarlordTrackee.Mission = mission;
			m.WarlordTrackee.Status = Mission.MissionStatus.StandBy;
			m.WarlordTrackee.Tracked = 0;

			MissionSystem.Instance.RefreshForTest();
		}
		
		GameManager.TriggerProgressionChanged(success);
	}

	private void OnRefreshTestData() {
		MakeServerRequest();
	}
}

public class UpgradeTestDataRequest : BaseRequest {

	public UpgradeTestDataRequest(string lang, Game game, string deviceId) : base(lang, game, deviceId) { }

}

public class UpgradeTestDataResponse : BaseResponse {

	public UpgradeTestDataResponse() { }
	
	public UpgradeTestDataResponse(Result result, UpgradeShop upgradeShop, PlayerProgression playerProgression) : base(result) {
		this.upgradeShop = upgradeShop;
		this.playerProgression = playerProgression;
	}
	
	private UpgradeShop upgradeShop;
	private PlayerProgression playerProgression;

	[JsonName("upgradeShop")]
	public UpgradeShop UpgradeShop {
		get {
			return upgradeShop;
		}
		set {
			upgradeShop = value;
		}
	}

	[JsonName("playerProgression")]
	public PlayerProgression PlayerProgression {
		get {
			return playerProgression;
		}
		set {
			playerProgression = value;
		}
	}
}
