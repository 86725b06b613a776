using UnityEngine;

/// <summary>
/// Hands the AudioSource on this object to SoundManager as the one that plays its id in this scene. In Start, after
/// the scene's SoundList has set the table in Awake.
/// </summary>
public abstract class SMAudioSource : MonoBehaviour
{
    protected abstract int getSndIdInt();

    private void Start()
    {
        SoundManager.SetSource(getSndIdInt(), audio);
    }
}
