// A run of the host, as the player starts it: its own data folder, the output captured.
using System;
using System.IO;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	internal sealed class Session : IDisposable
	{
		readonly TextWriter console = Console.Out;
		readonly StringWriter output = new StringWriter();

		public Session(string data = null)
		{
			Data = data ?? Directory.CreateTempSubdirectory("climber-test").FullName;
			Console.SetOut(output);
			Host = new Host(Data, 7);
		}

		public string Data { get; }
		public Host Host { get; private set; }
		public string Output { get { return output.ToString(); } }

		public void Run(params string[] lines)
		{
			foreach (string line in lines) Assert.True(Host.Run(line), line);
		}

		/// <summary>The player quits and starts the game again on the same data folder.</summary>
		public void Restart()
		{
			Host.Quit();
			Host = new Host(Data, 7);
		}

		public void Dispose()
		{
			Host.Quit();
			Console.SetOut(console);
			Directory.Delete(Data, true);
		}
	}
}
