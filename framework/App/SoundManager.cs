using hcore;
using UnityEngine;

/// <summary>
/// Background music from the Sound table, played on the framework's hidden object, and the system
/// volume, which is kept in PlayerPrefs and announced with E_SystemVolumnChanged.
/// </summary>
public class SoundManager
{
    public static SoundManager Instance
    {
        get { return Singleton<SoundManager>.instance; }
    }

    float _systemVolumn = PlayerPrefs.GetFloat("SystemVolumn", 1f);
    AudioSource _bgSource;
    Table_Sound _bgSound;

    public float SystemVolumn
    {
        get { return _systemVolumn; }
        set
        {
            _systemVolumn = value;
            PlayerPrefs.SetFloat("SystemVolumn", value);
            if (_bgSource != null && _bgSound != null)
            {
                _bgSource.volume = _bgSound.Volume * value;
            }
            EventManager.DispatchEvent(new E_SystemVolumnChanged(value));
        }
    }

    /// <summary>
    /// Plays the Sound table row id as background music; id 0, or the id already playing, resumes
    /// the current music.
    /// </summary>
    public void PlayBGMusic(int id = 0)
    {
        if (id == 0 || (_bgSound != null && _bgSound.Id == id && _bgSource != null))
        {
            if (_bgSource != null && _bgSource.clip != null && !_bgSource.isPlaying)
            {
                _bgSource.Play();
            }
            return;
        }
        Table_Sound sound = Table_Sound.getById(id);
        if (sound == null)
        {
            LogSystem<FrameworkLog>.Error("SoundManager.PlayBGMusic: no sound " + id);
            return;
        }
        if (_bgSource == null)
        {
            _bgSource = FrameworkRunner.Ensure().gameObject.AddComponent<AudioSource>();
        }
        _bgSound = sound;
        _bgSource.clip = Resources.Load<AudioClip>(sound.FullPathName);
        _bgSource.loop = sound.IsLoop;
        _bgSource.volume = sound.Volume * _systemVolumn;
        _bgSource.Play();
    }

    public void PauseBGMusic()
    {
        if (_bgSource != null)
        {
            _bgSource.Pause();
        }
    }
}
