/*
 * Keeps inactive copies of one prefab. The constructor makes count copies up front, Create hands
 * out the copy at the front of the list activated, and Recycle deactivates a copy and adds it back
 * at the end. Each copy's Renderer and AudioSource arrays are cached when it is made, so
 * GetRenderers and GetSounds need no component search.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool {
    private GameObject type = null;
    private List<GameObject> objects = new List<GameObject>();
    private Dictionary<GameObject, Renderer[]> renderers;
    private Dictionary<GameObject, AudioSource[]> sounds;

    public GameObjectPool(GameObject type, int count, GameObject parent) {
        renderers = new Dictionary<GameObject, Renderer[]>();
        sounds = new Dictionary<GameObject, AudioSource[]>();

        this.type = type;

        for (int i = 0; i < count; ++i) {
            objects.Add(Instanciate());
        }
    }

    private GameObject Instanciate() {
        var go = Object.Instantiate(type) as GameObject;
        var renderers = go.GetComponentsInChildren<Renderer>();
        var sounds = go.GetComponentsInChildren<AudioSource>();
        this.sounds[go] = sounds;
        this.renderers[go] = renderers;
        go.SetActiveRecursively(false);
        return go;
    }

    /// <summary>
    /// When no copy is idle, a new one is made at runtime with a warning; it joins the pool once
    /// recycled.
    /// </summary>
    public GameObject Create() {
        GameObject obj = null;
        if (objects.Count > 0) {
            obj = objects[0];
            objects.RemoveAt(0);
        }
        else {
            obj = Instanciate();
            Debug.LogWarning("Warning: Creating GameObjects in runtime! => " + obj.name);
        }
        obj.SetActiveRecursively(true);
        return obj; 
    }
    
	public void Recycle(GameObject obj) {
        obj.SetActiveRecursively(false);
        objects.Add(obj);
    }

    /// <summary>
    /// Only objects made by this pool are keys; any other object makes the lookup throw
    /// KeyNotFoundException.
    /// </summary>
    public Renderer[] GetRenderers(GameObject obj) {
        return renderers[obj];
    }

    public AudioSource[] GetSounds(GameObject obj) {
        return sounds[obj];
    }
}
