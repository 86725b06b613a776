/*
 * Keeps one GameObjectPool per item prefab in Types, sized by the matching CountPerTypes entry.
 * Create gives each handed-out item's FredItem this manager and its prefab, the pair that Recycle
 * takes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoBehaviour {
	public GameObject[] Types;
    public int[] CountPerTypes;

    /// <summary>
    /// Bit flags for the four letters, combined in a LetterEvent's State; LettersGUI tests each one
    /// with a bitwise and.
    /// </summary>
    public const int LetterF = 1;
    public const int LetterR = 1<<1;
    public const int LetterE = 1<<2;
    public const int LetterD = 1<<3;

    private Dictionary<GameObject, GameObjectPool> pools = null;

    void Start() {
        pools = new Dictionary<GameObject, GameObjectPool>();
        for(int i = 0; i<Types.Length; i++) {
            pools[Types[i]] = new GameObjectPool(Types[i], CountPerTypes[i], gameObject);
        }
    }

    /// <summary>
    /// A null or unknown prefab is logged and gives null instead of an item.
    /// </summary>
    public GameObject Create(GameObject type) {
        if (type == null || !pools.ContainsKey(type)) {
            Debug.Log(type);
            return null;
        }

        GameObject _obj = pools[type].Create();
        FredItem _item = _obj.GetComponent<FredItem>();
        _item.Manager = this;
        _item.Type = type;
        return _obj;
    }

    public void Recycle(GameObject type, GameObject gameObject) {
		pools[type].Recycle(gameObject);
	}
}
