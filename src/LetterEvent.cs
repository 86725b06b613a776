/*
 * Carries a letter and an integer state as a LordEvent tagged with EventName; the default
 * constructor passes a null target.
 */
using UnityEngine;

public class LetterEvent : LordEvent {
   public const string EventName = "LetterEvent";

   public string Letter;
   public int State;

   public LetterEvent()
      : base(null, EventName) {
   }
   public LetterEvent(Object target, string letter, int state)
      : base(target, EventName) {
      Letter = letter;
      State = state;
   }
}
