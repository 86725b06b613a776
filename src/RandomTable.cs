/*
 * Serves repeatable pseudo-random floats from a fixed table that is filled from Unity's generator
 * whenever Seed is set. Awake takes the table size from RandomCount, reseeds from Unity's current
 * seed and rewinds the read index. Each read of value returns the next entry and wraps at the end,
 * so the same Seed and Id give the same sequence.
 */
using UnityEngine;

public class RandomTable : MonoBehaviour {
  public int RandomCount = 10000;

  private static float[] randoms = null;
  private static int count = 10000;
  private static int id;
  private static int seed;

  void Awake() {
   InitTime.SetTime(System.DateTime.Now.Millisecond / 1000.0f);
   count = RandomCount;
   Seed = UnityEngine.Random.seed;
   id = 0;
  }

  public static int Count {
    get { return count; }
  }

  public static int Seed {
    get { return seed; }
    set {
      seed = value;
      UnityEngine.Random.seed = seed;
      randoms = new float[count];
      // The table holds count values. Setting Seed rebuilds it and resets Id to 0.
      for (int i = 0; i < count; i++) {
        randoms[i] = UnityEngine.Random.value;
      }
      id = 0;
    }
  }

  public static int Id {
    get { return id; }
    set { id = value; }
  }

  public static float value {
    get {
      // If the table is used before Awake has run, it is built lazily from Unity's current seed.
      if (randoms == null) {
        Seed = UnityEngine.Random.seed;
      }
      float result = randoms[id];
      id++;
      if (id >= count) {
        id = 0;
      }
      return result;
    }
  }

  public static float Range(float min, float max) {
    // Example: with min 2, max 5 and value 0.5, this gives 3.5.
    return (value * (max - min)) + min;
  }

  public static int Range(int min, int max) {
    // The cast truncates. With min 2, max 5 and value 0.5, this gives 3.5, which becomes 3. A
    // value of exactly 1 returns max.
    return (int)(value * (max - min) + min);
  }
}
