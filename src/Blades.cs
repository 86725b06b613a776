using UnityEngine;

/// <summary>
/// The blades obstacle.
/// </summary>
public class Blades : MonoBehaviour 
{
    /// <summary>
    /// The object array.
    /// </summary>
    public GameObject[] Blade;

    /// <summary>
    /// The avatar instance.
    /// </summary>
    AvatarMovement avatar;

    /// <summary>
    /// The range for each blade position.
    /// </summary>
    public float Range = 20;

    /// <summary>
    /// The speed for each blade.
    /// </summary>
    public float Speed = 4;

    /// <summary>
    /// Each blade has two positions, so four X position variables (as the same as Range variable).
    /// The first and third handles same position and the second and the fourth have opposite positions.
    /// </summary>
    float[] currentPos = new float[3];

    /// <summary>
    /// Original positions.
    /// </summary>
    float[] originalPos = new float[6];

    /// <summary>
    /// Multiplier factor for moving blades back and forth.
    /// </summary>
    float[] factor = new float[3];

    /// <summary>
    /// The original empty positions.
    /// </summary>
    Vector3[] originalPositions = new Vector3[6];

    /// <summary>
    /// Blade must hold exactly six objects. This copies all of them into six slots, and Reset and
    /// Update use indices 0 to 5 as three pairs.
    /// </summary>
    void Awake()
    {
        avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;

        // Get model positions
        for (int i = 0; i < Blade.Length; i++)
        {
            originalPositions[i] = Blade[i].transform.localPosition;
        }
    }

    void Start()
    {
        avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;

        Reset();
    }

    /// <summary>
    /// We always need Start and OnEnable methods.
    /// </summary>
    void OnEnable()
    {
        // OnEnable runs before Start, so the avatar may be looked up here first.
        if (avatar == null)
        {
            avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
        }

        // Each enable restores the stored positions, so a reused obstacle always starts the same
        // way. On first spawn, Reset runs twice with the same result.
        Reset();
    }

    /// <summary>
    /// Resets blades initial position, so the blades looks always the same when updates the blades a few times.
    /// </summary>
    void Reset()
    {
        for (int i = 0; i < factor.Length; i++)
        {
            Blade[i * 2].transform.localPosition = originalPositions[i * 2];
            Blade[i * 2 + 1].transform.localPosition = originalPositions[i * 2 + 1];
            originalPos[i * 2] = Blade[i * 2].transform.localPosition.z;
            originalPos[i * 2 + 1] = Blade[i * 2 + 1].transform.localPosition.z;

            // Start initialization is different
            if (i == 1)
            {
                // The middle pair starts fully spread and moving inward, while the others start
                // closed and move outward, so the pairs are out of step.
                factor[i] = -1f;
                currentPos[i] = Range;

                Vector3 pos = Blade[i * 2].transform.localPosition;
                pos.z += currentPos[i];
                Blade[i * 2].transform.localPosition = pos;

                pos = Blade[i * 2 + 1].transform.localPosition;
                pos.z -= currentPos[i];
                Blade[i * 2 + 1].transform.localPosition = pos;
            }
            else
            {
                factor[i] = 1f;
                currentPos[i] = 0;
            }
        }
    }
	
    /// <summary>
    /// Update this instance.
    /// </summary>
	void Update () 
    {
        // Blades stand still while the avatar is kinematic.
        if (avatar != null && !avatar.kinematic)
        {
            for (int i = 0; i < factor.Length; i++)
            {
                // The offset bounces between 0 and Range. At the defaults, one sweep of 20 units
                // at 4 per second takes 5 s.
                float temp = (Speed * factor[i]) * Time.deltaTime;                
                currentPos[i] += temp;

                // Rebounces
                if (currentPos[i] > Range)
                {
                    currentPos[i] = Range;
                    factor[i] *= -1;
                }
                else if (currentPos[i] < 0)
                {
                    currentPos[i] = 0;
                    factor[i] *= -1;
                }

                // Handle original and opposite positions
                Vector3 pos = Blade[i * 2].transform.localPosition;            
                // The two blades of a pair move the same distance in opposite z directions from
                // their stored positions.
                pos.z = originalPos[i*2] + currentPos[i];                
                Blade[i * 2].transform.localPosition = pos;

                pos = Blade[i * 2 + 1].transform.localPosition;
                pos.z = originalPos[i*2 + 1] - currentPos[i];
                Blade[i * 2 + 1].transform.localPosition = pos;
            }
        }
    }
}
