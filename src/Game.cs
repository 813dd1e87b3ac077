/*
 * Holds a game's id, platform and version as a JsonFx-serializable record; each property is
 * written under the JSON key given by its JsonName attribute, and all three are settable after
 * construction.
 */
using UnityEngine;
using Pathfinding.Serialization.JsonFx;

public class Game
{
    private string gameId;
    private string version;
    private GamePlatform platform;

    /// <summary>
    /// Note the argument order: platform comes before version.
    /// </summary>
    public Game(string gameId, GamePlatform platform, string version)
    {
        this.gameId = gameId;
        this.platform = platform;
        this.version = version;
    }

    [JsonName("gameId")]
    public string GameId
    {
        get
        {
            return gameId;
        }

        set
        {
            gameId = value;
        }
    }

    [JsonName("platform")]
    public GamePlatform Platform
    {
        get
        {
            return platform;
        }

        set
        {
            platform = value;
        }
    }

    [JsonName("version")]
    public string Version
    {
        get
        {
            return version;
        }

        set
        {
            version = value;
        }
    }
}
