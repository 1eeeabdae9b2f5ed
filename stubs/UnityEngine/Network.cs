// Stand-in for the engine's legacy networking and master server, for one process that is one peer: no sockets.
// An RPC runs at once on this peer when its mode includes it; what would go to other peers is only written
// down in Network.sent. The host may stand in for a remote player (AddPlayer, CloseConnection).
using System.Collections.Generic;
using System.Linq;
using System.Net;

#pragma warning disable 660, 661

namespace UnityEngine
{
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }
	public enum NetworkConnectionError { NoError, ConnectionFailed }
	public enum NetworkDisconnection { LostConnection, Disconnected }

	public struct NetworkPlayer
	{
		readonly int index;
		internal NetworkPlayer(int index) { this.index = index; }
		public string guid { get { return index.ToString(); } }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
		public override string ToString() { return guid; }
	}

	/// <summary>Scene views have the default id, owned by the server (player 0).</summary>
	public struct NetworkViewID
	{
		public NetworkPlayer owner;
		public NetworkViewID(NetworkPlayer owner) { this.owner = owner; }
	}

	public class NetworkView : Behaviour
	{
		public NetworkViewID viewID;
		public bool isMine { get { return viewID.owner == Network.player; } }

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (!Network.isServer && !Network.isClient)
				return;
			if (mode == RPCMode.Server ? Network.isClient : Network.connections.Length > 0)
				Network.sent.Add((name, args));
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered || mode == RPCMode.Server && Network.isServer)
				Deliver(name, args);
		}

		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			if (!Network.isServer && !Network.isClient)
				return;
			if (target == Network.player)
				Deliver(name, args);
			else
				Network.sent.Add((name, args));
		}

		void Deliver(string name, object[] args)
		{
			foreach (var c in gameObject.components.ToList())
				Engine.Call(c, name, args, true);
		}
	}

	public class HostData
	{
		public string gameType, gameName, comment;
		public string[] ip;
		public int port;
	}

	public static class Network
	{
		static readonly List<NetworkPlayer> players = new List<NetworkPlayer>();
		static int lastPlayer;
		/// <summary>For the host to read: the RPCs that went to other peers (name and arguments).</summary>
		public static readonly List<(string name, object[] args)> sent = new List<(string, object[])>();

		public static bool isServer { get; private set; }
		public static bool isClient { get; private set; }
		public static NetworkPlayer player { get; private set; }
		public static int maxConnections { get; set; }
		/// <summary>For the host to read: the port this peer serves on or connected to.</summary>
		public static int port { get; private set; }
		public static NetworkPlayer[] connections { get { return players.ToArray(); } }

		public static NetworkConnectionError InitializeServer(int connections, int listenPort) { return InitializeServer(connections, listenPort, false); }

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			Start(true, listenPort, new NetworkPlayer(0));
			maxConnections = connections;
			return NetworkConnectionError.NoError;
		}

		/// <summary>Becomes a client of that address when it parses; nothing ever arrives from that server.</summary>
		public static NetworkConnectionError Connect(string ip, int remotePort)
		{
			if (!IPAddress.TryParse(ip, out _))
				return NetworkConnectionError.ConnectionFailed;
			Start(false, remotePort, new NetworkPlayer(++lastPlayer));
			players.Add(new NetworkPlayer(0));
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(HostData hostData) { return Connect(hostData.ip[0], hostData.port); }

		static void Start(bool server, int atPort, NetworkPlayer me)
		{
			isServer = server;
			isClient = !server;
			port = atPort;
			player = me;
			players.Clear();
		}

		public static void Disconnect() { Drop(NetworkDisconnection.Disconnected); }

		static void Drop(NetworkDisconnection info)
		{
			if (isServer || isClient)
				Engine.Broadcast("OnDisconnectedFromServer", info);
			isServer = isClient = false;
			players.Clear();
		}

		/// <summary>For the host: a remote player joins this server.</summary>
		public static NetworkPlayer AddPlayer()
		{
			var p = new NetworkPlayer(++lastPlayer);
			players.Add(p);
			Engine.Broadcast("OnPlayerConnected", p);
			return p;
		}

		/// <summary>On the server, drops that player; on a client, the server's connection is lost.</summary>
		public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
		{
			if (!players.Contains(target))
				return;
			if (isClient)
				Drop(NetworkDisconnection.LostConnection);
			else {
				players.Remove(target);
				Engine.Broadcast("OnPlayerDisconnected", target);
			}
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			var o = Object.Instantiate(prefab, position, rotation);
			foreach (var g in Engine.Tree(Engine.Root(o), true))
				foreach (var view in g.components.OfType<NetworkView>())
					view.viewID = new NetworkViewID(player);
			return o;
		}

		public static void Destroy(GameObject gameObject) { Object.Destroy(gameObject); }
		public static void RemoveRPCs(NetworkViewID viewID) { }
		public static void RemoveRPCs(NetworkPlayer player) { }

		internal static void Reset()
		{
			isServer = isClient = false;
			players.Clear();
			player = new NetworkPlayer(0);
			maxConnections = lastPlayer = port = 0;
			sent.Clear();
			MasterServer.hosts.Clear();
			MasterServer.RequestHostList(null);
		}
	}

	/// <summary>An in-process host list. RegisterHost adds or updates this peer's entry; the host may add other
	/// games' entries to hosts, as they would register from elsewhere on the network.</summary>
	public static class MasterServer
	{
		public static readonly List<HostData> hosts = new List<HostData>();
		static HostData[] polled;

		public static void RegisterHost(string gameTypeName, string gameName, string comment)
		{
			var mine = hosts.FirstOrDefault(h => h.ip[0] == "127.0.0.1" && h.port == Network.port);
			if (mine == null)
				hosts.Add(mine = new HostData { ip = new[] { "127.0.0.1" }, port = Network.port });
			mine.gameType = gameTypeName;
			mine.gameName = gameName;
			mine.comment = comment;
		}

		public static void RequestHostList(string gameTypeName) { polled = hosts.Where(h => h.gameType == gameTypeName).ToArray(); }
		public static HostData[] PollHostList() { return polled; }
	}
}
