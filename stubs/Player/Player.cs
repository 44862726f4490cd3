// Stand-in for the Unity player: loads scene 0, then runs it from commands typed one a line (see
// README). Time moves only with "wait", a frame of 1/60 s at a time.
using System;
using System.Text;
using UnityEngine;

public static class Player
{
	static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		Start();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("commands: show, send OBJECT MESSAGE, down, up, key NAME, wait SECONDS");
			}
		}
	}

	// A fresh start of the game: nothing left of an earlier run but the stored prefs.
	internal static void Start()
	{
		foreach (GameObject gameObject in Engine.objects.ToArray())
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		Time.timeScale = 1;
		Application.quit = false;
		Application.build = level => GameScene.Build();
		Engine.Load(0);
		Engine.Frame();
	}

	internal static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length == 0 ? "" : words[0])
		{
		case "show":
			Show();
			break;
		case "send":
			GameObject target = GameObject.Find(words[1]);
			if (target == null)
			{
				Console.WriteLine("no active object " + words[1]);
				break;
			}
			target.SendMessage(words[2]);
			break;
		case "down":
			Input.pending.Add("down0");
			break;
		case "up":
			Input.pending.Add("up0");
			break;
		case "key":
			Input.pending.Add(words[1]);
			break;
		case "wait":
			// Unity's clock runs on its own, but here time moves only in whole 1/60 s frames. The
			// frame count is rounded and at least one: wait 0.5 runs 30 frames, wait 0.001 runs 1,
			// and a Quit skips the frames still left.
			for (int i = Math.Max(1, (int)Math.Round(double.Parse(words[1]) * 60)); i > 0 && !Application.quit; i--)
			{
				Engine.Frame();
			}
			break;
		default:
			throw new FormatException();
		}
	}

	// What a person would see and hear: every active object, indented under its parent.
	static void Show()
	{
		foreach (GameObject gameObject in Engine.objects)
		{
			if (gameObject.transform.parent == null)
			{
				Show(gameObject.transform, "", new Vector3(1, 1, 1));
			}
		}
		Console.WriteLine("AudioListener.volume " + AudioListener.volume);
	}

	static void Show(Transform transform, string indent, Vector3 parentScale)
	{
		GameObject gameObject = transform.gameObject;
		if (!gameObject.activeSelf)
		{
			return;
		}
		Vector3 scale = new Vector3(transform.localScale.x * parentScale.x, transform.localScale.y * parentScale.y, transform.localScale.z * parentScale.z);
		StringBuilder line = new StringBuilder(indent + gameObject.name + " at " + transform.position + " scale " + scale + " angle " + transform.rotation.euler);
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
		if (sprite != null)
		{
			line.Append(" sprite " + sprite.spriteName + " " + sprite.color);
		}
		tk2dTextMesh text = gameObject.GetComponent<tk2dTextMesh>();
		if (text != null)
		{
			line.Append(" text \"" + text.text + "\" " + text.color);
		}
		tk2dSpriteAnimator animator = gameObject.GetComponent<tk2dSpriteAnimator>();
		if (animator != null)
		{
			line.Append(" animation " + animator.Library.name + " " + animator.clip);
		}
		AudioSource audio = gameObject.GetComponent<AudioSource>();
		if (audio != null)
		{
			line.Append(" audio " + (audio.clip == null ? "none" : audio.clip.name) + " volume " + audio.volume + (audio.isPlaying ? " playing" : " stopped"));
			foreach (AudioClip shot in audio.shots)
			{
				line.Append(", one-shot " + (shot == null ? "none" : shot.name));
			}
			audio.shots.Clear();
		}
		Console.WriteLine(line);
		foreach (Transform child in transform.children)
		{
			Show(child, indent + "  ", scale);
		}
	}
}
