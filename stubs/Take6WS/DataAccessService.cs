// STAND-IN: not the real game service. The game's server is not rebuilt; this small console
// program answers the ten SOAP operations that the client's DataAccess proxy calls, on this
// machine, so that the program's online code can run. Each game is played by the program's own
// offline engine, set up as the new-game dialog sets up an offline game.
namespace Take6WS {
	using System;
	using System.Collections;
	using System.Configuration;
	using System.IO;
	using System.Net;
	using System.Threading;
	using System.Xml;
	using System.Xml.Serialization;
	using Take6.Client;
	using WS = Take6.Client.Take6WS;

	/// <summary>
	/// Answers GetAvailablePlayers, CreatePlayer, CreateGame, Deal, GetLanes, GetHand, PlayCard,
	/// Turn, GetScores and Cleanup as SOAP 1.1 document/literal wrapped calls.
	/// </summary>
	public class DataAccessService {
		private const string Namespace = "http://www.take6.example/";
		/// <summary>
		/// Created players are numbered from 10, above the seats 1 to 9 that the computer players
		/// keep in a game, so that every ID in a game is distinct.
		/// </summary>
		private const int FirstPlayerID = 10;

		private HttpListener listener = new HttpListener();
		private Settings settings = new Settings();
		private ArrayList players = new ArrayList();
		private ArrayList games = new ArrayList();
		// The service player ID of each game's human player, by game ID
		private ArrayList humans = new ArrayList();

		[STAThread]
		static void Main(string[] args) {
			string url = args.Length > 0 ? args[0] : ConfigurationSettings.AppSettings["remoteHost"];
			new DataAccessService().Start(url);
			Console.WriteLine("Game service stand-in listening at " + url);
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>
		/// Listen at the folder of the service address, e.g. http://localhost:8086/Take6WS/ for
		/// http://localhost:8086/Take6WS/DataAccess.asmx.
		/// </summary>
		public void Start(string url) {
			SettingsForm.ValidateSettings(this.settings, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.xml"));
			this.listener.Prefixes.Add(url.Substring(0, url.LastIndexOf('/') + 1));
			this.listener.Start();
			Thread thread = new Thread(new ThreadStart(Listen));
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop() {
			this.listener.Close();
		}

		private void Listen() {
			while (this.listener.IsListening) {
				HttpListenerContext context;
				try {
					context = this.listener.GetContext();
				}
				catch (HttpListenerException) {
					return;
				}
				catch (ObjectDisposedException) {
					return;
				}
				Answer(context);
			}
		}

		/// <summary>
		/// Read the call from the SOAP body, run it and write its result, or a SOAP fault.
		/// </summary>
		private void Answer(HttpListenerContext context) {
			XmlDocument request = new XmlDocument();
			MemoryStream body = new MemoryStream();
			XmlTextWriter writer = new XmlTextWriter(body, new System.Text.UTF8Encoding(false));
			writer.WriteStartElement("soap", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
			writer.WriteStartElement("Body", "http://schemas.xmlsoap.org/soap/envelope/");
			try {
				request.Load(context.Request.InputStream);
				XmlElement call = null;
				foreach (XmlNode node in request.DocumentElement.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0].ChildNodes) {
					if (node is XmlElement) {
						call = (XmlElement)node;
						break;
					}
				}
				object result = Call(call);
				writer.WriteStartElement(call.LocalName + "Response", Namespace);
				XmlRootAttribute root = new XmlRootAttribute(call.LocalName + "Result");
				root.Namespace = Namespace;
				XmlSerializerNamespaces none = new XmlSerializerNamespaces();
				none.Add("", Namespace);
				new XmlSerializer(result.GetType(), root).Serialize(writer, result, none);
				writer.WriteEndElement();
				context.Response.StatusCode = 200;
			}
			catch (Exception e) {
				writer.WriteStartElement("Fault", "http://schemas.xmlsoap.org/soap/envelope/");
				writer.WriteElementString("faultcode", "soap:Server");
				writer.WriteElementString("faultstring", e.Message);
				writer.WriteEndElement();
				context.Response.StatusCode = 500;
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.Flush();
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body.GetBuffer(), 0, (int)body.Length);
			context.Response.Close();
		}

		private static string Argument(XmlElement call, string name) {
			return call[name, Namespace].InnerText;
		}

		private static int IntArgument(XmlElement call, string name) {
			return XmlConvert.ToInt32(Argument(call, name));
		}

		private object Call(XmlElement call) {
			switch (call.LocalName) {
				case "GetAvailablePlayers":
					return (WS.Player[])this.players.ToArray(typeof(WS.Player));
				case "CreatePlayer":
					return CreatePlayer(Argument(call, "name"));
				case "CreateGame":
					return CreateGame(IntArgument(call, "playerID"), IntArgument(call, "noOfPlayers"));
			}
			int gameID = IntArgument(call, "gameID");
			Game game = (Game)this.games[gameID];
			switch (call.LocalName) {
				case "Deal":
					return game.Deal();
				case "GetLanes":
					return GetLanes(game);
				case "GetHand":
					return game.GetHand();
				case "PlayCard":
					return PlayCard(gameID, IntArgument(call, "cardNo"));
				case "Turn":
					return game.Turn(IntArgument(call, "laneNo"));
				case "GetScores":
					return GetScores(gameID);
				case "Cleanup":
					// Cleanup comes between rounds too, so the game is kept.
					return game.Cleanup();
			}
			throw new ArgumentException("Unknown operation " + call.LocalName);
		}

		private int CreatePlayer(string name) {
			WS.Player player = new WS.Player();
			player.ID = FirstPlayerID + this.players.Count;
			player.Name = name;
			this.players.Add(player);
			return player.ID;
		}

		/// <summary>
		/// Seat the player as the human of a new offline game.
		/// </summary>
		private int CreateGame(int playerID, int noOfPlayers) {
			Game game = new OfflineGame();
			game.Setup(this.settings);
			game.SetPlayer(((WS.Player)this.players[playerID - FirstPlayerID]).Name, String.Empty);
			game.CreateGame(noOfPlayers);
			this.games.Add(game);
			this.humans.Add(playerID);
			return this.games.Count - 1;
		}

		/// <summary>
		/// The engine seats the human as player 0; the service reports her own ID instead.
		/// </summary>
		private int ServiceID(int gameID, int enginePlayerID) {
			return enginePlayerID == 0 ? (int)this.humans[gameID] : enginePlayerID;
		}

		private WS.Lane[] GetLanes(Game game) {
			int[,] board = game.GetBoard();
			WS.Lane[] lanes = new WS.Lane[Game.NoOfLanes];
			for (int i = 0; i < Game.NoOfLanes; i++) {
				lanes[i] = new WS.Lane();
				lanes[i].Positions = new int[Game.NoOfCardsPerLane];
				for (int j = 0; j < Game.NoOfCardsPerLane; j++)
					lanes[i].Positions[j] = board[i, j];
			}
			return lanes;
		}

		private WS.PlayedCard[] PlayCard(int gameID, int cardNo) {
			PlayedCard[] played = ((Game)this.games[gameID]).PlayCard(cardNo);
			WS.PlayedCard[] cards = new WS.PlayedCard[played.Length];
			for (int i = 0; i < played.Length; i++) {
				cards[i] = new WS.PlayedCard();
				cards[i].PlayerID = ServiceID(gameID, played[i].PlayerID);
				cards[i].CardNo = played[i].CardNo;
			}
			return cards;
		}

		private WS.Score[] GetScores(int gameID) {
			Player[] seats = ((Game)this.games[gameID]).GetPlayers(SortOrder.ByName);
			WS.Score[] scores = new WS.Score[seats.Length];
			for (int i = 0; i < seats.Length; i++) {
				scores[i] = new WS.Score();
				scores[i].PlayerID = ServiceID(gameID, seats[i].ID);
				scores[i].PlayerName = seats[i].Name;
				scores[i].Points = seats[i].Score;
			}
			return scores;
		}
	}
}
