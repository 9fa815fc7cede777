using System;
using Take6.Client;

namespace Take6.Client
{
	/// <summary>
	/// An offline game
	/// </summary>
	internal class OfflineGame : Game
	{
		// 6 nimmt! board - four lanes, 5 possible cards per lane
		private int [,] board = new int [NoOfLanes, NoOfCardsPerLane];
		// The players hands (all will be mapped)
		private int [,] hands = null;
		// The last played card (for all players)
		private PlayedCard [] playedCards = null;
		// The cards which have been laid (played)
		private bool [] laidCards = null;
		// Game settings (the computer players)
		private Settings settings = null;

		/// <summary>
		/// Constructor
		/// </summary>
		internal OfflineGame()
		{
			online = false;
		}

		/// <summary>
		/// Set up (configure) the game including any online services prior to start
		/// </summary>
		/// <param name="settings">Game settings</param>
		/// <returns>Whether succeeded or not</returns>
		internal override bool Setup(Settings settings)
		{
			this.settings = settings;
			return true;
		}

		/// <summary>
		/// Get a list with all available player names
		/// </summary>
		/// <returns></returns>
		internal override System.Collections.ArrayList GetAvailablePlayerNames()
		{
			return new System.Collections.ArrayList();
		}

		/// <summary>
		/// Session initiation: Set the current player to play with
		/// </summary>
		/// <param name="name">Player name</param>
		/// <param name="password">Password</param>
		internal override void SetPlayer(string name, string password)
		{
			playerID = 0;
			playerName = name;
			playerPassword = password;
		}

		/// <summary>
		/// Create a new game
		/// </summary>
		/// <param name="noOfPlayers">Number of players</param>
		internal override void CreateGame(int noOfPlayers)
		{
			// Store the number of players
			this.noOfPlayers = noOfPlayers;
			players = new Player[noOfPlayers];

			// Prepare players (current player and (noOfPlayers - 1) remote)
			for (int playerID = 0; playerID < noOfPlayers; playerID++)
			{
				if (playerID == 0)
					players[playerID] = new Player(playerID, playerName, 0);
				else
				{
					Settings.PlayerRow playerRow = GetUniquePlayer(playerID);
					players[playerID] = new Player(playerID, playerRow.Name, playerRow.ValueImportance, playerRow.GoHigh, playerRow.SurePickupImportance, playerRow.LaneProbability);
				}
			}
			roundNo = 0;
			
			// sort (by default sort order)
			players = GetPlayers(SortOrder.ByName);

			// Create a local array with all players hands (not just this player's hand)
			hands = new int[noOfPlayers, NoOfCardsPerPlayerPerRound];
		}

		/// <summary>
		/// Get a computer player from the settings (unique)
		/// </summary>
		/// <param name="playerID">The player ID</param>
		/// <returns>The settings' player row</returns>
		private Settings.PlayerRow GetUniquePlayer(int playerID)
		{
			/// See if the player name already exists, find a new one random
			System.Random r = new System.Random();
			bool ok = false;
			Settings.PlayerRow playerRow = null;
			while (!ok)
			{
				playerRow = settings.Player[r.Next(0, settings.Player.Rows.Count)];
				ok = true;
				for (int i = 0; i < playerID; i++)
				{
					if (playerRow.Name.Equals(players[i].Name))
					{
						ok = false;
					}
				}
			}
			return playerRow;
		}

		/// <summary>
		/// Get all players
		/// </summary>
		/// <param name="sortOrder">Sort order (default is to sort by player name, alternatively by score descending
		/// </param>
		/// <returns>An array of Player objects</returns>
		internal override Player[] GetPlayers(SortOrder sortOrder)
		{
			// Sort (bubble sort)
			for (int i = 0; i < noOfPlayers - 1; i++)
			{
				for (int j = i + 1; j < noOfPlayers; j++)
				{
					if (sortOrder == SortOrder.ByName && (players[i].Name.ToUpper().CompareTo(players[j].Name.ToUpper()) > 0))
					{
						Player p2 = players[i];
						players[i] = players[j];
						players[j] = p2;
					}
					else if (sortOrder == SortOrder.ByScore && (players[i].Score > players[j].Score))
					{
						Player p2 = players[i];
						players[i] = players[j];
						players[j] = p2;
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

			// Create a boolean array with 104 pcs false
			System.Random r = new System.Random();
			// chosen and laidCards are indexed by card number minus one, so card 1 sits at index 0
			// and card maxCard at the last index.
			bool [] chosen = new bool[maxCard];
			laidCards = new bool[maxCard];

			// Take 4 random cards and insert into board
			for (int lane = 0; lane < NoOfLanes; lane++)
			{
				// Random.Next excludes its upper bound, so maxCard + 1 lets maxCard itself be
				// drawn; redrawing until an unused card appears never ends if the deck runs out.
				int cardNo = r.Next(minCard, maxCard + 1);
				while (chosen[cardNo - 1])
				{
					cardNo = r.Next(minCard, maxCard + 1);
				}
				board[lane, 0] = cardNo;
				// Board cards count as laid so later probability counts treat them as already out
				// of play; dealt hand cards are marked only in chosen.
				chosen[cardNo - 1] = laidCards[cardNo - 1] = true;
				for (int position = 1; position < NoOfCardsPerLane; position++)
				{
					board[lane, position] = 0;
				}
			}

			// Take 10 random cards for all players
			for (int playerID = 0; playerID < noOfPlayers; playerID++)
			{
				// Every player gets NoOfCardsPerPlayerPerRound distinct cards that differ from the
				// four lane starters and from each other.
				for (int cardNo = 0; cardNo < NoOfCardsPerPlayerPerRound; cardNo++)
				{
					int chosenCardNo = r.Next(minCard, maxCard + 1);
					while (chosen[chosenCardNo - 1])
					{
						chosenCardNo = r.Next(minCard, maxCard + 1);
					}
					hands[playerID, cardNo] = chosenCardNo;
					chosen[chosenCardNo - 1] = true;
				}
			}
			return true;
		}

		/// <summary>
		/// Get current board
		/// </summary>
		/// <returns>2 dimensional array with card numbers (0, 1 .. 104)</returns>
		internal override int [,] GetBoard()
		{
			int [,] b = new int[NoOfLanes, NoOfCardsPerLane];
			for (int i = 0; i < NoOfLanes; i++)
			{
				for (int j = 0; j < NoOfCardsPerLane; j++)
					b[i, j] = board[i, j];
			}
			return b;
		}

		/// <summary>
		/// Get a player's hand of cards (sorted ascending)
		/// </summary>
		/// <returns>Array with cards on player's hand, count 10, with zeroes when player has played cards</returns>
		internal override int [] GetHand()
		{
			int [] localHands = new int[NoOfCardsPerPlayerPerRound];
			for (int i = 0; i < NoOfCardsPerPlayerPerRound; i++)
				localHands[i] = hands[0, i];

			// sort (bubble sort)
			for (int i = 0; i < NoOfCardsPerPlayerPerRound - 1; i++)
			{
				for (int j = i + 1; j < NoOfCardsPerPlayerPerRound; j++)
				{
					// A zero is an already played slot; swapping whenever the left value is zero
					// pushes the zeros to the end, so a hand of 0, 7, 3 comes out as 3, 7, 0.
					if (localHands[i] > localHands[j] && localHands[j] > 0 || localHands[i] == 0)
					{
						int x2 = localHands[i];
						localHands[i] = localHands[j];
						localHands[j] = x2;
					}
				}
			}
			return localHands;
		}

		/// <summary>
		/// Player plays a card
		/// </summary>
		/// <param name="cardNo">The card to play (1 .. 104)</param>
		/// <returns>Played cards (played by this player first)</returns>
		internal override PlayedCard [] PlayCard(int cardNo)
		{
			// The human's card is taken and marked before the computer players choose, so their
			// laid-card counts already include it.
			playedCards = new PlayedCard[noOfPlayers];

			// This player's card first
			playedCards[0] = new PlayedCard(0, cardNo);
			RemoveCard(0, cardNo);
			laidCards[cardNo - 1] = true;
			
			// The other players, simple travel to card
			for (int i = 1; i < noOfPlayers; i++)
			{
				int card = SelectCard(i);
				playedCards[i] = new PlayedCard(i, card);
				RemoveCard(i, card);
				laidCards[card - 1] = true;
			}
			// sort (bubble sort)
			for (int i = 0; i < noOfPlayers - 1; i++)
			{
				for (int j = i + 1; j < noOfPlayers; j++)
				{
					// Ascending order here is the order in which Turn places the cards on the
					// board.
					if (playedCards[i].CardNo > playedCards[j].CardNo)
					{
						PlayedCard pc2 = playedCards[i];
						playedCards[i] = playedCards[j];
						playedCards[j] = pc2;
					}
				}
			}
			return playedCards; // list of played cards (sorted by card no asc)
		}

		/// <summary>
		/// Select a card to play
		/// </summary>
		/// <param name="playerID">The player to select a card for</param>
		/// <returns>The card to play</returns>
		private int SelectCard(int playerID)
		{
			// Travel through lanes and selets one with greatest play-card probability, 
			// decide if to pick up or to play the lowest or highest card
			int selLane = 0;
			double probability = 0.0;
			int selCard = 0;
			int card = 0;
			for (int lane = 0; lane < NoOfLanes; lane++)
			{
				double cardProbability = 0.0;
				// Determine the value of the lane
				int val = GetLaneValue(lane);
					
				// Decide if the player will go low or high
				int lowCard = GetHighestCard(lane);
				int highCardLane = GetNearestCardLane(lane);
				// When no lane ends higher, the upper limit is maxCard + 1, so any card above this
				// lane's top card counts as fitting here.
				int highCard = highCardLane == NoOfLanes ? maxCard + 1 : GetHighestCard(highCardLane);
				int noOfFreePositions = GetNoOfFreePositions(lane);
				// With GoHigh at its default of 1, the highest fitting card is chosen only when
				// the lane has no free position left; otherwise the lowest fitting card is chosen.
				if (noOfFreePositions < GetPlayer(playerID).GoHigh)
				{
					// Pick up cards is more likely, decide to go high
					card = GetHighestPlayable(playerID, lowCard, highCard);
					if (card == 0)
						cardProbability = -1.0; // play low instead!
				}
				else
				{
					// Decide to go low
					card = GetLowestPlayable(playerID, lowCard, highCard);
					if (card == 0)
						cardProbability = -1.0; // play high instead!
				}
				if (cardProbability == -1.0)
				{
					// Go high
					cardProbability = GetPlayer(playerID).SurePickupImportance - val * GetPlayer(playerID).ValueImportance;
					if (cardProbability < 0.0)
						cardProbability = 0.0;
				}
				else
				{
					// Cards between the lane's top card and the chosen card that could still be
					// played by others; already laid cards and this player's own cards are
					// subtracted.
					int probableCards = card - lowCard - GetNoOfPlayedCards(lowCard, card) - GetNoOfCardsOnHand(playerID, lowCard, card);
					if (probableCards <= noOfFreePositions)
						cardProbability = 100.0;
					else
					{
						// Calculate the probability of another player playing a card around here
						double pickUpProbability = (noOfPlayers - 1) * NoOfCardsPerPlayerPerRound / 100.0;
						// With 0.3, 2 free positions, LaneProbability 0.05, 4 players and 5
						// probable cards the result is 1 - 0.09 - 0.3 * 0.05 * 4 * 3 = 0.73, which
						// becomes 73.
						cardProbability = 1.0 - Math.Pow(pickUpProbability, noOfFreePositions) - pickUpProbability * GetPlayer(playerID).LaneProbability * noOfPlayers * (probableCards - noOfFreePositions);
						if (cardProbability < 0.0) cardProbability = 0.0;
						cardProbability = cardProbability * 100.0;
						if (cardProbability == 0.0)
						{
							// Very high probability of card, but not in this lane, try another...
							cardProbability = 1.0;
						}
					}
					// Lane 0 is always taken as the starting choice, even when its card is 0, so
					// later lanes only need to beat it.
					if ((cardProbability > probability && card > 0) || lane == 0) // always at least 1 point (first time)
					{
						selLane = lane;
						probability = cardProbability;
						selCard = card;
					}
				}
			}
			for (int lane = 0; lane < NoOfLanes; lane++)
			{
				double cardProbability;
				// When the lowest card is below a lane's top card, it counts as taking a lane, and
				// that lane is scored by its penalty points.
				card = GetLowestCardOnHand(playerID);
				int maxCardInLane = GetHighestCard(lane);
				if (card < maxCardInLane)
				{
					int val = GetLaneValue(lane);
					cardProbability = GetPlayer(playerID).SurePickupImportance - val * GetPlayer(playerID).ValueImportance;
					if (cardProbability < 0.0)
						cardProbability = 1.0; // If the probability is 0.0, we'd fight with the probability calc above (which may have selected a lane)
				}
				else
				{
					cardProbability = 0.0;
					card = 0;
				}
				if ((cardProbability > probability && card > 0))
				{
					selLane = lane;
					probability = cardProbability;
					selCard = card;
				}
			}
			return selCard;
		}

		/// <summary>
		/// Remove a card from a player's (local) hand
		/// </summary>
		/// <param name="playerID">Player</param>
		/// <param name="cardNo">Card to remove</param>
		private void RemoveCard(int playerID, int cardNo)
		{
			for (int cardIndex = 0; cardIndex < NoOfCardsPerPlayerPerRound;cardIndex++)
			{
				if (hands[playerID, cardIndex] == cardNo)
				{
					hands[playerID, cardIndex] = 0;
					break;
				}
			}
		}

		/// <summary>
		/// Get the first free position in a lane
		/// </summary>
		/// <param name="lane">Lane</param>
		/// <returns>First position in lane (1..n)</returns>
		private int GetFirstFreePosition(int lane)
		{
			int pos = 0;
			while (pos < NoOfCardsPerLane && board[lane, pos] > 0)
			{
				pos++;
			}
			return pos;
		}

		/// <summary>
		/// Get the lane where a card can be laid (greatest lower card on board)
		/// </summary>
		/// <param name="lane">Current lane</param>
		/// <returns>Identifier of nearest lane (0..3) or NoOfLanes (4)</returns>
		private int GetNearestCardLane(int lane)
		{
			// Get current highest cards
			int [] highestCard = new int[NoOfLanes];
			for (int lane2 = 0; lane2 < NoOfLanes; lane2++)
			{
				highestCard[lane2] = GetHighestCard(lane2);
			}
			int nearestLane = NoOfLanes;
			for (int i = 0; i < NoOfLanes; i++)
			{
				// The lane whose top card is the smallest one above this lane's top card; with
				// tops 10, 25, 40, 60 and lane 10, the result is the lane ending in 25.
				if (highestCard[i] > highestCard[lane] && nearestLane == NoOfLanes || (highestCard[i] > highestCard[lane] && highestCard[i] < highestCard[nearestLane]))
				{
					nearestLane = i;
				}
			}
			return nearestLane;
		}

		/// <summary>
		/// Get a lane's highest card
		/// </summary>
		/// <param name="lane">Lane</param>
		/// <returns>Card number (1 .. 104, 0 if lane is empty)</returns>
		private int GetHighestCard(int lane)
		{
			// Lanes fill from position 0 upward, so scanning from the back finds the last laid
			// card.
			for (int pos = NoOfCardsPerLane - 1; pos >= 0; pos--)
			{
				if (board[lane, pos] > 0)
					return board[lane, pos];
			}
			return 0;
		}

		/// <summary>
		/// Get the number of free positions (cards can be lain) in a lane
		/// </summary>
		/// <param name="lane">The lane to count in</param>
		/// <returns>The number of free positions (0 if lane is full, 5 if it's empty)</returns>
		private int GetNoOfFreePositions(int lane)
		{
			int free = 0;
			for (int pos = 0; pos < NoOfCardsPerLane; pos++)
			{
				if (board[lane, pos] == 0)
					free++;
			}
			return free;
		}

		/// <summary>
		/// Get the highest card (greatest card number) among player's playable cards (the card must be less than the highest card on the board)
		/// </summary>
		/// <param name="playerID">Player to get card for</param>
		/// <param name="lowCard">Lower card</param>
		/// <param name="highCard">Higher card</param>
		/// <returns>Card to play</returns>
		private int GetHighestPlayable(int playerID, int lowCard, int highCard)
		{
			int card = 0;
			for (int i = 0; i < NoOfCardsPerPlayerPerRound; i++)
			{
				// Both bounds are exclusive; hand slots holding 0 never match, because lowCard is
				// never below 0.
				if (hands[playerID, i] > lowCard && hands[playerID, i] < highCard && hands[playerID, i] > card)
					card = hands[playerID, i];
			}
			return card;
		}

		/// <summary>
		/// Get the lowest card (smallest card number) among player's playable cards (the card must be less than the highest card on the board)
		/// </summary>
		/// <param name="playerID">Player to get card for</param>
		/// <param name="lowCard">Lower card</param>
		/// <param name="highCard">Higher card</param>
		/// <returns>Card to play</returns>
		private int GetLowestPlayable(int playerID, int lowCard, int highCard)
		{
			int card = 0;
			for (int i = 0; i < NoOfCardsPerPlayerPerRound; i++)
			{
				if (hands[playerID, i] > lowCard && hands[playerID, i] < highCard)
					if (hands[playerID, i] < card || card == 0)
						card = hands[playerID, i];
			}
			return card;
		}

		/// <summary>
		/// Get the number of played cards within a certain interval
		/// </summary>
		/// <param name="lowCard">Low card</param>
		/// <param name="highCard">High card</param>
		/// <returns></returns>
		private int GetNoOfPlayedCards(int lowCard, int highCard)
		{
			int count = 0;
			for (int i = lowCard + 1; i < highCard; i++)
			{
				if (laidCards[i - 1])
					count++;
			}
			return count;
		}

		/// <summary>
		/// Get the number of cards an played has on her hand within a certain interval
		/// </summary>
		/// <param name="playerID">Player ID</param>
		/// <param name="lowCard">Low card</param>
		/// <param name="highCard">High card</param>
		/// <returns></returns>
		private int GetNoOfCardsOnHand(int playerID, int lowCard, int highCard)
		{
			int count = 0;
			for (int i = 0; i < NoOfCardsPerPlayerPerRound; i++)
			{
				if (hands[playerID, i] > lowCard && hands[playerID, i] < highCard)
					count++;
			}
			return count;
		}

		/// <summary>
		/// Get the lowest card among the player's cards
		/// </summary>
		/// <param name="playerID">The player</param>
		/// <returns>The low card</returns>
		private int GetLowestCardOnHand(int playerID)
		{
			int card = 0;
			for (int i = 0; i < NoOfCardsPerPlayerPerRound; i++)
			{
				// The first slot is taken unconditionally while card is 0, so a leading zero slot
				// is replaced by the next nonzero card, or stays if every slot is zero.
				if (hands[playerID, i] < card && hands[playerID, i] > 0 || card == 0)
					card = hands[playerID, i];
			}
			return card;
		}

		/// <summary>
		/// Add all played card to the board (if such is a valid turn)
		/// </summary>
		internal override int Turn(int inLane)
		{
			int laneNo = 0;
			// Add all played cards to the board (lowest first)
			for (int i = 0; i < noOfPlayers; i++)
			{
				// Check if the card is lower than any card on the board (always the last position)
				bool greaterCard = true;
				int lane = -1;
				int highestLaneCard = 0;
				for (int j = 0; j < NoOfLanes; j++)
				{
					int pos = NoOfCardsPerLane - 1;
					// Position 0 of every lane is set by Deal and by each pickup, so this loop
					// stops at index 0 at the latest.
					while (board[j, pos] == 0) // try lower position
						pos--;
					if (playedCards[i].CardNo > board[j, pos])
					{
						greaterCard = false;
						// The lane with the greatest top card below the played card wins; with
						// tops 12, 30, 47 and card 35, that is the lane ending in 30.
						if (lane < 0 || (board[j, pos] > highestLaneCard))
						{
							lane = j;
							highestLaneCard = board[j, pos];
						}
					}
				}
				// A card below every lane's top card makes the player take a whole lane; laneNo
				// from the caller or from GetCheapestLane is 1-based.
				if (greaterCard)
				{
					// Chose lane (is current player)
					if (playedCards[i].PlayerID == 0)
						laneNo = inLane;
					else
						laneNo = GetCheapestLane();
					// Collect all cards in that lane
					for (int j = 0; j < NoOfCardsPerLane; j++)
					{
						GetPlayer(playedCards[i].PlayerID).Score += GetCardValue(board[laneNo - 1, j]);
						if (j == 0)
							board[laneNo - 1, j] = playedCards[i].CardNo;
						else
							board[laneNo - 1, j] = 0;
					}
				}
				else if (board[lane, NoOfCardsPerLane - 1] > 0)
				{
					// Pick up a full lane
					for (int j = 0; j < NoOfCardsPerLane; j++)
					{
						GetPlayer(playedCards[i].PlayerID).Score += GetCardValue(board[lane, j]);
						if (j == 0)
							board[lane, j] = playedCards[i].CardNo;
						else
							board[lane, j] = 0;
					}
				}
				else
				{
					// Simple case - just put the card down...
					for (int j = 1; j < NoOfCardsPerLane; j++)
					{
						if (board[lane, j] == 0)
						{
							board[lane, j] = playedCards[i].CardNo;
							break;
						}
					}
				}
			}
			// The lane index is returned only when a card below every lane forced a pickup;
			// otherwise 0 is returned.
			noOfCardsLeft--;
			playedCards = null;
			return laneNo;
		}

		/// <summary>
		/// Get the cheapest lane (lowest value)
		/// </summary>
		/// <returns>The lane (1..4)</returns>
		private int GetCheapestLane()
		{
			int laneNo = 0;
			int val = 0;
			for (int lane = 0; lane < NoOfLanes; lane++)
			{
				// Determine the value of the lane
				if (laneNo == 0 || GetLaneValue(lane) < val)
				{
					laneNo = lane + 1;
					val = GetLaneValue(lane);
				}
			}
			return laneNo;
		}

		/// <summary>
		/// Get the value of a lane
		/// </summary>
		/// <param name="lane">The lane (index 0..) to get the value for</param>
		/// <returns>The lane value</returns>
		private int GetLaneValue(int lane)
		{
			int val = 0;
			for (int position = 0; position < NoOfCardsPerLane; position++)
			{
				val += GetCardValue(board[lane, position]);
			}
			return val;
		}

		/// <summary>
		/// Get the value (in points) of a card
		/// </summary>
		/// <param name="cardNo">The card number</param>
		/// <returns>The card value</returns>
		private int GetCardValue(int cardNo)
		{
			// Empty position - zero points
			if (cardNo == 0)
				return 0;
			else if (cardNo == 55) // 55
				return 7;
			else if (cardNo % 10 == 0) // 10, 20, 30 ...
				return 3;
			else if (cardNo % 5 == 0) // 5, 15, 25, 35 ...
				return 2;
			else if (cardNo % 11 == 0) // 11, 22, 33 ...
				return 5;
			// 1 ...
			return 1;
		}

		/// <summary>
		/// Cleanup the game
		/// </summary>
		/// <returns>Whether succeeded or not</returns>
		internal override bool Cleanup()
		{
			return true;
		}
	}
}
