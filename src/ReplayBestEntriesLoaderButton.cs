/*
 * Forwards clicks on a best-replay entry, using its tag as the index, to the scene's
 * ReplayBestEntriesLoader, which is found by name on first use and then cached. Hovering tints the
 * entry's two labels green, and moving away restores white.
 */
using UnityEngine;

public class ReplayBestEntriesLoaderButton : GUI3DButton {
    public  GUI3DText   entry;
    public  GUI3DText   playerEntry;
    public  int         tag;
    
    private ReplayBestEntriesLoader repLoader;
    
    public override void OnClick(Vector3 pos) {
        if (repLoader == null) {
            getRepLoader();
        }
        repLoader.LoadReplay(tag);
    }
    
    public override void OnMouseOver() {
        if (repLoader == null) {
            getRepLoader();
        }
        // While a load is pending, the colours are left unchanged.
        if (!repLoader.IsLoading()) {
            entry.renderer.material.color = new Color(0, 1, 0, 1);
            playerEntry.renderer.material.color = new Color(0, 1, 0, 1);
        }
    }
    
    public override void OnMouseOut() {
        if (repLoader == null) {
            getRepLoader();
        }
        if (!repLoader.IsLoading()) {
            entry.renderer.material.color = Color.white;
            playerEntry.renderer.material.color = Color.white;
        }
    }
    
    private void getRepLoader() {
        // This requires a GameObject named exactly "ReplayBestEntriesLoader".
        GameObject repLoaderObj = GameObject.Find("ReplayBestEntriesLoader");
        repLoader = repLoaderObj.GetComponent<ReplayBestEntriesLoader>();
    }
}
