// Stand-in for the plug-ins' native side: it holds each answer a plug-in stand-in gives and hands
// it to the game in the next frame, as messages from native code reach a Unity game.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginAnswers : MonoBehaviour
{
	static PluginAnswers instance;
	readonly List<KeyValuePair<int, Action>> answers = new List<KeyValuePair<int, Action>>();

	public static void Later(Action answer)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("PluginAnswers");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<PluginAnswers>();
		}
		instance.answers.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
	}

	void Update()
	{
		foreach (KeyValuePair<int, Action> a in answers.ToArray())
		{
			if (a.Key >= Time.frameCount) continue;
			answers.Remove(a);
			a.Value();
		}
	}
}
