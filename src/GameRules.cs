namespace Take6.Client {
	/// <summary>
	/// How GetPlayers sorts the players.
	/// </summary>
	internal enum SortOrder {
		ByName,
		ByScore
	}

	/// <summary>
	/// The rules' numbers, shared by the offline and the online game.
	/// </summary>
	internal abstract partial class Game {
		internal const int NoOfLanes = 4;
		internal const int NoOfCardsPerLane = 5;
		internal const int NoOfCardsPerPlayerPerRound = 10;
		internal const int minCard = 1;
		internal const int maxCard = 104;
	}
}
