/*
 * Carries a member name as a LordEvent tagged with the constant EventName; the default constructor
 * passes a null target.
 */
using UnityEngine;

public class JointBreakEvent : LordEvent {
   public const string EventName = "JointBreakEvent";

   public string MemberName;

   public JointBreakEvent()
      : base(null, EventName) {
   }
   public JointBreakEvent(Object target, string memberName)
      : base(target, EventName) {
      MemberName = memberName;
   }
}
