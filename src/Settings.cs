/*
 * Holds the program's settings as a typed DataSet of five tables: three tables of scalar values, a
 * Players table that has only a key, and a Player table of per-player values. The constructor adds
 * the tables and then a nested relation on the hidden Players_Id column. As a result, a written
 * file puts each Player element inside its Players element, and reading the file rebuilds the
 * link. Each table class makes its own row class through NewRowFromBuilder, which is what lets the
 * New…Row methods and the indexers cast. A Players row must be added before Player rows can point
 * at it through PlayersRow.
 */
namespace Take6.Client {
	using System;
	using System.Data;

	/// <summary>
	/// The program's settings, a typed DataSet that is read from and written to Settings.xml.
	/// The Player rows are nested in the single Players row.
	/// </summary>
	public class Settings : DataSet {
		private GeneralDataTable tableGeneral = new GeneralDataTable();
		private GraphicsDataTable tableGraphics = new GraphicsDataTable();
		private SoundDataTable tableSound = new SoundDataTable();
		private PlayersDataTable tablePlayers = new PlayersDataTable();
		private PlayerDataTable tablePlayer = new PlayerDataTable();

		public Settings() {
			this.DataSetName = "Settings";
			// The tables join the DataSet before the relation is added, because Relations.Add
			// throws when a column's table belongs to no DataSet or to another one.
			this.Tables.Add(this.tableGeneral);
			this.Tables.Add(this.tableGraphics);
			this.Tables.Add(this.tableSound);
			this.Tables.Add(this.tablePlayers);
			this.Tables.Add(this.tablePlayer);
			// PlayerRow.PlayersRow looks up the name Players_Player again, so both must change
			// together. By default the relation also creates a unique constraint on the parent
			// column and a foreign key on the child column. While constraints are enforced, a
			// Player row whose Players_Id matches no Players row is therefore rejected.
			DataRelation relation = new DataRelation("Players_Player", this.tablePlayers.Columns["Players_Id"], this.tablePlayer.Columns["Players_Id"]);
			relation.Nested = true;
			this.Relations.Add(relation);
		}

		public GeneralDataTable General {
			get { return this.tableGeneral; }
		}

		public GraphicsDataTable Graphics {
			get { return this.tableGraphics; }
		}

		public SoundDataTable Sound {
			get { return this.tableSound; }
		}

		public PlayersDataTable Players {
			get { return this.tablePlayers; }
		}

		public PlayerDataTable Player {
			get { return this.tablePlayer; }
		}

		/// <summary>
		/// Adds the hidden key column that joins the Players row to its Player rows.
		/// </summary>
		private static DataColumn AddKey(DataTable table) {
			DataColumn column = table.Columns.Add("Players_Id", typeof(int));
			// Hidden keeps the key out of the XML. With the nested relation, the placement of the
			// elements carries the link instead, and ReadXml fills the key back in.
			column.ColumnMapping = MappingType.Hidden;
			return column;
		}

		public class GeneralDataTable : DataTable {
			internal GeneralDataTable() : base("General") {
				this.Columns.Add("Language", typeof(string));
			}

			/// <summary>
			/// Throws when index is past the last row. The cast holds because NewRowFromBuilder
			/// builds every row of this table.
			/// </summary>
			public GeneralRow this[int index] {
				get { return (GeneralRow)this.Rows[index]; }
			}

			public GeneralRow NewGeneralRow() {
				return (GeneralRow)this.NewRow();
			}

			public void AddGeneralRow(GeneralRow row) {
				this.Rows.Add(row);
			}

			/// <summary>
			/// Must name the same type that NewRowFromBuilder creates, since DataTable uses it for
			/// its row arrays.
			/// </summary>
			protected override Type GetRowType() {
				return typeof(GeneralRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new GeneralRow(builder);
			}
		}

		public class GeneralRow : DataRow {
			internal GeneralRow(DataRowBuilder builder) : base(builder) {
			}

			public string Language {
				// Reading before the column is set casts DBNull and throws InvalidCastException,
				// so a row needs every column filled before its properties are read.
				get { return (string)this["Language"]; }
				set { this["Language"] = value; }
			}
		}

		public class GraphicsDataTable : DataTable {
			internal GraphicsDataTable() : base("Graphics") {
				this.Columns.Add("Visualize", typeof(bool));
				this.Columns.Add("CardMovementDelay", typeof(int));
			}

			public GraphicsRow this[int index] {
				get { return (GraphicsRow)this.Rows[index]; }
			}

			public GraphicsRow NewGraphicsRow() {
				return (GraphicsRow)this.NewRow();
			}

			public void AddGraphicsRow(GraphicsRow row) {
				this.Rows.Add(row);
			}

			protected override Type GetRowType() {
				return typeof(GraphicsRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new GraphicsRow(builder);
			}
		}

		public class GraphicsRow : DataRow {
			internal GraphicsRow(DataRowBuilder builder) : base(builder) {
			}

			public bool Visualize {
				get { return (bool)this["Visualize"]; }
				set { this["Visualize"] = value; }
			}

			public int CardMovementDelay {
				get { return (int)this["CardMovementDelay"]; }
				set { this["CardMovementDelay"] = value; }
			}
		}

		public class SoundDataTable : DataTable {
			internal SoundDataTable() : base("Sound") {
				this.Columns.Add("SoundOn", typeof(bool));
				this.Columns.Add("Volume", typeof(int));
			}

			public SoundRow this[int index] {
				get { return (SoundRow)this.Rows[index]; }
			}

			public SoundRow NewSoundRow() {
				return (SoundRow)this.NewRow();
			}

			public void AddSoundRow(SoundRow row) {
				this.Rows.Add(row);
			}

			protected override Type GetRowType() {
				return typeof(SoundRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new SoundRow(builder);
			}
		}

		public class SoundRow : DataRow {
			internal SoundRow(DataRowBuilder builder) : base(builder) {
			}

			public bool SoundOn {
				get { return (bool)this["SoundOn"]; }
				set { this["SoundOn"] = value; }
			}

			public int Volume {
				get { return (int)this["Volume"]; }
				set { this["Volume"] = value; }
			}
		}

		public class PlayersDataTable : DataTable {
			internal PlayersDataTable() : base("Players") {
				DataColumn key = AddKey(this);
				// AutoIncrement numbers new rows from seed 0 in steps of 1, so the first Players
				// row gets key 0. Unique makes that key usable as the relation's parent column.
				key.AutoIncrement = true;
				key.Unique = true;
			}

			public PlayersRow this[int index] {
				get { return (PlayersRow)this.Rows[index]; }
			}

			public PlayersRow NewPlayersRow() {
				return (PlayersRow)this.NewRow();
			}

			public void AddPlayersRow(PlayersRow row) {
				this.Rows.Add(row);
			}

			protected override Type GetRowType() {
				return typeof(PlayersRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new PlayersRow(builder);
			}
		}

		public class PlayersRow : DataRow {
			internal PlayersRow(DataRowBuilder builder) : base(builder) {
			}
		}

		public class PlayerDataTable : DataTable {
			internal PlayerDataTable() : base("Player") {
				this.Columns.Add("Name", typeof(string));
				this.Columns.Add("ValueImportance", typeof(int));
				this.Columns.Add("GoHigh", typeof(int));
				this.Columns.Add("SurePickupImportance", typeof(int));
				this.Columns.Add("LaneProbability", typeof(double));
				// Added last and without AutoIncrement: its value is copied from the parent row
				// when PlayersRow is set.
				AddKey(this);
			}

			public PlayerRow this[int index] {
				get { return (PlayerRow)this.Rows[index]; }
			}

			public PlayerRow NewPlayerRow() {
				return (PlayerRow)this.NewRow();
			}

			public void AddPlayerRow(PlayerRow row) {
				this.Rows.Add(row);
			}

			protected override Type GetRowType() {
				return typeof(PlayerRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
				return new PlayerRow(builder);
			}
		}

		public class PlayerRow : DataRow {
			internal PlayerRow(DataRowBuilder builder) : base(builder) {
			}

			public string Name {
				get { return (string)this["Name"]; }
				set { this["Name"] = value; }
			}

			public int ValueImportance {
				get { return (int)this["ValueImportance"]; }
				set { this["ValueImportance"] = value; }
			}

			public int GoHigh {
				get { return (int)this["GoHigh"]; }
				set { this["GoHigh"] = value; }
			}

			public int SurePickupImportance {
				get { return (int)this["SurePickupImportance"]; }
				set { this["SurePickupImportance"] = value; }
			}

			public double LaneProbability {
				get { return (double)this["LaneProbability"]; }
				set { this["LaneProbability"] = value; }
			}

			public PlayersRow PlayersRow {
				// GetParentRow returns null while the key is DBNull or matches no Players row. The
				// setter copies the parent's key into this row, e.g. 0 for the first Players row,
				// and a null parent clears it.
				get { return (PlayersRow)this.GetParentRow(this.Table.ParentRelations["Players_Player"]); }
				set { this.SetParentRow(value, this.Table.ParentRelations["Players_Player"]); }
			}
		}
	}
}

namespace Take6.Shared {
}
