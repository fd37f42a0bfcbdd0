// Stand-in for the game's server: starts the local server on 127.0.0.1 (port 8090, or --port N)
// with the data files in data/ (or --data DIR) and serves until the process is stopped.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8090;
			string data = Path.Combine(AppContext.BaseDirectory, "data");
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--port")
				{
					port = int.Parse(args[++i]);
				}
				else if (args[i] == "--data")
				{
					data = args[++i];
				}
			}
			using (var server = new LocalGameServer(data))
			{
				server.Start(port);
				Console.WriteLine("Game server stand-in on http://localhost:" + port + "/ (data: " + data + ")");
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}
	}
}
