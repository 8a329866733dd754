// Stand-in for Unity's host services (UnityEngine is an engine and is not rebuilt): time, keys,
// screen, log and the application's scene loads and quit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Space, Return, Escape,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public static class Time
	{
		/// <summary>A frame is 1/60 s.</summary>
		public static float deltaTime => 1f / 60f;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	/// <summary>The keys the host holds; a key is down on the first frame it is held.</summary>
	public static class Input
	{
		static readonly Dictionary<KeyCode, int> s_heldSince = new Dictionary<KeyCode, int>();
		public static int touchCount { get; set; }

		/// <summary>Holds these keys from the next frame on, and lets go of the others.</summary>
		public static void SetKeys(params KeyCode[] keys)
		{
			foreach (KeyCode l_key in new List<KeyCode>(s_heldSince.Keys))
			{
				if (Array.IndexOf(keys, l_key) < 0) s_heldSince.Remove(l_key);
			}
			foreach (KeyCode l_key in keys) s_heldSince.TryAdd(l_key, Time.frameCount + 1);
		}

		public static bool GetKey(KeyCode key) => s_heldSince.ContainsKey(key);
		public static bool GetKeyDown(KeyCode key) => s_heldSince.TryGetValue(key, out int l_frame) && l_frame == Time.frameCount;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static ScreenOrientation orientation { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		/// <summary>The scene is built at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void Quit() { Engine.quitRequested = true; }
		public static void CancelQuit() { Engine.quitRequested = false; }
	}
}
