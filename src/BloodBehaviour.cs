using UnityEngine;

/// <summary>
/// The blood manager.
/// </summary>
public class BloodBehaviour : MonoBehaviour 
{
    /// <summary>
    /// The decals factory where the blood behaviour scrips belongs to.
    /// </summary>
    public DecalsFactory Factory;

    /// <summary>
    /// Self timer.
    /// </summary>
    public float Timer = 5;

    /// <summary>
    /// Noise.
    /// </summary>
    public float Noise = 2;

    /// <summary>
    /// Original color.
    /// </summary>
    public Color OriginalColor = Color.red;

    /// <summary>
    /// The self timer.
    /// </summary>
    float timer;

    /// <summary>
    /// The alpha background lose.
    /// </summary>
    float alpha = 100;

    /// <summary>
    /// Self material color.
    /// </summary>
    Material material;

    /// <summary>
    /// The self color.
    /// </summary>
    Color color;

    /// <summary>
    /// Creates the behaviour.
    /// </summary>
    void Awake()
    {
        color = OriginalColor;
        // renderer.material gives this decal its own material, so fading it does not affect other
        // decals.
        material = renderer.material;
    }

    /// <summary>
    /// Initializes when decal is visible.
    /// </summary>
    void OnEnable()
    {
        // Runs on each reuse from the factory. Lifetime varies by ±Noise/2 around Timer, so 5 ± 1
        // gives 4 to 6 s.
        timer = Timer + Random.value * Noise - Noise / 2;

        // Alpha falls linearly with the remaining time; 4 s left of 5 gives 0.8.
        alpha = (timer / Timer) * 1f;
        color.a = alpha;
        material.color = color;
    }
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;

            if (timer < 0)
            {
                timer = 0;
            }

            alpha = (timer / Timer) * 1f;
            if (alpha <= 0) 
            {
                alpha = 0;
            }
            color.a = alpha;
            material.color = color;
        }
        else
        {
            // Once faded, the decal goes back to its factory instead of being destroyed.
            Factory.Recycle(this.gameObject);
        }
    }
}
