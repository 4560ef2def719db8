// Starts the game in the host: dotnet run --project example -- [--data DIR] [--seed N] [--promo DIR] [SCRIPT]
// Commands are read from SCRIPT, or from standard input, one a line.
using System;
using System.IO;

namespace Example
{
	internal static class Program
	{
		static int Main(string[] args)
		{
			string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".climber");
			int? seed = null;
			string script = null, promo = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
				else if (args[i] == "--promo" && i + 1 < args.Length) promo = args[++i];
				else if (args[i] == "--help" || args[i] == "-h")
				{
					Console.WriteLine("usage: Example [--data DIR] [--seed N] [--promo DIR] [SCRIPT]");
					return 0;
				}
				else script = args[i];
			}

			Directory.CreateDirectory(data);
			TextReader input = script == null ? Console.In : new StreamReader(script);
			Host host = new Host(data, seed, promo);
			bool ok = true;
			string line;
			while ((line = input.ReadLine()) != null)
				ok &= host.Run(line);
			host.Quit();
			return ok ? 0 : 1;
		}
	}
}
