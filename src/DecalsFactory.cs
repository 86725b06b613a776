/*
 * Keeps a pool of Count inactive copies of Type and reuses them round-robin to build clusters of
 * decals that shrink by ScaleFactor. Awake fills the pool and links each copy's BloodBehaviour to
 * this factory. Each public Create overload pulls objects through the private Create, which
 * activates them and records them in alive, and then places them. Recycle and RecycleAll
 * deactivate objects and drop them from alive.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DecalsFactory : MonoBehaviour {
   public GameObject Type;
   public int Count = 20;
   public Vector3 MaxScale = new Vector3(3.5f, 1f, 3.5f);
   public float MaxMovement = 0.7f;
   public int MaxDecalsCount = 7;
   public float MaxForce = 40;
   public float MinForce = 25;
   public float Threshold = 0.17f;
   public float ScaleFactor=0.3f;

   private List<GameObject> alive;
   private GameObject[] pool;
   private int currentId;

   void Awake() {
      // Passes the current millisecond as a fraction between 0 and 0.999.
      InitTime.SetTime(DateTime.Now.Millisecond/1000f);


      pool = new GameObject[Count];
      alive = new List<GameObject>();
      currentId = 0;

      for (int i = 0; i < Count; i++) {
         pool[i] = Instantiate();
         BloodBehaviour behaviour = pool[i].GetComponent<BloodBehaviour>();
         behaviour.Factory = this;
      }
   }
   public void Create(Vector3 position, Vector3 normal, float impactForce) {
      GameObject obj;
      SplatBehaviour behaviour;
      Transform trans;

      Vector3 currentScale;

      // Maps impactForce onto 0..1 between MinForce and MaxForce, capped at 1. With the defaults
      // 25 and 40, a force of 32.5 gives 0.5, which means floor(7*0.5) = 3 decals starting at half
      // MaxScale. A force below MinForce gives a negative count, and then nothing is created.
      float factor =(Mathf.Min(impactForce - MinForce,MaxForce - MinForce))/(MaxForce - MinForce);
      int count = Mathf.FloorToInt(MaxDecalsCount*factor);

      currentScale = MaxScale*factor;
      for(int i=0;i<count;i++){
         obj = Create();
         behaviour = obj.GetComponent<SplatBehaviour>();
         behaviour.MaxScale = currentScale;
         trans = obj.transform;
         // Lifts the decal Threshold along the normal and jitters it sideways by up to
         // MaxMovement/2, weighted by how much smaller than MaxScale it is. A full-size first
         // decal therefore sits exactly at position.
         trans.position =  position + normal * Threshold + ((MaxScale.x - currentScale.x) / MaxScale.x * Vector3.right * (UnityEngine.Random.value * MaxMovement - MaxMovement / 2f) + (MaxScale.z - currentScale.z) / MaxScale.z * Vector3.forward * (UnityEngine.Random.value * MaxMovement - MaxMovement / 2f));
         // Aligns the decal's up axis with the surface normal, then spins it randomly about that
         // axis.
         trans.rotation = Quaternion.FromToRotation(Vector3.up, normal);
         trans.rotation *= Quaternion.AngleAxis(UnityEngine.Random.value * 360f, Vector3.up);
         // Each further decal is ScaleFactor times the previous one: 1, 0.3, 0.09 of the starting
         // size with the default.
         currentScale*= ScaleFactor;
      }
   }

   /// <summary>
   /// Uses the same placement as the force-based overload, but makes MaxDecalsCount decals starting
   /// at full MaxScale.
   /// </summary>
   public void Create(Vector3 position, Vector3 normal) {
      GameObject obj;

      SplatBehaviour behaviour;
      Transform trans;


      Vector3 currentScale=Vector3.zero;

      int count = MaxDecalsCount;
      currentScale = MaxScale;
      for(int i=0;i<count;i++){
         obj = Create();
         behaviour = obj.GetComponent<SplatBehaviour>();
         behaviour.MaxScale = currentScale;
         trans = obj.transform;
         trans.position =  position + normal * Threshold + ((MaxScale.x - currentScale.x) / MaxScale.x * Vector3.right * (UnityEngine.Random.value * MaxMovement - MaxMovement / 2f) + (MaxScale.z - currentScale.z) / MaxScale.z * Vector3.forward * (UnityEngine.Random.value * MaxMovement - MaxMovement / 2f));
         trans.rotation = Quaternion.FromToRotation(Vector3.up, normal);

         trans.rotation *= Quaternion.AngleAxis(UnityEngine.Random.value * 360f, Vector3.up);
         currentScale*= ScaleFactor;
      }
   }

   /// <summary>
   /// Scatters decals around the world origin in the XY plane and sets localScale directly. Each
   /// offset points in a random direction, and its length starts at MaxMovement and shrinks by
   /// ScaleFactor per decal.
   /// </summary>
   public void Create(float impactForce){
      GameObject obj;
      Vector3 pos;
      int count;
      Vector3 currentScale;
      float factor;

      float currentMaxMovement = MaxMovement;

      factor = (Mathf.Min(impactForce - MinForce,MaxForce - MinForce))/(MaxForce - MinForce);
      count = Mathf.FloorToInt(MaxDecalsCount*factor);
      currentScale = MaxScale*factor;

      pos = new Vector3();

      for(int i=0;i<count;i++){
         obj = Create();
         pos.x = UnityEngine.Random.value - UnityEngine.Random.value;
         pos.y = UnityEngine.Random.value - UnityEngine.Random.value;
         pos.z = 0;
         pos.Normalize();
		 pos *= currentMaxMovement;
		 currentMaxMovement *= ScaleFactor;
		 Transform trans = obj.transform;
         trans.localScale =  currentScale;
         trans.position = pos;
         trans.rotation = Quaternion.LookRotation(Vector3.up);
         trans.rotation *= Quaternion.AngleAxis(UnityEngine.Random.value * 360f, Vector3.up);
         currentScale*= ScaleFactor;
      }


   }
   public void RecycleAll() {
      // Iterates over a copy because Recycle removes entries from alive.
      GameObject[] objs = alive.ToArray();
      foreach (GameObject obj in objs) {
         Recycle(obj);
      }
   }
   public void Recycle(GameObject obj) {
      if (alive.Contains(obj)) {
         alive.Remove(obj);
      }
      obj.SetActiveRecursively(false);
   }

   private GameObject Create() {
      // Advances before reading, so with Count 20 the first call returns pool[1] and pool[0] comes
      // twentieth.
      currentId++;
      if (currentId >= Count) {
         currentId = 0;
      }

      GameObject obj = pool[currentId];
      // Reusing a still-active object keeps a single entry for it in alive.
      if (!alive.Contains(obj)) {
         alive.Add(obj);
      }
      obj.SetActiveRecursively(true);

      return obj;
   }
   private GameObject Instantiate() {
      // The one-argument call resolves to Unity's Object.Instantiate, not to this method.
      GameObject obj = Instantiate(Type) as GameObject;
      obj.SetActiveRecursively(false);
      return obj;
   }

}
