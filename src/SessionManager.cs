using UnityEngine;

using FullInspector;
using FullSerializer;

using Leaderboard;
