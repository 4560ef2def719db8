// Build index 1: the menu.
using UnityEngine;
using static Example.Scenes.Build;

namespace Example.Scenes
{
	internal static class MenuScene
	{
		public static void Create()
		{
			MainCamera();
			UICamera();
		}
	}
}
