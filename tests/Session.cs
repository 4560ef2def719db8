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

		/// <summary>Starts a run of the Game scene past its intro, the tutorial already done.</summary>
		public void Play()
		{
			Run("prefs RUN_TUTORIAL=0", "load Game", "wait 1.2");
		}

		/// <summary>Lets the game run until the condition holds; false when it never does.</summary>
		public bool Until(Func<bool> condition, float maxSeconds = 15f)
		{
			for (int frame = 0; frame * 0.02f < maxSeconds; frame++)
			{
				if (condition()) return true;
				Host.Frames(1);
			}
			return condition();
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
