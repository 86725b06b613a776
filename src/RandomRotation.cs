/*
 * Spins an object by a fixed random rotation chosen once at start and applied every physics step:
 * up to MaxRotationSpeed degrees either way about a random axis.
 */
using System;
using UnityEngine;

public class RandomRotation : MonoBehaviour {
		
	public float MaxRotationSpeed = 10f;
	
	private Quaternion randomRot;
	
	void Start() {
		randomRot =  Quaternion.AngleAxis(UnityEngine.Random.Range(-1f,1f) * MaxRotationSpeed, new Vector3(UnityEngine.Random.Range(-1f,1f), UnityEngine.Random.Range(-1f,1f), UnityEngine.Random.Range(-1f,1f)));
	}
	
	void FixedUpdate () {
		transform.rotation *=  randomRot;
	}
	
}
