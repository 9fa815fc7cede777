namespace Take6.Client
{
	/// <summary>
	/// Specifies a played card (which player played which card)
	/// </summary>
	public class PlayedCard
	{
		// Player ID
		private int playerID;
		// Card No played
		private int cardNo;

		/// <summary>
		/// Constructor
		/// Creates a played card instance.
		/// </summary>
		/// <param name="playerID">The player ID who played the card</param>
		/// <param name="cardNo">The card which was played (1 .. 104)</param>
		public PlayedCard(int playerID, int cardNo)
		{
			// No range check is made; callers are expected to pass cards from 1 to 104.
			this.playerID = playerID;
			this.cardNo = cardNo;
		}

		// Properties

		/// <summary>
		/// Stores Player ID
		/// </summary>
		public int PlayerID
		{
			get
			{
				return playerID;
			}
		}

		/// <summary>
		/// Stores Card No
		/// </summary>
		public int CardNo
		{
			get
			{
				return cardNo;
			}
		}
	}
}
