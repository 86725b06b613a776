/*
 * Checkbox that carries one avatar's id, bio texts and purchase flag for AvatarOptions.
 */
using UnityEngine;

public class AvatarCheckbox : GUI3DCheckbox {
	
	public string Avatar;
	public string Bio;
	public string BioRD;
	public bool Buy;
	
}
