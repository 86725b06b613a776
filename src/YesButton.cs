/*
 * On click, sets the global OpenFeint flag to true and reloads the Android main menu.
 */
using UnityEngine;

public class YesButton : GUI3DButton
{
    public override void OnClick(Vector3 position)
    {
        base.OnClick(position);

        // Signal MainMenu_Android to show OpenFeint
        GlobalParameters.Instance.OpenFeint = true;

        Application.LoadLevel("MainMenu_Android");
    }
}
