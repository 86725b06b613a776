using UnityEngine;

/// <summary>
/// Makes a line pulse by moving its width back and forth between MinWidth and MaxWidth.
/// </summary>
public class Beam : MonoBehaviour 
{
    /// <summary>
    /// The cached line renderer
    /// </summary>
    LineRenderer lineRenderer;

    /// <summary>
    /// Max width for beam.
    /// </summary>
    public float MaxWidth = 1.5f;

    /// <summary>
    /// Min width for beam.
    /// </summary>
    public float MinWidth = 0.7f;

    /// <summary>
    /// Speed.
    /// </summary>
    public float Speed = 1.0f;

    /// <summary>
    /// Current width.
    /// </summary>
    float currentWidth = 1.5f;

    /// <summary>
    /// Multiplier to alternate widths.
    /// </summary>
    float mult = -1f;

    /// <summary>
    /// Awakes this component.
    /// </summary>
    void Awake()
    {
        currentWidth = MaxWidth;
        mult = -1f;

        lineRenderer = GetComponent<LineRenderer>();
    }

    /// <summary>
    /// Frame independent update.
    /// </summary>
    void FixedUpdate()
    {
        // Width starts at MaxWidth and shrinks first. At the defaults, one sweep of 0.8 takes 0.8
        // s.
        currentWidth += mult * Speed * Time.fixedDeltaTime;

        if (currentWidth >= MaxWidth)
        {
            currentWidth = MaxWidth;
            mult *= -1;
        }
        else if (currentWidth <= MinWidth)
        {
            currentWidth = MinWidth;
            mult *= -1;
        }

        lineRenderer.SetWidth(currentWidth, currentWidth);
    }
}
