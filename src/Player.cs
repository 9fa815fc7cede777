using System;

namespace Take6.Client
{
	/// <summary>
	/// Specifies a player (properties, usernames)
	/// </summary>
	public class Player
	{
		// Default player names
		private static readonly string [] defaultPlayerNames = new string [] { "Tony Tiger", "Evil Sandra", "Pickup Pson", "Big Slick", "Slim Jim", "Terminator", "Billy the kid", "Wilma", "Lasse Vegas", "Magnus" };
		// Default value importance
		private static readonly int defaultValueImportance = 2;
		// Default go high
		private static readonly int defaultGoHigh = 1;
		// Default sure pickup importance
		private static readonly int defaultSurePickupImportance = 20;
		// Default lane probability
		private static readonly double defaultLaneProbability = 0.05;
		// Random
		private static readonly Random r = new Random();

		// Player ID (1 .. n)
		private int id = 0;
		// Player name
		private string name = null;
		// Value importance (for computer player only)
		private int valueImportance = defaultValueImportance;
		// Number of cards placement importance (% low card) (for computer player only)
		private int goHigh = defaultGoHigh;
		// Probability of another player picking up cards (for computer player only)
		private int surePickupImportance = defaultSurePickupImportance;
		// Probability of another player choosing a card in the lane (for computer player only)
		private double laneProbability = defaultLaneProbability;
		// Score
		private int score = 0;

		/// <summary>
		/// Constructor for human player
		/// </summary>
		/// <param name="id">The player ID</param>
		/// <param name="name">The player name</param>
		/// <param name="score">The player's score</param>
		public Player(int id, string name, int score)
		{
			this.id = id;
			this.name = name;
			this.score = score;
		}

		/// <summary>
		/// Constructor for computer player
		/// </summary>
		/// <param name="id">The player ID</param>
		/// <param name="name">The player name</param>
		/// <param name="valueImportance">Value importance (lane)</param>
		/// <param name="goHigh">Number of cards placement importance (% low card)</param>
		/// <param name="surePickupImportance">Probability that another player picks up</param>
		/// <param name="laneProbability">Probability that another player chooses the same lane as we will</param>
		public Player(int id, string name, int valueImportance, int goHigh, int surePickupImportance, double laneProbability)
		{
			this.id = id;
			this.name = name;
			this.valueImportance = valueImportance;
			this.goHigh = goHigh;
			this.surePickupImportance = surePickupImportance;
			this.laneProbability = laneProbability;
			// Computer players always start with a score of 0.
			score = 0;
		}

		/// <summary>
		/// Get a random default name
		/// </summary>
		/// <returns></returns>
		public static string GetRandomPlayerName()
		{
			// Random.Next excludes its upper bound, so every index from 0 to Length - 1 can be
			// drawn.
			return defaultPlayerNames[r.Next(0, defaultPlayerNames.Length)];
		}

		// Properties

		/// <summary>
		/// Get the default player names
		/// </summary>
		public static string [] DefaultPlayerNames
		{
			get
			{
				return defaultPlayerNames;
			}
		}

		/// <summary>
		/// Get the default value importance
		/// </summary>
		public static int DefaultValueImportance
		{
			get
			{
				return defaultValueImportance;
			}
		}

		/// <summary>
		/// Get the default go high value
		/// </summary>
		public static int DefaultGoHigh
		{
			get
			{
				return defaultGoHigh;
			}
		}

		/// <summary>
		/// Get the default sure pickup importance
		/// </summary>
		public static int DefaultSurePickupImportance
		{
			get
			{
				return defaultSurePickupImportance;
			}
		}

		/// <summary>
		/// Get the default lane probability
		/// </summary>
		public static double DefaultLaneProbability
		{
			get
			{
				return defaultLaneProbability;
			}
		}

		/// <summary>
		/// Get ID
		/// </summary>
		public int ID
		{
			get
			{
				return id;
			}
		}

		/// <summary>
		/// Get / set name
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Get / set value importance
		/// </summary>
		public int ValueImportance
		{
			get
			{
				return valueImportance;
			}
			set
			{
				valueImportance = value;
			}
		}

		/// <summary>
		/// Get / set go go high limit
		/// </summary>
		public int GoHigh
		{
			get
			{
				return goHigh;
			}
			set
			{
				goHigh = value;
			}
		}

		/// <summary>
		/// Get / set sure pickup impertance
		/// </summary>
		public int SurePickupImportance
		{
			get
			{
				return surePickupImportance;
			}
			set
			{
				surePickupImportance = value;
			}
		}

		/// <summary>
		/// Get / set lane probability
		/// </summary>
		public double LaneProbability
		{
			get
			{
				return laneProbability;
			}
			set
			{
				laneProbability = value;
			}
		}

		/// <summary>
		/// Get / set score
		/// </summary>
		public int Score
		{
			get
			{
				return score;
			}
			set
			{
				score = value;
			}
		}
	}
}
