/*
 * Edits the game's settings dataset in a tabbed dialog and writes it back to the XML file passed
 * to the constructor. The constructor builds the controls, loads each tab from the dataset,
 * localizes the captions through the resource manager, then clears the per-tab change flags.
 * Control events mark the shown tab as changed. Apply pushes that one tab into the dataset and
 * saves it, while OK pushes every tab. Player profiles are edited as Player objects in a separate
 * list and are copied back as fresh rows only when the players tab is applied, while
 * ValidateSettings fills in missing rows and clamps out-of-range values before saving.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Take6.Shared;

namespace Take6.Client 
{
    public class SettingsForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TabControl tabs;
        private System.Windows.Forms.Button ok;
        private System.Windows.Forms.Button cancel;
        private System.Windows.Forms.Button apply;
        private System.Windows.Forms.TabPage general;
        private System.Windows.Forms.TabPage graphics;
        private System.Windows.Forms.TabPage players;
        private System.Windows.Forms.CheckBox visualize;
        private System.Windows.Forms.TrackBar cardSpeed;
        private Settings settings;
        private string settingsFile;
				/// <summary>
				/// One change flag per tab page, indexed like tabs.SelectedIndex; the Apply button
				/// is set from the flag of the tab being shown. It is sized in the constructor once
				/// the tab pages exist.
				/// </summary>
				private bool[] applyEnabled = null;
				private System.Windows.Forms.GroupBox visualizationGroupBox;
				/// <summary>
				/// Language codes read from the configuration, kept at the same index as their
				/// display names in the language combo box, so ApplyGeneralChanges can map the
				/// selected index back to a code.
				/// </summary>
				private ArrayList languageCodes = new ArrayList(); 
				private System.Windows.Forms.GroupBox languageGroupBox;
				private System.Windows.Forms.ComboBox language;
				private System.Windows.Forms.Label cardMovementLabel;
				private System.Windows.Forms.Label fastLabel;
				private System.Windows.Forms.Label slowLabel;
				private System.Windows.Forms.GroupBox playerSettingsGroupBox;
				private System.Windows.Forms.ComboBox playerNames;
				private System.Resources.ResourceManager rm = null; 
				private System.Windows.Forms.Button removePlayer;
        /// <summary>
        /// Working copies of the player profiles in load order. The combo box is sorted, so its
        /// indices do not line up with this list, which is why every lookup goes by name. Changes
        /// stay here until ApplyPlayersChanges rebuilds the dataset rows.
        /// </summary>
        private ArrayList playerList = new ArrayList();
        /// <summary>
        /// True while playerNames_SelectedIndexChanged loads a player into the edit controls.
        /// </summary>
        private bool loadingPlayer = false;
        private System.Windows.Forms.NumericUpDown valueImportance;
        private System.Windows.Forms.Label valueImportanceLabel;
        private System.Windows.Forms.TextBox playerName;
        private System.Windows.Forms.Label goHighLabel;
        private System.Windows.Forms.NumericUpDown goHigh;
        private System.Windows.Forms.Label surePickupImportanceLabel;
        private System.Windows.Forms.NumericUpDown surePickupImportance;
        private System.Windows.Forms.Label laneProbabilityLabel;
        private System.Windows.Forms.NumericUpDown laneProbability;
				private System.Windows.Forms.TabPage sound;
        private System.Windows.Forms.GroupBox soundGroupBox;
        private System.Windows.Forms.Label volumeLabel;
				private System.Windows.Forms.TrackBar volume;
        private System.Windows.Forms.CheckBox soundOn;
        private System.Windows.Forms.Button savePlayer;
        private System.Windows.Forms.Button addPlayer;
        private System.Windows.Forms.TextBox addPlayerName;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Loading the tabs changes control values, which fires the change handlers and sets change
        /// flags; those flags are cleared at the end so the dialog opens with Apply disabled.
        /// </summary>
        internal SettingsForm(Settings settings, string settingsFile, System.Resources.ResourceManager rm) {
            this.settings = settings;
            this.settingsFile = settingsFile;
            InitializeComponent();
						applyEnabled = new bool[tabs.TabPages.Count];
						InitializeGeneralTab();
						InitializeGraphicsTab();
            InitializeSoundTab();
						InitializePlayersTab();
						this.rm = rm;
						LocalizeForm();
						for (int i = 0; i < applyEnabled.Length; i++) {
							applyEnabled[i] = false;
						}
            apply.Enabled = false;
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.tabs = new System.Windows.Forms.TabControl();
            this.general = new System.Windows.Forms.TabPage();
						this.languageGroupBox = new System.Windows.Forms.GroupBox();
						this.language = new System.Windows.Forms.ComboBox();
            this.graphics = new System.Windows.Forms.TabPage();
            this.visualizationGroupBox = new System.Windows.Forms.GroupBox();
						this.fastLabel = new System.Windows.Forms.Label();
						this.slowLabel = new System.Windows.Forms.Label();
						this.cardMovementLabel = new System.Windows.Forms.Label();
            this.cardSpeed = new System.Windows.Forms.TrackBar();
						this.visualize = new System.Windows.Forms.CheckBox();
						this.sound = new System.Windows.Forms.TabPage();
            this.soundGroupBox = new System.Windows.Forms.GroupBox();
            this.volumeLabel = new System.Windows.Forms.Label();
						this.volume = new System.Windows.Forms.TrackBar();
            this.soundOn = new System.Windows.Forms.CheckBox();
            this.players = new System.Windows.Forms.TabPage();
            this.playerSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.laneProbability = new System.Windows.Forms.NumericUpDown();
            this.laneProbabilityLabel = new System.Windows.Forms.Label();
            this.surePickupImportance = new System.Windows.Forms.NumericUpDown();
            this.surePickupImportanceLabel = new System.Windows.Forms.Label();
            this.goHigh = new System.Windows.Forms.NumericUpDown();
            this.goHighLabel = new System.Windows.Forms.Label();
            this.playerName = new System.Windows.Forms.TextBox();
            this.valueImportance = new System.Windows.Forms.NumericUpDown();
            this.valueImportanceLabel = new System.Windows.Forms.Label();
						this.removePlayer = new System.Windows.Forms.Button();
						this.savePlayer = new System.Windows.Forms.Button();
						this.playerNames = new System.Windows.Forms.ComboBox();
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.apply = new System.Windows.Forms.Button();
            this.addPlayerName = new System.Windows.Forms.TextBox();
            this.addPlayer = new System.Windows.Forms.Button();
            this.tabs.SuspendLayout();
            this.general.SuspendLayout();
						this.languageGroupBox.SuspendLayout();
            this.graphics.SuspendLayout();
            this.visualizationGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cardSpeed)).BeginInit();
						this.sound.SuspendLayout();
						this.soundGroupBox.SuspendLayout();
						((System.ComponentModel.ISupportInitialize)(this.volume)).BeginInit();
						this.players.SuspendLayout();
						this.playerSettingsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.laneProbability)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.surePickupImportance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.goHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueImportance)).BeginInit();
            this.SuspendLayout();
            // 
            // tabs
            // 
            this.tabs.Controls.Add(this.general);
            this.tabs.Controls.Add(this.sound);
            this.tabs.Controls.Add(this.graphics);
            this.tabs.Controls.Add(this.players);
            this.tabs.Location = new System.Drawing.Point(8, 8);
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.Size = new System.Drawing.Size(280, 272);
            this.tabs.TabIndex = 0;
            this.tabs.SelectedIndexChanged += new System.EventHandler(this.tabs_SelectedIndexChanged);
            // 
            // general
            // 
						this.general.Controls.Add(this.languageGroupBox);
            this.general.Location = new System.Drawing.Point(4, 22);
            this.general.Name = "general";
            this.general.Size = new System.Drawing.Size(272, 246);
            this.general.TabIndex = 0;
            this.general.Text = "General";
						// 
            // languageGroupBox
            // 
						this.languageGroupBox.Controls.Add(this.language);
						this.languageGroupBox.Location = new System.Drawing.Point(8, 8);
						this.languageGroupBox.Name = "languageGroupBox";
						this.languageGroupBox.Size = new System.Drawing.Size(256, 64);
						this.languageGroupBox.TabIndex = 0;
						this.languageGroupBox.TabStop = false;
						this.languageGroupBox.Text = "Language";
						// 
						// language
						// 
						this.language.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
						this.language.Location = new System.Drawing.Point(16, 24);
						this.language.Name = "language";
						this.language.Size = new System.Drawing.Size(120, 21);
						this.language.TabIndex = 0;
						this.language.SelectedIndexChanged += new System.EventHandler(this.language_SelectedIndexChanged);
						// 
            // graphics
            // 
						this.graphics.Controls.Add(this.visualizationGroupBox);
            this.graphics.Location = new System.Drawing.Point(4, 22);
            this.graphics.Name = "graphics";
            this.graphics.Size = new System.Drawing.Size(272, 246);
            this.graphics.TabIndex = 1;
            this.graphics.Text = "Graphics";
						// 
            // visualizationGroupBox
            // 
						this.visualizationGroupBox.Controls.Add(this.fastLabel);
						this.visualizationGroupBox.Controls.Add(this.slowLabel);
						this.visualizationGroupBox.Controls.Add(this.cardMovementLabel);
            this.visualizationGroupBox.Controls.Add(this.cardSpeed);
            this.visualizationGroupBox.Controls.Add(this.visualize);
            this.visualizationGroupBox.Location = new System.Drawing.Point(8, 8);
            this.visualizationGroupBox.Name = "visualizationGroupBox";
            this.visualizationGroupBox.Size = new System.Drawing.Size(256, 160);
            this.visualizationGroupBox.TabIndex = 0;
            this.visualizationGroupBox.TabStop = false;
            this.visualizationGroupBox.Text = "Visualization";
						// 
						// fastLabel
						// 
						this.fastLabel.Location = new System.Drawing.Point(152, 128);
						this.fastLabel.Name = "fastLabel";
						this.fastLabel.Size = new System.Drawing.Size(96, 16);
						this.fastLabel.TabIndex = 4;
						this.fastLabel.Text = "Fast";
						this.fastLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
						// 
						// slowLabel
						// 
						this.slowLabel.Location = new System.Drawing.Point(16, 128);
						this.slowLabel.Name = "slowLabel";
						this.slowLabel.Size = new System.Drawing.Size(96, 16);
						this.slowLabel.TabIndex = 3;
						this.slowLabel.Text = "Slow";
						this.slowLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
						// 
						// cardMovementLabel
						// 
						this.cardMovementLabel.Location = new System.Drawing.Point(16, 56);
						this.cardMovementLabel.Name = "cardMovementLabel";
						this.cardMovementLabel.Size = new System.Drawing.Size(100, 16);
						this.cardMovementLabel.TabIndex = 2;
						this.cardMovementLabel.Text = "Card movement";
						// 
            // cardSpeed
            // 
            this.cardSpeed.Location = new System.Drawing.Point(16, 80);
            this.cardSpeed.Maximum = 9;
            this.cardSpeed.Name = "cardSpeed";
            this.cardSpeed.Size = new System.Drawing.Size(232, 42);
            this.cardSpeed.TabIndex = 1;
            this.cardSpeed.Value = 7;
            this.cardSpeed.Scroll += new System.EventHandler(this.cardSpeed_Scroll);
            // 
            // visualize
            // 
            this.visualize.Checked = true;
            this.visualize.CheckState = System.Windows.Forms.CheckState.Checked;
            this.visualize.Location = new System.Drawing.Point(16, 24);
            this.visualize.Name = "visualize";
            this.visualize.Size = new System.Drawing.Size(232, 24);
            this.visualize.TabIndex = 0;
            this.visualize.Text = "Visualize card placement?";
            this.visualize.CheckedChanged += new System.EventHandler(this.visualize_CheckedChanged);
						// 
						// sound
						// 
						this.sound.Controls.Add(this.soundGroupBox);
						this.sound.Location = new System.Drawing.Point(4, 22);
						this.sound.Name = "sound";
						this.sound.Size = new System.Drawing.Size(272, 246);
						this.sound.TabIndex = 3;
						this.sound.Text = "Sound";
						// 
            // soundGroupBox
            // 
						this.soundGroupBox.Controls.Add(this.volumeLabel);
						this.soundGroupBox.Controls.Add(this.volume);
            this.soundGroupBox.Controls.Add(this.soundOn);
						this.soundGroupBox.Location = new System.Drawing.Point(8, 8);
						this.soundGroupBox.Name = "soundGroupBox";
						this.soundGroupBox.Size = new System.Drawing.Size(256, 136);
						this.soundGroupBox.TabIndex = 1;
						this.soundGroupBox.TabStop = false;
						this.soundGroupBox.Text = "Sound settings";
						// 
						// volumeLabel
						// 
						this.volumeLabel.Location = new System.Drawing.Point(16, 56);
						this.volumeLabel.Name = "volumeLabel";
						this.volumeLabel.Size = new System.Drawing.Size(100, 16);
						this.volumeLabel.TabIndex = 2;
						this.volumeLabel.Text = "Volume";
						// 
						// volume
						// 
						this.volume.LargeChange = 2000;
						this.volume.Location = new System.Drawing.Point(16, 80);
						this.volume.Maximum = 10000;
						this.volume.Name = "volume";
						this.volume.Size = new System.Drawing.Size(232, 42);
						this.volume.SmallChange = 500;
						this.volume.TabIndex = 1;
						this.volume.TickFrequency = 500;
						this.volume.Value = 8000;
						this.volume.Scroll += new System.EventHandler(this.volume_Scroll);
						// 
            // soundOn
            // 
            this.soundOn.Checked = true;
            this.soundOn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.soundOn.Location = new System.Drawing.Point(16, 24);
            this.soundOn.Name = "soundOn";
            this.soundOn.Size = new System.Drawing.Size(232, 24);
            this.soundOn.TabIndex = 0;
            this.soundOn.Text = "Use sound effects?";
            this.soundOn.CheckedChanged += new System.EventHandler(this.soundOn_CheckedChanged);
						// 
            // players
            // 
						this.players.Controls.Add(this.playerSettingsGroupBox);
            this.players.Location = new System.Drawing.Point(4, 22);
            this.players.Name = "players";
            this.players.Size = new System.Drawing.Size(272, 246);
            this.players.TabIndex = 2;
            this.players.Text = "Players";
						// 
						// playerSettingsGroupBox
						// 
						this.playerSettingsGroupBox.Controls.Add(this.addPlayerName);
						this.playerSettingsGroupBox.Controls.Add(this.addPlayer);
						this.playerSettingsGroupBox.Controls.Add(this.laneProbabilityLabel);
            this.playerSettingsGroupBox.Controls.Add(this.laneProbability);
            this.playerSettingsGroupBox.Controls.Add(this.surePickupImportanceLabel);
            this.playerSettingsGroupBox.Controls.Add(this.surePickupImportance);
            this.playerSettingsGroupBox.Controls.Add(this.goHighLabel);
            this.playerSettingsGroupBox.Controls.Add(this.goHigh);
            this.playerSettingsGroupBox.Controls.Add(this.playerName);
            this.playerSettingsGroupBox.Controls.Add(this.valueImportanceLabel);
            this.playerSettingsGroupBox.Controls.Add(this.valueImportance);
						this.playerSettingsGroupBox.Controls.Add(this.removePlayer);
						this.playerSettingsGroupBox.Controls.Add(this.savePlayer);
						this.playerSettingsGroupBox.Controls.Add(this.playerNames);
						this.playerSettingsGroupBox.Location = new System.Drawing.Point(8, 11);
						this.playerSettingsGroupBox.Name = "playerSettingsGroupBox";
            this.playerSettingsGroupBox.Size = new System.Drawing.Size(256, 229);
						this.playerSettingsGroupBox.TabIndex = 1;
						this.playerSettingsGroupBox.TabStop = false;
						this.playerSettingsGroupBox.Text = "Player settings";
						// 
						// laneProbabilityLabel
						// 
						this.laneProbabilityLabel.Location = new System.Drawing.Point(136, 176);
						this.laneProbabilityLabel.Name = "laneProbabilityLabel";
						this.laneProbabilityLabel.Size = new System.Drawing.Size(110, 16);
						this.laneProbabilityLabel.TabIndex = 18;
						this.laneProbabilityLabel.Text = "Lane probability";
						// 
						// laneProbability
						// 
						this.laneProbability.Location = new System.Drawing.Point(136, 192);
						this.laneProbability.Maximum = new System.Decimal(new int[] {
																																					99,
                                                                                      0,
                                                                                      0,
                                                                                      0});
						this.laneProbability.Minimum = new System.Decimal(new int[] {
																																					1,
                                                                                      0,
                                                                                      0,
                                                                                      0});
						this.laneProbability.Name = "laneProbability";
						this.laneProbability.ReadOnly = true;
						this.laneProbability.Size = new System.Drawing.Size(40, 20);
						this.laneProbability.TabIndex = 17;
						this.laneProbability.Value = new System.Decimal(new int[] {
																																			 5,
                                                                             0,
                                                                             0,
                                                                             0});
						this.laneProbability.ValueChanged += new System.EventHandler(this.laneProbability_ValueChanged);
						// 
						// surePickupImportanceLabel
						// 
						this.surePickupImportanceLabel.Location = new System.Drawing.Point(16, 176);
						this.surePickupImportanceLabel.Name = "surePickupImportanceLabel";
						this.surePickupImportanceLabel.Size = new System.Drawing.Size(128, 16);
						this.surePickupImportanceLabel.TabIndex = 16;
						this.surePickupImportanceLabel.Text = "Sure pickup importance";
						// 
						// surePickupImportance
						// 
						this.surePickupImportance.Location = new System.Drawing.Point(16, 192);
						this.surePickupImportance.Minimum = new System.Decimal(new int[] {
																																					1,
                                                                                     0,
                                                                                     0,
                                                                                     0});
						this.surePickupImportance.Name = "surePickupImportance";
						this.surePickupImportance.ReadOnly = true;
						this.surePickupImportance.Size = new System.Drawing.Size(40, 20);
						this.surePickupImportance.TabIndex = 15;
						this.surePickupImportance.Value = new System.Decimal(new int[] {
																																				 20,
                                                                          0,
                                                                          0,
                                                                          0});
						this.surePickupImportance.ValueChanged += new System.EventHandler(this.surePickupImportance_ValueChanged);
						// 
						// goHighLabel
						// 
						this.goHighLabel.Location = new System.Drawing.Point(136, 128);
						this.goHighLabel.Name = "goHighLabel";
						this.goHighLabel.Size = new System.Drawing.Size(110, 16);
						this.goHighLabel.TabIndex = 14;
						this.goHighLabel.Text = "Go high";
						// 
						// goHigh
						// 
						this.goHigh.Location = new System.Drawing.Point(136, 144);
						this.goHigh.Maximum = new System.Decimal(new int[] {
																																 5,
                                                                0,
                                                                0,
                                                                0});
						this.goHigh.Minimum = new System.Decimal(new int[] {
																																 1,
                                                                0,
                                                                0,
                                                                0});
						this.goHigh.Name = "goHigh";
						this.goHigh.ReadOnly = true;
						this.goHigh.Size = new System.Drawing.Size(40, 20);
						this.goHigh.TabIndex = 13;
						this.goHigh.Value = new System.Decimal(new int[] {
																															1,
                                                               0,
                                                               0,
                                                               0});
						this.goHigh.ValueChanged += new System.EventHandler(this.goHigh_ValueChanged);
						// 
						// playerName
						// 
						this.playerName.Location = new System.Drawing.Point(14, 88);
						this.playerName.Name = "playerName";
						this.playerName.Size = new System.Drawing.Size(128, 20);
						this.playerName.TabIndex = 12;
						this.playerName.Text = "";
						this.playerName.TextChanged += new System.EventHandler(this.playerName_TextChanged);
						// 
						// valueImportanceLabel
						// 
						this.valueImportanceLabel.Location = new System.Drawing.Point(16, 128);
						this.valueImportanceLabel.Name = "valueImportanceLabel";
						this.valueImportanceLabel.Size = new System.Drawing.Size(128, 16);
						this.valueImportanceLabel.TabIndex = 11;
						this.valueImportanceLabel.Text = "Value importance";
						// 
						// valueImportance
						// 
						this.valueImportance.Location = new System.Drawing.Point(16, 144);
						this.valueImportance.Maximum = new System.Decimal(new int[] {
																																				5,
                                                                 0,
                                                                 0,
                                                                 0});
						this.valueImportance.Minimum = new System.Decimal(new int[] {
																																				1,
                                                                 0,
                                                                 0,
                                                                 0});
						this.valueImportance.Name = "valueImportance";
						this.valueImportance.ReadOnly = true;
						this.valueImportance.Size = new System.Drawing.Size(40, 20);
						this.valueImportance.TabIndex = 10;
						this.valueImportance.Value = new System.Decimal(new int[] {
																																			 2,
                                                                0,
                                                                0,
                                                                0});
						this.valueImportance.ValueChanged += new System.EventHandler(this.valueImportance_ValueChanged);
						// 
						// removePlayer
						// 
						this.removePlayer.Location = new System.Drawing.Point(152, 55);
						this.removePlayer.Name = "removePlayer";
						this.removePlayer.Size = new System.Drawing.Size(92, 23);
						this.removePlayer.TabIndex = 8;
						this.removePlayer.Text = "Remove player";
						this.removePlayer.Click += new System.EventHandler(this.removePlayer_Click);
						// 
						// savePlayer
						// 
						this.savePlayer.Location = new System.Drawing.Point(152, 87);
						this.savePlayer.Name = "savePlayer";
						this.savePlayer.Size = new System.Drawing.Size(92, 23);
						this.savePlayer.TabIndex = 7;
						this.savePlayer.Text = "Save player";
						this.savePlayer.Click += new System.EventHandler(this.savePlayer_Click);
						// 
						// playerNames
						// 
						this.playerNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
						this.playerNames.Location = new System.Drawing.Point(14, 56);
						this.playerNames.Name = "playerNames";
						this.playerNames.Size = new System.Drawing.Size(128, 21);
						this.playerNames.Sorted = true;
						this.playerNames.TabIndex = 5;
						this.playerNames.SelectedIndexChanged += new System.EventHandler(this.playerNames_SelectedIndexChanged);
						// 
            // ok
            // 
            this.ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ok.Location = new System.Drawing.Point(8, 293);
            this.ok.Name = "ok";
            this.ok.TabIndex = 6;
            this.ok.Text = "OK";
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // cancel
            // 
            this.cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cancel.Location = new System.Drawing.Point(110, 293);
            this.cancel.Name = "cancel";
            this.cancel.TabIndex = 7;
            this.cancel.Text = "Cancel";
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // apply
            // 
            this.apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.apply.Enabled = false;
            this.apply.Location = new System.Drawing.Point(213, 293);
            this.apply.Name = "apply";
            this.apply.TabIndex = 8;
            this.apply.Text = "Apply";
            this.apply.Click += new System.EventHandler(this.apply_Click);
            // 
            // addPlayerName
            // 
            this.addPlayerName.Location = new System.Drawing.Point(14, 24);
            this.addPlayerName.Name = "addPlayerName";
            this.addPlayerName.Size = new System.Drawing.Size(128, 20);
            this.addPlayerName.TabIndex = 20;
            this.addPlayerName.Text = "";
            this.addPlayerName.TextChanged += new System.EventHandler(this.addPlayerName_TextChanged);
            // 
            // addPlayer
            // 
            this.addPlayer.Enabled = false;
            this.addPlayer.Location = new System.Drawing.Point(152, 23);
            this.addPlayer.Name = "addPlayer";
            this.addPlayer.Size = new System.Drawing.Size(92, 23);
            this.addPlayer.TabIndex = 19;
            this.addPlayer.Text = "Add player";
            this.addPlayer.Click += new System.EventHandler(this.addPlayer_Click);
            // 
            // SettingsForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 327);
            this.Controls.Add(this.apply);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.tabs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.Text = "Settings";
            this.tabs.ResumeLayout(false);
            this.general.ResumeLayout(false);
						this.languageGroupBox.ResumeLayout(false);
            this.graphics.ResumeLayout(false);
            this.visualizationGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cardSpeed)).EndInit();
						this.sound.ResumeLayout(false);
						this.soundGroupBox.ResumeLayout(false);
						((System.ComponentModel.ISupportInitialize)(this.volume)).EndInit();
						this.players.ResumeLayout(false);
						this.playerSettingsGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.laneProbability)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.surePickupImportance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.goHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueImportance)).EndInit();
            this.ResumeLayout(false);
        }

				/// <summary>
				/// Reads configuration keys Language1, Language2 and so on, each of the form
				/// code;display name, so en-US;English gives code en-US and label English. Reading
				/// stops at the first key that is missing or whose first semicolon is at the start
				/// or end. The entry whose code equals the saved language is preselected, at index
				/// i-1 because numbering starts at 1; if none matches, the first entry is selected.
				/// </summary>
				private void InitializeGeneralTab() {
					bool keepLooping = true;
					int i = 1;
					int selectionIndex = 0;
					while (keepLooping) {
						string nextEntry = System.Configuration.ConfigurationSettings.AppSettings["Language"+i.ToString()];
						if (nextEntry != null && nextEntry.Length > 0 && nextEntry.IndexOf(';') > 0 && nextEntry.IndexOf(';') < (nextEntry.Length-1)) {
							int semicolonIndex = nextEntry.IndexOf(';');
							this.languageCodes.Add(nextEntry.Substring(0, semicolonIndex));
							this.language.Items.Add(nextEntry.Substring(semicolonIndex + 1));
							if (nextEntry.Substring(0, semicolonIndex).Equals(this.settings.General[0].Language)) {
								selectionIndex = i-1;
							}
							i++;
						}
						else {
							keepLooping = false;
						}
					}
					if (this.language.Items.Count > 0) {
						this.language.SelectedIndex = selectionIndex;
					}
				}

				private void InitializeGraphicsTab() {
					this.visualize.Checked = this.settings.Graphics[0].Visualize;
					// The slider runs 0 to 9 with fast on the right, while the stored delay runs 1
					// to 10 after ValidateSettings, so the value is inverted: a delay of 3 shows
					// as 7.
					this.cardSpeed.Value = 10-this.settings.Graphics[0].CardMovementDelay;
	      }

        private void InitializeSoundTab() {
          this.soundOn.Checked = this.settings.Sound[0].SoundOn;
          // Volume is stored on the slider's own 0 to 10000 scale, the same range ValidateSettings
          // clamps to.
          this.volume.Value = this.settings.Sound[0].Volume;
        }

				private void InitializePlayersTab() {
					foreach (Settings.PlayerRow playerRow in this.settings.Player.Rows) {
						this.playerNames.Items.Add(playerRow.Name);
						this.playerList.Add(new Player(0, playerRow.Name, playerRow.ValueImportance, playerRow.GoHigh, playerRow.SurePickupImportance, playerRow.LaneProbability));
					}
					// Selecting the first entry fires playerNames_SelectedIndexChanged, which
					// fills the edit controls with that player.
					this.playerNames.SelectedIndex = 0;
          // Removal is allowed only while more than ten players exist; addPlayer_Click and
          // removePlayer_Click keep the same threshold.
          if (this.playerNames.Items.Count <= 10) {
            this.removePlayer.Enabled = false;
          }
				}

				/// <summary>
				/// Sets every caption from rm. ResourceManager.GetString looks up the current UI
				/// culture, so calling this again after ApplyGeneralChanges switches the culture
				/// redraws the dialog in the new language.
				/// </summary>
				private void LocalizeForm() {
					this.Text = rm.GetString("Settings");
					this.ok.Text = rm.GetString("OK");
					this.cancel.Text = rm.GetString("Cancel");
					this.apply.Text = rm.GetString("Apply");
					this.general.Text = rm.GetString("General");
					this.graphics.Text = rm.GetString("Graphics");
					this.sound.Text = rm.GetString("Sound");
					this.players.Text = rm.GetString("Players");
					this.languageGroupBox.Text = rm.GetString("Language");
					this.visualizationGroupBox.Text = rm.GetString("Visualization");
					this.visualize.Text = rm.GetString("VisualizeCardPlacement");
					this.cardMovementLabel.Text = rm.GetString("CardMovement");
					this.slowLabel.Text = rm.GetString("Slow");
					this.fastLabel.Text = rm.GetString("Fast");
          this.soundGroupBox.Text = rm.GetString("SoundSettings");
          this.soundOn.Text = rm.GetString("SoundOn");
          this.volumeLabel.Text = rm.GetString("Volume");
					this.playerSettingsGroupBox.Text = rm.GetString("PlayerSettings");
					this.addPlayer.Text = rm.GetString("AddPlayer");
					this.removePlayer.Text = rm.GetString("RemovePlayer");
					this.savePlayer.Text = rm.GetString("SavePlayer");
					this.valueImportanceLabel.Text = rm.GetString("ValueImportance");
					this.goHighLabel.Text = rm.GetString("GoHigh");
					this.surePickupImportanceLabel.Text = rm.GetString("SurePickupImportance");
					this.laneProbabilityLabel.Text = rm.GetString("LaneProbability");
				}

        private void tabs_SelectedIndexChanged(object sender, System.EventArgs e) {
            // Enables Apply only if the newly shown tab has unapplied changes.
            this.apply.Enabled = this.applyEnabled[this.tabs.SelectedIndex];
        }

				private void language_SelectedIndexChanged(object sender, System.EventArgs e) {
					// Each handler that records a change marks the tab being shown rather than a
					// fixed tab; for user edits the control is on that tab, so the two agree.
					this.applyEnabled[this.tabs.SelectedIndex] = true;
					this.apply.Enabled = true;
				}

        private void visualize_CheckedChanged(object sender, System.EventArgs e) {
            // Card speed matters only when placement is visualized, so the slider follows the
            // checkbox.
            this.cardSpeed.Enabled = this.visualize.Checked;
            this.applyEnabled[this.tabs.SelectedIndex] = true;
            this.apply.Enabled = true;
        }

        private void cardSpeed_Scroll(object sender, System.EventArgs e) {
            this.applyEnabled[this.tabs.SelectedIndex] = true;
            this.apply.Enabled = true;
        }

        private void soundOn_CheckedChanged(object sender, System.EventArgs e) {
          // The volume slider is enabled only while sound effects are on.
          this.volume.Enabled = this.soundOn.Checked;
          this.applyEnabled[this.tabs.SelectedIndex] = true;
          this.apply.Enabled = true;
        }

        private void volume_Scroll(object sender, System.EventArgs e) {
          this.applyEnabled[this.tabs.SelectedIndex] = true;
          this.apply.Enabled = true;
        }

        private void addPlayerName_TextChanged(object sender, System.EventArgs e) {
          // An empty name cannot be added.
          this.addPlayer.Enabled = this.addPlayerName.Text.Length > 0;
        }

				private void addPlayer_Click(object sender, System.EventArgs e) {
          // The duplicate check is exact and case-sensitive against the working list; on a match
          // the warning is shown and nothing changes.
          foreach (Player player in this.playerList) {
            if (this.addPlayerName.Text.Equals(player.Name)) {
              MessageBox.Show(rm.GetString("PlayerNameUniqueMessage"), rm.GetString("PlayerNameUniqueCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
              return;
            }
          }
          // New players start with the Player class defaults; selecting the new name below loads
          // those defaults into the edit controls.
          this.playerList.Add(new Player(0, this.addPlayerName.Text, Player.DefaultValueImportance, Player.DefaultGoHigh, Player.DefaultSurePickupImportance, Player.DefaultLaneProbability));
          this.playerNames.Items.Add(this.addPlayerName.Text);
					this.playerNames.SelectedItem = this.addPlayerName.Text;
          // Clearing the box disables Add again through addPlayerName_TextChanged.
          this.addPlayerName.Text = String.Empty;
          if (this.playerNames.Items.Count > 10) {
            this.removePlayer.Enabled = true;
          }
					this.applyEnabled[this.tabs.SelectedIndex] = true;
					this.apply.Enabled = true;
        }

				private void playerNames_SelectedIndexChanged(object sender, System.EventArgs e) {
          // Finds the player by the combo box text because the sorted combo box and the list use
          // different orders.
          for (int i = 0; i < this.playerList.Count; i++ ) {
            if (this.playerNames.Text.Equals(((Player)this.playerList[i]).Name)) {
              Player selectedPlayer = (Player)this.playerList[i];
              // Setting these values fires the ValueChanged handlers; UpdatePlayer ignores them
              // while loading, so the controls not yet set are not written into this player.
              this.loadingPlayer = true;
              this.playerName.Text = selectedPlayer.Name;
              this.valueImportance.Value = selectedPlayer.ValueImportance;
              this.goHigh.Value = selectedPlayer.GoHigh;
              this.surePickupImportance.Value = selectedPlayer.SurePickupImportance;
              // Probability is held as a fraction but shown as whole percent: 0.05 shows as 5.
              this.laneProbability.Value = Convert.ToInt32(selectedPlayer.LaneProbability*100);
              this.loadingPlayer = false;
              break;
            }
          }
				}

				/// <summary>
				/// Removes the first list entry with the selected name and that name from the combo
				/// box, then selects the first remaining entry so the edit controls show a player
				/// that still exists.
				/// </summary>
				private void removePlayer_Click(object sender, System.EventArgs e) {
          string removePlayerName = this.playerNames.Text;
          for (int i = 0; i < this.playerList.Count; i++) {
            if (removePlayerName.Equals(((Player)this.playerList[i]).Name)) {
              this.playerList.RemoveAt(i);
              break;
            }
          }
          this.playerNames.Items.Remove(removePlayerName);
          if (this.playerNames.Items.Count <= 10) {
            this.removePlayer.Enabled = false;
          }
          this.playerNames.SelectedIndex = 0;
					this.applyEnabled[this.tabs.SelectedIndex] = true;
					this.apply.Enabled = true;
				}

				private void playerName_TextChanged(object sender, System.EventArgs e) {
					// A blank name cannot be saved.
					this.savePlayer.Enabled = this.playerName.Text.Length > 0;
				}

				private void savePlayer_Click(object sender, System.EventArgs e) {
          // check for unique name
          for (int i = 0; i < this.playerNames.Items.Count; i++) {
            if (this.playerName.Text.Equals(this.playerNames.Items[i]) &&
              i != this.playerNames.SelectedIndex) {
              MessageBox.Show(rm.GetString("PlayerNameUniqueMessage"), rm.GetString("PlayerNameUniqueCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
              return;
            }
          }

          // playerNames.Text still holds the old name here, so the match finds the player being
          // edited before it is renamed.
          foreach (Player player in this.playerList) {
            if (this.playerNames.Text.Equals(player.Name)) {
              player.Name = this.playerName.Text;
              player.ValueImportance = Convert.ToInt32(this.valueImportance.Value);
              player.GoHigh = Convert.ToInt32(this.goHigh.Value);
              player.SurePickupImportance = Convert.ToInt32(this.surePickupImportance.Value);
              player.LaneProbability = Convert.ToDouble(this.laneProbability.Value) / 100;
            }
          }

          // Rebuilt from the list so a renamed player appears under its new name in sorted order;
          // reselecting it reloads the edit controls.
          this.playerNames.Items.Clear();
          foreach (Player player in this.playerList) {
            this.playerNames.Items.Add(player.Name);
          }
          this.playerNames.SelectedItem = this.playerName.Text;
					this.applyEnabled[this.tabs.SelectedIndex] = true;
					this.apply.Enabled = true;
				}

				private void valueImportance_ValueChanged(object sender, System.EventArgs e) {
          this.UpdatePlayer();  
        }

        private void goHigh_ValueChanged(object sender, System.EventArgs e) {
          this.UpdatePlayer();  
        }

        private void surePickupImportance_ValueChanged(object sender, System.EventArgs e) {
          this.UpdatePlayer();  
        }

        private void laneProbability_ValueChanged(object sender, System.EventArgs e) {
          this.UpdatePlayer();  
        }

        /// <summary>
        /// Copies all four editor values into the player whose name is selected, dividing the lane
        /// percentage back into a fraction, so 5 becomes 0.05. It returns at once while a player is
        /// being loaded. The name box is not read here; a rename takes effect only through
        /// savePlayer_Click.
        /// </summary>
        private void UpdatePlayer() {
          if (this.loadingPlayer) return;
          String selectedPlayerName = this.playerNames.Text;
          for (int i = 0; i < this.playerList.Count; i++) {
            if (selectedPlayerName.Equals(((Player)this.playerList[i]).Name)) {
              Player selectedPlayer = (Player)this.playerList[i];
              selectedPlayer.ValueImportance = Convert.ToInt32(this.valueImportance.Value);
              selectedPlayer.GoHigh = Convert.ToInt32(this.goHigh.Value);
              selectedPlayer.SurePickupImportance = Convert.ToInt32(this.surePickupImportance.Value);
              selectedPlayer.LaneProbability = Convert.ToDouble(this.laneProbability.Value) / 100;
              break;
            }
          }
          this.applyEnabled[this.tabs.SelectedIndex] = true;
					this.apply.Enabled = true;
        }

				/// <summary>
				/// Applies every tab, each of which writes the settings file, before closing the
				/// dialog with OK.
				/// </summary>
				private void ok_Click(object sender, System.EventArgs e) {
          if (this.OKToCloseForm()) {
            for (int i = 0; i < this.tabs.TabPages.Count; i++) {
              this.ApplyChanges(i);
            }
            this.DialogResult = DialogResult.OK;
          }
				}

				private void cancel_Click(object sender, System.EventArgs e) {
          if (this.OKToCloseForm()) {
            this.DialogResult = DialogResult.OK;
          }
				}

        private bool OKToCloseForm() {
          return true;
        }

				private void apply_Click(object sender, System.EventArgs e) {
					// Only the shown tab is applied; other tabs keep their flags until they are
					// applied or OK is pressed.
					this.ApplyChanges(this.tabs.SelectedIndex);
					this.apply.Enabled = false;
				}

				/// <summary>
				/// Tab numbers follow the order the pages were added to tabs: 0 general, 1 sound, 2
				/// graphics, 3 players.
				/// </summary>
				private void ApplyChanges(int tabNo) {
					switch (tabNo) {
						case 0:
							this.ApplyGeneralChanges();
							break;
						case 1:
							this.ApplySoundChanges();
							break;
            case 2:
              this.ApplyGraphicsChanges();
              break;
						case 3:
							this.ApplyPlayersChanges();
							break;
					}
					this.applyEnabled[tabNo] = false;
				}

				/// <summary>
				/// Skips the language change when nothing is selected or the selection falls
				/// outside the code list, as when the configuration listed no languages; the file
				/// is written either way.
				/// </summary>
				private void ApplyGeneralChanges() {
          if (this.language.SelectedIndex >= 0 &&
            this.languageCodes.Count > 0 && 
            this.language.SelectedIndex < this.languageCodes.Count) {

            this.settings.General[0].Language = Convert.ToString(this.languageCodes[this.language.SelectedIndex]);
            // Both cultures are switched: CurrentCulture for formatting and CurrentUICulture for
            // the resource lookups that LocalizeForm makes right after.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(this.settings.General[0].Language);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(this.settings.General[0].Language);
            this.LocalizeForm();
          }
          this.settings.WriteXml(this.settingsFile);
				}

				private void ApplyGraphicsChanges() {
          this.settings.Graphics[0].Visualize = this.visualize.Checked;
					// Reverses the inversion in InitializeGraphicsTab, so slider 7 stores delay 3.
					this.settings.Graphics[0].CardMovementDelay = 10-this.cardSpeed.Value;
					this.settings.WriteXml(this.settingsFile);
				}

        private void ApplySoundChanges() {
          this.settings.Sound[0].SoundOn = this.soundOn.Checked;
					this.settings.Sound[0].Volume = this.volume.Value;
					this.settings.WriteXml(this.settingsFile);
				}

				private void ApplyPlayersChanges() {
          // The player table is replaced wholesale from the working list, so removals, renames and
          // edits all land; each new row is linked to the first Players row.
          this.settings.Player.Rows.Clear();
          Settings.PlayerRow newPlayer;
          foreach (Player player in this.playerList) {
            newPlayer = this.settings.Player.NewPlayerRow();
            newPlayer.Name = player.Name;
            newPlayer.ValueImportance = player.ValueImportance;
            newPlayer.GoHigh = player.GoHigh;
            newPlayer.SurePickupImportance = player.SurePickupImportance;
            newPlayer.LaneProbability = player.LaneProbability;
            newPlayer.PlayersRow = this.settings.Players[0];
            this.settings.Player.AddPlayerRow(newPlayer);
          }
					this.settings.WriteXml(this.settingsFile);
				}

        /// <summary>
        /// Makes a loaded dataset usable by this form. It adds a default row to each empty
        /// singleton table, clamps card delay to 1 to 10 and volume to 0 to 10000, and tops up the
        /// players, then saves the result to settingsFile.
        /// </summary>
        internal static void ValidateSettings(Settings settings, string settingsFile) {
          // General
					if (settings.General.Rows.Count == 0) {
						settings.General.AddGeneralRow(settings.General.NewGeneralRow());
            settings.General[0].Language = "en-US";
          }

          // Graphics
					if (settings.Graphics.Rows.Count == 0) {
						settings.Graphics.AddGraphicsRow(settings.Graphics.NewGraphicsRow());
            settings.Graphics[0].Visualize = true;
            // A default delay of 3 corresponds to slider position 7, the designer default.
            settings.Graphics[0].CardMovementDelay = 3;
					}
					else {
						if (settings.Graphics[0].CardMovementDelay < 1) {
							settings.Graphics[0].CardMovementDelay = 1;
						}
						else if (settings.Graphics[0].CardMovementDelay > 10) {
							settings.Graphics[0].CardMovementDelay = 10;
						}
					}

          // Sound
          if (settings.Sound.Rows.Count == 0) {
						settings.Sound.AddSoundRow(settings.Sound.NewSoundRow());
            settings.Sound[0].SoundOn = true;
            settings.Sound[0].Volume = 8000;
          }
          else {
						if (settings.Sound[0].Volume < 0) {
							settings.Sound[0].Volume = 0;
						}
						else if (settings.Sound[0].Volume > 10000) {
							settings.Sound[0].Volume = 10000;
						}
					}
					
          // Players
          if (settings.Player.Rows.Count < Player.DefaultPlayerNames.Length) {
            Settings.PlayersRow playersRow;
            // Creates the parent Players row if it is missing so that new player rows have
            // something to link to.
            if (settings.Players.Rows.Count == 0) {
              playersRow = settings.Players.NewPlayersRow();
              settings.Players.AddPlayersRow(playersRow);
            }
            else {
              playersRow = settings.Players[0];
            }
            bool playerExists;
            foreach (string playerName in Player.DefaultPlayerNames) {
              playerExists = false;
              foreach (Settings.PlayerRow playerRow in settings.Player.Rows) {
                if (playerName.ToUpper().Equals(playerRow.Name.ToUpper())) {
                  playerExists = true;
                  break;
                }
              }
              if (!playerExists) {
                Settings.PlayerRow newPlayer = settings.Player.NewPlayerRow();
                newPlayer.Name = playerName;
                newPlayer.ValueImportance = Player.DefaultValueImportance;
                newPlayer.GoHigh = Player.DefaultGoHigh;
                newPlayer.SurePickupImportance = Player.DefaultSurePickupImportance;
                newPlayer.LaneProbability = Player.DefaultLaneProbability;
                newPlayer.PlayersRow = playersRow;
                settings.Player.AddPlayerRow(newPlayer);
              }
            }
          }

          settings.WriteXml(settingsFile);
        }
    }
}
