// The action scene's sound (ActionScene.BuildSound): SoundManager with the SoundClipDatabase prefab, kept at
// the main camera so positional sounds are heard from there, the run's music (SoundData.Build), and the
// event-driven handlers on their objects: the ship's (player, pounder, boosts), the gatling turret's and the
// environment's. Enemies carry EnemySoundHandler on their prefabs; TutorialSoundHandler is the Director's own.
using UnityEngine;

namespace Player
{
    public static partial class ActionScene
    {
        static partial void BuildSound(GameObject sceneRoot)
        {
            SoundManager manager = SoundData.Build(sceneRoot, true, MainCamera.transform.position);
            manager.manualStickCam = MainCamera.GetComponent<Camera>();
            Ship.AddComponent<PlayerSoundHandler>();
            Ship.AddComponent<PounderSoundHandler>();
            Ship.AddComponent<BoostSoundHandler>();
            GunSoundHandler gun = Ship.transform.Find("Turret").gameObject.AddComponent<GunSoundHandler>();
            gun.overheatingRatio = 0.7f;
            // The level's one environment is taken as the arctic one: its wind is the only environment sound.
            Go("Environment", sceneRoot.transform).AddComponent<EnvSoundHandler>().arcticEnv = true;
        }
    }
}
