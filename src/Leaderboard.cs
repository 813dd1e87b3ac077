// Named only in `using Leaderboard;` lines (RankingChange.cs, SessionManager.cs); no type of it is used.
namespace Leaderboard
{
}
