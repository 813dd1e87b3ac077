/*
 * The path test builds a 3×1×3 grid with its centre blocked. It checks that the route between two
 * opposite edge cells avoids that cell and moves in unit steps. The save test writes a score and
 * reloads it by clearing the keeper singleton through reflection. It then edits the stored string
 * and reloads, and the score falls back to GameData's initial cores.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules that the game's own service classes carry: paths, save hashes, timers.</summary>
    public class ServiceTests : GameTest
    {
        [Fact]
        public void PathFinderGoesRoundABlockedCellOfTheAiGrid()
        {
            bool[,,] obstacles = new bool[3, 1, 3];
            // Blocking the centre cuts the straight line from (1,0,0) to (1,0,2), which would
            // otherwise pass through (1,0,1).
            obstacles[1, 0, 1] = true;
            GridAIMovement.Initialize(1f, obstacles, 1, 3, 1f, 0, new Vector3(0, 0, -10), Vector3.zero, false);
            AStarPathFinder.Instance.Initialize(10, 1, 2, 3);

            List<VectorInt3> path = AStarPathFinder.Instance.FindPath(new VectorInt3(1, 0, 0), new VectorInt3(1, 0, 2), GridAIMovement.Instance.Cells);

            Assert.Equal(new VectorInt3(1, 0, 2), path[path.Count - 1]);
            Assert.DoesNotContain(new VectorInt3(1, 0, 1), path);
            // Each step may change each axis by at most 1, so diagonal moves are allowed.
            for (int i = 1; i < path.Count; i++)
            {
                VectorInt3 step = path[i] - path[i - 1];
                Assert.True(System.Math.Abs(step.x) <= 1 && System.Math.Abs(step.y) <= 1 && System.Math.Abs(step.z) <= 1);
            }
        }

        [Fact]
        public void ASaveChangedOutsideTheGameIsResetOnLoad()
        {
            GameObject data = new GameObject("GameData");
            // initialCores is the value the score falls back to when the save is reset.
            data.AddComponent<GameData>().initialCores = 1000;
            PlayerProgressionKeeper keeper = PlayerProgressionKeeper.Instance;
            keeper.Score.R1 = 5000;
            keeper.SaveAll();
            PlayerPrefs.Save();

            ResetSingletons();
            // The untouched save loads back as written.
            Assert.Equal(5000, PlayerProgressionKeeper.Instance.Score.R1);

            // Someone edits the saved score outside the game: the hash no longer matches.
            PlayerPrefs.SetString("player_score", PlayerPrefs.GetString("player_score").Replace("5000", "99999"));
            ResetSingletons();
            // The edited save is rejected, and the score falls back to GameData's 1000.
            Assert.Equal(1000, PlayerProgressionKeeper.Instance.Score.R1);
        }

        static void ResetSingletons()
        {
            // Setting the private static field to null makes the next Instance read build a new
            // keeper, which loads from PlayerPrefs again.
            typeof(PlayerProgressionKeeper).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        }
    }
}
