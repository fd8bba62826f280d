// Stand-in for the game's server: the console program around StandInServer.
using System;
using System.Text.Json;
using System.Threading;
using CProto;

namespace GameServer
{
	public static class Program
	{
		/// <summary>
		/// --gate N --game N --doorgod N --role FILE (port 0 or left out: a free port). Reads stdin:
		/// "push CMD_X [{json fields}]" pushes to every logged-in client, "quit" stops.
		/// </summary>
		public static int Main(string[] args)
		{
			int gate = 0, game = 0, doorgod = 0;
			string role = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--gate": gate = int.Parse(args[i + 1]); break;
					case "--game": game = int.Parse(args[i + 1]); break;
					case "--doorgod": doorgod = int.Parse(args[i + 1]); break;
					case "--role": role = args[i + 1]; break;
				}
			}
			if (role == null)
			{
				Console.Error.WriteLine("usage: GameServer --gate N --game N --doorgod N --role FILE");
				return 2;
			}

			var server = new StandInServer();
			server.Start(gate, game, doorgod, role);
			Console.WriteLine("gate 127.0.0.1:" + server.GatePort + " game 127.0.0.1:" + server.GamePort + " doorgod http://127.0.0.1:" + server.DoorgodPort + "/");

			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				string[] parts = line.Trim().Split(' ', 3);
				if (parts[0] != "push" || parts.Length < 2)
					continue;
				try
				{
					command cmd = Enum.Parse<command>(parts[1]);
					server.Push(cmd, p =>
					{
						if (parts.Length == 3)
							RoleFile.Apply(p, new string[0], JsonDocument.Parse(parts[2]).RootElement);
					});
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e.Message);
				}
			}
			if (line == null)
				Thread.Sleep(Timeout.Infinite);
			server.Stop();
			return 0;
		}
	}
}
