/*
 * Checks the settings defaults and how ValidateSettings clamps them. Also checks that every text
 * key used in the sources exists in the English and Swedish resources, and that Sound writes a
 * line for each sound only while sound is on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text.RegularExpressions;
using Take6.Client;
using Xunit;

namespace Take6.Tests {
	public class SettingsTests {
		[Fact]
		public void ValidateFillsDefaultsAndClampsValues() {
			string file;
			Settings settings = Helpers.NewSettings(out file);
			Assert.Equal("en-US", settings.General[0].Language);
			Assert.True(settings.Graphics[0].Visualize);
			Assert.Equal(3, settings.Graphics[0].CardMovementDelay);
			Assert.True(settings.Sound[0].SoundOn);
			Assert.Equal(8000, settings.Sound[0].Volume);
			Assert.Equal(Player.DefaultPlayerNames.Length, settings.Player.Rows.Count);

			settings.Graphics[0].CardMovementDelay = 0;
			settings.Sound[0].Volume = 10001;
			// Out-of-range values are clamped to 1 to 10 for the delay and 0 to 10000 for the
			// volume, and the result is written to the file read back below.
			SettingsForm.ValidateSettings(settings, file);
			Assert.Equal(1, settings.Graphics[0].CardMovementDelay);
			Assert.Equal(10000, settings.Sound[0].Volume);
			settings.Graphics[0].CardMovementDelay = 11;
			settings.Sound[0].Volume = -1;
			SettingsForm.ValidateSettings(settings, file);
			Assert.Equal(10, settings.Graphics[0].CardMovementDelay);
			Assert.Equal(0, settings.Sound[0].Volume);

			Settings read = new Settings();
			read.ReadXml(file);
			Assert.Equal(10, read.Graphics[0].CardMovementDelay);
			Assert.Equal(Player.DefaultPlayerNames.Length, read.Player.Rows.Count);
		}

		/// <summary>
		/// Every key that the code asks the texts for, read from the program's sources.
		/// </summary>
		[Fact]
		public void BothLanguagesHaveEveryText() {
			// Climbs five directories from the test output to the sources, so this depends on the
			// build's folder layout.
			string src = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../src");
			int keys = 0;
			foreach (string source in Directory.GetFiles(src, "*.cs")) {
				// Only literal keys of word characters passed straight to GetString are found;
				// keys built at run time are not checked.
				foreach (Match match in Regex.Matches(File.ReadAllText(source), "GetString\\(\"(\\w+)\"\\)")) {
					string key = match.Groups[1].Value;
					Assert.False(string.IsNullOrEmpty(Helpers.Texts.GetString(key, new CultureInfo("en-US"))), key);
					// tryParents is false, so Swedish texts missing from the Swedish set are not
					// filled in from English.
					ResourceSet swedish = Helpers.Texts.GetResourceSet(new CultureInfo("sv-SE"), true, false);
					Assert.False(string.IsNullOrEmpty(swedish.GetString(key)), key);
					keys++;
				}
			}
			// Guards against a wrong path or pattern that finds no keys and passes.
			Assert.True(keys > 60);
			Assert.Equal("Poängtavla", Helpers.Texts.GetString("Scoreboard", new CultureInfo("sv-SE")));
		}

		[Fact]
		public void SoundsPlayAtTheSetVolumeOnlyWhenOn() {
			string file;
			Settings settings = Helpers.NewSettings(out file);
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try {
				Sound sound = new Sound(settings, null);
				sound.Cheering();
				settings.General[0].Language = "sv-SE";
				sound.Booing();
				settings.Sound[0].SoundOn = false;
				// Sound is off here, so only the two earlier calls write lines.
				sound.Slurp();
				sound.Dispose();
			}
			finally {
				Console.SetOut(console);
			}
			string[] lines = output.ToString().Trim().Split('\n');
			Assert.Equal(2, lines.Length);
			Assert.EndsWith("at volume -2000", lines[0].Trim());
		}
	}
}
