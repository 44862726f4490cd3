/*
 * Keeps one looping background-music AudioSource alive across scene loads and sets its volume from
 * the stored music on/off state. The Instance getter returns an existing component or creates a
 * new GameObject for it. Awake keeps the first component and destroys later copies before they
 * reach Setup. Play moves the object to the main camera and refreshes the volume before starting a
 * clip. The volume field remembers the last level set while music was on, so CheckBGMusicState can
 * restore it after muting.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour
{
    static BackgroundMusicController instance;
    AudioSource audioSrc;
    float volume;

    public static BackgroundMusicController Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType(typeof(BackgroundMusicController)) as BackgroundMusicController;

                if(instance == null)
                {
                    instance = new GameObject("BackgroundMusicController").AddComponent<BackgroundMusicController>();
                }
            }

            return instance;
        }
    }

    void Awake()
    {
        Debug.Log("awake+++++++BackgroundMusicController");
        // The first component to wake claims the singleton and survives scene loads; any other
        // copy destroys its own GameObject and returns before Setup.
        if (instance == null)
        {
            instance = this;
            GameObject.DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            if (this != instance)
            {
                GameObject.Destroy(this.gameObject);
                return;
            }

        }
        this.Setup();
    }
    private void Setup()
    {
        // An AudioSource already on the object is reused as it is; only a newly added one is set
        // to loop, not play on awake, and get its starting volume from the stored state.
        if (audioSrc == null)
        {
            audioSrc = this.gameObject.GetComponent<AudioSource>();
        }
        if (audioSrc == null)
        {
            audioSrc = this.gameObject.AddComponent<AudioSource>();
            audioSrc.playOnAwake = false;
            audioSrc.loop = true;
            this.CheckBGMusicState();
        }
    }

    public void Play(AudioClip clip)
    {
        // When a clip is already playing, the same clip keeps playing without a restart; only a
        // different clip stops and replaces it.
        if (!this.audio.isPlaying)
        {
            this.ChangePositionAndLoud();
            audioSrc.clip = clip;
            audioSrc.Play();
        }
        else
        {
            this.ChangePositionAndLoud();
            if (this.audio.clip != clip)
            {
                audioSrc.Stop();
                audioSrc.clip = clip;
                audioSrc.Play();
            }
        }
    }

    public void ChangePositionAndLoud()
    {
        GameObject cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
        this.gameObject.transform.position = cameraTemp.transform.position;
        // When music is off the volume is left as it is here; muting is done by CheckBGMusicState
        // setting 0.
        if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn)
        {
            if (Application.loadedLevelName == "GameScene")
            {
                audioSrc.volume = 0.4f;
            }
            else
            {
                audioSrc.volume = 0.4f;
            }
            this.volume = audioSrc.volume;
        }
    }

    public void ChangePosition()
    {
        GameObject cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
        this.gameObject.transform.position = cameraTemp.transform.position;
    }
    public void CheckBGMusicState()
    {
        if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn)
        {
            // A volume of 0 means none has been recorded yet, so 0.3 is used; otherwise the level
            // last stored by ChangePositionAndLoud, such as 0.4, is restored.
            if (this.volume == 0)
            {
                audioSrc.volume = 0.3f;
            }
            else
            {
                audioSrc.volume = volume;
            }

        }
        else
        {
            audioSrc.volume = 0;
        }
    }
}
