// Stand-in for the Unity engine (UnityEngine.dll): the frame loop, time, input, scene loading,
// audio, resources and stored prefs, with only the members the game's scripts call. No sound.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static int frame;

		// One frame of 1/60 s: Start, Update, due coroutines, LateUpdate, end-of-frame coroutines, a pending load.
		internal static void Frame()
		{
			frame++;
			// Every frame is exactly 1/60 s times timeScale, while Unity's deltaTime follows how
			// long the frame really took.
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			Input.now = Input.pending;
			Input.pending = new HashSet<string>();
			MonoBehaviour[] running = behaviours.ToArray();
			foreach (MonoBehaviour behaviour in running)
			{
				if (Live(behaviour) && !behaviour.started)
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
			}
			Each(running, "Update");
			Resume(running, false);
			Each(running, "LateUpdate");
			Resume(running, true);
			if (Application.pendingLevel >= 0)
			{
				Load(Application.pendingLevel);
			}
			Input.now.Clear();
		}

		static bool Live(MonoBehaviour behaviour)
		{
			return !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
		}

		static void Each(MonoBehaviour[] running, string message)
		{
			foreach (MonoBehaviour behaviour in running)
			{
				if (Live(behaviour) && behaviour.started)
				{
					behaviour.Call(message);
				}
			}
		}

		static void Resume(MonoBehaviour[] running, bool endOfFrame)
		{
			foreach (MonoBehaviour behaviour in running)
			{
				foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
				{
					bool due = endOfFrame || (frame >= coroutine.dueFrame && Time.time + 1e-6 >= coroutine.dueTime);
					if (!behaviour.destroyed && !coroutine.done && coroutine.endOfFrame == endOfFrame && due)
					{
						behaviour.Step(coroutine);
					}
				}
			}
		}

		// Every object but the DontDestroyOnLoad ones goes, then the scene is built again.
		internal static void Load(int level)
		{
			Application.pendingLevel = -1;
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (!gameObject.kept && gameObject.transform.parent == null)
				{
					Object.Destroy(gameObject);
				}
			}
			Application.loadedLevel = level;
			Application.build(level);
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
		internal static double time;
	}

	public static class Input
	{
		internal static HashSet<string> pending = new HashSet<string>();
		internal static HashSet<string> now = new HashSet<string>();

		public static bool GetMouseButtonDown(int button)
		{
			return now.Contains("down" + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return now.Contains("up" + button);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return now.Contains(key.ToString());
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName;
		internal static Action<int> build;
		internal static int pendingLevel = -1;
		internal static bool quit;

		// Takes effect at the end of the frame.
		public static void LoadLevel(int index)
		{
			pendingLevel = index;
		}

		public static void Quit()
		{
			quit = true;
		}
	}

	public static class Resources
	{
		// Assets under src/Resources are copied beside the program; the only kind here is sound.
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0)
			{
				return new AudioClip(path);
			}
			return null;
		}
	}

	// Kept as key=value lines in one file in the folder the game is started from.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, int> Read()
		{
			Dictionary<string, int> values = new Dictionary<string, int>();
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					int split = line.LastIndexOf('=');
					values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
				}
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Read().TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>
		/// The whole file is rewritten at once on every SetInt, while Unity keeps changes in memory
		/// until PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> values = Read();
			values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values)
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(file, lines);
		}
	}

	public class Camera : Component
	{
		public static Camera main
		{
			get
			{
				GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
				return camera == null ? null : camera.GetComponent<Camera>();
			}
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	// A named placeholder: no sound here.
	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		/// <summary>
		/// Nothing reads playOnAwake here, so no source starts by itself, while Unity plays the
		/// clip on awake when this is set.
		/// </summary>
		public bool playOnAwake = true;
		// One-shots since the player last showed them.
		internal List<AudioClip> shots = new List<AudioClip>();

		public bool isPlaying { get; private set; }

		public void Play()
		{
			// isPlaying stays true until Stop, even for a clip that does not loop, while in Unity
			// it turns false when the clip ends.
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
			shots.Clear();
		}

		public void PlayOneShot(AudioClip clip)
		{
			shots.Add(clip);
		}
	}
}
