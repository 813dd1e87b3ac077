// Named only in the `using DbEnt;` line of IPlayerDAO.cs; no type of it is used.
namespace DbEnt
{
}
