/*
 * Carries a member name and a hit force as a LordEvent tagged with EventName, which here is a
 * static field.
 */
using UnityEngine;

public class MemberHitEvent : LordEvent {
   public static string EventName ="MemberHitEvent";

   public string MemberName;
   public float Force;

   public MemberHitEvent():base(null,EventName){
   }
   public MemberHitEvent(Object target, string memberName, float force) : base(target,EventName) {
      MemberName = memberName;
      Force = force;
   }


}
