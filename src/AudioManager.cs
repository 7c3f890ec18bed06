/*
 * Plays looping background music on the camera object, and one-shot or looping effects on other
 * objects, using clips cached by name. The first Instance access finds the camera, loads every
 * clip listed by DatabaseManager into m_ClipList and reads the volume settings. Until clips are
 * loaded, the one-argument LoadMusicByPath returns null for every name. Each effect object gets
 * its own AudioSource, registered in m_AudioList so that volume, stop and play calls reach all of
 * them. Volumes come from integer preferences used directly as AudioSource volume.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  本类的作用：播放背景音乐，播放游戏特效...
/// </summary>
public class AudioManager
{
    private static AudioSource m_audioMusic;
    private static GameObject m_camera;

    private static AudioManager m_AudioManager = null;
    /// <summary>
    /// Keyed by the object; each entry is the AudioSource this class added to that object.
    /// </summary>
    private static Dictionary<GameObject, AudioSource> m_AudioList = new Dictionary<GameObject, AudioSource>();
    /// <summary>
    /// Keyed by the database AudioName, not the path; the first clip stored under a name is the one
    /// kept.
    /// </summary>
    private static Dictionary<string, AudioClip> m_ClipList = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Integer settings from PlayerPrefs; as volumes, 0 mutes and 1 is full, and PlayerPrefs.GetInt
    /// yields 0 for a missing key.
    /// </summary>
    private static int m_musicvolume;
    private static int m_soundvolume;

    public static AudioManager Instance
    {
        get
        {
            if (m_AudioManager == null)
            {
                m_AudioManager = new AudioManager();
                //初始化
                FindCamera();
                LoadAllMusic();
                InitVolume();
            }
            return m_AudioManager;
        }
    }

    //获取摄像机
    public static void FindCamera()
    {
        // Leaves m_camera null if no object matches that path; PlayMusic retries on each call
        // while it is missing.
        m_camera = GameObject.Find("MoveParent/FlightCamera");
    }

    //加载所有音乐
    public static void LoadAllMusic()
    {
        List<DB_Audio> DBA = DatabaseManager.Instance.GetAudio();
        foreach (DB_Audio dba in DBA)
        {
            LoadMusicByPath(dba.Path, dba.AudioName);
        }
    }

    /// <summary>
    /// Looks up only, so a name that was never loaded gives null.
    /// </summary>
    public static AudioClip LoadMusicByPath(string name)
    {
        if (m_ClipList.ContainsKey(name))
        {
            return m_ClipList[name];
        }
        return null;
    }
    public static AudioClip LoadMusicByPath(string path, string name)
    {
        if (m_ClipList.ContainsKey(name))
        {
            return m_ClipList[name];
        }
        // Cache miss: loads from path; if the asset is not an AudioClip the cast stores null under
        // the name, and later lookups return that null.
        AudioClip _clip = AssetManager.InstantiateObject(path) as AudioClip;
        m_ClipList.Add(name, _clip);
        return _clip;
    }

    public void PlayMusic(string name)
    {
        if (!m_camera)
        {
            FindCamera();
        }
        if (!m_audioMusic)
        {
            // The music source is created once on the camera object and reused for every track.
            m_audioMusic = m_camera.AddComponent<AudioSource>();
        }

        m_audioMusic.clip = LoadMusicByPath(name);
        m_audioMusic.loop = true;
        // A music setting of 1 plays at 0.6 here, while MusicVolume and InitVolume turn the same
        // setting into full volume 1.
        if (m_musicvolume == 1)
        {
            m_audioMusic.volume = 0.6f;
        }
        else
        {
            m_audioMusic.volume = m_musicvolume;
        }
        m_audioMusic.Play();
    }

    public void StopMusic()
    {
        if (m_audioMusic)
        {
            m_audioMusic.Stop();
        }
    }

    //背景音乐
    public static void MusicVolume()
    {
        if (m_audioMusic)
        {
            m_audioMusic.volume = m_musicvolume;
        }
    }

    /// <summary>
    /// Reads both settings and pushes them to the music source and to every registered effect
    /// source.
    /// </summary>
    public static void InitVolume()
    {
        m_musicvolume = PlayerPrefs.GetInt("Music");
        m_soundvolume = PlayerPrefs.GetInt("Sound");
        MusicVolume();
        SetEffectVolume();
    }
    public static void StopEffect()
    {
        foreach (AudioSource value in m_AudioList.Values)
        {
            if (value)
            {
                value.Stop();
            }
        }
    }

    public static void PlayEffect()
    {
        foreach (AudioSource value in m_AudioList.Values)
        {
            if (value)
            {
                value.Play();
            }
        }
    }

    public static void PlayMusic()
    {
        if (m_audioMusic)
        {
            m_audioMusic.Play();
        }
    }

    public void PlayAll()
    {
        PlayMusic();
        PlayEffect();
    }

    public void StopAll()
    {
        StopMusic();
        StopEffect();
    }

    /// <summary>
    /// Stops the first AudioSource found on the object, whether or not it is registered in
    /// m_AudioList.
    /// </summary>
    public void StopOneEffect(GameObject obj)
    {
        if (!obj)
        {
            return;
        }
        AudioSource _source = obj.GetComponent<AudioSource>();
        if (_source)
        {
            _source.Stop();
        }
    }

    //物体必须至少存在一个AudioSource
    //加载特效
    public void PlayEffects(GameObject obj, string name)
    {
        if (!obj)
        {
            return;
        }

        AudioSource _audioSource;
        if (!m_AudioList.ContainsKey(obj))
        {
            _audioSource = obj.AddComponent<AudioSource>();
            m_AudioList.Add(obj, _audioSource);
        }
        else
        {
            _audioSource = m_AudioList[obj];
        }

        _audioSource.minDistance = 500;
        _audioSource.maxDistance = 1000;
        // Effects take the integer setting directly, so this overload plays either silent or at
        // full volume.
        _audioSource.volume = m_soundvolume;
        _audioSource.clip = LoadMusicByPath(name);
        _audioSource.loop = false;
        _audioSource.Play();
    }

    public void PlayEffects(GameObject obj, string name,float volume)
    {
        if (!obj)
        {
            return;
        }

        AudioSource _audioSource;
        if (!m_AudioList.ContainsKey(obj))
        {
            _audioSource = obj.AddComponent<AudioSource>();
            m_AudioList.Add(obj, _audioSource);
        }
        else
        {
            _audioSource = m_AudioList[obj];
        }

        _audioSource.minDistance = 500;
        _audioSource.maxDistance = 1000;
        // The caller's volume is used only while sound is on; a setting of 0 forces silence.
        if (m_soundvolume > 0)
        {
            _audioSource.volume = volume;
        }
        else
        {
            _audioSource.volume = 0;
        }
        _audioSource.clip = LoadMusicByPath(name);
        _audioSource.loop = false;
        _audioSource.Play();
    }

    public void PlaylongEffects(GameObject obj, string name, float volume)
    {
        if (!obj)
        {
            return;
        }

        AudioSource _audioSource;
        if (!m_AudioList.ContainsKey(obj))
        {
            _audioSource = obj.AddComponent<AudioSource>();
            m_AudioList.Add(obj, _audioSource);
        }
        else
        {
            _audioSource = m_AudioList[obj];
        }

        _audioSource.minDistance = 500;
        _audioSource.maxDistance = 1000;
        if (m_soundvolume > 0)
        {
            _audioSource.volume = volume;
        }
        else
        {
            _audioSource.volume = 0;
        }
        _audioSource.clip = LoadMusicByPath(name);
        // Same as the three-argument PlayEffects except that the clip loops until stopped.
        _audioSource.loop = true;
        _audioSource.Play();
    }

    public void PlaylongEffectByObject(GameObject _obj, string name)
    {
        if (!_obj)
        {
            return;
        }

        // An AudioSource already on the object is used as is: its range and volume are left
        // untouched and it is not added to m_AudioList, so the global volume and stop calls skip
        // it.
        AudioSource _audioSource = _obj.GetComponent<AudioSource>();
        if (!_audioSource)
        {
            if (!m_AudioList.ContainsKey(_obj))
            {
                _audioSource = _obj.AddComponent<AudioSource>();
                m_AudioList.Add(_obj, _audioSource);
            }
            else
            {
                _audioSource = m_AudioList[_obj];
            }

            _audioSource.minDistance = 500;
            _audioSource.maxDistance = 1000;
            if (m_soundvolume > 0)
            {
                _audioSource.volume = m_soundvolume;
            }
            else
            {
                _audioSource.volume = 0;
            }
        }
        // An existing clip is kept, so name is ignored once the source has a clip.
        if (!_audioSource.clip)
        {
            _audioSource.clip = LoadMusicByPath(name);
        }
        _audioSource.loop = true;
        _audioSource.playOnAwake = false;
        _audioSource.Play();
    }

    //改变音量
    public static void SetEffectVolume()
    {
        foreach (AudioSource value in m_AudioList.Values)
        {
            if (value)
            {
                value.volume = m_soundvolume;
            }
        }
    }

    /// <summary>
    /// Overrides every registered effect source with the given value, ignoring m_soundvolume; the
    /// next SetEffectVolume() call restores the setting.
    /// </summary>
    public static void SetEffectVolume(float volume)
    {
        foreach (AudioSource value in m_AudioList.Values)
        {
            if (value)
            {
                value.volume = volume;
            }
        }
    }

    //移除资源
    public void RemoveSource(GameObject obj)
    {
        // obj must be a key in m_AudioList, otherwise the indexer throws KeyNotFoundException
        // before anything is removed.
        GameObject.Destroy(m_AudioList[obj]);
        m_AudioList.Remove(obj);
    }
}
