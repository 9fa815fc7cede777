/*
 * Acts as a client proxy for the card game's SOAP web service. Each service operation has a
 * blocking method and a Begin/End pair for asynchronous calls. Every one of them packs its
 * arguments into an object array in parameter order, hands the array to the base protocol class
 * together with the operation name, and casts the first result element to the return type. The
 * four plain classes at the end carry the XML-serialized data that these calls send and receive.
 */
namespace Take6.Client.Take6WS {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The debugger steps over these methods, and the category makes the IDE open the class as code
    /// rather than in a designer; the binding attribute names the service binding and namespace
    /// used by the method attributes below.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DataAccessSoap", Namespace="http://www.take6.example/")]
    public class DataAccess : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public DataAccess() {
            // Default endpoint; callers can set Url to another server before calling, since each
            // Invoke reads it.
            this.Url = "http://localhost/Take6WS/DataAccess.asmx";
        }
        
        /// <summary>
        /// The attribute gives the SOAP action and the request and response namespaces, with
        /// literal XML and parameters wrapped in an element named after the operation. Invoke finds
        /// this metadata through the name string, so that string must match this method's name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.take6.example/GetAvailablePlayers", RequestNamespace="http://www.take6.example/", ResponseNamespace="http://www.take6.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Player[] GetAvailablePlayers() {
            // There are no arguments, so an empty array is sent; a SOAP fault from the server
            // surfaces here as a SoapException.
            object[] results = this.Invoke("GetAvailablePlayers", new object[0]);
            return ((Player[])(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking; the callback runs when the call completes, and
        /// asyncState comes back through the IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginGetAvailablePlayers(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAvailablePlayers", new object[0], callback, asyncState);
        }
        
        public Player[] EndGetAvailablePlayers(System.IAsyncResult asyncResult) {
            // Waits for the call started by BeginGetAvailablePlayers if it is still running, and
            // rethrows any error that call raised.
            object[] results = this.EndInvoke(asyncResult);
            return ((Player[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.take6.example/CreatePlayer", RequestNamespace="http://www.take6.example/", ResponseNamespace="http://www.take6.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CreatePlayer(string name, string password) {
            // Name and password go out in this order, which must match this method's parameter
            // order, because the serializer pairs the values by position.
            object[] results = this.Invoke("CreatePlayer", new object[] {
                        name,
                        password});
            // The single return value arrives boxed in results[0], and the cast unboxes it.
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Same argument order as CreatePlayer, followed by the callback and state that BeginInvoke
        /// takes last.
        /// </summary>
        public System.IAsyncResult BeginCreatePlayer(string name, string password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreatePlayer", new object[] {
                        name,
                        password}, callback, asyncState);
        }
        
        public int EndCreatePlayer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.take6.example/CreateGame", RequestNamespace="http://www.take6.example/", ResponseNamespace="http://www.take6.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CreateGame(int playerID, int noOfPlayers) {
            // Both integers are sent as given, and the returned integer is the service's answer
            // for the new game.
            object[] results = this.Invoke("CreateGame", new object[] {
                        playerID,
                        noOfPlayers});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateGame(int playerID, int noOfPlayers, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateGame", new object[] {
                        playerID,
                        noOfPlayers}, callback, asyncState);
        }
        
        public int EndCreateGame(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.take6.example/Deal", RequestNamespace="http://www.take6.example/", ResponseNamespace="http://www.take6.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Deal(int gameID) {
            // Only the game ID is sent; the boolean reply is the service's result for the deal.
            object[] results = this.Invoke("Deal", new object[] {
                        gameID});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginDeal(int gameID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Deal", new object[] {
                        gameID}, callback, asyncState);
        }
        
        public bool EndDeal(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.take6.example/PlayCard", RequestNamespace="http://www.take6.example/", ResponseNamespace="http://www.take6.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PlayedCard[] PlayCard(int gameID, int playerID, int cardNo) {
            // Three arguments in parameter order; the reply lists PlayedCard entries, each pairing
            // a player ID with a card number.
            object[] results = this.Invoke("PlayCard", new object[] {
                        gameID,
                        playerID,
                        cardNo});
            return ((PlayedCard[])(results[0]));
        }
        
        public System.IAsyncResult BeginPlayCard(int gameID, int playerID, int cardNo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PlayCard", new object[] {
                        gameID,
                        playerID,
                        cardNo}, callback, asyncState);
        }
        
        public PlayedCard[] EndPlayCard(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PlayedCard[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.take6.example/Turn", RequestNamespace="http://www.take6.example/", ResponseNamespace="http://www.take6.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int Turn(int gameID, int laneNo) {
            // Sends the chosen lane number for the game and returns the service's integer answer.
            object[] results = this.Invoke("Turn", new object[] {
                        gameID,
                        laneNo});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginTurn(int gameID, int laneNo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Turn", new object[] {
                        gameID,
                        laneNo}, callback, asyncState);
        }
        
        public int EndTurn(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.take6.example/GetLanes", RequestNamespace="http://www.take6.example/", ResponseNamespace="http://www.take6.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Lane[] GetLanes(int gameID) {
            // Each returned Lane holds its cards in Positions.
            object[] results = this.Invoke("GetLanes", new object[] {
                        gameID});
            return ((Lane[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetLanes(int gameID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLanes", new object[] {
                        gameID}, callback, asyncState);
        }
        
        public Lane[] EndGetLanes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Lane[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.take6.example/GetHand", RequestNamespace="http://www.take6.example/", ResponseNamespace="http://www.take6.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetHand(int gameID) {
            // The hand comes back as a plain array of card numbers; the call passes only the game
            // ID and no player ID.
            object[] results = this.Invoke("GetHand", new object[] {
                        gameID});
            return ((int[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetHand(int gameID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetHand", new object[] {
                        gameID}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the asynchronous GetHand reply arrives, then returns the card numbers.
        /// </summary>
        public int[] EndGetHand(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.take6.example/GetScores", RequestNamespace="http://www.take6.example/", ResponseNamespace="http://www.take6.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Score[] GetScores(int gameID) {
            // Each Score carries the ID, name and points of one player.
            object[] results = this.Invoke("GetScores", new object[] {
                        gameID});
            return ((Score[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetScores(int gameID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetScores", new object[] {
                        gameID}, callback, asyncState);
        }
        
        public Score[] EndGetScores(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Score[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.take6.example/Cleanup", RequestNamespace="http://www.take6.example/", ResponseNamespace="http://www.take6.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Cleanup(int gameID) {
            object[] results = this.Invoke("Cleanup", new object[] {
                        gameID});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginCleanup(int gameID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Cleanup", new object[] {
                        gameID}, callback, asyncState);
        }
        
        /// <summary>
        /// EndCleanup, like every End method here, must receive the IAsyncResult from the matching
        /// Begin call, because EndInvoke reads the operation's reply from it.
        /// </summary>
        public bool EndCleanup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }
    
    /// <summary>
    /// The XmlType namespace must match the service's namespace, or these fields are not read from
    /// the reply; public fields map to XML elements of the same name.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.take6.example/")]
    public class Player {
        
        public int ID;
        
        public string Name;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.take6.example/")]
    public class Score {
        
        /// <summary>
        /// Score repeats the player's ID and name next to Points.
        /// </summary>
        public int PlayerID;
        
        public string PlayerName;
        
        public int Points;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.take6.example/")]
    public class Lane {
        
        /// <summary>
        /// Card numbers held in this lane, in the order the service sends them.
        /// </summary>
        public int[] Positions;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.take6.example/")]
    public class PlayedCard {
        
        /// <summary>
        /// Links each played card to the player who played it.
        /// </summary>
        public int PlayerID;
        
        public int CardNo;
    }
}
