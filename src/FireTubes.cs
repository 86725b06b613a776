/*
 * Lights a random subset of the child objects tagged Flames, with more of them at higher levels.
 * Awake collects the flames and switches them off. Each later OnEnable switches them all off again
 * and turns on floor(2*CurrentLevel/LevelsCount + 1) of them, drawn without repeats from selector.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireTubes : MonoBehaviour {
   private LevelFactory levelFactory;
   private GameObject[] flames;
   private List<GameObject> selector=new List<GameObject>();

   private int maxLevel;

   private bool firstUpdate = true;

	void Awake () {
      levelFactory = (LevelFactory)FindObjectOfType(typeof(LevelFactory));

      maxLevel = levelFactory.LevelsCount;

      List<GameObject> objs = new List<GameObject>();

      for(int i=0;i<transform.childCount;i++){
         GameObject obj = transform.GetChild(i).gameObject;
         if(obj.tag=="Flames"){
            objs.Add(obj);
         }
      }
      flames = objs.ToArray();

      Disable();


	}

   void OnEnable(){
      // The first OnEnable comes right after Awake and is skipped; FixedUpdate makes that first
      // call instead.
      if (!firstUpdate) {
         Disable();
         // With 10 levels, level 0 lights 1 flame, level 5 lights 2 and level 10 lights 3.
         int current = Mathf.FloorToInt(2f * levelFactory.CurrentLevel / maxLevel + 1f);
         for (int i = 0; i < current; i++) {
            int selectedIndex = RandomTable.Range(0, selector.Count);
            GameObject obj = selector[selectedIndex];
            selector.Remove(obj);
            ParticleEmitter[] emitters = obj.GetComponentsInChildren<ParticleEmitter>();
            foreach (ParticleEmitter pe in emitters) {
               pe.emit = true;
            }

            obj.active = true;
         }
      }
	}

   private void Disable() {

	  // Refills selector with every flame so the next draw can choose any of them.
	  selector.Clear();

      foreach (GameObject flame in flames) {
         ParticleEmitter[] emitters = flame.GetComponentsInChildren<ParticleEmitter>();
         foreach (ParticleEmitter pe in emitters) {
            pe.emit = false;
         }
         flame.active = false;
		 selector.Add(flame);
      }
   }


   void FixedUpdate(){
      if(firstUpdate){
         // nach Awake, level muss einmal das aktuell level geholt werden
         firstUpdate = false;
         OnEnable();
      }
   }

}
