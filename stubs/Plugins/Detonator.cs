// Stand-in for the Detonator explosion-effect asset (Detonator): not the effect, nothing is drawn. Explode()
// records that it went off.
using UnityEngine;

public class Detonator : MonoBehaviour
{
	public bool Exploded;

	public void Explode() { Exploded = true; }
}
