// Not a plugin: how the stand-ins' native sides answer. Each answer runs a frame later from a hidden object, as
// a native plugin's message would arrive; a reset world drops the answers still due with that object.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NativeAnswers : MonoBehaviour
{
	static NativeAnswers instance;
	Queue<KeyValuePair<float, Action>> answers = new Queue<KeyValuePair<float, Action>>();

	internal static void Later(Action answer)
	{
		if (instance == null)
		{
			instance = new GameObject("NativeAnswers").AddComponent<NativeAnswers>();
			DontDestroyOnLoad(instance.gameObject);
		}
		instance.answers.Enqueue(new KeyValuePair<float, Action>(Time.realtimeSinceStartup, answer));
	}

	void Update()
	{
		// Only the answers queued in an earlier frame: the engine's clock moves on at each frame's start.
		while (answers.Count > 0 && answers.Peek().Key < Time.realtimeSinceStartup) answers.Dequeue().Value();
	}
}
