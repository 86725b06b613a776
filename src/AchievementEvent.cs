/*
 * Carries an achievement's name, description and icon as a LordEvent tagged with EventName.
 */
using UnityEngine;

public class AchievementEvent : LordEvent {
   public static string EventName = "AchievementEvent";

   public string AchievementName = string.Empty;
   public string AchievementDescription = string.Empty;
   public Texture2D Icon;

   /// <summary>
   /// Passes a null target and leaves both strings empty and Icon null.
   /// </summary>
   public AchievementEvent()
      : base(null, EventName) {
   }
   public AchievementEvent(Object target, string achievementName, string achievementDescription, Texture2D icon)
      : base(target, EventName) {
      AchievementName = achievementName;
      AchievementDescription = achievementDescription;
      Icon = icon;
   }

}
