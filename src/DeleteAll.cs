/*
 * Erases every saved PlayerPrefs key once, when this component starts.
 */
using UnityEngine;

public class DeleteAll : UnityEngine.MonoBehaviour
{
	public DeleteAll() : base()
	{
	}
	
	private void Start()
	{
		UnityEngine.PlayerPrefs.DeleteAll();
	}
}
