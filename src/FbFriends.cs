/*
 * Wraps the list of FbFriend objects found under the JSON key "data".
 */
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

public class FbFriends
{
    private List<FbFriend> friends;

    [JsonName("data")]
    public List<FbFriend> Friends
    {
        get { return friends; }
        set { friends = value; }
    }

}
