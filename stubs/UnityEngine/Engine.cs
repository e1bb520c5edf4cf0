// Plain stand-in for the Unity engine, which is not rebuilt here: time, screen, levels, input
// and WaitForSeconds. Time moves in fixed frames of 1/50 s; the host sets the screen, mouse
// and keys, and builds the levels.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;

		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return (float)now; } }
	}

	/// <summary>1024×768 unless the host sets it.</summary>
	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		internal static bool leftButton;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		/// <summary>Pixels, origin bottom-left.</summary>
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && leftButton; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
