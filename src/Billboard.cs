using UnityEngine;

/// <summary>
/// Makes a game object always looking to a camera.
/// </summary>
[ExecuteInEditMode]
public class Billboard : MonoBehaviour 
{
	/// <summary>
	/// Camera to look at (by default main camera)
	/// </summary>
	public Camera cameraToLook;

    /// <summary>
    /// Should I restrict to y only?
    /// </summary>
    public bool restrictToYOnly;

    /// <summary>
    /// An offset.
    /// </summary>
    public Vector3 offset;
	
    /// <summary>
    /// Called when scene is loaded.
    /// </summary>
	private void Awake()
	{
		if (cameraToLook == null)
		{
			// The main camera is looked up only once. If there is none, LateUpdate does nothing.
			cameraToLook = Camera.mainCamera;
		}
	}

	/// <summary>
	/// Update the look at.
	/// </summary>
	private void LateUpdate () 
    {
		if (cameraToLook == null)
		{
			return;
		}

        // The object faces along the camera's view direction rather than toward its position. Roll
        // is then dropped and offset.x and offset.y are added; offset.z is not used.
        Vector3 direction = cameraToLook.transform.forward;
        Vector3 result = gameObject.transform.position + direction * 10;
        transform.LookAt(result);

        //We have to restrict the x and z axis
        //y must be completely free.
        transform.localRotation = 
            Quaternion.Euler(transform.localRotation.eulerAngles.x + offset.x, transform.localRotation.eulerAngles.y + offset.y, 0);
    }
}
