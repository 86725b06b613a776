/*
 * Queues achievements received from the global dispatcher and shows them one at a time in an
 * easing panel. OnAchievement only appends to the list. FixedUpdate takes the oldest entry once
 * the panel is idle and not easing out, then eases it in. It plays the sound once easing in has
 * finished, and eases the panel out after WaitTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;

internal class Achievement
{
	public string Name;

	public string Description;

	public Texture2D Icon;
}

public class AchievementPopup : MonoBehaviour
{
	public GUI3DObject Icon;

	public GUI3DObject[] KoreanTexts;

	private GUI3DPanel popup;

	private GUI3DText title;

	public float WaitTime = 3f;

	private List<Achievement> achievements = new List<Achievement>();

	private bool showing;

	private float startTime;

	private bool sound;

	private void Start()
	{
		popup = GetComponent<GUI3DPanel>();
		title = GetComponentInChildren<GUI3DText>();
		GlobalDispatcher.Instance.AddListener(AchievementEvent.EventName, OnAchievement);
	}

	private void OnAchievement(LordEvent e)
	{
		AchievementEvent achievementEvent = (AchievementEvent)e;
		Achievement achievement = new Achievement();
		achievement.Name = achievementEvent.AchievementName;
		achievement.Description = achievementEvent.AchievementDescription;
		achievement.Icon = achievementEvent.Icon;
		achievements.Add(achievement);
	}

	private void FixedUpdate()
	{
		// Waiting for the ease-out to finish keeps a new entry from replacing content that is
		// still on screen.
		if (achievements.Count != 0 && !showing && !popup.IsEasingOut)
		{
			Achievement achievement = achievements[0];
			achievements.Remove(achievement);
			if (achievement.Icon != null)
			{
				Icon.renderer.material.mainTexture = achievement.Icon;
			}
			// Without a GUI3DText child, the name picks which Korean text object is shown, and all
			// the others are hidden.
			if (achievement.Name != null && achievement.Name != string.Empty)
			{
				if (title != null)
				{
					title.Text = achievement.Name;
				}
				else
				{
					SetKoreanText(achievement.Name);
				}
			}
			// This is reset for each popup so the sound plays once per popup.
			sound = false;
			popup.StartEaseIn();
			showing = true;
			startTime = Time.fixedTime;
		}
		else if (showing)
		{
			if (Time.fixedTime - startTime >= WaitTime)
			{
				popup.StartEaseOut();
				showing = false;
			}
			else if (!sound && !popup.IsEasingIn)
			{
				SoundManager.PlaySound((int)SndIdInGame.SND_ACHIEVEMENT);
				sound = true;
			}
		}
	}

	private void SetKoreanText(string name)
	{
		foreach (GUI3DObject koreanText in KoreanTexts)
		{
			if (koreanText.name.ToLower() == name.ToLower())
			{
				koreanText.renderer.enabled = true;
			}
			else
			{
				koreanText.renderer.enabled = false;
			}
		}
	}
}
