// Part of the game server's stand-in: the console start. Usage:
//   dotnet run --project stubs/server [-- port [chatPort]]     (defaults 16230 and 9700, on 127.0.0.1)
// Typed commands while it runs: "maintenance <seconds>", "ban <account>", "players", "stop" (tells the
// clients, then quits), "quit".
using System;

public static class ServerProgram
{
	public static int Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : GameServer.DefaultPort;
		int chatPort = args.Length > 1 ? int.Parse(args[1]) : GameServer.DefaultChatPort;
		DBManager.Instance.AllLoadResourceXml();   // the game's tables (Resources/DB) that the answers read, as the client loads them
		GameServer server = new GameServer();
		server.Start(port, chatPort);
		Console.WriteLine("game server stand-in on 127.0.0.1:{0}, chat {1}; type quit to stop", server.Port, server.ChatPort);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			else if (w[0] == "stop") { Answers.ServerStop(server); return 0; }
			else if (w[0] == "maintenance" && w.Length > 1) Answers.Maintenance(server, uint.Parse(w[1]));
			else if (w[0] == "ban" && w.Length > 1) server.GetPlayer(w[1]).Banned = true;
			else if (w[0] == "players")
				foreach (PlayerRecord p in server.Players.Values)
					Console.WriteLine("{0} '{1}' gold {2} stone {3} cards {4} items {5}", p.AccountId, p.NickName, p.Gold, p.Stone, p.Cards.Count, p.Items.Count);
			else Console.WriteLine("commands: maintenance <seconds> | ban <account> | players | stop | quit");
		}
		// Without a console (stdin closed) it keeps serving until killed.
		if (line == null) System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		server.Stop();
		return 0;
	}
}
