using System;
using System.Collections;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Configuration;

namespace Take6.Client
{
	/// <summary>
	/// An online game - uses a game service for play
	/// </summary>
	internal class OnlineGame : Game
	{
		private Take6WS.Player[] availablePlayers = null;
		private Take6WS.DataAccess dal = new Take6WS.DataAccess();
		private int gameID = -1;

		/// <summary>
		/// Constructor
		/// </summary>
		internal OnlineGame()
		{
			online = true;
		}

		/// <summary>
		/// Set up (configure) the game including any online services prior to start
		/// </summary>
		/// <param name="settings">Game settings</param>
		/// <returns>Whether succeeded or not</returns>
		internal override bool Setup(Settings settings)
		{
			try
			{
				// A missing remoteHost setting makes setup fail before any service call; any
				// exception from the service also leads to false.
				string remoteHost = ConfigurationSettings.AppSettings["remoteHost"];
				if (remoteHost == null)
					return false;
				dal.Url = remoteHost;
				availablePlayers = dal.GetAvailablePlayers();
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Get a list with all available player names
		/// </summary>
		/// <returns></returns>
		internal override ArrayList GetAvailablePlayerNames()
		{
			ArrayList names = new ArrayList();
			if (availablePlayers != null)
			{
				foreach (Take6WS.Player p in availablePlayers)
					names.Add(p.Name);
			}
			return names;
		}

		/// <summary>
		/// Session initiation: Set the current player to play with
		/// </summary>
		/// <param name="name">Player name</param>
		/// <param name="password">Password</param>
		internal override void SetPlayer(string name, string password)
		{
			playerName = name;
			playerPassword = password;

			// Check if the player exists
			bool isNew = true;
			if (availablePlayers != null)
			{
				foreach (Take6WS.Player p in availablePlayers)
				{
					// Names are compared with string.Equals, so matching is case-sensitive; an
					// unknown name creates a new player on the service.
					if (playerName.Equals(p.Name))
					{
						isNew = false;
						playerID = p.ID;
						break;
					}
				}
			}
			// Create the player if she doesn't exist
			if (isNew)
				playerID = dal.CreatePlayer(playerName, password);
		}

		/// <summary>
		/// Create a new game
		/// </summary>
		/// <param name="noOfPlayers">Number of players</param>
		internal override void CreateGame(int noOfPlayers)
		{
			this.noOfPlayers = noOfPlayers;
			gameID = dal.CreateGame(playerID, noOfPlayers);
			roundNo = 0;
			players = GetPlayers(SortOrder.ByName);
		}

		/// <summary>
		/// Get all players
		/// </summary>
		/// <param name="sortOrder">Sort order (default is to sort by player name, alternatively by score descending
		/// </param>
		/// <returns>An array of Player objects</returns>
		internal override Player[] GetPlayers(SortOrder sortOrder)
		{
			players = new Player [noOfPlayers];
			Take6WS.Score[] scores = dal.GetScores(gameID);
			if (scores != null)
			{
				// One slot for each score, as fewer players than noOfPlayers may have joined yet.
				players = new Player [scores.Length];
				int i = 0; // just to be safe...
				foreach (Take6WS.Score s in scores)
				{
					players[i] = new Player(s.PlayerID, s.PlayerName, s.Points);
					i++;
				}
				// sort (bubble sort)
				for (int j = 0; j < players.Length - 1; j++)
				{
					for (int k = j + 1; k < players.Length; k++)
					{
						if (sortOrder == SortOrder.ByName && (players[j].Name.ToUpper().CompareTo(players[k].Name.ToUpper()) > 0))
						{
							Player p2 = players[j];
							players[j] = players[k];
							players[k] = p2;
						}
						else if (sortOrder == SortOrder.ByScore && (players[j].Score > players[k].Score))
						{
							Player p2 = players[j];
							players[j] = players[k];
							players[k] = p2;
						}
					}
				}
			}
			return players;
		}

		/// <summary>
		/// Deal cards (select random cards)
		/// </summary>
		/// <returns>Whether succeeded or not</returns>
		internal override bool Deal()
		{
			roundNo++;
			noOfCardsLeft = NoOfCardsPerPlayerPerRound;
			return dal.Deal(gameID);
		}

		/// <summary>
		/// Get current board
		/// </summary>
		/// <returns>2 dimensional array with card numbers (0, 1 .. 104)</returns>
		internal override int [,] GetBoard()
		{
			Take6WS.Lane[] lanes = dal.GetLanes(gameID);
			int [,] board = new int[NoOfLanes, NoOfCardsPerLane];
			for (int i = 0; i < NoOfLanes; i++)
			{
				// Service positions of 0 or below become 0, the empty-slot value used throughout
				// the board.
				for (int j = 0; j < NoOfCardsPerLane; j++)
					if (lanes[i].Positions[j] > 0)
						board[i, j] = lanes[i].Positions[j];
					else
						board[i, j] = 0;
			}
			return board;
		}

		/// <summary>
		/// Get a player's hand of cards (sorted ascending)
		/// </summary>
		/// <returns>Array with cards on player's hand, count 10, with zeroes when player has played cards</returns>
		internal override int [] GetHand()
		{
			return dal.GetHand(gameID);
		}

		/// <summary>
		/// Player plays a card
		/// </summary>
		/// <param name="cardNo">The card to play (1 .. 104)</param>
		/// <returns>Played cards (played by this player first)</returns>
		internal override PlayedCard [] PlayCard(int cardNo)
		{
			PlayedCard [] pc = null;
			Take6WS.PlayedCard [] playedCards = dal.PlayCard(gameID, playerID, cardNo);
			// A null reply from the service gives back null instead of an array.
			if (playedCards != null)
			{
				pc = new PlayedCard[noOfPlayers];
				int i = 0;
				foreach (Take6WS.PlayedCard c in playedCards)
				{
					pc[i] = new PlayedCard(c.PlayerID, c.CardNo);
					i++;
				}
			}
			return pc;
		}

		/// <summary>
		/// Add all played card to the board (if such is a valid turn)
		/// </summary>
		/// <param name="laneNo">Current lane if server cut has to be made</param>
		/// <returns>Lane taken if server cut had to be made, < 0 if server cut wasn't made</returns>
		internal override int Turn(int laneNo)
		{
			laneNo = dal.Turn(gameID, laneNo);
			// A negative lane from the service means the turn was not taken, so the count of cards
			// left stays as it was.
			if (laneNo >= 0)
				noOfCardsLeft--;
			return laneNo;
		}

		/// <summary>
		/// Cleanup the game
		/// </summary>
		/// <returns>Whether succeeded or not</returns>
		internal override bool Cleanup()
		{
			return dal.Cleanup(gameID);
		}
	}
}
