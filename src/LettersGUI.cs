/*
 * Shows which of the letters F, R, E and D are collected. Each LetterEvent from GlobalDispatcher
 * sets every letter's renderer from its bit in State, then eases the panel in. The panel eases out
 * after WaitTime seconds, or as soon as the achievements panel starts easing in. Events that
 * arrive during a replay are ignored.
 */
using UnityEngine;

public class LettersGUI : MonoBehaviour {

    public GUI3DObject F;
    public GUI3DObject R;
    public GUI3DObject E;
    public GUI3DObject D;
    
    public GUI3DPanel AchievementsPanel = null;

    private GUI3DPanel LettersPanel;
    private float time;
    private bool showing;
    
    private ReplayManager replayManager;

    public float WaitTime = 3;

    void Start() {
        replayManager = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;
        LettersPanel = GetComponent<GUI3DPanel>();
        GlobalDispatcher.Instance.AddListener("LetterEvent", OnEvent);

        showing = false;
    }

    /// <summary>
    /// Example: State 5 is LetterF plus LetterE, so F and E are drawn while R and D are hidden.
    /// </summary>
    private void OnEvent(LordEvent evt) {
        if (!replayManager.Playing) {
            LetterEvent letterEvt = (LetterEvent)evt;

            if ((letterEvt.State & ItemManager.LetterF) != 0) {
                F.renderer.enabled = true;
            }
            else {
                F.renderer.enabled = false;
            }
            if ((letterEvt.State & ItemManager.LetterR) != 0) {
                R.renderer.enabled = true;
            }
            else {
                R.renderer.enabled = false;
            }
            if ((letterEvt.State & ItemManager.LetterE) != 0) {
                E.renderer.enabled = true;
            }
            else {
                E.renderer.enabled = false;
            }
            if ((letterEvt.State & ItemManager.LetterD) != 0) {
                D.renderer.enabled = true;
            }
            else {
                D.renderer.enabled = false;
            }

            // Only the first event of a showing starts the timer; later events update the letters
            // without extending the display.
            if (!showing) {
                showing = true;
                LettersPanel.StartEaseIn();

                time = Time.time;
            }
        }
    }

    void Update() {
        // The wait is measured from the first event of the current showing.
        if (showing && ((Time.time - time >= WaitTime) || AchievementsPanel.IsEasingIn)) {
            LettersPanel.StartEaseOut();

            showing = false;
        }
    }
}
