/*
 * Carries a member name as a LordEvent tagged with the constant EventName; the default constructor
 * passes a null target.
 */
using UnityEngine;

public class StakeEvent : LordEvent {
   public const string EventName = "StakeEvent";

   public string MemberName;

   public StakeEvent()
      : base(null, EventName) {
   }
   public StakeEvent(Object target, string memberName)
      : base(target, EventName) {
      MemberName = memberName;
   }
}
