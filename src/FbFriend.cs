/*
 * Carries an id and a name under the JSON keys "id" and "name". The fields are protected so
 * FbLeaderboardEntry can reach them.
 */
using Pathfinding.Serialization.JsonFx;

public class FbFriend
{
    protected string id;
    protected string name;

    [JsonName("id")]
    public string Id
    {
        get { return id; }
        set { id = value; }
    }

    [JsonName("name")]
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
}
