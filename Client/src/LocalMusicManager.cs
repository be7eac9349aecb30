/*
 * Plays background music from the Table_Music list through an AudioController added to the
 * manager's object, or hands playback to SoundManager when logging in by user name or when the
 * list is empty. Static Init registers the pause, play and volume events. Start plays a first
 * track and chains PlayNext to the controller's end callback, so each finished track starts the
 * next one. _isSystemPlayer records which of the two players PlayNext or PlayMusic last chose, and
 * the pause and play routers use that player. Entering a scene resets list type, play mode and
 * sequence index to their lazy defaults.
 */
using hcore;
using System;
using System.Collections.Generic;
using UnityEngine;

public class VertexIdentity : MonoBehaviour
{
    /// <summary>
    /// Unity does not serialize this field, so every instance starts at -1 whatever saved data
    /// holds.
    /// </summary>
    [NonSerialized]
    public int _Identity = -1;
}

/// <summary>
/// ProtoMember numbers fix each field's protobuf tag; type holds a MusicType value as an int, which
/// PlayImp compares against.
/// </summary>
public class LocalMusicData
{
    [ProtoMember(1)]
    public string name;						//音乐名字
    [ProtoMember(2)]
    public string path;						//路径
    [ProtoMember(3)]
    public float length;                 
    [ProtoMember(4)]
    public int type;                        //类型

    public LocalMusicData()
    { }

    public LocalMusicData(string name, string path, float length, int type)
    {
        this.name = name;
        this.path = path;
        this.length = length;
        this.type = type;
    }
}

/// <summary>
///  本地音乐管理器
/// </summary>
public class LocalMusicManager : SingletonMonoBehavior<LocalMusicManager>
{
    public enum MusicListType
    {
        None,
        System,
        Local,
        Love,
    }
    public enum MusicPlayType
    {
        None,
        Sequence,
        Random,
        LoopOne,
    }

    /// <summary>
    /// PlayImp matches these values against LocalMusicData.type: 0 is Local, 1 is Bundle and 2 is
    /// Remote.
    /// </summary>
    public enum MusicType
    {
        Local,
        Bundle,
        Remote,
    }

    /// <summary>
    /// 音乐列表类型
    /// </summary>
    private MusicListType _musicListType;
    /// <summary>
    /// None means unset, so the first read after OnEnterSceneComplete resets the field turns it
    /// back into System.
    /// </summary>
    public MusicListType musicListType
    {
        get
        {
            if (_musicListType == MusicListType.None)
            {
                _musicListType = MusicListType.System;
            }
            return _musicListType;
        }
    }

    /// <summary>
    /// 随机播放，单曲循环，或者顺序播放
    /// </summary>
    private MusicPlayType _musicPlayType;
    /// <summary>
    /// None means unset, and the first read stores Random, so the play mode falls back to random
    /// after each scene entry.
    /// </summary>
    public MusicPlayType musicPlayType
    {
        get
        {
            if (_musicPlayType == MusicPlayType.None)
            {
                _musicPlayType = MusicPlayType.Random;
            }
            return _musicPlayType;

        }
    }

    /// <summary>
    /// 系统音乐列表
    /// </summary>
    List<LocalMusicData> _systemMusicList;
    /// <summary>
    /// Built on first access with one entry per Table_Music row, then cached, so later table
    /// changes are not picked up.
    /// </summary>
    public List<LocalMusicData> SystemMusicList
    {
        get
        {
            if (_systemMusicList == null)
            {
                _systemMusicList = new List<LocalMusicData>();

                foreach (KeyValuePair<int, Table_Music> pair in Table_Music.getIdMap())
                {
                    _systemMusicList.Add(new LocalMusicData(pair.Value.Name, pair.Value.Path, pair.Value.Length, pair.Value.Type));
                }
            }
            return _systemMusicList;
        }
    }

    private int _lastMusicIndex = -1;
    /// <summary>
    /// -1 means unset, and a read turns it into 0. After a reset, Sequence mode's ++ reads 0 and
    /// writes 1, so the first sequential track is index 1, or 0 when the list holds one entry.
    /// </summary>
    private int lastMusicIndex
    {
        get
        {
            if (_lastMusicIndex == -1)
            {
                _lastMusicIndex = 0;
            }
            return _lastMusicIndex;
        }
        set
        {
            _lastMusicIndex = value;
        }
    }

    private AudioController _audioController;
    /// <summary>
    /// Created on first use, and the volume is taken from SoundManager only at that moment; later
    /// changes arrive through E_SystemVolumnChanged.
    /// </summary>
    public AudioController audioController
    {
        get
        {
            if (_audioController == null)
            {
                _audioController = gameObject.TryAddComponent<AudioSourceBridge>();
                _audioController.volumn = SoundManager.Instance.SystemVolumn;
            }
            return _audioController;
        }
    }

    private LocalMusicData _musicData;
    public LocalMusicData musicData
    {
        get
        {
            return _musicData;
        }
    }

    /// <summary>
    /// 播放列表
    /// </summary>
    public List<LocalMusicData> MusicList
    {
        // Does not consult musicListType; every list type plays the system list.
        get
        {
            return SystemMusicList;
        }
    }

    /// <summary>
    /// 是否使用系统播放器
    /// </summary>
    private static bool _usePlaySystem = false;
    /// <summary>
    /// True while SoundManager's background music is the active player, false while audioController
    /// is.
    /// </summary>
    private bool _isSystemPlayer = false;

    [InitOnLoad]
    static void Init()
    {
        // With the local player disabled, no handler is registered, so these events have no effect
        // here.
        if (!LogicConst.UseLocalMusicPlayer)
        {
            return;
        }

        EventManager.RegisterEventHandler<E_PauseBGMusic>(evt =>
        {
            _usePlaySystem = true;
            LocalMusicManager.instance.PauseBGMusic();
        });

        EventManager.RegisterEventHandler<E_PlayBGMusic>(evt =>
        {
            _usePlaySystem = false;
            LocalMusicManager.instance.PlayBGMusic();
        });

        EventManager.RegisterEventHandler<E_SystemVolumnChanged>(evt =>
        {
            if (LocalMusicManager.instance != null)
            {
                // Volume changes go straight to the controller, creating it if needed, and only
                // when a manager instance exists.
                LocalMusicManager.instance.audioController.volumn = evt.volumn;
            }
        });
    }

    void Start()
    {
        if (!LogicConst.UseLocalMusicPlayer)
        {
            return;
        }

        // Starts the first track before endCallback is assigned; every later track advances
        // through the callback below.
        PlayNext();

        EventManager.RegisterEventHandler<E_EnterSceneComplete>(OnEnterSceneComplete);

        audioController.endCallback = () =>
       {
           PlayNext();
       };

        // Keeps the manager and its AudioSourceBridge alive across scene loads, so music continues
        // between scenes.
        DontDestroyOnLoad(this.gameObject);
    }
    /// <summary>
    /// 播放下一首
    /// </summary>
    public void PlayNext()
    {
        // User-name login always uses SoundManager track 2 and returns before OnMusicChanged is
        // raised.
        if (LogicConst.LoginByUserName)
        {
            _isSystemPlayer = true;
            SoundManager.Instance.PlayBGMusic(2);
            return;
        }

        List<LocalMusicData> musicList = MusicList;
        if (musicList.Count == 0)
        {
            _isSystemPlayer = true;
            // Empty-list fallback; unlike the user-name case, listeners are still notified below.
            SoundManager.Instance.PlayBGMusic(2);
        }
        else
        {
            _isSystemPlayer = false;
            // Silences SoundManager's music so that only the local controller is heard.
            SoundManager.Instance.PauseBGMusic();

            // LoopOne matches neither branch, so _musicData stays the same and PlayImp replays the
            // current track.
            if (musicPlayType == MusicPlayType.Random)
            {
                _musicData = musicList[RandomUtils.RandomNumber(0, musicList.Count)];
            }
            else if (musicPlayType == MusicPlayType.Sequence)
            {
                ++lastMusicIndex;

                if (lastMusicIndex >= musicList.Count)
                {
                    lastMusicIndex = 0;
                }

                _musicData = musicList[lastMusicIndex];
            }
            PlayImp();
        }
        if (OnMusicChanged != null)
        {
            OnMusicChanged();
        }

    }

    private void PlayBGMusic()
    {
        if (_isSystemPlayer)
        {
            SoundManager.Instance.PlayBGMusic();
        }
        else
        {
            audioController.Play();
        }
    }

    private void PauseBGMusic()
    {
        if (_isSystemPlayer)
        {
            SoundManager.Instance.PauseBGMusic();
        }
        else
        {
            audioController.Pause();
        }

    }
    /// <summary>
    /// Clearing the fields lets the lazy getters restore System, Random and the start index on
    /// their next read.
    /// </summary>
    void OnEnterSceneComplete(E_EnterSceneComplete evt)
    {
        _musicListType = MusicListType.None;
        _musicPlayType = MusicPlayType.None;
        _lastMusicIndex = -1;

        // UIManager stores this flag in its _showRotateWaitingBox field.
        EventManager.DispatchEvent(new E_SetShowRotateWaitingBox(false));
    }

    /// <summary>
    /// Plays the given track directly, bypassing play mode and lastMusicIndex, so Sequence mode
    /// continues from the old index.
    /// </summary>
    public void PlayMusic(LocalMusicData musicData)
    {
        _musicData = musicData;
        _isSystemPlayer = false;

        SoundManager.Instance.PauseBGMusic();
        PlayImp();

        if (OnMusicChanged != null)
        {
            OnMusicChanged();
        }
    }

    /// <summary>
    /// Type MusicType.Local loads a local path, Bundle loads from a bundle and Remote streams from a
    /// remote path; any other type plays nothing.
    /// </summary>
    void PlayImp()
    {
        if (musicData.type == (int)MusicType.Local)
        {
            audioController.PlayLocal(_musicData.path, null);
        }
        else if (musicData.type == (int)MusicType.Bundle)
        {
            audioController.PlayBundle(_musicData.path, null);
        }
        else if (musicData.type == (int)MusicType.Remote)
        {
            audioController.PlayFromRemote(_musicData.path, true, null, true);
        }
    }

    /// <summary> 当前播放的音乐改变时回调 </summary>
    public delegate void OnMusicChangedMethod();
    public OnMusicChangedMethod OnMusicChanged;

    public static string[] MusicPlayTypeName = { "列表循环", "随机播放", "单曲循环" };
}
