/*
 * Shows a modal dialog that picks offline or online play, collects a player name, an online
 * password and a player count of 3 to 10, and passes them to a Game engine. The constructor sets
 * up the given engine, or a new offline one, and then lays out and localizes the form to match it.
 * Switching the mode radio buttons builds and sets up a new engine, and falls back to the old one
 * if that fails. OK checks the name, calls SetPlayer and then CreateGame, and closes the dialog so
 * the caller can read GameEngine.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Resources;
using System.Web.Services.Protocols;

namespace Take6.Client
{
	internal class NewGameForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton online;
		private System.Windows.Forms.RadioButton offline;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.GroupBox gameModeGroupBox;
		/// <summary>
		/// Engine currently behind the dialog; it is replaced on each successful mode switch, and
		/// its IsOnline value decides which panel SetupForm shows.
		/// </summary>
		private Game gameEngine;
		private System.Windows.Forms.GroupBox gameSettingsGroupBox;
		private Settings settings;
		private System.Windows.Forms.Panel offlinePanel;
		private System.Windows.Forms.Label offlinePlayerNameLabel;
		private System.Windows.Forms.Panel onlinePanel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label offlineNoOfPlayersLabel;
		private System.Windows.Forms.Label onlineNoOfPlayersLabel;
		private System.Windows.Forms.Label onlinePlayerNameLabel;
		private System.Windows.Forms.Label onlinePasswordLabel;
		private System.Windows.Forms.TextBox onlinePassword;
		private System.Windows.Forms.TextBox offlinePlayerName;
		private System.Windows.Forms.NumericUpDown offlineNoOfPlayers;
		private System.Windows.Forms.NumericUpDown onlineNoOfPlayers;
		private System.Windows.Forms.ComboBox onlinePlayerName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Source of every caption and message box text; the constructor assigns it before
		/// LocalizeForm or any handler reads it.
		/// </summary>
		private ResourceManager rm = null;

		/// <summary>
		/// A null oldGameEngine starts the dialog in offline mode with a fresh engine.
		/// </summary>
		internal NewGameForm(Settings settings, ResourceManager rm, Game oldGameEngine)
		{
			// The controls must exist before SetupForm and LocalizeForm touch them, so this runs
			// first.
			InitializeComponent();
			this.settings = settings;
			this.rm = rm;

			gameEngine = oldGameEngine;
			if (gameEngine == null) gameEngine = new OfflineGame();
			gameEngine.Setup(settings);

			// SetupForm reads the engine's mode, name and count, so it has to follow Setup.
			SetupForm();
			LocalizeForm();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ok = new System.Windows.Forms.Button();
			this.offlinePlayerNameLabel = new System.Windows.Forms.Label();
			this.offlineNoOfPlayersLabel = new System.Windows.Forms.Label();
			this.offlineNoOfPlayers = new System.Windows.Forms.NumericUpDown();
			this.gameModeGroupBox = new System.Windows.Forms.GroupBox();
			this.online = new System.Windows.Forms.RadioButton();
			this.offline = new System.Windows.Forms.RadioButton();
			this.gameSettingsGroupBox = new System.Windows.Forms.GroupBox();
			this.offlinePlayerName = new System.Windows.Forms.TextBox();
			this.offlinePanel = new System.Windows.Forms.Panel();
			this.onlinePanel = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.onlinePlayerName = new System.Windows.Forms.ComboBox();
			this.onlinePlayerNameLabel = new System.Windows.Forms.Label();
			this.onlinePasswordLabel = new System.Windows.Forms.Label();
			this.onlinePassword = new System.Windows.Forms.TextBox();
			this.onlineNoOfPlayersLabel = new System.Windows.Forms.Label();
			this.onlineNoOfPlayers = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.offlineNoOfPlayers)).BeginInit();
			this.gameModeGroupBox.SuspendLayout();
			this.gameSettingsGroupBox.SuspendLayout();
			this.offlinePanel.SuspendLayout();
			this.onlinePanel.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.onlineNoOfPlayers)).BeginInit();
			this.SuspendLayout();
			// 
			// ok
			// 
			this.ok.Enabled = false;
			this.ok.Location = new System.Drawing.Point(173, 195);
			this.ok.Name = "ok";
			this.ok.TabIndex = 7;
			this.ok.Text = "OK";
			this.ok.Click += new System.EventHandler(this.start_Click);
			// 
			// offlinePlayerNameLabel
			// 
			this.offlinePlayerNameLabel.Location = new System.Drawing.Point(16, 24);
			this.offlinePlayerNameLabel.Name = "offlinePlayerNameLabel";
			this.offlinePlayerNameLabel.Size = new System.Drawing.Size(104, 16);
			this.offlinePlayerNameLabel.TabIndex = 5;
			this.offlinePlayerNameLabel.Text = "Player name";
			// 
			// offlineNoOfPlayersLabel
			// 
			this.offlineNoOfPlayersLabel.Location = new System.Drawing.Point(16, 56);
			this.offlineNoOfPlayersLabel.Name = "offlineNoOfPlayersLabel";
			this.offlineNoOfPlayersLabel.Size = new System.Drawing.Size(104, 16);
			this.offlineNoOfPlayersLabel.TabIndex = 10;
			this.offlineNoOfPlayersLabel.Text = "Number of players";
			// 
			// offlineNoOfPlayers
			// 
			this.offlineNoOfPlayers.Location = new System.Drawing.Point(120, 52);
			this.offlineNoOfPlayers.Maximum = new System.Decimal(new int[] {
																			   10,
																			   0,
																			   0,
																			   0});
			this.offlineNoOfPlayers.Minimum = new System.Decimal(new int[] {
																			   3,
																			   0,
																			   0,
																			   0});
			this.offlineNoOfPlayers.Name = "offlineNoOfPlayers";
			this.offlineNoOfPlayers.ReadOnly = true;
			this.offlineNoOfPlayers.Size = new System.Drawing.Size(40, 20);
			this.offlineNoOfPlayers.TabIndex = 3;
			this.offlineNoOfPlayers.Value = new System.Decimal(new int[] {
																			 5,
																			 0,
																			 0,
																			 0});
			// 
			// gameModeGroupBox
			// 
			this.gameModeGroupBox.Controls.Add(this.online);
			this.gameModeGroupBox.Controls.Add(this.offline);
			this.gameModeGroupBox.Location = new System.Drawing.Point(8, 8);
			this.gameModeGroupBox.Name = "gameModeGroupBox";
			this.gameModeGroupBox.Size = new System.Drawing.Size(240, 80);
			this.gameModeGroupBox.TabIndex = 11;
			this.gameModeGroupBox.TabStop = false;
			this.gameModeGroupBox.Text = "Game mode";
			// 
			// online
			// 
			this.online.Location = new System.Drawing.Point(16, 48);
			this.online.Name = "online";
			this.online.Size = new System.Drawing.Size(56, 24);
			this.online.TabIndex = 1;
			this.online.TabStop = true;
			this.online.Text = "Online";
			this.online.CheckedChanged += new System.EventHandler(this.offlineOnline_CheckedChanged);
			// 
			// offline
			// 
			this.offline.Checked = true;
			this.offline.Location = new System.Drawing.Point(16, 24);
			this.offline.Name = "offline";
			this.offline.Size = new System.Drawing.Size(56, 24);
			this.offline.TabIndex = 0;
			this.offline.TabStop = true;
			this.offline.Text = "Offline";
			this.offline.CheckedChanged += new System.EventHandler(this.offlineOnline_CheckedChanged);
			// 
			// gameSettingsGroupBox
			// 
			this.gameSettingsGroupBox.Controls.Add(this.offlinePlayerName);
			this.gameSettingsGroupBox.Controls.Add(this.offlinePlayerNameLabel);
			this.gameSettingsGroupBox.Controls.Add(this.offlineNoOfPlayersLabel);
			this.gameSettingsGroupBox.Controls.Add(this.offlineNoOfPlayers);
			this.gameSettingsGroupBox.Location = new System.Drawing.Point(8, 8);
			this.gameSettingsGroupBox.Name = "gameSettingsGroupBox";
			this.gameSettingsGroupBox.Size = new System.Drawing.Size(240, 88);
			this.gameSettingsGroupBox.TabIndex = 12;
			this.gameSettingsGroupBox.TabStop = false;
			this.gameSettingsGroupBox.Text = "Game settings";
			// 
			// offlinePlayerName
			// 
			this.offlinePlayerName.Location = new System.Drawing.Point(120, 20);
			this.offlinePlayerName.Name = "offlinePlayerName";
			this.offlinePlayerName.Size = new System.Drawing.Size(104, 20);
			this.offlinePlayerName.TabIndex = 2;
			this.offlinePlayerName.Text = "";
			this.offlinePlayerName.TextChanged += new System.EventHandler(this.offlinePlayerName_TextChanged);
			// 
			// offlinePanel
			// 
			this.offlinePanel.Controls.Add(this.gameSettingsGroupBox);
			this.offlinePanel.Location = new System.Drawing.Point(0, 88);
			this.offlinePanel.Name = "offlinePanel";
			this.offlinePanel.Size = new System.Drawing.Size(256, 104);
			this.offlinePanel.TabIndex = 13;
			// 
			// onlinePanel
			// 
			this.onlinePanel.Controls.Add(this.groupBox1);
			this.onlinePanel.Location = new System.Drawing.Point(280, 16);
			this.onlinePanel.Name = "onlinePanel";
			this.onlinePanel.Size = new System.Drawing.Size(256, 136);
			this.onlinePanel.TabIndex = 14;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.onlinePlayerName);
			this.groupBox1.Controls.Add(this.onlinePlayerNameLabel);
			this.groupBox1.Controls.Add(this.onlinePasswordLabel);
			this.groupBox1.Controls.Add(this.onlinePassword);
			this.groupBox1.Controls.Add(this.onlineNoOfPlayersLabel);
			this.groupBox1.Controls.Add(this.onlineNoOfPlayers);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(240, 120);
			this.groupBox1.TabIndex = 12;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Game settings";
			// 
			// onlinePlayerName
			// 
			this.onlinePlayerName.Location = new System.Drawing.Point(120, 19);
			this.onlinePlayerName.Name = "onlinePlayerName";
			this.onlinePlayerName.Size = new System.Drawing.Size(104, 21);
			this.onlinePlayerName.TabIndex = 4;
			this.onlinePlayerName.Text = "comboBox1";
			// 
			// onlinePlayerNameLabel
			// 
			this.onlinePlayerNameLabel.Location = new System.Drawing.Point(16, 24);
			this.onlinePlayerNameLabel.Name = "onlinePlayerNameLabel";
			this.onlinePlayerNameLabel.Size = new System.Drawing.Size(104, 16);
			this.onlinePlayerNameLabel.TabIndex = 5;
			this.onlinePlayerNameLabel.Text = "Player name";
			// 
			// onlinePasswordLabel
			// 
			this.onlinePasswordLabel.Location = new System.Drawing.Point(16, 56);
			this.onlinePasswordLabel.Name = "onlinePasswordLabel";
			this.onlinePasswordLabel.Size = new System.Drawing.Size(104, 16);
			this.onlinePasswordLabel.TabIndex = 7;
			this.onlinePasswordLabel.Text = "Password";
			// 
			// onlinePassword
			// 
			this.onlinePassword.Location = new System.Drawing.Point(120, 52);
			this.onlinePassword.Name = "onlinePassword";
			this.onlinePassword.PasswordChar = '*';
			this.onlinePassword.Size = new System.Drawing.Size(104, 20);
			this.onlinePassword.TabIndex = 5;
			this.onlinePassword.Text = "";
			// 
			// onlineNoOfPlayersLabel
			// 
			this.onlineNoOfPlayersLabel.Location = new System.Drawing.Point(16, 88);
			this.onlineNoOfPlayersLabel.Name = "onlineNoOfPlayersLabel";
			this.onlineNoOfPlayersLabel.Size = new System.Drawing.Size(104, 16);
			this.onlineNoOfPlayersLabel.TabIndex = 10;
			this.onlineNoOfPlayersLabel.Text = "Number of players";
			// 
			// onlineNoOfPlayers
			// 
			this.onlineNoOfPlayers.Location = new System.Drawing.Point(120, 84);
			this.onlineNoOfPlayers.Maximum = new System.Decimal(new int[] {
																			  10,
																			  0,
																			  0,
																			  0});
			this.onlineNoOfPlayers.Minimum = new System.Decimal(new int[] {
																			  3,
																			  0,
																			  0,
																			  0});
			this.onlineNoOfPlayers.Name = "onlineNoOfPlayers";
			this.onlineNoOfPlayers.ReadOnly = true;
			this.onlineNoOfPlayers.Size = new System.Drawing.Size(40, 20);
			this.onlineNoOfPlayers.TabIndex = 6;
			this.onlineNoOfPlayers.Value = new System.Decimal(new int[] {
																			5,
																			0,
																			0,
																			0});
			// 
			// NewGameForm
			// 
			this.AcceptButton = this.ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(562, 226);
			this.Controls.Add(this.onlinePanel);
			this.Controls.Add(this.offlinePanel);
			this.Controls.Add(this.gameModeGroupBox);
			this.Controls.Add(this.ok);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewGameForm";
			this.Text = "New game";
			((System.ComponentModel.ISupportInitialize)(this.offlineNoOfPlayers)).EndInit();
			this.gameModeGroupBox.ResumeLayout(false);
			this.gameSettingsGroupBox.ResumeLayout(false);
			this.offlinePanel.ResumeLayout(false);
			this.onlinePanel.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.onlineNoOfPlayers)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void SetupForm()
		{
			// The designer puts onlinePanel beside offlinePanel on a 562-wide form; each branch
			// hides the other panel and shrinks the form to a single column.
			if (gameEngine.IsOnline)
			{
				online.Checked = true;

				offlinePanel.Visible = false;
				
				// Both panels are moved to the same spot under the mode group and only one is
				// shown.
				onlinePanel.Location = new Point(0, 88);
				Size = new Size(264, 280);
				// The OK button goes below the taller online panel; the form is fitted to the
				// panel as laid out, which may have been scaled to the system font on loading.
				ok.Location = new Point(ok.Left, onlinePanel.Bottom + 3);
				ClientSize = new Size(onlinePanel.Right, ok.Bottom + 8);

				// NoOfPlayers of zero or less means no earlier count, so the designer default of 5
				// stays; any other value must lie within 3 to 10 or the control throws.
				if (gameEngine.NoOfPlayers > 0)
					onlineNoOfPlayers.Value = gameEngine.NoOfPlayers;

				onlinePanel.Visible = true;
			}
			else
			{
				offline.Checked = true;

				onlinePanel.Visible = false;

				// Offline uses fixed designer coordinates for OK and the form size, unlike the
				// online branch, which derives them from the panel's bounds.
				offlinePanel.Location = new Point(0, 88);
				ok.Location = new Point(173, 195);
				Size = new Size(264, 251);

				// A stored name is copied in only when it is non-empty, so an empty one leaves
				// whatever the text box already holds.
				if (gameEngine.PlayerName.Length > 0)
					offlinePlayerName.Text = gameEngine.PlayerName;

				if (gameEngine.NoOfPlayers > 0)
					offlineNoOfPlayers.Value = gameEngine.NoOfPlayers;

				offlinePanel.Visible = true;
			}
			// Online, OK is enabled at once; offline, it needs a name. For example, offline with
			// an empty box leaves OK disabled until offlinePlayerName_TextChanged sees at least
			// one character.
			ok.Enabled = gameEngine.IsOnline || offlinePlayerName.Text.Length > 0;
		}

		/// <summary>
		/// Replaces each designer caption with the string stored under its resource key; both
		/// player-name labels share one key, and both count labels share another.
		/// </summary>
		private void LocalizeForm()
		{
			Text = rm.GetString("NewGame");
			gameModeGroupBox.Text = rm.GetString("GameMode");
			offline.Text = rm.GetString("Offline");
			online.Text = rm.GetString("Online");
			gameSettingsGroupBox.Text = rm.GetString("GameSettings");
			offlinePlayerNameLabel.Text = rm.GetString("PlayerName");
			onlinePlayerNameLabel.Text = rm.GetString("PlayerName");
			onlinePasswordLabel.Text = rm.GetString("Password");
			offlineNoOfPlayersLabel.Text = rm.GetString("NoOfPlayers");
			onlineNoOfPlayersLabel.Text = rm.GetString("NoOfPlayers");
			ok.Text = rm.GetString("OK");
		}

		/// <summary>
		/// The caller reads this after the dialog returns OK, by which point SetPlayer and
		/// CreateGame have run on this engine.
		/// </summary>
		internal Game GameEngine
		{
			get { return gameEngine; }
		}

		private void start_Click(object sender, System.EventArgs e)
		{
			// Empty names are refused per mode; CreateGame runs only after both checks pass.
			if (offline.Checked && offlinePlayerName.Text.Length == 0)
				MessageBox.Show(rm.GetString("MissingOfflineNameMessage"), rm.GetString("MissingNameCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			else if (online.Checked && onlinePlayerName.Text.Length == 0)
				MessageBox.Show(rm.GetString("MissingOnlineNameMessage"), rm.GetString("MissingNameCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			else
			{
				if (offline.Checked)
				{
					// Offline play passes an empty password.
					gameEngine.SetPlayer(offlinePlayerName.Text, String.Empty);
					// Convert.ToInt32 turns the control's decimal value into the count, which the
					// control's 3 to 10 range bounds; for example, 5 becomes 5.
					gameEngine.CreateGame(Convert.ToInt32(offlineNoOfPlayers.Value));
				}
				else
				{
					gameEngine.SetPlayer(onlinePlayerName.Text, onlinePassword.Text);
					gameEngine.CreateGame(Convert.ToInt32(onlineNoOfPlayers.Value));
				}

				// Setting DialogResult closes the modal dialog; the caller reads the configured
				// engine through GameEngine.
				DialogResult = DialogResult.OK;
			}
		}

		private void offlineOnline_CheckedChanged(object sender, System.EventArgs e)
		{
			// Each radio-button change raises CheckedChanged twice (once per button), and the
			// handler also flips the buttons itself when reverting a failed switch; returning when
			// the selection already matches the engine stops those repeat calls from building a
			// second engine.
			if (online.Checked == gameEngine.IsOnline) return;

			Game oldGameEngine = gameEngine;

			// The old engine is kept until the new one's Setup succeeds, so a failed switch leaves
			// the dialog on a working mode.
			if (offline.Checked)
			{
				gameEngine = new OfflineGame();

				if (gameEngine.Setup(settings))
					SetupForm();
				else
				{
					MessageBox.Show(rm.GetString("OfflineGameFailed"), rm.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Restoring the old engine before re-checking the other button makes the
					// re-entrant CheckedChanged call hit the early return above.
					gameEngine = oldGameEngine;
					online.Checked = true;
				}
			}
			else
			{
				// The wait cursor covers the online Setup call and the name lookup, both of which
				// may take time.
				Cursor = Cursors.WaitCursor;
				gameEngine = new OnlineGame();
				if (gameEngine.Setup(settings))
				{
					SetupForm();
					// Names are reloaded from the service on every switch to online, so earlier
					// entries are dropped rather than duplicated.
					onlinePlayerName.Items.Clear();
					
					// The foreach casts each ArrayList entry to string as it adds it to the combo
					// box.
					ArrayList names = gameEngine.GetAvailablePlayerNames();
					foreach (string name in names)
						onlinePlayerName.Items.Add(name);
					
					// The wait cursor is reset on both branches; an exception from Setup or
					// GetAvailablePlayerNames would leave it showing.
					Cursor = Cursors.Default;
				}
				else
				{
					Cursor = Cursors.Default;
					MessageBox.Show(rm.GetString("OnlineGameFailed"), rm.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					gameEngine = oldGameEngine;
					offline.Checked = true;
				}
			}
		}

		/// <summary>
		/// Runs on every keystroke in the offline name box, including when SetupForm fills the box
		/// with a stored name.
		/// </summary>
		private void offlinePlayerName_TextChanged(object sender, System.EventArgs e)
		{
			// Offline, the OK button follows the name box; online, SetupForm enables it and an empty
			// name is caught by the check in start_Click instead.
			ok.Enabled = offlinePlayerName.Text.Length > 0;
		}
	}
}
