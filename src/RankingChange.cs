/*
 * Four ranking change states; New is zero and so the default value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using FullInspector;
using FullSerializer;
using HedgehogTeam.EasyTouch;
using Leaderboard;

public enum RankingChange
{
    New,
    Same,
    Up,
    Down
}
