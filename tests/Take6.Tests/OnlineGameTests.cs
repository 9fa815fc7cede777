using System.Collections.Specialized;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;
using Take6.Client;
using Take6WS;
using Xunit;
using SortOrder = Take6.Client.SortOrder;

namespace Take6.Tests {
	/// <summary>
	/// The online game against the game-service stand-in, at the remoteHost of this project's
	/// App.config on a loopback port.
	/// </summary>
	public class OnlineGameTests {
		/// <summary>
		/// Under Mono, the first SOAP client in the tests' AppDomain, which has no entry assembly,
		/// swaps in System.Web's configuration, and that no longer sees this project's App.config
		/// (the program itself, an exe, reads its own as usual). So its app settings are read from
		/// the file and handed on to the collection that the program's code reads.
		/// </summary>
		private static void HandOnAppSettings() {
			new Take6.Client.Take6WS.DataAccess();
			KeyValueConfigurationCollection file = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;
			NameValueCollection appSettings = ConfigurationSettings.AppSettings;
			PropertyInfo readOnly = typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic);
			readOnly.SetValue(appSettings, false, null);
			foreach (string key in file.AllKeys)
				appSettings[key] = file[key].Value;
			readOnly.SetValue(appSettings, true, null);
		}

		[Fact]
		public void AnOnlineRoundGoesThroughTheService() {
			string file;
			Settings settings = Helpers.NewSettings(out file);
			DataAccessService service = new DataAccessService();
			HandOnAppSettings();
			service.Start(ConfigurationSettings.AppSettings["remoteHost"]);
			try {
				OnlineGame game = new OnlineGame();
				Assert.True(game.Setup(settings));
				game.SetPlayer("Carol", "secret");
				game.CreateGame(4);
				Assert.True(game.Deal());
				int[] hand = game.GetHand();
				Assert.Equal(10, hand.Length);
				Assert.DoesNotContain(0, hand);
				int[,] board = game.GetBoard();
				for (int lane = 0; lane < 4; lane++)
					Assert.True(board[lane, 0] > 0);

				PlayedCard[] played = game.PlayCard(hand[0]);
				Assert.Equal(4, played.Length);
				bool hers = false;
				foreach (PlayedCard card in played)
					hers = hers || (card.PlayerID == game.PlayerID && card.CardNo == hand[0]);
				Assert.True(hers);
				Assert.True(game.Turn(1) >= 0);
				Assert.Equal("Carol", game.GetPlayer(game.PlayerID).Name);
				Assert.Equal(4, game.GetPlayers(SortOrder.ByName).Length);
				// A game for five that four players have joined lists the four.
				Helpers.SetField(game, "noOfPlayers", 5);
				Assert.Equal(4, game.GetPlayers(SortOrder.ByScore).Length);

				// Picking Online in the new-game dialog lists her and lets OK start a game.
				NewGameForm form = new NewGameForm(settings, Helpers.Texts, null);
				form.Show();
				((RadioButton)Helpers.Field(form, "online")).Checked = true;
				Assert.True(form.GameEngine.IsOnline);
				Assert.True(((ComboBox)Helpers.Field(form, "onlinePlayerName")).Items.Contains("Carol"));
				Button ok = (Button)Helpers.Field(form, "ok");
				Assert.True(ok.Enabled);
				Assert.True(ok.Top >= ((Panel)Helpers.Field(form, "onlinePanel")).Bottom);
				form.Dispose();
			}
			finally {
				service.Stop();
			}
		}

		[Fact]
		public void SetupFailsWhenNoServiceAnswers() {
			string file;
			Assert.False(new OnlineGame().Setup(Helpers.NewSettings(out file)));
		}
	}
}
