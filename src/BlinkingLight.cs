using UnityEngine;

/// <summary>
/// Blinks the light of the object from time to time, also randomly.
/// </summary>
public class BlinkingLight : MonoBehaviour 
{
    /// <summary>
    /// Regular timer.
    /// </summary>
    public float Timer = 2;

    /// <summary>
    /// Random timer.
    /// </summary>
    public float RandomTimer = 2;

    /// <summary>
    /// The total time.
    /// </summary>
    private float totalTime;

    /// <summary>
    /// The current timer.
    /// </summary>
    private float currentTimer;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
    {
        // The light starts on or off at random.
        light.enabled = Random.Range(0, 2) == 1;

        // The period is picked once, between Timer and Timer + RandomTimer.
        totalTime = Timer + Random.Range(0f, RandomTimer);
        currentTimer = totalTime;
	}
	
    /// <summary>
    /// Update this instance.
    /// </summary>
	void Update () 
    {
        currentTimer -= Time.deltaTime;
        if (currentTimer <= 0)
        {
            light.enabled = !light.enabled;

            // Adding rather than resetting keeps leftover frame time, so the rhythm does not
            // drift.
            currentTimer += totalTime;
        }
	}
}
