// Stand-in for PathologicalGames (PoolManager asset): the game only imports the namespace and calls nothing in it.
namespace PathologicalGames { internal static class PathologicalGamesImported { } }
