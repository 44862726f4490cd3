using UnityEngine;

/// <summary>
/// Lazy singleton over the stored audio settings. A setting never stored counts as turnOn.
/// </summary>
public class PlayerPrefsController
{
	static PlayerPrefsController instance;

	public static PlayerPrefsController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new PlayerPrefsController();
			}
			return instance;
		}
	}

	public AudioState bgMusicState
	{
		get { return (AudioState)PlayerPrefs.GetInt("bgMusicState", (int)AudioState.turnOn); }
	}

	public AudioState soundEffectState
	{
		get { return (AudioState)PlayerPrefs.GetInt("soundEffectState", (int)AudioState.turnOn); }
	}
}
