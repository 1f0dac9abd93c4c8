/*
 * Plays sound by Resources path through AudioSources that are children of one manager object. The
 * manager is made on first use of Instance and kept across scenes. Background music has a single
 * source that remembers its path. Other music and effects get one source per path, cached in
 * dictionaries and reused, so replaying a path restarts its own source rather than layering a
 * second one. Clips are loaded again on every play, and a missing clip logs a warning and plays
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Plays clips by Resources path: one source for the background music, one for each music or effect
// path. Kept across scenes.
public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;
    public static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // AddComponent runs Awake at once, so bgSource exists before Instance returns.
                _instance = new GameObject("AudioManager").AddComponent<AudioManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    private AudioSource bgSource;
    private string bgPath;
    private Dictionary<string, AudioSource> musics = new Dictionary<string, AudioSource>();
    private Dictionary<string, AudioSource> effects = new Dictionary<string, AudioSource>();
    private string voicePath;

    void Awake()
    {
        bgSource = NewSource("BgMusic");
    }

    AudioSource NewSource(string name)
    {
        GameObject go = new GameObject(name);
        // A source made here is parented to the manager, so it is kept across scenes along with
        // it.
        go.transform.SetParent(transform);
        AudioSource source = go.AddComponent<AudioSource>();
        source.playOnAwake = false;
        return source;
    }

    AudioClip LoadClip(string path)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (clip == null)
        {
            Debug.LogWarning("Sound not found: " + path);
        }
        return clip;
    }

    // The track already playing goes on without a restart.
    public void PlayBgMusic(string path, bool loop)
    {
        // A stopped or finished track with the same path is loaded and started again.
        if (bgSource.isPlaying && bgPath == path) return;
        AudioClip clip = LoadClip(path);
        if (clip == null) return;
        bgPath = path;
        bgSource.clip = clip;
        bgSource.loop = loop;
        bgSource.Play();
    }

    public void StopBgMusic()
    {
        bgSource.Stop();
    }

    // Music not kept plays from an object of the scene, and ends with it.
    public void PlayMusic(string path, float volume, bool isLoop, bool dontDestroy)
    {
        AudioClip clip = LoadClip(path);
        if (clip == null) return;
        AudioSource source;
        // A destroyed component compares equal to null in Unity, so a source whose scene object
        // went away with its scene is made afresh and its dictionary entry replaced.
        if (!musics.TryGetValue(path, out source) || source == null)
        {
            source = dontDestroy ? NewSource(path) : new GameObject(path).AddComponent<AudioSource>();
            musics[path] = source;
        }
        source.clip = clip;
        source.volume = volume;
        source.loop = isLoop;
        source.Play();
    }

    public void StopMusicByPath(string path)
    {
        AudioSource source;
        if (musics.TryGetValue(path, out source) && source != null)
        {
            source.Stop();
        }
    }

    // isSound tells an effect (true) from a voice (false); a new voice cuts off the one speaking.
    public void PlaySoundEffect(string path, float volume = 1, float delay = 0, bool isSound = true)
    {
        AudioClip clip = LoadClip(path);
        if (clip == null) return;
        if (!isSound)
        {
            // The previous voice is stopped by its path before the new path is recorded. A voice
            // that repeats the same path is stopped, then played again from the start.
            if (voicePath != null) StopSoundEffect(voicePath);
            voicePath = path;
        }
        AudioSource source;
        if (!effects.TryGetValue(path, out source))
        {
            source = NewSource(path);
            effects[path] = source;
        }
        source.clip = clip;
        source.volume = volume;
        source.loop = false;
        if (delay > 0)
        {
            // Each delayed call starts its own coroutine. Two calls within the delay therefore
            // both call Play on the same source, and the second restarts it.
            StartCoroutine(PlayLater(source, delay));
        }
        else
        {
            source.Play();
        }
    }

    IEnumerator PlayLater(AudioSource source, float delay)
    {
        yield return new WaitForSeconds(delay);
        source.Play();
    }

    public void StopSoundEffect(string path)
    {
        AudioSource source;
        if (effects.TryGetValue(path, out source))
        {
            source.Stop();
        }
    }

    // 0 when the clip is missing.
    public float GetSoundLength(string path)
    {
        // The clip is loaded only to read its length in seconds; a missing path also logs a
        // warning.
        AudioClip clip = LoadClip(path);
        return clip == null ? 0 : clip.length;
    }
}
