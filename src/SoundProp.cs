/// <summary>
/// One entry of a SoundList. volume is in percent; type says which volume setting applies.
/// </summary>
public class SoundProp
{
    public string fileName;
    public int priority;
    public bool loop;
    public SndType type;
    public int volume;
    public float pitch;
    public float pan;
    public float minDistance;
    public float maxDistance;

    public SoundProp(string fileName, int priority, bool loop, SndType type, int volume, float pitch, float pan, float minDistance, float maxDistance)
    {
        this.fileName = fileName;
        this.priority = priority;
        this.loop = loop;
        this.type = type;
        this.volume = volume;
        this.pitch = pitch;
        this.pan = pan;
        this.minDistance = minDistance;
        this.maxDistance = maxDistance;
    }
}
