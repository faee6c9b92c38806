/*
 * Lazily created, scene-persistent singleton that loads audio clips from Resources by name, caches
 * them in two maps and plays them through one looping background-music source and two effect
 * sources. The Instance getter builds the object tree with three child sources, and adding the
 * component runs Awake. Awake registers the singleton, reuses or recreates each child source, sets
 * priorities and preloads the effect list. The Ready methods fill the caches, and the Play methods
 * load a clip on first use and then play it. The bgmOff and sfxOff flags gate playback;
 * BGMStop/SFXStop set them and BGMStart/SFXStart clear them.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Checked at the start of every PlaySFX call; while true, effects are skipped entirely.
    /// </summary>
    public bool sfxOff = false;
    /// <summary>
    /// While true, PlayBGM still assigns clip and volume but does not start playback, and the
    /// pause, unpause and stop calls return early.
    /// </summary>
    public bool bgmOff = false;

    private static AudioManager sInstance = null;
    public AudioSource sfxSource;
    public AudioSource sfxSource2;
    public AudioSource bgmSource;
    /// <summary>
    /// Caches keyed by resource name. An entry stays once added, so a later Ready call for the same
    /// name with a different volume or priority is ignored and returns false.
    /// </summary>
    private Dictionary<string, Audio> sfxMap;
    private Dictionary<string, Audio> bgmMap;

    public static AudioManager Instance
    {
        get
        {
            // AddComponent below runs Awake synchronously, and Awake assigns sInstance, so the
            // return value is set by the time this getter returns.
            if (sInstance == null)
            {
                GameObject audioManagerObj      = new GameObject("_AudioMananger");
                GameObject sfxSourceObject      = new GameObject("_SFXSource");
                GameObject sfxSourceObject2     = new GameObject("_SFXSource2");
                GameObject bgmSourceObject      = new GameObject("_BGMSource");

                sfxSourceObject.transform.SetParent(audioManagerObj.transform);
                sfxSourceObject2.transform.SetParent(audioManagerObj.transform);
                bgmSourceObject.transform.SetParent(audioManagerObj.transform);

                AudioSource sfxAudioSource  = sfxSourceObject.AddComponent<AudioSource>();
                AudioSource sfxAudioSource2 = sfxSourceObject2.AddComponent<AudioSource>();
                AudioSource bgmAudioSource  = bgmSourceObject.AddComponent<AudioSource>();

                sfxAudioSource.playOnAwake  = false;
                sfxAudioSource2.playOnAwake = false;
                bgmAudioSource.playOnAwake  = false;
                bgmAudioSource.loop         = true;

                audioManagerObj.AddComponent<AudioManager>();
            }
            return sInstance;
        }
    }
    private void Awake()
    {
        // A second AudioManager, such as one placed in a later scene, destroys its own GameObject
        // so only the first one stays.
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this.gameObject);

            // Looks up children by the same names the Instance getter creates, so a getter-built
            // object reuses its sources while a component added any other way gets new ones.
            Transform sfxTransform  = transform.Find("_SFXSource");
            Transform sfxTransform2 = transform.Find("_SFXSource2");
            Transform bgmTransform  = transform.Find("_BGMSource");

            if (sfxTransform == null)
            {
                GameObject sfxObject = new GameObject("_SFXSource");
                sfxObject.transform.SetParent(transform);
                sfxSource = sfxObject.AddComponent<AudioSource>();
                sfxSource.playOnAwake = false;

            }
            else
            {
                sfxSource = sfxTransform.GetComponent<AudioSource>();
                sfxSource.playOnAwake = false;
            }

            if(sfxTransform2 == null)
            {
                GameObject sfxObject = new GameObject("_SFXSource2");
                sfxObject.transform.SetParent(transform);
                sfxSource2 = sfxObject.AddComponent<AudioSource>();
                sfxSource2.playOnAwake = false;
            }
            else
            {
                sfxSource2 = sfxTransform2.GetComponent<AudioSource>();
                sfxSource2.playOnAwake = false;
            }

            if (bgmTransform == null)
            {
                GameObject bgmObject = new GameObject("_BGMSource");
                bgmObject.transform.SetParent(transform);
                bgmSource = bgmObject.AddComponent<AudioSource>();
                bgmSource.playOnAwake = false;
                bgmSource.loop        = true;
            }
            else
            {
                bgmSource = bgmTransform.GetComponent<AudioSource>();
                bgmSource.playOnAwake = false;
                bgmSource.loop        = true;
            }

            // Lower values are more important in Unity's voice limiting (0 highest, 256 lowest).
            // Background music is therefore kept longest, and the second effect source is dropped
            // first when voices run out.
            sfxSource2.priority = 128;
            sfxSource.priority  = 10;
            bgmSource.priority  = 0;

            sfxMap = new Dictionary<string, Audio>();
            bgmMap = new Dictionary<string, Audio>();

            LoadSound();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public bool ReadyBGM(string name, float volume = 1f)
    {
        // Returns true only when a new clip was loaded and cached. An already cached name and a
        // missing resource both give false, so the result does not tell whether the clip is
        // available.
        if (!bgmMap.ContainsKey(name))
        {
            // Loads from a Resources folder; for example, name "battle" loads
            // Resources/Sound/BGM/battle.
            AudioClip audioclip = Resources.Load<AudioClip>("Sound/BGM/" + name);
            if (audioclip != null)
            {
                Audio audio = new Audio();
                audio.clip = audioclip;
                audio.volume = volume;
                bgmMap.Add(name, audio);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The priority picks the source PlaySFX uses: 1 sends the clip to sfxSource and 2 (the
    /// default) to sfxSource2. Any other value is cached but never played.
    /// </summary>
    public bool ReadySFX(string name, float volume = 1f,int priority = 2)
    {
        if (!sfxMap.ContainsKey(name))
        {
            AudioClip audioclip = Resources.Load<AudioClip>("Sound/SFX/" + name);
            if (audioclip != null)
            {
                Audio audio = new Audio();
                audio.clip = audioclip;
                audio.volume = volume;
                audio.priority = priority;
                sfxMap.Add(name, audio);
                return true;
            }
        }
        return false;
    }

    public void PlayBGM(string name)
    {
        // On first use the clip is loaded at volume 1. If the resource is missing, nothing changes
        // and the current music keeps playing.
        if (!bgmMap.ContainsKey(name))
        {
            if (ReadyBGM(name))
            {
                bgmSource.clip    = bgmMap[name].clip;
                bgmSource.volume  = bgmMap[name].volume;

            // Clip and volume are assigned before this check, so BGMStart can later play the music
            // chosen while it was off.
            if (bgmOff)
                return;

                bgmSource.Play();
            }
        }
        else
        {
            bgmSource.clip = bgmMap[name].clip;
            bgmSource.volume = bgmMap[name].volume;

            if (bgmOff)
                return;

            bgmSource.Play();
        }
    }

    /// <summary>
    /// The volume applies to this playback only; the volume cached in bgmMap stays as loaded.
    /// </summary>
    public void PlayBGM(string name, float volume)
    {
        if (!bgmMap.ContainsKey(name))
        {
            if (ReadyBGM(name))
            {
                bgmSource.clip   = bgmMap[name].clip;
                bgmSource.volume = volume;

                if (bgmOff)
                    return;

                bgmSource.Play();
            }
        }
        else
        {
            bgmSource.clip = bgmMap[name].clip;
            bgmSource.volume = volume;

            if (bgmOff)
                return;

            bgmSource.Play();
        }
    }

    public void PlaySFX(string name)
    {
        // Checked before loading, so a name first requested while effects are off is not cached
        // until a later call.
        if (sfxOff)
            return;

        if (!sfxMap.ContainsKey(name))
        {
            if (ReadySFX(name))
            {
                // PlayOneShot layers clips on the same source, so overlapping effects on one
                // source do not cut each other off. The cached volume scales each shot.
                switch (sfxMap[name].priority)
                {
                    case 1:
                        sfxSource.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                        break;
                    case 2:
                        sfxSource2.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                        break;
                }
            }
        }
        else
        {
            switch (sfxMap[name].priority)
            {
                case 1:
                    sfxSource.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                    break;
                case 2:
                    sfxSource2.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                    break;
            }
        }
    }

    public void PauseBGM()
    {
        if (bgmOff)
            return;

        if (bgmSource.isPlaying)
        {
            bgmSource.Pause();
        }
    }

    public void UnPauseBGM()
    {
        if (bgmOff)
            return;

        // isPlaying is false while paused, but also when the source was stopped or never started.
        if (!bgmSource.isPlaying)
        {
            bgmSource.UnPause();
        }
    }

    public void StopBGM(string name)
    {
        if (bgmOff)
            return;

        // Stops only when the named track is the one playing. An unknown name or a different
        // current clip leaves the music untouched.
        if (bgmMap.ContainsKey(name))
        {
            if (bgmSource.clip == bgmMap[name].clip && bgmSource.isPlaying)
            {
                bgmSource.Stop();
            }
            else
            {
                return;
            }
        }
    }

    public void StopBGM()
    {
        if (bgmOff)
            return;

        if (bgmSource.isPlaying)
        {
            bgmSource.Stop();
        }
    }

    public void BGMStop()
    {
        // Stops regardless of the flag and then sets it, unlike StopBGM, which returns early while
        // bgmOff is set.
        bgmSource.Stop();
        bgmOff = true;
    }

    public void SFXStop()
    {
        // Only sfxSource is stopped; one-shots already playing on sfxSource2 run to their end.
        sfxSource.Stop();
        sfxOff = true;
    }

    public void BGMStart()
    {
        // Restarts the last assigned clip, including one set by PlayBGM while music was off.
        if (bgmSource.clip != null)
            bgmSource.Play();
        
        bgmOff = false;
    }

    public void SFXStart()
    {
        sfxOff = false;
    }

    private void LoadSound()
    {
        // Preloads at startup so that first playback does not wait on Resources.Load. The two
        // entries at 0.5 play quieter, and every entry uses priority 2, which routes to
        // sfxSource2.
        ReadySFX("enemy_cutting",           1f, 2);
        ReadySFX("enemy_eye_explo",         1f, 2);
        ReadySFX("enemy_eye_laser",         1f, 2);
        ReadySFX("enemy_hit",               1f, 2);
        ReadySFX("player_attack",           0.5f, 2);
        ReadySFX("player_fever",            1f, 2);
        ReadySFX("player_hit",              0.5f, 2);
        ReadySFX("player_whoosh",           1f, 2);
        ReadySFX("player_whoosh2",          1f, 2);
        ReadySFX("player_whoosh3",          1f, 2);
        ReadySFX("slime_hit01",             1f, 2);
        ReadySFX("ui_action_click",         1f, 2);
        ReadySFX("ui_btn_click",            1f, 2);
        ReadySFX("ui_chain_03",             1f, 2);
        ReadySFX("ui_chain_04",             1f, 2);
        ReadySFX("ui_chain_unlock",         1f, 2);
        ReadySFX("ui_chain_unlock02",       1f, 2);
        ReadySFX("ui_gacha_chest_open",     1f, 2);
        ReadySFX("ui_gacha_chest_shake",    1f, 2);
        ReadySFX("ui_gacha_open_beam",      1f, 2);
        ReadySFX("ui_select_sword_normal",  1f, 2);
        ReadySFX("ui_select_sword_unique",  1f, 2);
        ReadySFX("ui_setting",              1f, 2);
    }

    public static void PlayButtonClick()
    {
        // Goes through Instance, so the manager is created if none exists yet.
        AudioManager.Instance.PlaySFX("ui_btn_click");
    }
}
