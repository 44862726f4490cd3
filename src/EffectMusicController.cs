/*
 * Plays one-shot sound effects, including a button click clip loaded from Resources, through a
 * single AudioSource that persists across scene loads. Its Instance getter and Awake keep the
 * first component as the singleton, and later copies destroy themselves. Each play first moves the
 * object to the tagged main camera's position, so the effect is heard at the camera.
 * CheckSoundEffectState sets the volume from the stored effect on/off state.
 */
using UnityEngine;

public class EffectMusicController : MonoBehaviour
{

    static EffectMusicController instance;
    GameObject cameraTemp;
    AudioSource audioSrc;
    AudioClip buttonAudioClip;

    public static EffectMusicController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(EffectMusicController)) as EffectMusicController;

                if (instance == null)
                {
                    instance = new GameObject("AudioController").AddComponent<EffectMusicController>();
                }
            }

            return instance;
        }
    }

    void Awake()
    {
        cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
        if (instance == null)
        {
            instance = this;
            GameObject.DontDestroyOnLoad(this.gameObject);
            // Only the component that claims the singleton loads the click clip; duplicates are
            // destroyed before reaching Setup.
            buttonAudioClip = (AudioClip)Resources.Load("button_click");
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

    void Setup()
    {
        if (audioSrc == null)
        {
            audioSrc = this.gameObject.GetComponent<AudioSource>();
        }
        if (audioSrc == null)
        {
            audioSrc = this.gameObject.AddComponent<AudioSource>();
            // Unlike the music source, this one is not set to loop, because effects are fired with
            // PlayOneShot.
            audioSrc.playOnAwake = false;
        }

    }

    public void Play(AudioClip clip)
    {
        if (this.camera == null)
        {
            cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
        }
        this.gameObject.transform.position = cameraTemp.transform.position;
        // PlayOneShot lets effects overlap without replacing the source's clip; Stop halts them
        // all at once.
        audioSrc.PlayOneShot(clip);
    }
    public void Stop()
    {
        audioSrc.Stop();
    }

    public void PlayButtonAudio()
    {
        if (this.camera == null)
        {
            cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
        }
        this.gameObject.transform.position = cameraTemp.transform.position;
        audioSrc.PlayOneShot(buttonAudioClip);
    }
    public void CheckSoundEffectState()
    {
        // Turning effects off sets volume 0 rather than disabling the source, so Play and
        // PlayButtonAudio still run, silently.
        if (PlayerPrefsController.Instance.soundEffectState == AudioState.turnOn)
        {
            audioSrc.volume = 0.5f;
        }
        else
        {
            audioSrc.volume = 0;
        }
    }
}
