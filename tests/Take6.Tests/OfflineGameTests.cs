/*
 * Checks the offline engine against the rules by replaying a whole game in a model. Top, Points
 * and LanePoints read a copy of the board, and Lay places each turn's played cards into it and
 * adds penalties to a table of scores. After every Turn, the model board and scores must equal the
 * engine's. A second test builds the settings by hand and checks that computer players take their
 * names and values from its Player rows.
 */
using System.Collections;
using Take6.Client;
using Xunit;

namespace Take6.Tests {
	public class OfflineGameTests {
		/// <summary>
		/// The penalty points of a card: 55 = 7, multiples of 10 = 3, of 5 = 2, of 11 = 5, others 1.
		/// </summary>
		private static int Points(int cardNo) {
			// A 0 marks an empty slot and counts nothing, so LanePoints can sum all five slots.
			// Order matters: 55 is checked before the multiples of 5 and 11, and multiples of 10
			// before those of 5, so 50 gives 3 and 22 gives 5.
			if (cardNo == 0) return 0;
			if (cardNo == 55) return 7;
			if (cardNo % 10 == 0) return 3;
			if (cardNo % 5 == 0) return 2;
			if (cardNo % 11 == 0) return 5;
			return 1;
		}

		private static int LanePoints(int[,] board, int lane) {
			int points = 0;
			for (int j = 0; j < 5; j++)
				points += Points(board[lane, j]);
			return points;
		}

		private static int Top(int[,] board, int lane) {
			int pos = 4;
			// Walks down from the fifth slot to the last card. A dealt lane always has a card at
			// slot 0, so {7, 12, 0, 0, 0} gives 1.
			while (board[lane, pos] == 0)
				pos--;
			return pos;
		}

		/// <summary>
		/// Lay the played cards, lowest first, as the rules say: a card goes after the highest
		/// lane top below it; a sixth card, or a card below every lane, takes the lane and its
		/// points. Below every lane, the human (player 0) takes her lane, the others the cheapest.
		/// </summary>
		private static void Lay(int[,] board, PlayedCard[] played, int humanLane, Hashtable points) {
			foreach (PlayedCard card in played) {
				int lane = -1;
				// Finds the highest lane top below the card: with tops 10, 30, 25 and 50, card 27
				// fits lanes 0 and 2 and goes to lane 2.
				for (int i = 0; i < 4; i++)
					if (board[i, Top(board, i)] < card.CardNo && (lane < 0 || board[i, Top(board, i)] > board[lane, Top(board, lane)]))
						lane = i;
				// Decided before lane is replaced below: a full lane (top at slot 4) or no fitting
				// lane means taking.
				bool take = lane < 0 || Top(board, lane) == 4;
				if (lane < 0 && card.PlayerID == 0)
					lane = humanLane - 1;
				else if (lane < 0) {
					lane = 0;
					// Strict < keeps the lowest lane number among equally cheap lanes.
					for (int i = 1; i < 4; i++)
						if (LanePoints(board, i) < LanePoints(board, lane))
							lane = i;
				}
				if (take) {
					points[card.PlayerID] = (int)points[card.PlayerID] + LanePoints(board, lane);
					for (int j = 0; j < 5; j++)
						board[lane, j] = j == 0 ? card.CardNo : 0;
				}
				else
					board[lane, Top(board, lane) + 1] = card.CardNo;
			}
		}

		[Fact]
		public void AWholeGameFollowsTheRules() {
			string file;
			OfflineGame game = new OfflineGame();
			Assert.True(game.Setup(Helpers.NewSettings(out file)));
			game.SetPlayer("Alice", string.Empty);
			game.CreateGame(5);
			Hashtable points = new Hashtable();
			foreach (Player player in game.GetPlayers(SortOrder.ByName))
				points[player.ID] = 0;

			for (int round = 1; round <= 3; round++) {
				Assert.False(game.GameOver);
				Assert.True(game.Deal());
				Assert.Equal(round, game.RoundNo);
				int[,] board = game.GetBoard();
				ArrayList dealt = new ArrayList();
				for (int lane = 0; lane < 4; lane++) {
					Assert.Equal(0, Top(board, lane));
					dealt.Add(board[lane, 0]);
				}
				for (int turn = 0; turn < 10; turn++) {
					Assert.False(game.RoundOver);
					int[] hand = game.GetHand();
					for (int i = 0; i < 10; i++)
						Assert.True(i < 10 - turn ? hand[i] > 0 && (i == 0 || hand[i] > hand[i - 1]) : hand[i] == 0);
					// Spreads the choice over the hand: turns 0 to 3 play indexes 0, 7, 6 and 0.
					int cardNo = hand[(turn * 7) % (10 - turn)];

					PlayedCard[] played = game.PlayCard(cardNo);
					Assert.Equal(5, played.Length);
					bool hers = false;
					for (int i = 0; i < played.Length; i++) {
						Assert.True(i == 0 || played[i].CardNo > played[i - 1].CardNo);
						// dealt holds the lane starters and every card played this round, so a
						// repeated card anywhere fails.
						Assert.False(dealt.Contains(played[i].CardNo));
						Assert.InRange(played[i].CardNo, 1, 104);
						dealt.Add(played[i].CardNo);
						hers = hers || (played[i].PlayerID == game.PlayerID && played[i].CardNo == cardNo);
					}
					Assert.True(hers);

					// Lane numbers run 1 to 4 as Turn takes them; Lay subtracts one for the array.
					int humanLane = turn % 4 + 1;
					Lay(board, played, humanLane, points);
					game.Turn(humanLane);
					int[,] after = game.GetBoard();
					for (int lane = 0; lane < 4; lane++)
						for (int j = 0; j < 5; j++) {
							Assert.Equal(board[lane, j], after[lane, j]);
							Assert.True(j == 0 || after[lane, j] == 0 || after[lane, j] > after[lane, j - 1]);
						}
					foreach (Player player in game.GetPlayers(SortOrder.ByName))
						Assert.Equal((int)points[player.ID], player.Score);
				}
				Assert.True(game.RoundOver);
				// Four starters plus ten turns of five cards.
				Assert.Equal(4 + 10 * 5, dealt.Count);
			}
			Assert.True(game.GameOver);
			Player[] ranked = game.GetPlayers(SortOrder.ByScore);
			for (int i = 1; i < ranked.Length; i++)
				Assert.True(ranked[i - 1].Score <= ranked[i].Score);
		}

		[Fact]
		public void ComputerPlayersComeFromTheSettings() {
			Settings settings = new Settings();
			Settings.PlayersRow playersRow = settings.Players.NewPlayersRow();
			settings.Players.AddPlayersRow(playersRow);
			string[] names = new string[] { "Ada", "Bea", "Cid", "Alice" };
			for (int i = 0; i < names.Length; i++) {
				Settings.PlayerRow row = settings.Player.NewPlayerRow();
				row.Name = names[i];
				row.ValueImportance = 5 + i;
				row.GoHigh = 3 + i;
				row.SurePickupImportance = 40 + i;
				row.LaneProbability = 0.3 + i / 10.0;
				row.PlayersRow = playersRow;
				settings.Player.AddPlayerRow(row);
			}
			OfflineGame game = new OfflineGame();
			game.Setup(settings);
			// The human's name is taken, so the settings' player of that name gets no seat.
			game.SetPlayer("Alice", string.Empty);
			game.CreateGame(4);

			Player[] players = game.GetPlayers(SortOrder.ByName);
			// Three computer seats from the settings plus the human, sorted by name.
			Assert.Equal(new string[] { "Ada", "Alice", "Bea", "Cid" }, new string[] { players[0].Name, players[1].Name, players[2].Name, players[3].Name });
			foreach (Player player in players) {
				if (player.ID == game.PlayerID)
					continue;
				int i = System.Array.IndexOf(names, player.Name);
				Assert.Equal(5 + i, player.ValueImportance);
				Assert.Equal(3 + i, player.GoHigh);
				Assert.Equal(40 + i, player.SurePickupImportance);
				Assert.Equal(0.3 + i / 10.0, player.LaneProbability);
			}
		}
	}
}
