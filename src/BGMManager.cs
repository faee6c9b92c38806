using UnityEngine;

/// <summary>
/// Music player the game scripts call. It plays through AudioManager's music source and clip
/// loading; like AudioManager it is a persistent singleton made on first use.
/// </summary>
public class BGMManager : MonoBehaviour
{
    private static BGMManager sInstance = null;
    private float volume = 1f;

    public static BGMManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                new GameObject("_BGMManager").AddComponent<BGMManager>();
            }
            return sInstance;
        }
    }

    public AudioSource AUDIOSOURCE
    {
        get { return AudioManager.Instance.bgmSource; }
    }

    /// <summary>
    /// Volume for the music that plays next, applied to the playing music at once.
    /// </summary>
    public float masterVolume
    {
        get { return volume; }
        set
        {
            volume = value;
            AUDIOSOURCE.volume = value;
        }
    }

    private void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void PlayBGM(string name)
    {
        AudioManager.Instance.PlayBGM(name, volume);
    }

    public void StopBGM()
    {
        AudioManager.Instance.StopBGM();
    }

    public void PauseBGM()
    {
        AudioManager.Instance.PauseBGM();
    }

    /// <summary>
    /// True when there is music to go on with (a clip that is playing or paused), which is resumed;
    /// false when there is none.
    /// </summary>
    public bool UnPauseBGM()
    {
        if (AUDIOSOURCE.clip == null || (!AUDIOSOURCE.isPlaying && AUDIOSOURCE.time == 0f))
        {
            return false;
        }
        AudioManager.Instance.UnPauseBGM();
        return true;
    }
}
