// Build index 2: a run.
using UnityEngine;
using static Example.Scenes.Build;

namespace Example.Scenes
{
	internal static class GameScene
	{
		public static void Create()
		{
			MainCamera();
			UICamera();
		}
	}
}
