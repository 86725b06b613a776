/*
 * Keeps one cancel button per screen layout by destroying the other in Awake; the Kor pair is
 * handled only when CancelButton is unassigned.
 */
using UnityEngine;

public class CancelButtonSelector : MonoBehaviour 
{
    public GUI3DText CancelButton;
    public GUI3DText CancelButtonIphone4;
    public GUI3DObject CancelButtonKor, CancelButtonIphone4Kor;

	// Use this for initialization
	void Awake () 
    {
        // Only a width of exactly 1024 keeps the CancelButton pair; any other width, such as 960
        // or 2048, takes this branch.
        if (Screen.width != 1024)
        {
            Debug.Log("iphone4");

            if (this.CancelButton != null)
            {
                Destroy(CancelButton.gameObject);
            }
            else if(CancelButtonKor != null)
            {
                Destroy(CancelButtonKor.gameObject);
            }
        }
        else
        {
            if (this.CancelButton != null)
            {
                Destroy(CancelButtonIphone4.gameObject);
            }
            else if (CancelButtonIphone4Kor != null)
            {
                Destroy(CancelButtonIphone4Kor.gameObject);
            }
        }
	}
}
