/*
 * Plays background music and sound effects through AudioSource components that Awake adds to one
 * game object, which callers reach through the Instance singleton. Clips are loaded from Resources
 * into two parallel lists, so a name's index in _audioClipNames picks the clip at the same index
 * in _audioClips. One looping source carries the main music, a second a special looping track, a
 * third a special effect, and ten more form a rotating pool for overlapping effects. A persisted
 * on/off flag gates the playback methods: while it is off, they return without touching any
 * source.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Cached singleton, filled by the Instance getter either from an object already in the scene
    /// or from a newly spawned prefab.
    /// </summary>
    private static AudioManager _instance;
    private bool _sound;
    private AudioSource _bgmSource;
    private AudioSource _bgmSpSource;
    private AudioSource _sfxSpSource;
    private AudioSource[] _sfxSources;
    private List<AudioClip> _audioClips;
    private List<string> _audioClipNames;
    /// <summary>
    /// Records that the main music was paused rather than stopped, so ResumeBgm and PlayBgm know
    /// when calling Play should continue the current clip.
    /// </summary>
    private bool _bgmPaused;
    /// <summary>
    /// Next pool slot for PlaySfx and RandomizeSfx, kept within 0..9 by wrapping back to 0 after
    /// each use.
    /// </summary>
    private int _sfxIndex;
    /// <summary>
    /// Set by PlaySfxSp and cleared only by StopSfxSp, so it stays true after the clip ends and
    /// playing it again needs StopSfxSp first.
    /// </summary>
    private bool _sfxSpPlaying;
    
    private static string KEY_SOUND = "KEY_SOUND";
    
    /// <summary>
    /// Bounds for the random pitch in RandomizeSfx; the defaults vary pitch by up to 5% either way.
    /// </summary>
    public float _lowPitchRange = .95f;
    public float _highPitchRange = 1.05f;
    
    public static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
            }
            
            // The prefab is loaded and kept across scene loads only when no AudioManager exists in
            // the scene; an instance found in the scene is returned as is, without
            // DontDestroyOnLoad.
            if (_instance == null)
            {
                Debug.Log("Could not locate an AudioManager object. AudioManager will generated automaticly.");
                GameObject prefab = Resources.Load("Prefabs/AudioManager") as GameObject;
                GameObject instance = Instantiate(prefab) as GameObject;
                DontDestroyOnLoad(instance);
                
                if (instance.GetComponent<AudioManager>() != null)
                {
                    _instance = instance.GetComponent<AudioManager>();
                }
                else
                {
                    Debug.Log("Error to get AudioManager component.");
                }
            }
            
            return _instance;
        }
    }
    
    void Awake()
    {
        // A missing preference reads as 1, so sound starts enabled on the first run.
        _sound       = PlayerPrefs.GetInt(KEY_SOUND, 1) == 1 ? true : false;
        
        _bgmSource   = gameObject.AddComponent<AudioSource>();
        _bgmSource.loop = true;
        _bgmSource.playOnAwake = true;
        
        _bgmSpSource = gameObject.AddComponent<AudioSource>();
        _bgmSpSource.loop = true;
        _bgmSpSource.playOnAwake = false;
        
        _sfxSpSource = gameObject.AddComponent<AudioSource>();
        _sfxSpSource.loop = false;
        _sfxSpSource.playOnAwake = false;
        
        // allow 10 sfx at the same time
        _sfxSources = new AudioSource[10];
        // All pool sources sit on this same game object, and PlaySfx takes them in turn, so an
        // eleventh effect started while ten are playing cuts off the oldest slot.
        for (int i=0; i < _sfxSources.Length; i++)
        {
            _sfxSources[i] = gameObject.AddComponent<AudioSource>();
            _sfxSources[i].loop = false;
            _sfxSources[i].playOnAwake = false;
        }
        
        _audioClips = new List<AudioClip>();
        _audioClipNames = new List<string>();
        _bgmPaused = false;
        _sfxIndex  = 0;
        _sfxSpPlaying = false;
    }
    
    #region Sound on/off
    
    public bool GetSound()
    {
        return _sound;
    }
    
    public void SetSound(bool pEnable)
    {
        _sound = pEnable;
        
        // Stored as 1 or 0 to match the read in Awake; Save writes the preference out at once.
        PlayerPrefs.SetInt(KEY_SOUND, _sound ? 1 : 0);
        PlayerPrefs.Save();
    }
    
    #endregion
    
    #region Audio Clips
    
    public void LoadAudioClip(string pPath, string pFile)
    {
        // Path and file are joined directly, so pPath must end with its separator, e.g. "Sounds/"
        // + "jump" loads Resources/Sounds/jump.
        AudioClip audioClip = Resources.Load<AudioClip>(pPath + pFile);
        
        // Adding to both lists together keeps their indexes aligned; loading the same name twice
        // adds a second entry, and lookups by name find the first one.
        _audioClips.Add(audioClip);
        _audioClipNames.Add(pFile);
    }
    
    public void LoadBgmSpAudioClip(string pPath, string pFile)
    {
        AudioClip audioClip = Resources.Load<AudioClip>(pPath + pFile);
        
        _bgmSpSource.clip = audioClip;
    }
    
    public void LoadSfxSpAudioClip(string pPath, string pFile)
    {
        AudioClip audioClip = Resources.Load<AudioClip>(pPath + pFile);
        
        _sfxSpSource.clip = audioClip;
    }
    
    #endregion
    
    public void PauseAllSounds()
    {
        if (!_sound)
        {
            return;
        }
        
        PauseBgm();
    }
    
    public void ResumeAllSounds()
    {
        if (!_sound)
        {
            return;
        }
        
        ResumeBgm();
    }
    
    public void StopAllSounds()
    {
        if (!_sound)
        {
            return;
        }
        
        // Stops the main music and clears every pool source but leaves the two special sources
        // alone; PauseAllSounds and ResumeAllSounds act only on the main music.
        StopBgm();
        
        foreach (AudioSource source in _sfxSources)
        {
            source.Stop();
            source.clip = null;
        }
    }
    
    #region Control Bgm
    
    /*
     * main BGM (loop)
     */
    public void PlayBgm(string pClipName, bool pLoop = true)
    {
        if (!_sound)
        {
            return;
        }
        
        // IndexOf returns -1 for a name that was never loaded, and indexing the list with -1
        // throws ArgumentOutOfRangeException.
        AudioClip clip = _audioClips[_audioClipNames.IndexOf(pClipName)];
        PlayBgm(clip, pLoop);
    }
    
    public void PlayBgm(AudioClip clip, bool pLoop = true)
    {
        if (!_sound)
        {
            return;
        }
        
        // Asking for the clip that is already set does not restart it: a paused track resumes, a
        // playing one continues, and pLoop is not applied.
        if (_bgmSource.clip == clip)
        {
            if (_bgmPaused)
            {
                ResumeBgm();
            }
            
            return;
        }
        
        _bgmSource.clip = clip;
        _bgmSource.loop = pLoop;
        
        _bgmSource.Play();
        _bgmPaused = false;
    }
    
    public void PauseBgm()
    {
        if (!_sound)
        {
            return;
        }
        
        _bgmSource.Pause();
        _bgmPaused = true;
    }
    
    public void ResumeBgm()
    {
        // Only a pause made by PauseBgm is resumed; after StopBgm the flag is false and the clip
        // is cleared, so this returns.
        if (!_sound || !_bgmPaused)
        {
            return;
        }
        
        _bgmSource.Play();
        _bgmPaused = false;
    }
    
    public void StopBgm()
    {
        if (!_sound)
        {
            return;
        }
        
        _bgmSource.Stop();
        // Clearing the clip means a later PlayBgm with the same clip starts over instead of
        // matching the same-clip check and returning.
        _bgmSource.clip = null;
        _bgmPaused = false;
    }
    
    /*
     * special BGM (loop)
     */
    public void PlayBgmSp()
    {
        if (!_sound)
        {
            return;
        }
        
        _bgmSpSource.Play();
    }
    
    public void StopBgmSp()
    {
        if (!_sound)
        {
            return;
        }
        
        _bgmSpSource.Stop();
    }
    
    #endregion
    
    #region Control Sfx
    
    public void PlaySfx(string pClipName, float pDelay=0)
    {
        if (!_sound)
        {
            return;
        }
        
        AudioClip clip = _audioClips[_audioClipNames.IndexOf(pClipName)];
        PlaySfx(clip, pDelay);
    }
    
    public void PlaySfx(AudioClip pClip, float pDelay=0)
    {
        if (!_sound)
        {
            return;
        }
        
        // With _sfxIndex at 9, this call uses source 9 and the index wraps to 0, so the next
        // effect replaces whatever source 0 is playing.
        AudioSource source = _sfxSources[_sfxIndex];
        source.clip = pClip;
        source.PlayDelayed(pDelay);
        
        _sfxIndex++;
        if (_sfxIndex >= _sfxSources.Length)
        {
            _sfxIndex = 0;
        }
    }
    
    /*
     * special SFX
     */
    public void PlaySfxSp()
    {
        if (!_sound || _sfxSpPlaying)
        {
            return;
        }
        
        _sfxSpSource.Play();
        _sfxSpPlaying = true;
    }
    
    public void PauseSfxSp()
    {
        if (!_sound || !_sfxSpPlaying)
        {
            return;
        }
        
        // Pausing leaves _sfxSpPlaying true, so ResumeSfxSp can continue the clip from where it
        // stopped.
        _sfxSpSource.Pause();
    }
    
    public void ResumeSfxSp()
    {
        if (!_sound || !_sfxSpPlaying)
        {
            return;
        }
        
        _sfxSpSource.Play();
    }
    
    public void StopSfxSp()
    {
        if (!_sound || !_sfxSpPlaying)
        {
            return;
        }
        
        _sfxSpSource.Stop();
        _sfxSpPlaying = false;
    }
    
    /*
     * special method
     */
    public void RandomizeSfx(params AudioClip[] clips)
    {
        if (!_sound)
        {
            return;
        }
        
        // The int overload excludes its upper bound, so the index runs 0..clips.Length-1; with no
        // clips the index is 0 and clips[0] throws.
        int randomIndex = Random.Range(0, clips.Length);
        float pitch     = Random.Range(_lowPitchRange, _highPitchRange);
        
        AudioSource source = _sfxSources[_sfxIndex];
        // The pitch is set on the pool source itself and stays on that slot until it is set again.
        source.pitch = pitch;
        source.clip = clips[randomIndex];
        source.Play();
        
        _sfxIndex++;
        if (_sfxIndex >= _sfxSources.Length)
        {
            _sfxIndex = 0;
        }
    }
    
    #endregion
}
