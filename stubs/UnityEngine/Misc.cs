// Stand-in for the Unity engine (not Unity itself): input set by the host, PlayerPrefs kept in a
// key=value file, sound and animation written as lines, and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, Space, A, C, D, Escape }

	public static class Input
	{
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool mouseDown;
		public static Vector3 acceleration;

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		/// <summary>
		/// Only the left button, 0, can read as pressed here, while Unity also reports buttons 1
		/// and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
	}

	/// <summary>Written to the file on each set, so progress outlasts a run; memory only when no file is given.</summary>
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();
		static string path;

		public static IEnumerable<KeyValuePair<string, int>> All => values;

		public static void Load(string file)
		{
			path = file;
			values.Clear();
			if (file != null && File.Exists(file))
			{
				foreach (var pair in File.ReadAllLines(file).Select(l => l.Split('=')))
					values[pair[0]] = int.Parse(pair[1]);
			}
		}

		public static bool HasKey(string key) => values.ContainsKey(key);

		public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

		/// <summary>
		/// Each set writes the whole file at once in this stub, whereas Unity writes prefs to disk
		/// on quit or on PlayerPrefs.Save.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			values[key] = value;
			if (path != null)
				File.WriteAllLines(path, values.Select(v => v.Key + "=" + v.Value));
		}
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (!AudioListener.pause)
				Engine.Log("sound: " + clip.name);
		}
	}

	public class Animation : Behaviour
	{
		public void Play(string animation)
		{
			Engine.Log("animation: " + animation);
		}
	}

	public class Mesh : Object
	{
		Vector3[] points = new Vector3[0];

		public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }
	}

	public class ParticleSystemRenderer : Component
	{
		public Mesh mesh;
	}

	public class SerializeField : Attribute
	{
	}

	public class HideInInspector : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
		}
	}
}
