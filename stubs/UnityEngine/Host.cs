// Plain stand-in for the Unity engine, which is not rebuilt here. This file is the host's side,
// not Unity's (Unity has no such calls): what the engine's player loop, scene files and input
// devices would do, for the example and the tests. It registers level builders, makes prefabs,
// sets the mouse and keys, runs frames and keeps what the GUI drew.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public record Drawn(string kind, string text, Rect rect);

		/// <summary>What Label, Button and DrawTexture drew in the last frame.</summary>
		public static readonly List<Drawn> drawn = new List<Drawn>();

		internal static List<GameObject> scene = new List<GameObject>();
		internal static int levelId;
		internal static int frameCount;
		internal static string pendingLevel;

		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>build makes the level's objects when Application.LoadLevel(name) takes effect.</summary>
		public static void RegisterLevel(string name, Action build) { levels[name] = build; }

		/// <summary>A GameObject kept out of the scene, for Instantiate to copy.</summary>
		public static GameObject MakePrefab(string name) { return new GameObject(name, true); }

		/// <summary>Pixels, origin bottom-left; down is the left button (Fire1).</summary>
		public static void SetMouse(float x, float y, bool down)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.leftButton = down;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) Input.keys.Add(key); else Input.keys.Remove(key);
		}

		/// <summary>Start for behaviours not yet started, Update, coroutines, OnGUI, then a pending level load.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.now += Time.deltaTime;
			drawn.Clear();
			foreach (MonoBehaviour b in Behaviours())
				if (Runs(b) && !b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (MonoBehaviour b in Behaviours())
				if (Runs(b) && b.started) Send(b, "Update");
			foreach (MonoBehaviour b in Behaviours())
				if (Runs(b)) b.RunCoroutines();
			foreach (MonoBehaviour b in Behaviours())
				if (Runs(b) && b.started) Send(b, "OnGUI");
			if (pendingLevel == null) return;
			string name = pendingLevel;
			pendingLevel = null;
			levelId++;
			scene = new List<GameObject>();
			Application.loadedLevelName = name;
			levels[name]();
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject g in scene.ToArray())
				foreach (Component c in g.components)
					if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
			return all;
		}

		static bool Runs(MonoBehaviour b)
		{
			return b.enabled && b.gameObject.activeInScene;
		}

		/// <summary>Calls the component's method of that name, private ones included, if it has one.</summary>
		internal static void Send(Component c, string message)
		{
			(Type, string) key = (c.GetType(), message);
			MethodInfo m;
			if (!messages.TryGetValue(key, out m))
				messages[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
