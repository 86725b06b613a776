// Stand-in for the Detonator explosion-effect asset (Detonator): not the effect, nothing is drawn.
using UnityEngine;

public class Detonator : MonoBehaviour
{
	public void Explode() { }
}
