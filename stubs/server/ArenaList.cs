// Part of the game server's stand-in, and compiled into the host too (Host.csproj links this file): the
// length of the arena's list of targets, which the server's SC_ArenaInfo sends (PvpAnswers.ArenaInfo) and
// the PVP screen shows a row each (GameListLEAGUEInfo.PVPArenaItemList, host/PvpNeeds.cs). No code of the
// client declares it: GameListLEAGUEInfo.SetPVPArenaItemList (GameListLEAGUEInfo.cs:617-626) fills each
// CPVPArenaItem slot from ArenaPlayerList[i] and expects at least as many entries as slots; SC_ArenaInfo
// carries target_count (sub_structure.cs:732) and PVPArenaManager.SetPVPArenaInfo reads that many. So it
// is the smallest choice that keeps both agreeing: one row, one target.
static class ArenaList
{
	public const int Rows = 1;
}
