/*
 * Carries a member name as a LordEvent tagged with the constant EventName; the default constructor
 * passes a null target.
 */
using UnityEngine;

public class FractureEvent : LordEvent {
   public const string EventName = "FractureEvent";

   public string MemberName;

   public FractureEvent()
      : base(null, EventName) {
   }
   public FractureEvent(Object target, string memberName)
      : base(target, EventName) {
      MemberName = memberName;
   }
}
