using UnityEngine;

public class NoButton : GUI3DButton
{
    public override void OnClick(Vector3 position)
    {
        base.OnClick(position);

        // Signal MainMenu_Android to show Game Play
        GlobalParameters.Instance.OpenFeint = false;

        // The flag has to be set before the load so the next scene can see it.
        Application.LoadLevel("MainMenu_Android");
    }
}
