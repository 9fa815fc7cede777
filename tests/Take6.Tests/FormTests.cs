/*
 * Drives the game's forms in xUnit tests without showing any of them modally. Each test builds a
 * form and reaches its private controls, flags and handlers by name through Helpers. It then sets
 * values, calls the handlers that a click would, and checks the game state, the texts and the
 * saved file. MainWindow prepares the main window that two tests share: it hands the window a
 * set-up OfflineGame and takes off its load handler. FailingGame lets a test make PlayCard return
 * null, and CloseMessageBox, run by a timer, closes the resulting error dialog so the call can
 * return.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Take6.Client;
using Xunit;
using SortOrder = Take6.Client.SortOrder;

namespace Take6.Tests {
	/// <summary>
	/// The forms, driven through their own controls and handlers; none is shown modally.
	/// </summary>
	public class FormTests {
		[Fact]
		public void NewOfflineGameSeatsTheNamedPlayer() {
			string file;
			NewGameForm form = new NewGameForm(Helpers.NewSettings(out file), Helpers.Texts, null);
			form.Show();
			Button ok = (Button)Helpers.Field(form, "ok");
			// Nothing has been entered yet, so OK starts disabled; it becomes enabled once both
			// the name and the player count are filled in.
			Assert.False(ok.Enabled);
			((TextBox)Helpers.Field(form, "offlinePlayerName")).Text = "Alice";
			((NumericUpDown)Helpers.Field(form, "offlineNoOfPlayers")).Value = 4;
			Assert.True(ok.Enabled);
			ok.PerformClick();

			Assert.Equal(DialogResult.OK, form.DialogResult);
			Game game = form.GameEngine;
			Assert.False(game.IsOnline);
			Assert.Equal(4, game.NoOfPlayers);
			Player[] players = game.GetPlayers(SortOrder.ByName);
			Assert.Equal(4, players.Length);
			// PlayerID is the human's seat, so this checks that the entered name went to the human
			// and not to a computer player.
			Assert.Equal("Alice", game.GetPlayer(game.PlayerID).Name);
			form.Dispose();
		}

		/// <summary>
		/// The main window, shown without Take6Form_Load's modal dialog and handed the game that
		/// the dialog would make, with Alice and two computer players.
		/// </summary>
		private static Take6Form MainWindow(OfflineGame game) {
			// Removes any Settings.xml beside the executable, so none is there when the form is
			// built.
			File.Delete(Path.Combine(Application.StartupPath, "Settings.xml"));
			Take6Form form = new Take6Form();
			Settings settings = (Settings)Helpers.Field(form, "settings");
			settings.Graphics[0].Visualize = false;
			game.Setup(settings);
			game.SetPlayer("Alice", string.Empty);
			// Uses the same Setup, SetPlayer, CreateGame order as the engine tests. Three seats
			// leave the fourth name label and rank label empty below.
			game.CreateGame(3);
			Helpers.SetField(form, "gameEngine", game);
			Helpers.SetField(form, "sound", new Sound(settings, form));
			// Builds a delegate for the private Take6Form_Load bound to this form and removes it.
			// Delegate removal matches on target and method, so the handler the form wired up is
			// taken off and Show does not run it.
			form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, typeof(Take6Form).GetMethod("Take6Form_Load", BindingFlags.Instance | BindingFlags.NonPublic));
			form.Show();
			return form;
		}

		/// <summary>
		/// The main window plays a whole game: its hand cards, lanes and round link are clicked
		/// until the final scoreboard.
		/// </summary>
		[Fact]
		public void TheMainWindowPlaysAWholeGame() {
			OfflineGame game = new OfflineGame();
			Take6Form form = MainWindow(game);
			PictureBox[,] lanes = (PictureBox[,])Helpers.Field(form, "boardCardPics");
			PictureBox[] hand = (PictureBox[])Helpers.Field(form, "handCardPics");
			Label[] names = (Label[])Helpers.Field(form, "nameLabels");
			Label[] ranks = (Label[])Helpers.Field(form, "cardNoLabels");
			Label scoreboard = (Label)Helpers.Field(form, "scoreboardLabel");
			Label message = (Label)Helpers.Field(form, "messageLabel");
			LinkLabel link = (LinkLabel)Helpers.Field(form, "messageLinkLabel");
			Assert.Equal("&File", ((MenuItem)Helpers.Field(form, "menuFile")).Text);

			Helpers.Call(form, "NewRound");
			// Three rounds end this game, as GameOver confirms afterwards. Each round starts with
			// one card per lane and has ten turns.
			for (int round = 1; round <= 3; round++) {
				Assert.Equal("Scoreboard (Round " + round + ")", scoreboard.Text);
				for (int lane = 0; lane < 4; lane++) {
					Assert.NotNull(lanes[lane, 0].Image);
					Assert.Null(lanes[lane, 1].Image);
				}
				Assert.Equal("Alice", names[0].Text);
				Assert.Equal(string.Empty, names[3].Text);
				for (int turn = 0; turn < 10; turn++) {
					int shown = 0;
					foreach (PictureBox card in hand)
						if (card.Visible && card.Image != null)
							shown++;
					// The hand loses one card a turn: ten shown pictures at turn 0, one at turn 9.
					Assert.Equal(10 - turn, shown);
					Helpers.Call(form, "HandCard_Click", hand[0], EventArgs.Empty);
					// pickingLane is set when the played card needs a lane chosen; the test
					// answers with the third lane.
					if ((bool)Helpers.Field(form, "pickingLane")) {
						Assert.Equal("Pick a lane to take", message.Text);
						Helpers.Call(form, "Lane_Click", lanes[2, 0], EventArgs.Empty);
					}
					Assert.True(((MenuItem)Helpers.Field(form, "menuEditUndo")).Enabled);
				}
				if (round < 3) {
					Assert.True(link.Visible);
					Assert.Equal("Start a new round", link.Text);
					Helpers.Call(form, "messageLinkLabel_Click", link, EventArgs.Empty);
				}
			}
			Assert.True(game.GameOver);
			Assert.Equal("Scoreboard", scoreboard.Text);
			Assert.Equal("Game over", message.Text);
			Assert.Equal("1.", ranks[0].Text);
			Assert.Equal(string.Empty, ranks[3].Text);
			form.Dispose();
		}

		/// <summary>
		/// An engine whose PlayCard gives back null while Fail is set, as the online one does
		/// when the game service returns no played cards.
		/// </summary>
		internal class FailingGame : OfflineGame {
			internal bool Fail = true;

			internal override PlayedCard[] PlayCard(int cardNo) {
				return this.Fail ? null : base.PlayCard(cardNo);
			}
		}

		/// <summary>
		/// A card that the engine fails to play shows the error (closed here by a timer) and leaves
		/// the turn open; a click while the cards of a turn are placed plays nothing.
		/// </summary>
		[Fact]
		public void AHandCardPlaysOnlyWhenATurnCanStart() {
			FailingGame game = new FailingGame();
			Take6Form form = MainWindow(game);
			PictureBox[] hand = (PictureBox[])Helpers.Field(form, "handCardPics");
			Helpers.Call(form, "NewRound");
			// A Windows Forms timer still ticks inside a modal dialog's message loop. After 200
			// ms, CloseMessageBox therefore shuts the error shown within HandCard_Click, and the
			// call returns.
			System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
			closer.Interval = 200;
			closer.Tick += new EventHandler(CloseMessageBox);
			closer.Start();
			Helpers.Call(form, "HandCard_Click", hand[0], EventArgs.Empty);
			closer.Stop();
			// An enabled File menu and no counted card mean the failed play left the turn open.
			Assert.True(((MenuItem)Helpers.Field(form, "menuFile")).Enabled);
			Assert.Equal(0, game.CardsPlayed);

			game.Fail = false;
			Helpers.SetField(form, "placingCards", true);
			Helpers.Call(form, "HandCard_Click", hand[0], EventArgs.Empty);
			// GetHand pads played-out slots with 0. No 0 therefore means every card is still in
			// hand, and the click made while placingCards was set played nothing.
			Assert.DoesNotContain(0, game.GetHand());
			Helpers.SetField(form, "placingCards", false);
			Helpers.Call(form, "HandCard_Click", hand[0], EventArgs.Empty);
			// A card below every lane waits for a lane, so the first lane is clicked to finish the
			// turn.
			if ((bool)Helpers.Field(form, "pickingLane"))
				Helpers.Call(form, "Lane_Click", ((PictureBox[,])Helpers.Field(form, "boardCardPics"))[0, 0], EventArgs.Empty);
			Assert.Equal(1, game.CardsPlayed);
			form.Dispose();
		}

		private static void CloseMessageBox(object sender, EventArgs e) {
			foreach (Form open in Application.OpenForms)
				if (open.Modal) {
					open.Close();
					return;
				}
		}

		[Fact]
		public void SettingsDialogWritesWhatOKApplies() {
			string file;
			Settings settings = Helpers.NewSettings(out file);
			// OK applies the chosen language to the thread, as the Swedish title below shows. The
			// culture is therefore saved here, and both thread cultures are restored in finally.
			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
			SettingsForm form = new SettingsForm(settings, file, Helpers.Texts);
			try {
				((ComboBox)Helpers.Field(form, "language")).SelectedIndex = 1;
				((CheckBox)Helpers.Field(form, "visualize")).Checked = false;
				((TrackBar)Helpers.Field(form, "cardSpeed")).Value = 9;
				((TrackBar)Helpers.Field(form, "volume")).Value = 5000;
				((TextBox)Helpers.Field(form, "addPlayerName")).Text = "Zed";
				Helpers.Call(form, "addPlayer_Click", null, EventArgs.Empty);
				// Zed's edits stay his when another player is chosen.
				((NumericUpDown)Helpers.Field(form, "valueImportance")).Value = 4;
				((NumericUpDown)Helpers.Field(form, "laneProbability")).Value = 20;
				((ComboBox)Helpers.Field(form, "playerNames")).SelectedIndex = 0;
				// ok_Click sets the dialog result and writes the file that is read back below.
				Helpers.Call(form, "ok_Click", null, EventArgs.Empty);
				Assert.Equal(DialogResult.OK, form.DialogResult);
				Assert.Equal("Inställningar", form.Text);
			}
			finally {
				Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = culture;
				form.Dispose();
			}

			Settings saved = new Settings();
			saved.ReadXml(file);
			Assert.Equal("sv-SE", saved.General[0].Language);
			Assert.False(saved.Graphics[0].Visualize);
			// The speed of 9 set above is stored as a delay of 1.
			Assert.Equal(1, saved.Graphics[0].CardMovementDelay);
			Assert.Equal(5000, saved.Sound[0].Volume);
			// Ten rows come from the new settings, plus the added one at index 10.
			Assert.Equal(11, saved.Player.Rows.Count);
			Assert.Equal("Zed", saved.Player[10].Name);
			Assert.Equal(4, saved.Player[10].ValueImportance);
			// The spinner's 20 is saved as 0.2, while the other players keep the default.
			Assert.Equal(0.2, saved.Player[10].LaneProbability);
			for (int i = 0; i < 10; i++)
				Assert.Equal(Player.DefaultLaneProbability, saved.Player[i].LaneProbability);
			// The added row is linked to the only Players row, so it was written nested and
			// reading rebuilt its parent.
			Assert.Same(saved.Players[0], saved.Player[10].PlayersRow);
		}

		[Fact]
		public void AboutBoxShowsCard55AndTheVersion() {
			AboutForm form = new AboutForm(Helpers.Texts);
			Image image = ((PictureBox)Helpers.Field(form, "picture")).Image;
			Assert.Equal(new Size(52, 80), image.Size);
			Assert.Matches(@"^\d+\.\d+(\.\d+)?$", ((Label)Helpers.Field(form, "versionInfo")).Text);
			Assert.Equal("About Take 6", form.Text);
			form.Dispose();
		}
	}
}
