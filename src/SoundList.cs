using System.IO;
using UnityEngine;

/// <summary>
/// A scene's sound table. Awake gives each entry an AudioSource on this object, its clip loaded from Resources by
/// the file name, and makes the table SoundManager's. Entries with no file name get the scene's SMAudioSource.
/// </summary>
public abstract class SoundList : MonoBehaviour
{
    protected abstract SoundProp[] GetSoundProps();

    protected void Awake()
    {
        SoundProp[] props = GetSoundProps();
        AudioSource[] sources = new AudioSource[props.Length];
        for (int i = 0; i < props.Length; i++)
        {
            if (props[i].fileName == string.Empty)
                continue;
            AudioSource s = sources[i] = gameObject.AddComponent<AudioSource>();
            s.clip = Resources.Load(Path.GetFileNameWithoutExtension(props[i].fileName), typeof(AudioClip)) as AudioClip;
            s.priority = props[i].priority;
            s.pan = props[i].pan;
            s.minDistance = props[i].minDistance;
            s.maxDistance = props[i].maxDistance;
        }
        SoundManager.SetList(props, sources);
    }
}
