/*
 * Holds the state that both game variants share: the local player's identity, the player list, the
 * round number and the cards left in hand. Read-only properties expose this state and work out
 * from the counters whether a round or the whole game has ended. Subclasses implement the abstract
 * steps, from setup and choosing a player through dealing, playing cards and picking lanes to
 * cleanup, and keep these fields current.
 */
using System.Collections;
using System.Windows.Forms;
using Take6.Client.Take6WS;

namespace Take6.Client {
	/// <summary>
	/// Summary description for Game.
	/// </summary>
	internal abstract partial class Game {
		/// <summary>
		/// Starts at -1 until a subclass assigns an ID.
		/// </summary>
		protected int playerID = -1;
		protected string playerName = string.Empty;
		protected string playerPassword = string.Empty;

		protected int noOfPlayers = -1;
		protected Player[] players = null;

		protected int roundNo = 0;
		protected int noOfCardsLeft = 0;

		protected bool online = false;

		protected Game() {
		}

		internal bool IsOnline {
			get { return this.online; }
		}

		/// <summary>
		/// Searches the list by ID and returns null both when the list is still unset and when no
		/// player matches.
		/// </summary>
		internal Player GetPlayer(int playerID) {
			if (players != null) {
				foreach (Player player in this.players) {
					if (playerID == player.ID) {
						return player;
					}
				}
			}
			return null;
		}

		internal int PlayerID {
			get { return playerID; }
		}

		internal string PlayerName {
			get { return playerName; }
		}

		internal int NoOfPlayers {
			get { return this.noOfPlayers; }
		}

		internal bool GameOver {
			// True only once the third round has run out of cards; e.g. round 2 with 0 cards left
			// ends the round but not the game.
			get { return (roundNo == 3 && RoundOver); }
		}

		internal bool RoundOver {
			get { return (noOfCardsLeft == 0); }
		}

		internal int RoundNo {
			get { return roundNo; }
		}

		internal int CardsPlayed {
			// Counted from a full hand, e.g. 7 cards left means 3 played.
			get { return NoOfCardsPerPlayerPerRound - this.noOfCardsLeft; }
		}

		internal abstract bool Setup(Settings settings);
		
		/// <summary>
		/// Gets a list of available players.
		/// </summary>
		/// <returns>An ArrayList of available players.</returns>
		internal abstract ArrayList GetAvailablePlayerNames();

		internal abstract void SetPlayer(string name, string password);

		internal abstract void CreateGame(int noOfPlayers);

		internal abstract Player[] GetPlayers(SortOrder sortOrder);

		internal abstract bool Deal();

		internal abstract int[,] GetBoard();

		internal abstract int[] GetHand();

		internal abstract PlayedCard[] PlayCard(int cardNo);

		internal abstract int Turn(int laneNo);
		
		internal abstract bool Cleanup();
	}
}
