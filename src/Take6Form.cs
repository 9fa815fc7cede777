using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Resources;
using System.IO;

namespace Take6.Client
{
	/// <summary>
	/// Take6Form represents the main form of the Take 6! client application.
	/// </summary>
	public class Take6Form : System.Windows.Forms.Form
	{
		#region fields

		/// <summary>
		/// Fields representing the controls (see InitializeComponent()):
		/// </summary>

		private System.Windows.Forms.Label scoreboardLabel;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem menuFileNewGame;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuFileSettings;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuFileExit;
		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem menuEditUndo;
		private System.Windows.Forms.MenuItem menuEditRedo;
		private System.Windows.Forms.MenuItem menuHelp;
		private System.Windows.Forms.MenuItem menuHelpAbout;
		private System.Windows.Forms.Panel scoreboard;
		private System.Windows.Forms.Panel hand;
		private System.Windows.Forms.Panel messageBoard;
		private System.Windows.Forms.LinkLabel messageLinkLabel;
		private System.Windows.Forms.Label messageLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.PictureBox[,] boardCardPics;

		private System.Windows.Forms.PictureBox[] playedCardPics;

		private System.Windows.Forms.PictureBox[] handCardPics;

		private System.Windows.Forms.Label[] cardNoLabels = null;

		private System.Windows.Forms.Label[] nameLabels = null;

		private System.Windows.Forms.Label[] scoreLabels = null;

		private System.Windows.Forms.Timer blinkTimer = null;

		private Game gameEngine = null;

		private int chosenCard = 0;

		private bool pickingLane = false;

		private bool placingCards = false;

		private PlayedCard[] playedCards = null;

		/// <summary>
		/// Cards of the current player (i.e. player cards).
		/// </summary>
		private int[] cards = null;

		private Settings settings = null;

		private string settingsFile = string.Empty;

		private ResourceManager rm = null;

		private Sound sound = null;

		#endregion

		#region constructors

		public Take6Form()
		{
			// Required for Windows Form Designer support:
			InitializeComponent();
			
			// Initialize the board:
			InitializeBoard();

			// Initialize the settings:
			InitializeSettings();

			// Prepare for localization:
			Thread.CurrentThread.CurrentCulture = new CultureInfo(settings.General[0].Language);
			// The UI culture decides which Texts resources rm returns, so it must be set before
			// LocalizeForm.
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(settings.General[0].Language);
			rm = new ResourceManager("Take6.Client.Texts", this.GetType().Assembly);

			// Localize the form:
			LocalizeForm();

			// Event handling for the message link:
			this.messageLinkLabel.Click += new EventHandler(messageLinkLabel_Click);

			// Initialize the blink timer:
			this.blinkTimer = new System.Windows.Forms.Timer();
			// The text blinks every 300 ms, alternating white and black on the black panel.
			this.blinkTimer.Interval = 300;
			this.blinkTimer.Tick += new EventHandler(blinkTimer_Tick);
		}

		#endregion

		#region event handling

		private void Take6Form_Load(object sender, System.EventArgs e)
		{
			this.sound = new Sound(settings, this);

			// A cancelled first dialog ends the application, because there is no game engine to
			// play against. Nothing has been started yet that needs cleaning up.
			if (!NewGame())
				Environment.Exit(0);

			NewRound();

			// Show a hello message:
			ShowMessage(rm.GetString("Welcome") + " " + this.gameEngine.PlayerName + "!", false, false);
		}
		
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region private methods

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Take6Form));
			this.scoreboardLabel = new System.Windows.Forms.Label();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuFileNewGame = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuFileSettings = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuFileExit = new System.Windows.Forms.MenuItem();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.menuEditUndo = new System.Windows.Forms.MenuItem();
			this.menuEditRedo = new System.Windows.Forms.MenuItem();
			this.menuHelp = new System.Windows.Forms.MenuItem();
			this.menuHelpAbout = new System.Windows.Forms.MenuItem();
			this.scoreboard = new System.Windows.Forms.Panel();
			this.hand = new System.Windows.Forms.Panel();
			this.messageBoard = new System.Windows.Forms.Panel();
			this.messageLabel = new System.Windows.Forms.Label();
			this.messageLinkLabel = new System.Windows.Forms.LinkLabel();
			this.scoreboard.SuspendLayout();
			this.messageBoard.SuspendLayout();
			this.SuspendLayout();
			// 
			// scoreboardLabel
			// 
			this.scoreboardLabel.Font = new System.Drawing.Font("Papyrus", 12F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.scoreboardLabel.ForeColor = System.Drawing.Color.White;
			this.scoreboardLabel.Location = new System.Drawing.Point(8, 12);
			this.scoreboardLabel.Name = "scoreboardLabel";
			this.scoreboardLabel.Size = new System.Drawing.Size(211, 24);
			this.scoreboardLabel.TabIndex = 0;
			this.scoreboardLabel.Text = "Scoreboard";
			this.scoreboardLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuFile,
																					 this.menuEdit,
																					 this.menuHelp});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuFileNewGame,
																					 this.menuItem2,
																					 this.menuFileSettings,
																					 this.menuItem1,
																					 this.menuFileExit});
			this.menuFile.Text = "&File";
			// 
			// menuFileNewGame
			// 
			this.menuFileNewGame.Index = 0;
			this.menuFileNewGame.Text = "&New game";
			this.menuFileNewGame.Click += new System.EventHandler(this.menuFileNewGame_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "-";
			// 
			// menuFileSettings
			// 
			this.menuFileSettings.Index = 2;
			this.menuFileSettings.Text = "&Settings";
			this.menuFileSettings.Click += new System.EventHandler(this.menuFileSettings_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 3;
			this.menuItem1.Text = "-";
			// 
			// menuFileExit
			// 
			this.menuFileExit.Index = 4;
			this.menuFileExit.Text = "E&xit";
			this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
			// 
			// menuEdit
			// 
			this.menuEdit.Index = 1;
			this.menuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuEditUndo,
																					  this.menuEditRedo});
			this.menuEdit.Text = "&Edit";
			// 
			// menuEditUndo
			// 
			this.menuEditUndo.Enabled = false;
			this.menuEditUndo.Index = 0;
			this.menuEditUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.menuEditUndo.Text = "&Undo";
			this.menuEditUndo.Click += new System.EventHandler(this.menuEditUndo_Click);
			// 
			// menuEditRedo
			// 
			this.menuEditRedo.Enabled = false;
			this.menuEditRedo.Index = 1;
			this.menuEditRedo.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.menuEditRedo.Text = "&Redo";
			this.menuEditRedo.Click += new System.EventHandler(this.menuEditRedo_Click);
			// 
			// menuHelp
			// 
			this.menuHelp.Index = 2;
			this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuHelpAbout});
			this.menuHelp.Text = "&Help";
			// 
			// menuHelpAbout
			// 
			this.menuHelpAbout.Index = 0;
			this.menuHelpAbout.Text = "&About Take 6...";
			this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
			// 
			// scoreboard
			// 
			this.scoreboard.BackColor = System.Drawing.Color.Black;
			this.scoreboard.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.scoreboard.Controls.Add(this.scoreboardLabel);
			this.scoreboard.Location = new System.Drawing.Point(504, 13);
			this.scoreboard.Name = "scoreboard";
			this.scoreboard.Size = new System.Drawing.Size(232, 314);
			this.scoreboard.TabIndex = 1;
			// 
			// hand
			// 
			this.hand.BackColor = System.Drawing.Color.Green;
			this.hand.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.hand.Location = new System.Drawing.Point(16, 376);
			this.hand.Name = "hand";
			this.hand.Size = new System.Drawing.Size(720, 112);
			this.hand.TabIndex = 3;
			// 
			// messageBoard
			// 
			this.messageBoard.BackColor = System.Drawing.Color.Black;
			this.messageBoard.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.messageBoard.Controls.Add(this.messageLabel);
			this.messageBoard.Controls.Add(this.messageLinkLabel);
			this.messageBoard.Location = new System.Drawing.Point(504, 334);
			this.messageBoard.Name = "messageBoard";
			this.messageBoard.Size = new System.Drawing.Size(232, 32);
			this.messageBoard.TabIndex = 5;
			// 
			// messageLabel
			// 
			this.messageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.messageLabel.Font = new System.Drawing.Font("Papyrus", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.messageLabel.ForeColor = System.Drawing.Color.White;
			this.messageLabel.Location = new System.Drawing.Point(0, 0);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(228, 28);
			this.messageLabel.TabIndex = 1;
			this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// messageLinkLabel
			// 
			this.messageLinkLabel.ActiveLinkColor = System.Drawing.Color.Green;
			this.messageLinkLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.messageLinkLabel.Font = new System.Drawing.Font("Papyrus", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.messageLinkLabel.LinkColor = System.Drawing.Color.White;
			this.messageLinkLabel.Location = new System.Drawing.Point(0, 0);
			this.messageLinkLabel.Name = "messageLinkLabel";
			this.messageLinkLabel.Size = new System.Drawing.Size(228, 28);
			this.messageLinkLabel.TabIndex = 0;
			this.messageLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.messageLinkLabel.Visible = false;
			// 
			// Take6Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Green;
			this.ClientSize = new System.Drawing.Size(750, 503);
			this.Controls.Add(this.messageBoard);
			this.Controls.Add(this.hand);
			this.Controls.Add(this.scoreboard);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.Name = "Take6Form";
			this.Text = "Take 6";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Take6Form_Closing);
			this.Load += new System.EventHandler(this.Take6Form_Load);
			this.scoreboard.ResumeLayout(false);
			this.messageBoard.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Initilize the board (e.g. create the card picture boxes and scoreboard labels).
		/// </summary>
		private void InitializeBoard()
		{
			// Create the picture boxes and attach event handling:

			this.boardCardPics = new PictureBox[Game.NoOfLanes, Game.NoOfCardsPerLane];

			for (int i = 0; i < Game.NoOfLanes; i++)
			{
				for (int j = 0; j < Game.NoOfCardsPerLane; j++)
				{
					this.boardCardPics[i, j] = new PictureBox();
					// The grid is 70 px per column and 91 px per row on a 52x80 card, leaving gaps
					// of 18 and 11 px. PlaceCard and BringBoardToFront repeat the same formula.
					this.boardCardPics[i, j].Location = new Point(j * 70 + 16, i * 91 + 13);
					this.boardCardPics[i, j].Size = new Size(52, 80); // width = 523(x) * 0.1; height = 803(y) * 0.1
					this.boardCardPics[i, j].TabStop = false;
					// The Tag holds the 1-based lane number. Lane_Click passes it to PlayTurn as
					// the chosen pick-up lane.
					this.boardCardPics[i, j].Tag = i + 1;
					this.Controls.Add(this.boardCardPics[i, j]);
				}
			}

			this.handCardPics = new PictureBox[Game.NoOfCardsPerPlayerPerRound];

			for (int i = 0; i < Game.NoOfCardsPerPlayerPerRound; i++)
			{
				this.handCardPics[i] = new PictureBox();
				this.handCardPics[i].Location = new Point(i * 70 + 16, 13);
				this.handCardPics[i].Size = new Size(52, 80); // width = 523(x) * 0.1; height = 803(y) * 0.1
				this.handCardPics[i].TabStop = false;
				this.handCardPics[i].MouseEnter += new EventHandler(HandCard_MouseEnter);	
				this.handCardPics[i].MouseLeave += new EventHandler(HandCard_MouseLeave);	
				this.handCardPics[i].Click += new EventHandler(HandCard_Click);
				this.hand.Controls.Add(this.handCardPics[i]);
			}

			this.cardNoLabels = new Label[10];
			this.nameLabels = new Label[10];
			this.scoreLabels = new Label[10];

			for (int i = 0; i < 10; i++)
			{
				// Create the scoring table labels
				// (this table is initialized in the paint part of the game loop):

				// Column widths and spacing:
				int cardNoLabelWidth = 55;
				int scoreLabelWidth = 40;
				int spacing = 5;
				// The name column takes the width left over, 211 - 55 - 40 - 5 = 111 px, so the
				// score column ends at the heading's right edge.
				int nameLabelWidth = this.scoreboardLabel.Size.Width - cardNoLabelWidth - scoreLabelWidth - spacing;

				// Column positions:
				int cardNoLabelX = this.scoreboardLabel.Location.X;
				int nameLabelX = cardNoLabelX + cardNoLabelWidth + spacing;
				int scoreLabelX = nameLabelX + nameLabelWidth;

				// Label height:
				int labelHeights = this.scoreboardLabel.Size.Height;

				// Row positions:
				int labelY = this.scoreboardLabel.Location.Y + (i+1) * 25 + 8;

				// Set up player card no label for row number i:

				this.cardNoLabels[i] = new Label();
				this.cardNoLabels[i].ForeColor = Color.White;
				this.cardNoLabels[i].Font = new Font("Papyrus", 12, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
				this.cardNoLabels[i].Location = new Point(cardNoLabelX, labelY);
				this.cardNoLabels[i].Size = new Size(cardNoLabelWidth, labelHeights);
				this.cardNoLabels[i].TextAlign = ContentAlignment.MiddleRight;

				this.scoreboard.Controls.Add(this.cardNoLabels[i]);

				// Set up player name label for row number i:

				this.nameLabels[i] = new Label();
				this.nameLabels[i].ForeColor = Color.White;
				this.nameLabels[i].Font = new Font("Papyrus", 12, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
				this.nameLabels[i].Location = new Point(nameLabelX, labelY);
				this.nameLabels[i].Size = new Size(nameLabelWidth, labelHeights);
				this.nameLabels[i].TextAlign = ContentAlignment.MiddleLeft;

				this.scoreboard.Controls.Add(this.nameLabels[i]);

				// Set up player score label for row number i:

				this.scoreLabels[i] = new Label();
				this.scoreLabels[i].ForeColor = Color.White;
				this.scoreLabels[i].Font = new Font("Papyrus", 12, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
				this.scoreLabels[i].Location = new Point(scoreLabelX, labelY);
				this.scoreLabels[i].Size = new Size(scoreLabelWidth, labelHeights);
				this.scoreLabels[i].TextAlign = ContentAlignment.MiddleRight;

				this.scoreboard.Controls.Add(this.scoreLabels[i]);
			}
		}

		/// <summary>
		/// Initilize the settings (e.g. locate and load settings file).
		/// </summary>
		private void InitializeSettings()
		{
			// Create the settings:
			this.settings = new Settings();
			
			// Locate settings file:
			this.settingsFile = Application.StartupPath;
			// StartupPath may or may not end in a separator, so exactly one is added before the
			// file name.
			if (this.settingsFile.EndsWith(@"\"))
				this.settingsFile += "Settings.xml";
			else
				this.settingsFile += @"\Settings.xml";

			// Load settings from file or use default settings:
			if (File.Exists(this.settingsFile))
				this.settings.ReadXml(this.settingsFile);	

			// Validate the settings:
			SettingsForm.ValidateSettings(this.settings, this.settingsFile);
		}

		/// <summary>
		/// Localize the user interface.
		/// </summary>
		private void LocalizeForm()
		{
			// File menu:

			this.menuFile.Text				= rm.GetString("MenuFile");
			this.menuFileNewGame.Text		= rm.GetString("MenuFileNewGame");
			this.menuFileSettings.Text		= rm.GetString("MenuFileSettings");
			this.menuFileExit.Text			= rm.GetString("MenuFileExit");

			// Edit menu:

			this.menuEdit.Text				= rm.GetString("MenuEdit");
			this.menuEditUndo.Text			= rm.GetString("MenuEditUndo");
			this.menuEditRedo.Text			= rm.GetString("MenuEditRedo");

			// Help menu:

			this.menuHelp.Text				= rm.GetString("MenuHelp");
			this.menuHelpAbout.Text			= rm.GetString("MenuHelpAbout");

			// Others:

			this.scoreboardLabel.Text		= rm.GetString("Scoreboard");
		}

		/// <summary>
		/// Show a message.
		/// </summary>
		private void ShowMessage(string message, bool link, bool blink)
		{
			if (link)
				this.messageLinkLabel.Text = message;
			else
				this.messageLabel.Text = message;

			this.messageLabel.ForeColor = Color.White;
			this.messageLinkLabel.LinkColor = Color.White;

			// Only one of the two labels is shown at a time. The link label is used only when a
			// click should start a new round.
			this.messageLabel.Visible = !link;
			this.messageLinkLabel.Visible = link;

			this.blinkTimer.Enabled = blink;
		}

		/// <summary>
		/// Hide the message.
		/// </summary>
		private void HideMessage()
		{
			this.messageLabel.Visible = this.messageLinkLabel.Visible = false;
			this.blinkTimer.Enabled = false;
		}

		/// <summary>
		/// Start a new game.
		/// </summary>
		private bool NewGame()
		{
			// Show the game settings:
			NewGameForm ngf = new NewGameForm(this.settings, this.rm, this.gameEngine);
			ngf.ShowDialog();

			if (ngf.DialogResult == DialogResult.OK)
			{
				this.gameEngine = ngf.GameEngine;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Start a new round.
		/// </summary>
		private void NewRound()
		{
			HidePlayedCards();
			HideMessage();

			// Start a new round:
			if (this.gameEngine.Deal())
			{
				this.playedCards = null;

				// Update the board:
				this.cards = this.gameEngine.GetHand();
				UpdateBoard(this.settings.Graphics[0].Visualize);
			}
		}

		/// <summary>
		/// Update board.
		/// </summary>
		private void UpdateBoard(bool showPlayedCards)
		{
			ShowLanes();
			ShowHand();
			ShowScores();
			if (this.settings.Graphics[0].Visualize)
				ShowPlayedCards(showPlayedCards);
			UpdateMenu();
		}

		/// <summary>
		/// Show lanes.
		/// </summary>
		private void ShowLanes()
		{
			int [,] lanes = this.gameEngine.GetBoard();

			for (int i = 0; i < Game.NoOfLanes; i++)
			{
				for (int j = 0; j < Game.NoOfCardsPerLane; j++)
				{
					// The image shown until now is released before the new one replaces it.
					if (this.boardCardPics[i, j].Image != null)
						this.boardCardPics[i, j].Image.Dispose();
					if (lanes[i, j] > 0)
						this.boardCardPics[i, j].Image = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("Take6.Client.Images." + lanes[i, j].ToString() + ".gif"));
					else
						this.boardCardPics[i, j].Image = null;
				}
			}



		}

		/// <summary>
		/// Show hand.
		/// </summary>
		private void ShowHand()
		{
			for (int i = 0; i < this.cards.Length; i++)
			{
				if (this.handCardPics[i].Image != null)
					this.handCardPics[i].Image.Dispose();
				if (this.cards[i] > 0)
				{
					this.handCardPics[i].Image = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("Take6.Client.Images." + this.cards[i].ToString() + ".gif"));
					this.handCardPics[i].Visible = true;
				}
				else
				{
					this.handCardPics[i].Image = null;
					this.handCardPics[i].Visible = false;
				}

				// The Tag keeps the card number, and 0 means an empty slot. HandCard_Click and
				// RemoveChosenCard read it back.
				this.handCardPics[i].Tag = this.cards[i];
			}
		}

		/// <summary>
		/// Show scores.
		/// </summary>
		private void ShowScores()
		{
			Player[] players;

			// Prepare players (for scoreboard).
			// (Clean up in gameEngine.GameOver handling code)
			if (this.gameEngine.GameOver)
			{
				// Update the heading:
				this.scoreboardLabel.Text = rm.GetString("Scoreboard");

				// sort by score:
				players = this.gameEngine.GetPlayers(SortOrder.ByScore);

				// Booing and cheering:
				if (players[0].ID == this.gameEngine.PlayerID)
					this.sound.Cheering();
				else if (players[players.Length - 1].ID == this.gameEngine.PlayerID)
					this.sound.Booing();
			}
			else
			{
				// Update the heading:
				this.scoreboardLabel.Text = rm.GetString("Scoreboard") + " (" + rm.GetString("Round") + " " + this.gameEngine.RoundNo + ")";

				// sort by name:
				players = this.gameEngine.GetPlayers(SortOrder.ByName);
			}

			for (int i = 0; i < 10; i++)
			{
				if (i >= players.Length)
				{
					this.cardNoLabels[i].Text = string.Empty;
					this.nameLabels[i].Text = string.Empty;
					this.scoreLabels[i].Text = string.Empty;
				}
				else
				{
					if (this.gameEngine.GameOver)
					{
						// Scoreboard:
						this.cardNoLabels[i].Text = (i + 1).ToString() + ".";
						this.nameLabels[i].Text = players[i].Name;
						this.scoreLabels[i].Text = players[i].Score.ToString();
						
					}
					else
					{
						// Find the card of the round:

						if (this.playedCards != null)
						{
							// The loop stops at the matching player's entry. If no entry matches,
							// index equals the array length and the indexing below throws.
							int index = 0;
							foreach (PlayedCard card in this.playedCards)
							{
								if (card.PlayerID == players[i].ID)
									break;
								index++;
							}

							// Write a middle-aligned string in the label by prefixing with "(". Postfixing would require some space characters as well:
							this.cardNoLabels[i].Text = "(#" + this.playedCards[index].CardNo.ToString() + ")";
						}

						// Scoreboard:
						this.nameLabels[i].Text = players[i].Name;
						this.scoreLabels[i].Text = players[i].Score.ToString();
					}
				}
			}

			// Start a new round or a new game:
			if (this.gameEngine.GameOver)
			{
				// The engine is cleaned up right after the final scoreboard is drawn, so this runs
				// once at game end.
				this.gameEngine.Cleanup();
				ShowMessage(rm.GetString("GameOver"), false, true);
			}
			else if (this.gameEngine.RoundOver)
			{
				ShowMessage(rm.GetString("StartNewRound"), true, true);
			}
		}

		/// <summary>
		/// Hide the played card numbers.
		/// </summary>
		private void HidePlayedCards()
		{
			// Hide the played card numbers:
			for (int i = 0; i < 10; i++)
				this.cardNoLabels[i].Text = string.Empty;
		}

		/// <summary>
		/// Show the played card picture boxes.
		/// </summary>
		private void ShowPlayedCards(bool showPlayedCards)
		{
			if (this.playedCards != null)
			{
				if (showPlayedCards)
				{
					// A new set of boxes is added on every call; disposing the earlier set also
					// removes it from Controls.
					if (this.playedCardPics != null)
						foreach (PictureBox playedCardPic in this.playedCardPics)
							playedCardPic.Dispose();
					this.playedCardPics = new PictureBox[this.gameEngine.NoOfPlayers];
					for (int i = 0; i < this.gameEngine.NoOfPlayers; i++)
					{
						this.playedCardPics[i] = new PictureBox();
						// The boxes are stacked at x=436 and 26 px apart, with later cards higher
						// up. For example, with 4 players, card 0 sits at y=91 and card 3 at y=13.
						this.playedCardPics[i].Location = new Point(436, (this.gameEngine.NoOfPlayers-i-1) * 26 + 13);
						this.playedCardPics[i].Size = new Size(52, 80); // width = 523(x) * 0.1; height = 803(y) * 0.1
						this.playedCardPics[i].TabStop = false;
						this.playedCardPics[i].Image = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("Take6.Client.Images." + this.playedCards[i].CardNo.ToString() + ".gif"));
						this.playedCardPics[i].Tag = this.playedCards[i].CardNo;
	
						this.Controls.Add(this.playedCardPics[i]);
					}
				}
			}
		}

		/// <summary>
		/// Update the main menu.
		/// </summary>
		private void UpdateMenu()
		{
			// Enable undo menu if some cards have been played:
			this.menuEditUndo.Enabled = this.gameEngine.CardsPlayed > 0;
		}

		/// <summary>
		/// Enable menu.
		/// </summary>
		private void EnableMenu(bool enable)
		{
			// Enable/disable the main menu:
			foreach (MenuItem menuItem in this.mainMenu.MenuItems)
				menuItem.Enabled = enable;
		}

		#endregion

		#region event handling

		/// <summary>
		/// Mouse enters a card on one of the board's lanes.
		/// </summary>
		private void LaneCard_MouseEnter(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Hand;
		}	

		/// <summary>
		/// Mouse leaves a card on one of the board's lanes.
		/// </summary>
		private void LaneCard_MouseLeave(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}	

		/// <summary>
		/// Mouse enters a card in the hand.
		/// </summary>
		private void HandCard_MouseEnter(object sender, EventArgs e)
		{
			if (!this.pickingLane)
				this.Cursor = Cursors.Hand;
		}	

		/// <summary>
		/// Mouse leaves a card in the hand.
		/// </summary>
		private void HandCard_MouseLeave(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}	

		/// <summary>
		/// A card has been chosen from the hand.
		/// </summary>
		private void HandCard_Click(object sender, EventArgs e)
		{
			// A click while the cards of a turn are placed (the animation pumps events) is ignored.
			if (!this.pickingLane && !this.placingCards)
			{
				// Default cursor:
				this.Cursor = Cursors.Default;
				// The menu stays disabled for the whole turn, so New Game or Settings cannot run
				// mid-animation. PlayTurn re-enables it.
				this.placingCards = true;
				EnableMenu(!this.placingCards);

				// Hide the message:
				HideMessage();

				// Get chosen card:
				this.chosenCard = Convert.ToInt32(((PictureBox)sender).Tag);

				// Play card:
				this.playedCards = this.gameEngine.PlayCard(this.chosenCard);
				
				// Check: without played cards the turn stops here, and the card can be chosen again.
				if (this.playedCards == null)
				{
					System.Windows.Forms.MessageBox.Show(rm.GetString("FailedToPlayChosenCard"), rm.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.placingCards = false;
					EnableMenu(!this.placingCards);
					return;
				}
				else
					// Update the board here to draw the played card (but without
					//context), and indices to scoring table:
					UpdateBoard(this.settings.Graphics[0].Visualize);

				// Choose pick-up lane if necessary:
				ChoosePickupLane();

				// Check if it is our turn:
				if (!this.pickingLane)
					PlayTurn(0);
			}
		}

		/// <summary>
		/// In the case that the current player--first of all of his played cards--
		/// has a too low card to be added to one of the board's lanes, the player
		/// has to pick a lane to pick up.
		/// </summary>
		private void ChoosePickupLane()
		{
			// Flag to decide whether a pick-up lane has to be chosen or not:
			bool pickup = true;

			// Retrieve the board's current state:
			int [,] lanes = this.gameEngine.GetBoard();

			// For each of the four lanes, check if the current player can play a card:
			for (int l = 0; l < Game.NoOfLanes; l++)
			{
				// Scanning from the last column finds the lane's top card. The break stops at the
				// first filled slot, so only that card is compared.
				for (int c = Game.NoOfCardsPerLane - 1; c >= 0; c--)
					if (lanes[l, c] > 0)
					{
						if (this.chosenCard > lanes[l, c])
							// The player can add a card to this lane:
							pickup = false;						
						
						break;
					}
			}

			// Check if any of the played cards is lower than the chosen card:
			foreach (PlayedCard playedCard in this.playedCards)
				if (this.chosenCard > playedCard.CardNo)
					pickup = false;

			if (pickup)
			{
				// Prepare the board for choice:
				StartPickLane();
			}
		}

		/// <summary>
		/// Let the player pick a lane from the board.
		/// </summary>
		private void StartPickLane()
		{
			for (int i = 0; i < Game.NoOfLanes; i++)
			{
				for (int j = 0; j < Game.NoOfCardsPerLane; j++)
					if (this.boardCardPics[i, j].Image != null)
					{
						// Handlers are attached only to filled slots. Lane_Click removes them
						// under the same Image != null test, so the set of filled slots must not
						// change while picking.
						this.boardCardPics[i, j].MouseEnter +=new EventHandler(LaneCard_MouseEnter);	
						this.boardCardPics[i, j].MouseLeave +=new EventHandler(LaneCard_MouseLeave);	
						this.boardCardPics[i, j].Click +=new EventHandler(Lane_Click);	
					}
			}

			ShowMessage(rm.GetString("PickLane"), false, true);

			this.pickingLane = true;
		}

		/// <summary>
		/// Play the current user's turn.
		/// </summary>
		private void PlayTurn(int laneNo)
		{
			// The board is captured before Turn changes the engine state, so the animation can
			// start from the pre-turn lanes.
			int[,] oldBoard = this.gameEngine.GetBoard();

			// Do one round:
			/* The engine plays the cards of the round and returns the
			 number of the lane related to the current player's card. */

			// Input the lane the user has chosen to pickup:
			laneNo = this.gameEngine.Turn(laneNo);
				
			// Check:
			if (laneNo < 0)
				System.Windows.Forms.MessageBox.Show(rm.GetString("FailedToExecuteTurn"), rm.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			else
			{
				// Only if the graphical output should be shown:
				if (this.settings.Graphics[0].Visualize)
				{
					RemoveChosenCard(); // Remove from hand.
					PlaceCards(oldBoard, laneNo); // Place on board.
				}

				// Update the board:
				this.cards = this.gameEngine.GetHand();
				UpdateBoard(this.settings.Graphics[0].Visualize);
			}

			this.placingCards = false;
			EnableMenu(!this.placingCards);
		}

		/// <summary>
		/// Remove the chosen card from the hand.
		/// </summary>
		private void RemoveChosenCard()
		{
			// Remove the chosen card:

			for (int i = 0; i < this.handCardPics.Length; i++)
			{
				// Only the Tag is zeroed, so the slot counts as empty. The sort below then moves
				// it to the end.
				if (Convert.ToInt32(this.handCardPics[i].Tag) == this.chosenCard)
				{
					this.handCardPics[i].Image = null;
					this.handCardPics[i].Tag = 0;
				}
			}

			// Push the cards:

			// Loop through card pics:
			for (int i = 0; i < this.handCardPics.Length - 1; i++)
			{
				// Get the next cards starting at i loop:
				for (int j = i + 1; j < this.handCardPics.Length; j++)
					if ((Convert.ToInt32(this.handCardPics[j].Tag) < Convert.ToInt32(this.handCardPics[i].Tag) && Convert.ToInt32(this.handCardPics[j].Tag) != 0)
						|| (Convert.ToInt32(this.handCardPics[i].Tag) == 0))
					{
						// Swap cards:
						Image image = this.handCardPics[i].Image;
						int tag = Convert.ToInt32(this.handCardPics[i].Tag);
						this.handCardPics[i].Image = this.handCardPics[j].Image;
						this.handCardPics[i].Tag = this.handCardPics[j].Tag;
						this.handCardPics[j].Image = image;
						this.handCardPics[j].Tag = tag;
					}
			}

			for (int i = 0; i < this.handCardPics.Length; i++)
				this.handCardPics[i].Invalidate();
		}

		/// <summary>
		/// Place the played cards on the board.
		/// </summary>
		private void PlaceCards(int[,] board, int laneNo)
		{
			if (this.playedCards != null)
			{
				int playedCardNo = 0;
				foreach (PlayedCard playedCard in this.playedCards)
				{
					// Only the current player has choice of pickup lane.
					// Ignore others(!). Pickup lane no has been save:
					if  (playedCardNo > 0 || laneNo == 0)
						laneNo = GetLaneNo(board, playedCard);

					// board is updated in place by PlaceCard, so each following card is routed
					// against the lanes as changed by the cards before it.
					PlaceCard(board, laneNo, playedCard);

					playedCardNo++;
				}

				// Clearing the array prevents a later UpdateBoard from re-creating played-card
				// boxes for cards already placed.
				this.playedCards = null;
			}
		}

		/// <summary>
		/// Retrieve the lane to put the specified card.
		/// </summary>
		private int GetLaneNo(int[,] board, PlayedCard playedCard)
		{
			int maxLaneCardNo = 0;
			int laneNo = 0;

			for (int i = 0; i < Game.NoOfLanes; i++)
			{
				// The lane chosen is the one whose top card is the largest card still below the
				// played card. For example, with tops 10, 30 and 50, a card of 35 goes to the lane
				// topped by 30.
				if (playedCard.CardNo > GetHighestLaneCard(board, i)
					&& GetHighestLaneCard(board, i) > maxLaneCardNo)
				{
					maxLaneCardNo = GetHighestLaneCard(board, i);
					laneNo = i;
				}
			}
			// The result is 1-based to match lane numbers from the engine and the picture-box Tag.
			// When no lane qualifies, it falls back to lane 1.
			return laneNo + 1;
		}

		/// <summary>
		/// Retrieve the highest card of the specified lane.
		/// </summary>
		private int GetHighestLaneCard(int[,] board, int laneNo)
		{
			// The lane is scanned from the last column back, so the first non-zero entry is the
			// highest card, because lanes only grow to the right. An empty lane returns 0.
			for (int i = Game.NoOfCardsPerLane - 1; i >= 0; i--)
			{
				if (board[laneNo, i] > 0)
					return board[laneNo, i];
			}

			return 0;
		}

		/// <summary>
		/// Move a played card onto the specified lane.
		/// </summary>
		private void PlaceCard(int[,] board, int laneNo, PlayedCard playedCard)
		{
			// Show a message that the player has played a card:
			ShowMessage(gameEngine.GetPlayer(playedCard.PlayerID).Name + " " + this.rm.GetString("PlayedCard") + " #" + playedCard.CardNo, false, false);

			// Find the card in the played cards:

			for (int j = this.playedCardPics.Length - 1; j >= 0; j--)
			{
				if (Convert.ToInt32(this.playedCardPics[j].Tag) == playedCard.CardNo)
				{
					// Get the displacement:
					int columnNo = Game.NoOfCardsPerLane;
					// columnNo stays 5 when the card is not higher than the lane's top card, which
					// selects the pick-up branch below. Otherwise it is the first empty column
					// after the last filled one, e.g. a lane of three cards gives column 3.
					if (playedCard.CardNo > GetHighestLaneCard(board, laneNo-1))
						for (; columnNo > 0; columnNo--)
							if (board[laneNo-1, columnNo-1] != 0)
								break;

					int cardOldX = this.playedCardPics[j].Location.X;
					int cardOldY = this.playedCardPics[j].Location.Y;
					int cardNewX = columnNo * 70 + 16;
					int cardNewY = (laneNo-1) * 91 + 13;
					int distanceX = cardOldX - cardNewX;
					int distanceY = cardOldY - cardNewY;
					// The slope is the Y step per X pixel, so the card moves along a straight
					// line. For example, a 100 px X distance and a 50 px Y distance give 0.5 px of
					// Y per step.
					double slope = (double)distanceY / distanceX;

					// Move X:

					int tictac = 1;
					this.playedCardPics[j].BringToFront();
					// The card moves one pixel per iteration and sleeps CardMovementDelay each
					// time, so the animation length is about distanceX times the delay. DoEvents
					// repaints the card between steps.
					while (distanceX > 1)
					{
						Thread.Sleep(this.settings.Graphics[0].CardMovementDelay);

						// Y is recomputed from the start point and the step count rather than
						// decremented, so rounding does not accumulate.
						this.playedCardPics[j].Location = new Point(this.playedCardPics[j].Location.X - 1, cardOldY - (int)(tictac*slope));
						Application.DoEvents();
						distanceX--;
						tictac++;
					}

					// Playing the card:
					if (columnNo < Game.NoOfCardsPerLane)
					{
						// Play the card:

						Thread.Sleep(this.settings.Graphics[0].CardMovementDelay);

						this.playedCardPics[j].Image = null;
						this.boardCardPics[laneNo-1, columnNo].Image = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("Take6.Client.Images." + playedCard.CardNo.ToString() + ".gif"));
						Application.DoEvents();

						// Update the board:
						board[laneNo-1, columnNo] = playedCard.CardNo;
					}
					else
					{
						// Pick up lane and play the card:
							
						Thread.Sleep(this.settings.Graphics[0].CardMovementDelay);
						this.playedCardPics[j].Location = new Point(cardNewX, cardNewY);
						Application.DoEvents();
						
						// Sound:
						if (playedCard.PlayerID == this.gameEngine.PlayerID)
							this.sound.Slurp();

						// Remove all cards of the chosen lane and stack them at the card of
						// the current player:

						for (columnNo = Game.NoOfCardsPerLane - 1; columnNo > 0; columnNo--)
						{
							if (this.boardCardPics[laneNo-1, columnNo].Image != null)
							{
								cardOldX = this.boardCardPics[laneNo-1, columnNo].Location.X;
								cardNewX = this.boardCardPics[laneNo-1, columnNo-1].Location.X + 10;
								distanceX = cardOldX - cardNewX;

								while (distanceX > 0)
								{
									Thread.Sleep(this.settings.Graphics[0].CardMovementDelay);
									
									// Every card from this column to the end of the lane moves
									// together, so the lane collapses toward column 0 as a stack
									// offset 10 px per card.
									for (int i = columnNo; i < Game.NoOfCardsPerLane; i++)
										this.boardCardPics[laneNo-1, i].Location = new Point(this.boardCardPics[laneNo-1, i].Location.X - 1, this.boardCardPics[laneNo-1, i].Location.Y);
									Application.DoEvents();

									distanceX--;
								}
							}
						}

						Thread.Sleep(this.settings.Graphics[0].CardMovementDelay);
						
						this.playedCardPics[j].Image = null;
						this.boardCardPics[laneNo-1, 0].Image = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("Take6.Client.Images." + playedCard.CardNo.ToString() + ".gif"));
						Application.DoEvents();

						// Update the board:
						board[laneNo-1, 0] = playedCard.CardNo;
						// After a pick-up the lane holds only the played card in column 0. The
						// local board copy is cleared to match, so later GetLaneNo calls see the
						// new state.
						for (int columnNo2 = 1; columnNo2 < Game.NoOfCardsPerLane; columnNo2++)
						{
							this.boardCardPics[laneNo-1, columnNo2].Image = null;
							board[laneNo - 1, columnNo2] = 0;
						}
					}

					// The collapse animation moved the picture boxes. Here they are reset to their
					// grid positions and the filled ones are raised above the played-card boxes.
					this.BringBoardToFront();
					Application.DoEvents();
					break;
				}
			}

			// Remove the last message:
			HideMessage();
		}

		/// <summary>
		/// Reset the board card positions and bring the shown cards to front.
		/// </summary>
		private void BringBoardToFront()
		{
			for (int i = 0; i < Game.NoOfLanes; i++)
			{
				for (int j = 0; j < Game.NoOfCardsPerLane; j++)
				{
					// This must match the layout formula in InitializeBoard, or cards would shift
					// after an animation.
					this.boardCardPics[i, j].Location = new Point(j * 70 + 16, i * 91 + 13);
					if (this.boardCardPics[i, j].Image != null)
						this.boardCardPics[i, j].BringToFront();
				}
			}
		}

		/// <summary>
		/// A lane has been chosen.
		/// </summary>
		private void Lane_Click(object sender, EventArgs e)
		{
			// Default cursor:
			this.Cursor = Cursors.Default;

			// Hide the message:
			HideMessage();

			// Set flag:
			this.pickingLane = false;

			// Remove event handlers from all lanes:
			for (int i = 0; i < Game.NoOfLanes; i++)
				for (int j = 0; j < Game.NoOfCardsPerLane; j++)
					if (this.boardCardPics[i, j].Image != null)
					{
						this.boardCardPics[i, j].MouseEnter -=new EventHandler(LaneCard_MouseEnter);	
						this.boardCardPics[i, j].MouseLeave -=new EventHandler(LaneCard_MouseLeave);	
						this.boardCardPics[i, j].Click -=new EventHandler(Lane_Click);	
					}

			// Play a card:
			PlayTurn(Convert.ToInt32(((PictureBox)sender).Tag));
		}

		/// <summary>
		/// The message link has been clicked, a new round is to be started.
		/// </summary>
		private void messageLinkLabel_Click(object sender, EventArgs e)
		{
			gameEngine.Cleanup();
			NewRound();
		}

		/// <summary>
		/// Show the blinking effect on the message label.
		/// </summary>
		private void blinkTimer_Tick(object sender, EventArgs e)
		{
			// Blink text in the message label from black to white and the reverse:
			if (this.messageLabel.ForeColor == Color.White)
				this.messageLabel.ForeColor = Color.Black;
			else
				this.messageLabel.ForeColor = Color.White;

			// Blink link:
			if (this.messageLinkLabel.LinkColor == Color.White)
				this.messageLinkLabel.LinkColor = Color.Black;
			else
				this.messageLinkLabel.LinkColor = Color.White;
		}

		/// <summary>
		/// Restart the game by showing the new game form.
		/// </summary>
		private void menuFileNewGame_Click(object sender, System.EventArgs e)
		{
			// Confirm quit:
			if (!this.gameEngine.GameOver)
				if (System.Windows.Forms.MessageBox.Show(rm.GetString("ReallyQuit"), rm.GetString("StartNewGame"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
					return;

			// Clean up the current game:
			this.gameEngine.Cleanup();

			// Show new game form:
			if (NewGame())
				NewRound();
			else
				System.Windows.Forms.MessageBox.Show(rm.GetString("FailedToStartNewGame"), rm.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Edit settings.
		/// </summary>
		private void menuFileSettings_Click(object sender, System.EventArgs e)
		{
			// Show the settings dialog:
			SettingsForm settingsForm = new SettingsForm(this.settings, this.settingsFile, this.rm);
			settingsForm.ShowDialog();

			// Check if the settings were saved:
			if (settingsForm.DialogResult == DialogResult.OK)
			{
				// Update the user interface:
				LocalizeForm();
				// false stops UpdateBoard from creating a second set of played-card boxes.
				UpdateBoard(false);
			}
		}

		private void menuFileExit_Click(object sender, System.EventArgs e)
		{
			gameEngine.Cleanup();
			this.sound.Dispose();
			Application.Exit();
		}

		private void Take6Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// This also runs after Exit, so Cleanup and Dispose may be called twice.
			gameEngine.Cleanup();
			this.sound.Dispose();
		}

		private void menuEditUndo_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.MessageBox.Show(rm.GetString("UndoMessage"), rm.GetString("UndoCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void menuEditRedo_Click(object sender, System.EventArgs e)
		{
		}

		private void menuHelpAbout_Click(object sender, System.EventArgs e)
		{
			AboutForm about = new AboutForm(rm);
			about.ShowDialog();
		}
		
		#endregion

		#region main

		[STAThread]
		static void Main() 
		{
			Application.Run(new Take6Form());
		}
		#endregion
	}
}
