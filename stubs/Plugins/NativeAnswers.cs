// Not a plugin: how the stand-ins' native sides answer. Each answer runs a frame later from a hidden object, as
// a native plugin's message would arrive; a reset world drops the answers still due with that object.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NativeAnswers : MonoBehaviour
{
	static NativeAnswers instance;
	Queue<Action> answers = new Queue<Action>();

	internal static void Later(Action answer)
	{
		if (instance == null)
		{
			instance = new GameObject("NativeAnswers").AddComponent<NativeAnswers>();
			DontDestroyOnLoad(instance.gameObject);
		}
		instance.answers.Enqueue(answer);
	}

	void Update()
	{
		while (answers.Count > 0) answers.Dequeue()();
	}
}
