/*
 * Routes playback requests to AudioManager after turning a file name into a Resources path under
 * Sound/BgMusic, Sound/Effect or Sound/Voice. Music, effects and voice are each gated by their own
 * on/off flag. The instance is created on first use and holds those three flags plus the last
 * background track name, which the OnBgMusic setter reuses to resume music. The PlaySoundEffect
 * pair works differently: it loads the clip itself and plays it on one shared AudioSource, gated
 * only by the global listener volume.
 */
using UnityEngine;

public class AudioPlayer
{
    private static AudioPlayer m_instance;
    /// <summary>
    /// Created on first read as a plain object held in a static field, so its flags and track name
    /// persist across scene loads.
    /// </summary>
    public static AudioPlayer Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AudioPlayer();
            }
            return m_instance;
        }
    }

    public bool OnBgMusic
    {
        get { return m_onBgMusic; }
        // Turning on replays bgMusicName, the name recorded by the latest PlayBgMusic call, so
        // music resumes without the caller naming the track. Turning off only stops playback and
        // keeps the name.
        set
        {
            m_onBgMusic = value;
            if (!m_onBgMusic)
            {
                AudioManager.Instance.StopBgMusic();
            }
            else
            {
                PlayBgMusic(bgMusicName);
            }
        }
    }
    private bool m_onBgMusic = true;

    /// <summary>
    /// Checked by PlaySound and PlayMusic only; the stop and length methods and the PlaySoundEffect
    /// pair ignore it.
    /// </summary>
    public bool OnSound
    {
        get { return m_onSound; }
        set { m_onSound = value; }
    }
    private bool m_onSound = true;

    /// <summary>
    /// Checked by PlayVoice and PlayEnglishVoice; StopVoice and GetVoiceLength ignore it.
    /// </summary>
    public bool OnVoice
    {
        get { return m_onVoice; }
        set { m_onVoice = value; }
    }
    private bool m_onVoice = true;

    #region ************************************** 路径及基础方法 ***************************************

    protected string GetBgMusicPath(string fileName)
    {
        string path = "Sound/BgMusic/" + fileName;
        return path;
    }

    protected string GetVoicePath(string fileName, string lan)
    {
        // The folder from LanguageManager is used unless lan is given. For example, lan "fr" with
        // fileName "hi" gives "Sound/Voice/fr/hi".
        string voiceFile = LanguageManager.instance.GetVoiceFolder();

        if (lan.Length > 0)
        {
            voiceFile = lan + "/";
        }
        string path = "Sound/Voice/" + voiceFile + fileName;
        return path;
    }

    protected string GetSoundEffectPath(string fileName)
    {
        string path = "Sound/Effect/" + fileName;
        return path;
    }

    #endregion

    #region ***************** 背景音乐 *********************


    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayBgMusic(string fileName)
    {
        // The name is stored even while music is off, so enabling OnBgMusic later starts this
        // track.
        bgMusicName = fileName;
        if (OnBgMusic)
        {
            string path = GetBgMusicPath(fileName);
            AudioManager.Instance.PlayBgMusic(path, true);
        }
    }
    private string bgMusicName = "";

    /// <summary>
    /// Looping clips come from the effect folder and are gated by OnSound, not OnBgMusic.
    /// </summary>
    public void PlayMusic(string fileName, float volume = 1, bool isLoop = true, bool dontDestroy = false)
    {
        if (!OnSound)
        {
            return;
        }
        string path = GetSoundEffectPath(fileName);
        AudioManager.Instance.PlayMusic(path, volume, isLoop, dontDestroy);
    }

	public void StopMusicByPath(string fileName)
    {
        string path = GetSoundEffectPath(fileName);
        AudioManager.Instance.StopMusicByPath(path);
    }
    #endregion


    #region ***************** 音效 *********************

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="fileName">音效名称</param>
    /// <param name="volume">声量</param>
    /// <param name="delay">延迟播放时间</param>
    public void PlaySound(string fileName, float volume = 1, float delay = 0)
    {
        if (!OnSound)
        {
            return;
        }
        string path = GetSoundEffectPath(fileName);
        // The last argument is true here but false in PlayVoice; its effect is decided inside
        // AudioManager.
        AudioManager.Instance.PlaySoundEffect(path, volume, delay, true);
    }
    /// <summary>
    /// 获取音效时长
    /// </summary>
    public float GetSoundLength(string fileName)
    {
        // Not gated by OnSound, so a length is returned even while sound is off.
        string path = GetSoundEffectPath(fileName);
        return AudioManager.Instance.GetSoundLength(path);
    }
    /// <summary>
    /// 停止音效
    /// </summary>
    /// <param name="fileName">音效名称</param>
    public void StopSound(string fileName)
    {
        string path = GetSoundEffectPath(fileName);
        AudioManager.Instance.StopSoundEffect(path);
    }

    #endregion

    #region ***************** 语音 *********************


    /// <summary>
    /// 获取语音时间
    /// </summary>
    public float GetVoiceLength(string fileName, string lan = "")
    {
        string path = GetVoicePath(fileName, lan);
        Debug.Log("path: " + path);
        return AudioManager.Instance.GetSoundLength(path);
    }
    /// <summary>
    /// 播放语音
    /// </summary>
    /// <param name="fileName">音效名称</param>
    /// <param name="volume">声量</param>
    /// <param name="delay">延迟播放时间</param>
    public void PlayVoice(string fileName, string lan = "", float volume = 1, float delay = 0)
    {
        if (!OnVoice)
        {
            return;
        }
        // Uses the same path rule as GetVoiceLength and StopVoice, so a voice started with a given
        // lan must be stopped with that same lan.
        string path = GetVoicePath(fileName, lan);
        Debug.Log("path: " + path);
        AudioManager.Instance.PlaySoundEffect(path, volume, delay, false);
    }


    /// <summary>
    /// 播放英文语音
    /// </summary>
    public void PlayEnglishVoice(string filename)
    {
        // Builds the same path that PlayVoice(filename, "English") would, always at full volume
        // and with no delay.
        string voicefile = "Sound/Voice/English/" + filename;
        if (OnVoice)
        {
            AudioManager.Instance.PlaySoundEffect(voicefile, 1, 0, false);
        }
    }

    /// <summary>
    /// 停止语音
    /// </summary>
    /// <param name="fileName">音效名称</param>
    public void StopVoice(string fileName, string lan = "")
    {
        // Stopped whether voice is on or off, since a voice may have started before it was turned off.
        string path = GetVoicePath(fileName, lan);
        Debug.Log("path: " + path);
        AudioManager.Instance.StopSoundEffect(path);
    }
    #endregion

    public void PlayUIButtonSound()
    {
        PlaySound("button");
    }

    public void PlayWrongButtonSound()
    {
        PlaySound("wrong1");
    }

    public void PlaySoundEffect(string soundname, float volume = 1, float delay = 0)
    {
        // Ignores OnSound; the only gate is a near-silent global listener volume.
        if (AudioListener.volume < 0.01f)
        {
            return;
        }
        string path = GetSoundEffectPath(soundname);

        // Loaded from Resources on every call, and the clip is renamed to its path before playing.
        AudioClip clip = Resources.Load(path) as AudioClip;
        if (clip)
        {
            clip.name = path;
            PlaySoundEffect(clip, volume, delay);
        }
        else
        {
            Debug.LogWarning("Sound not found: " + path);
        }
    }

    public void PlaySoundEffect(AudioClip clip, float volume = 1, float delay = 0)
    {
        if (clip == null || AudioListener.volume < 0.01f)
        {
            return;
        }
        Transform root = PluginManager.Instance.transform;
        // One shared child of PluginManager carries the AudioSource. It is created on first use at
        // the main camera position and reused afterwards.
        Transform player = root.Find("SpecilSoundPlayer");
        if (player == null)
        {
            GameObject target_obj = new GameObject(clip.name)
            {
                name = "SpecilSoundPlayer",
                transform =
                {
                    parent = PluginManager.Instance.transform,
                    position = Camera.main.transform.position
                }
            };

            player = target_obj.transform;
            player.gameObject.AddComponent<AudioSource>();
        }

        AudioSource source = player.GetComponent<AudioSource>();
        // While the shared source is still playing, the new clip is dropped rather than queued or
        // overlapped.
        if (!source.isPlaying)
        {
            source.loop = false;
            source.volume = volume;
            source.clip = clip;
            source.Play();
        }
    }
}
