/*
 * Gives an enabled pickup one of four letters at random, with a matching name, light colour and
 * material. It then spins the pickup by a fixed random rotation every physics step until Recycle
 * returns it to its Manager.
 */
using System;
using UnityEngine;

public class FredItem : MonoBehaviour {
   public Material[] Materials;

   public ItemManager Manager;
   public GameObject Type;

   private Quaternion randomRot;
   public float MaxRotationSpeed = 10f;
   private Light light;
   private Renderer rend;

   void OnEnable() {
      if (light == null) {
         light = GetComponentInChildren<Light>();
      }

	  // The same value indexes Materials, so Materials needs an entry for each value chosen; name
	  // holds the chosen letter.
	  int randomChoice = RandomTable.Range(0,4);
      switch (randomChoice) {
         case 0:
            name = "F";
            light.color = Color.green;
            break;
         case 1:
            name = "R";
            light.color = Color.blue;
            break;
         case 2:
            name = "E";
            light.color = Color.magenta;
            break;
         case 3:
            name = "D";
            light.color = Color.yellow;
            break;
         default:
            break;
      }
      if (rend == null) {
         rend = renderer;
      }
      rend.material = Materials[randomChoice];

      // The angle is up to MaxRotationSpeed degrees either way about a random axis, applied once
      // per FixedUpdate.
      randomRot = Quaternion.AngleAxis(UnityEngine.Random.Range(-1f, 1f) * MaxRotationSpeed, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)));
   }

   void FixedUpdate() {
      transform.rotation *= randomRot;


   }
   public void Recycle() {
      Manager.Recycle(Type, gameObject);
   }
}
