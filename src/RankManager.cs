/*
 * Animates the end-of-game rank screen away and the buy panel in. HideRank records the starting Y
 * positions and sets the state to RANK_OUT. Update then moves the rank label and stars down 125
 * units over one second, switches to BUY_IN, and moves the buy panel and its button up 84 units
 * over one second before going idle. MouseOverStar highlights stars up to the hovered one.
 */
using UnityEngine;

public class RankManager : MonoBehaviour {
  public GameObject buyGame;
  public GameObject buyGameButton;
  public GameObject rankLabel;
  public GameObject[] starRenderes;
  private State   state;
  private float   accumTime;
  private float   iniPosY;
  private float   iniButtonsPosY;
  private float   iniPosYBuy;
  private float   iniPosYBuyButton;
  
  private enum State {
    NONE,
    RANK_OUT,
    BUY_IN
  };
  
  // Use this for initialization
  private void Start() {
    state = State.NONE;
  }
  
  public void HideRank() {
    accumTime = 0;
    iniPosY = rankLabel.transform.position.y;
    // All stars are moved to one shared Y, which is taken from the first star.
    iniButtonsPosY = starRenderes[0].transform.position.y;
    iniPosYBuy = buyGame.transform.position.y;
    iniPosYBuyButton = buyGameButton.transform.position.y;
    state = State.RANK_OUT;
  }
  
  // Update is called once per frame
  private void Update() {
    switch(state) {
      case State.RANK_OUT:
        accumTime += Time.deltaTime;
        // Mathf.Lerp clamps t to 1, so a frame that overshoots one second still lands exactly 125
        // units lower.
        float newPosY = Mathf.Lerp(iniPosY, iniPosY - 125f, accumTime / 1.0f);
        rankLabel.transform.position = new Vector3(rankLabel.transform.position.x, newPosY,
                                                   rankLabel.transform.position.z);
        newPosY = Mathf.Lerp(iniButtonsPosY, iniButtonsPosY - 125f, accumTime);
        for (int i = 0; i < starRenderes.Length; i++) {
          starRenderes[i].transform.position = new Vector3(starRenderes[i].transform.position.x, newPosY,
                                                           starRenderes[i].transform.position.z);
        }
        
        if (accumTime >= 1.0f) {
          // The timer is cleared so that the BUY_IN phase starts its own one-second interpolation
          // from 0.
          accumTime = 0;
          state = State.BUY_IN;
        }
        break;
      case State.BUY_IN:
        accumTime += Time.deltaTime;
        float newPosYBuy = Mathf.Lerp(iniPosYBuy, iniPosYBuy + 84f, accumTime / 1.0f);
        buyGame.transform.position = new Vector3(buyGame.transform.position.x, newPosYBuy,
                                                          buyGame.transform.position.z);
        newPosYBuy = Mathf.Lerp(iniPosYBuyButton, iniPosYBuyButton + 84f, accumTime / 1.0f);
        buyGameButton.transform.position = new Vector3(buyGameButton.transform.position.x, newPosYBuy,
                                                       buyGameButton.transform.position.z);
        if (accumTime >= 1.0f) {
          // The timer is left at its final value here. HideRank resets it before any new run.
          state = State.NONE;
        }
        break;        
    }
  }
  
  public void MouseOverStar(int starNum) {
    // Example: with 5 stars and starNum 3, stars 0 to 2 turn white and stars 3 to 4 turn black.
    // starNum must not exceed the array length.
    for (int i = 0; i < starNum; i++) {
      starRenderes[i].renderer.material.color = Color.white;
    }
    for (int i = starNum; i < starRenderes.Length; i++) {
      starRenderes[i].renderer.material.color = Color.black;
    }
    
  }
}
