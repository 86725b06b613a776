/*
 * Counts frames over each second of accumulated time and draws the count, with the last frame
 * time, along the screen's top edge.
 */
using UnityEngine;

public class FrameCounter : MonoBehaviour {


   private int frameCount;
   private float accumTime;
   private int fps;
   private float frameTime;
   Rect r;
   int lastFPS;
   string str;
	void Start () {
      frameCount = 0;
      accumTime = 0;

      r = new Rect(0, 0, Screen.width, 22);
      str = string.Empty;

	}

   void OnGUI() {
      if(lastFPS!=fps){
         lastFPS=fps;
         str = string.Format("fps: {0} ft: {1} ms", fps,frameTime*1000f);
      }
      
      GUI.Label(r, str);
   }


	void Update () {




      accumTime += Time.deltaTime;
      frameCount++;

      if (accumTime >= 1) {
         // Subtracting one keeps the overshoot so seconds do not drift; frameTime is that single
         // frame's time, not an average.
         accumTime--;
         fps = frameCount;
         frameCount = 0;
         frameTime = Time.deltaTime;
      }
   }
}
