// A run of the host, as the player starts it: its own data folder, the output captured.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	internal sealed class Session : IDisposable
	{
		/// <summary>The game's static fields as a new start of the program has them.</summary>
		static readonly Dictionary<FieldInfo, object> initialStatics = SaveStatics();

		readonly TextWriter console = Console.Out;
		readonly StringWriter output = new StringWriter();

		readonly string promo;

		public Session(string data = null, string promo = null)
		{
			Data = data ?? Directory.CreateTempSubdirectory("climber-test").FullName;
			this.promo = promo;
			Console.SetOut(output);
			RestoreStatics();
			Host = new Host(Data, 7, promo);
		}

		static Dictionary<FieldInfo, object> SaveStatics()
		{
			Dictionary<FieldInfo, object> saved = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(GameController).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters) continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) saved[f] = Copy(f.GetValue(null));
			}
			return saved;
		}

		static object Copy(object value)
		{
			return value is IList list && value.GetType().IsGenericType ? Activator.CreateInstance(value.GetType(), list) : value;
		}

		static void RestoreStatics()
		{
			foreach (KeyValuePair<FieldInfo, object> entry in initialStatics) entry.Key.SetValue(null, Copy(entry.Value));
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

		/// <summary>What a show command prints.</summary>
		public string Show(string name)
		{
			int before = Output.Length;
			Run("show \"" + name + "\"");
			return Output.Substring(before);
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
			Host = new Host(Data, 7, promo);
		}

		public void Dispose()
		{
			Host.Quit();
			Console.SetOut(console);
			Directory.Delete(Data, true);
		}
	}
}
