/*
 * Unlocks achievements from injury events and from per-tick readings of fall distance and time
 * since the last hit. Start subscribes OnEvent to stake, fracture and joint-break events on
 * GlobalDispatcher, and OnEvent routes each one to OnStake, OnFracture or OnAmputation. Those
 * handlers build bitmasks of fractured and amputated limb pieces plus torso and head flags, then
 * test combinations of them after every event. On Android and iOS, FixedUpdate polls
 * AvatarMovement for distance and no-hit tiers and picks the Easy, Medium or Hard variant from
 * GameLogic.level. Every unlock goes through OnAchieved, which filters repeats, logs analytics,
 * dispatches one reused AchievementEvent and calls SolnoLio.UnlockAchievement.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsManager : MonoBehaviour
{

	/// <summary>
	/// Each achievement is a name, description and id triple. The fields are public, so Unity
	/// serializes them, and values set in the Inspector replace these initializers. OnAchieved
	/// shows the name and also uses it as a per-session repeat key, while the id goes to SolnoLio.
	/// </summary>
	public string AccordionLegsName = "Accordion Legs";
	public string AccordionLegsDesc = "Without any amputations, break every bone in your legs.";
	public string AccordionLegsId = "accordionlegs";
	
	public string AirHeadName = "Air Head";
	public string AirHeadDesc = "Decapitate yourself without losing any other limbs.";
	public string AirHeadId = "airhead";
	
	public string ArmpitName = "Your armpit is now just a \"pit\"";
	public string ArmpitDesc = "Lose an entire arm.";
	public string ArmpitId = "armpit";
	
	public string AthleteFootName = "Athlete’s Foot";
	public string AthleteFootDesc = "Break all bones of a foot without any other injuries.";
	public string AthleteFootId = "athletesfoot";
	
	public string ExtremeWeightLossName = "Extreme Weight Loss";
	public string ExtremeWeightLossDesc = "Lose all limbs except your head.";
	public string ExtremeWeightLossId = "weightloss";
	
	public string PegLegName = "Peg Leg";
	public string PegLegDesc = "Lose an entire leg without any other amputations.";
	public string PegLegId = "pegleg";
	
	public string ShoeDiscountName = "50% Shoe Discount";
	public string ShoeDiscountDesc = "Lose a foot without any other amputations.";
	public string ShoeDiscountId = "shoediscount";
	
	public string SilentApplauseName = "Silent Applause";
	public string SilentApplauseDesc = "Lose both your arms.";
	public string SilentApplauseId = "silentapplause";
	
	public string WanderingSpineName = "Wandering Spine Syndrome";
	public string WanderingSpineDesc = "Crush your torso.";
	public string WanderingSpineId = "spine";
	
	public string SpleenectomyName = "Impact Induced Spleenectomy";
	public string SpleenectomyDesc = "Take a devastating blow to the gut.";
	public string SpleenectomyId = "spleen";
	
	public string SkullFractureName = "My First Skull Fracture";
	public string SkullFractureDesc = "Crack your skull without any other injuries.";
	public string SkullFractureId = "skull";
	
	public string GrannyHipsName = "Granny Hips";
	public string GrannyHipsDesc = "Fracture your hips.";
	public string GrannyHipsId = "hips";
	
	public string OneSidedName = "One Sided";
	public string OneSidedDesc = "Lose an arm and leg on ONLY one side of your body.";
	public string OneSidedId = "onesided";
	
	public string ChildPerspectiveName = "Child’s Perspective";
	public string ChildPerspectiveDesc = "Lose both feet.";
	public string ChildPerspectiveId = "childsperspective";
	
	public string FullMontyName = "Full Monty";
	public string FullMontyDesc = "Fracture every bone in your body without any amputations.";
	public string FullMontyId = "fullmonty";
	
	public string PulverizedKneeName = "Pulverized Knee";
	public string PulverizedKneeDesc = "Take a devastating blow to a single knee.";
	public string PulverizedKneeId = "knee";
	
	public string ElbowName = "360° Elbow";
	public string ElbowDesc = "Completely dislocate your forearm.";
	public string ElbowId = "elbow";
	
	public string ScatteredPersonalityName = "Scattered Personality";
	public string ScatteredPersonalityDesc = "Suffer the maximum number of amputations possible before dying.";
	public string ScatteredPersonalityId = "scatteredpersonality";
	
	public string PianoLessonsName = "No More Piano Lessons";
	public string PianoLessonsDesc = "Fracture all bones in both your hands without amputating them.";
	public string PianoLessonsId = "piano";
	
	public string HandoffName = "Handoff";
	public string HandoffDesc = "Amputate a hand.";
	public string HandoffId = "handoff";
	
	public string NoHandsName = "Look Mommy, No Hands!";
	public string NoHandsDesc = "Lose both your hands.";
	public string NoHandsId = "nohands";
	
	public string ExposedBowelName = "Exposed Bowel Syndrome";
	public string ExposedBowelDesc = "Cut your torso in half without any other amputations.";
	public string ExposedBowelId = "bowel";
	
	public string InjuryProc1Name = "Injury Procrastinator I";
	public string InjuryProc1Desc = "Avoid injury for 60 seconds.";
	public string InjuryProc1Id = "injuryproc1";
	
	public string InjuryProc2Name = "Injury Procrastinator II";
	public string InjuryProc2Desc = "Avoid injury for 120 seconds.";
	public string InjuryProc2Id = "injuryproc2";
	
	public string InjuryProc3Name = "Injury Procrastinator III";
	public string InjuryProc3Desc = "Avoid injury for 180 seconds.";
	public string InjuryProc3Id = "injuryproc3";
	
	public string DeepPlunger1Name = "Deep Plunger I";
	public string DeepPlunger1Desc = "Fall at least 600 meters.";
	public string DeepPlunger1Id = "deepplunger1";
	
	public string DeepPlunger2Name = "Deep Plunger II";
	public string DeepPlunger2Desc = "Fall at least 1200 meters.";
	public string DeepPlunger2Id = "deepplunger2";
	
	public string DeepPlunger3Name = "Deep Plunger III";
	public string DeepPlunger3Desc = "Fall at least 1800 meters.";
	public string DeepPlunger3Id = "deepplunger3";
	
	public string InjuryProc1NormalName = "Injury Procrastinator I - Normal";
	public string InjuryProc1NormalDesc = "Avoid injury for 60 seconds in normal.";
	public string InjuryProc1NormalId = "injuryproc1medium";
	
	public string InjuryProc2NormalName = "Injury Procrastinator II - Normal";
	public string InjuryProc2NormalDesc = "Avoid injury for 120 seconds in normal.";
	public string InjuryProc2NormalId = "injuryproc2medium";
	
	public string InjuryProc3NormalName = "Injury Procrastinator III - Normal";
	public string InjuryProc3NormalDesc = "Avoid injury for 180 seconds in normal.";
	public string InjuryProc3NormalId = "injuryproc3normal";
	
	public string DeepPlunger1NormalName = "Deep Plunger I - Normal";
	public string DeepPlunger1NormalDesc = "Fall at least 600 meters in normal.";
	public string DeepPlunger1NormalId = "deepplunger1normal";
	
	public string DeepPlunger2NormalName = "Deep Plunger II - Normal";
	public string DeepPlunger2NormalDesc = "Fall at least 1200 meters in normal.";
	public string DeepPlunger2NormalId = "deepplunger2normal";
	
	public string DeepPlunger3NormalName = "Deep Plunger III - Normal";
	public string DeepPlunger3NormalDesc = "Fall at least 1800 meters in normal.";
	public string DeepPlunger3NormalId = "deepplunger3normal";
	
	public string InjuryProc1HardName = "Injury Procrastinator I - Hard";
	public string InjuryProc1HardDesc = "Avoid injury for 60 seconds in hard.";
	public string InjuryProc1HardId = "injuryproc1hard";
	
	public string InjuryProc2HardName = "Injury Procrastinator II - Hard";
	public string InjuryProc2HardDesc = "Avoid injury for 120 seconds in hard.";
	public string InjuryProc2HardId = "injuryproc2hard";
	
	public string InjuryProc3HardName = "Injury Procrastinator III - Hard";
	public string InjuryProc3HardDesc = "Avoid injury for 180 seconds in hard.";
	public string InjuryProc3HardId = "injuryproc3hard";
	
	public string DeepPlunger1HardName = "Deep Plunger I - Hard";
	public string DeepPlunger1HardDesc = "Fall at least 600 meters in hard.";
	public string DeepPlunger1HardId = "deepplunger1hard";
	
	public string DeepPlunger2HardName = "Deep Plunger II - Hard";
	public string DeepPlunger2HardDesc = "Fall at least 1200 meters in hard.";
	public string DeepPlunger2HardId = "deepplunger2hard";
	
	public string DeepPlunger3HardName = "Deep Plunger III - Hard";
	public string DeepPlunger3HardDesc = "Fall at least 1800 meters in hard.";
	public string DeepPlunger3HardId = "deepplunger3hard";
	
	public string ShishKebabName = "Shish Kebab";
	public string ShishKebabDesc = "Lose a single limb on a spike.";
	public string ShishKebabId = "shishkebab";
	
	public string PiercingName = "Piercing gone wrong";
	public string PiercingDesc = "As a coup de grâce , impale yourself.";
	public string PiercingId = "piercinggonewrong";

	/// <summary>
	/// Only Start reads this flag. It forces the event listeners on, but FixedUpdate runs its own
	/// platform check, so the distance and no-hit achievements still need Android or iOS.
	/// </summary>
	public bool TestOffline = false;
	
	/// <summary>
	/// The icon travels with the dispatched AchievementEvent; an unassigned slot sends null.
	/// </summary>
	public Texture2D AccordionLegsIcon;
	public Texture2D AirHeadIcon;
	public Texture2D ArmpitIcon;
	public Texture2D AthleteFootIcon;
	public Texture2D ExtremeWeightLossIcon;
	public Texture2D PegLegIcon;
	public Texture2D ShoeDiscountIcon;
	public Texture2D SilentApplauseIcon;
	public Texture2D WanderingSpineIcon;
	public Texture2D SpleenectomyIcon;
	public Texture2D SkullFractureIcon;
	public Texture2D GrannyHipsIcon;
	public Texture2D OneSidedIcon;
	public Texture2D ChildPerspectiveIcon;
	public Texture2D FullMontyIcon;
	public Texture2D PulverizedKneeIcon;
	public Texture2D ElbowIcon;
	public Texture2D ScatteredPersonalityIcon;
	public Texture2D PianoLessonsIcon;
	public Texture2D HandoffIcon;
	public Texture2D NoHandsIcon;
	public Texture2D ExposedBowelIcon;
	public Texture2D InjuryProc1Icon;
	public Texture2D InjuryProc2Icon;
	public Texture2D InjuryProc3Icon;
	public Texture2D DeepPlunger1Icon;
	public Texture2D DeepPlunger2Icon;
	public Texture2D DeepPlunger3Icon;
	
	public Texture2D InjuryProc1NormalIcon;
	public Texture2D InjuryProc2NormalIcon;
	public Texture2D InjuryProc3NormalIcon;
	public Texture2D DeepPlunger1NormalIcon;
	public Texture2D DeepPlunger2NormalIcon;
	public Texture2D DeepPlunger3NormalIcon;
	
	public Texture2D InjuryProc1HardIcon;
	public Texture2D InjuryProc2HardIcon;
	public Texture2D InjuryProc3HardIcon;
	public Texture2D DeepPlunger1HardIcon;
	public Texture2D DeepPlunger2HardIcon;
	public Texture2D DeepPlunger3HardIcon;
	
	public Texture2D ShishKebabIcon;
	public Texture2D PiercingIcon;
	
	/// <summary>
	/// Each leg has two pieces, suffixes 1 and 2, with one bit each, so a full leg mask is 1|2|4|8
	/// = 15.
	/// </summary>
	const int LeftLeg1 = ( 1 << 0 );
	const int LeftLeg2 = ( 1 << 1 );
	const int RightLeg1 = ( 1 << 2 );
	const int RightLeg2 = ( 1 << 3 );
	
	/// <summary>
	/// The arm bits reuse the leg values 1, 2, 4 and 8. This works only because arm and leg bits
	/// are kept in separate ints and never combined.
	/// </summary>
	const int LeftArm1 = ( 1 << 0 );
	const int LeftArm2 = ( 1 << 1 );
	const int RightArm1 = ( 1 << 2 );
	const int RightArm2 = ( 1 << 3 );
	
	/// <summary>
	/// legs and arms hold fracture bits, and the amputed masks hold amputation bits. This class
	/// only ever ORs bits into them and never clears them.
	/// </summary>
	int legs = 0;
	int amputedLegs = 0;
	int arms = 0;
	int amputedArms = 0;
	bool torsooff = false;
	
	/// <summary>
	/// These flags are set by torso and head fractures, and FullMonty needs all three.
	/// </summary>
	bool fractTorso1 = false;
	bool fractTorso2 = false;
	bool fractHead = false;

	/// <summary>
	/// achieved holds the display names unlocked by this instance. The amputations values are never
	/// false; the code only uses ContainsKey and Count on it.
	/// </summary>
	List<string> achieved = new List<string>();
	Dictionary<string, bool> amputations = new Dictionary<string, bool>();

	Dictionary<string, bool> fractures = new Dictionary<string, bool>();
	/// <summary>
	/// One event object is reused for every dispatch, and OnAchieved overwrites its fields each
	/// time.
	/// </summary>
	AchievementEvent achievementEvent = new AchievementEvent();

	/// <summary>
	/// This stays null after Start when the listeners were not subscribed, and FixedUpdate looks it
	/// up again.
	/// </summary>
	AvatarMovement avatar = null;
	
	/// <summary>
	/// One flag per distance tier covers all three difficulty variants, so each tier unlocks at
	/// most once per instance, whatever the level.
	/// </summary>
	bool deepPlunger1 = false;
	bool deepPlunger2 = false;
	bool deepPlunger3 = false;
	
	/// <summary>
	/// These are tier flags for time without a hit, and they work the same way as the distance
	/// flags.
	/// </summary>
	bool injuryProc1 = false;
	bool injuryProc2 = false;
	bool injuryProc3 = false;

	ReplayManager replayManager = null;
	TutorialManager tutorial = null;

	GameLogic logic = null;

	void Start()
	{
		// && binds tighter than ||, so TestOffline on its own subscribes the listeners on any
		// platform, even with no social service available. When nothing is subscribed, OnEvent is
		// never called. The managers are looked up either way, as FixedUpdate reads them once the
		// service becomes available.
		replayManager = FindObjectOfType( typeof( ReplayManager ) ) as ReplayManager;
		tutorial = FindObjectOfType( typeof( TutorialManager ) ) as TutorialManager;
		logic = FindObjectOfType( typeof( GameLogic ) ) as GameLogic;
		if( (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) && SolnoLio.IsSocialNetworkServiceAvailable() || TestOffline )
		{
			GlobalDispatcher.Instance.AddListener( StakeEvent.EventName, OnEvent );
			GlobalDispatcher.Instance.AddListener( FractureEvent.EventName, OnEvent );
			GlobalDispatcher.Instance.AddListener( JointBreakEvent.EventName, OnEvent );
	
			// The avatar is only looked up here when listeners were added; otherwise FixedUpdate
			// finds it later.
			avatar = FindObjectOfType( typeof( AvatarMovement ) ) as AvatarMovement;
		}
	}
	
	void OnEvent( LordEvent e )
	{
		// Events that arrive during a replay or the tutorial are dropped, so those injuries never
		// count toward achievements.
		if( !replayManager.Playing && !tutorial.Tutorial )
		{
			// Each cast below relies on the event name matching the event's concrete type.
			switch( e.Name )
			{
			case StakeEvent.EventName:
				OnStake( (StakeEvent)e );
				break;
				
			case FractureEvent.EventName:
				OnFracture( (FractureEvent)e );
				break;
				
			case JointBreakEvent.EventName:
				OnAmputation( (JointBreakEvent)e );
				break;
			}
		}
	}
	
	void FixedUpdate()
	{
		// This checks the platform directly rather than reading TestOffline, so none of the
		// polling below happens in the editor or on desktop.
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
		{
			if( SolnoLio.IsSocialNetworkServiceAvailable() && !replayManager.Playing && !tutorial.Tutorial )
			{
				// The lookup is retried every tick until an AvatarMovement exists, and the return
				// skips both the distance and the no-hit checks until then.
				if( avatar == null )
				{
					avatar = FindObjectOfType( typeof( AvatarMovement ) ) as AvatarMovement;
					
					if( avatar == null )
					{
						return;
					}
				}
				
				// Because of the else-if chain, at most one distance tier unlocks per tick,
				// starting with the lowest. For example, if Meters jumps from 0 to 1300 in one
				// tick, tier 1 unlocks on that tick, and on the next tick tier 1's flag is true,
				// so the tier 2 test is reached.
				if( !deepPlunger1 && avatar.Meters >= 600.0f )
				{
					// A level string other than the three cases matches nothing, so the flag stays
					// false and the check repeats on the next tick.
					switch( logic.level )
					{
					case "Easy":
						OnAchieved( DeepPlunger1Name, DeepPlunger1Desc, DeepPlunger1Icon, DeepPlunger1Id );
						deepPlunger1 = true;
						break;
					case "Medium":
						OnAchieved( DeepPlunger1NormalName, DeepPlunger1NormalDesc, DeepPlunger1NormalIcon, DeepPlunger1NormalId );
						deepPlunger1 = true;
						break;
					case "Hard":
						OnAchieved( DeepPlunger1HardName, DeepPlunger1HardDesc, DeepPlunger1HardIcon, DeepPlunger1HardId );
						deepPlunger1 = true;
						break;
					}
				}
				else if( !deepPlunger2 && avatar.Meters >= 1200.0f )
				{
					switch( logic.level )
					{
					case "Easy":
						OnAchieved( DeepPlunger2Name, DeepPlunger2Desc, DeepPlunger2Icon, DeepPlunger2Id );
						deepPlunger2 = true;
						break;
					case "Medium":
						OnAchieved( DeepPlunger2NormalName, DeepPlunger2NormalDesc, DeepPlunger2NormalIcon, DeepPlunger2NormalId );
						deepPlunger2 = true;
						break;
					case "Hard":
						OnAchieved( DeepPlunger2HardName, DeepPlunger2HardDesc, DeepPlunger2HardIcon, DeepPlunger2HardId );
						deepPlunger2 = true;
						break;
					}
				}
				else if( !deepPlunger3 && avatar.Meters >= 1800.0f )
				{
					switch( logic.level )
					{
					case "Easy":
						OnAchieved( DeepPlunger3Name, DeepPlunger3Desc, DeepPlunger3Icon, DeepPlunger3Id );
						deepPlunger3 = true;
						break;
					case "Medium":
						OnAchieved( DeepPlunger3NormalName, DeepPlunger3NormalDesc, DeepPlunger3NormalIcon, DeepPlunger3NormalId );
						deepPlunger3 = true;
						break;
					case "Hard":
						OnAchieved( DeepPlunger3HardName, DeepPlunger3HardDesc, DeepPlunger3HardIcon, DeepPlunger3HardId );
						deepPlunger3 = true;
						break;
					}
				}
	
				// This chain is independent of the distance chain, so one distance tier and one
				// no-hit tier can both unlock on the same tick. The tiers are staged the same way:
				// with LastTimeHit at 130, tier 1 unlocks first and tier 2 unlocks on the next
				// tick.
				if( !injuryProc1 && avatar.LastTimeHit >= 60.0f )
				{
					switch( logic.level )
					{
					case "Easy":
						OnAchieved( InjuryProc1Name, InjuryProc1Desc, InjuryProc1Icon, InjuryProc1Id );
						injuryProc1 = true;
						break;
					case "Medium":
						OnAchieved( InjuryProc1NormalName, InjuryProc1NormalDesc, InjuryProc1NormalIcon, InjuryProc1NormalId );
						injuryProc1 = true;
						break;
					case "Hard":
						OnAchieved( InjuryProc1HardName, InjuryProc1HardDesc, InjuryProc1HardIcon, InjuryProc1HardId );
						injuryProc1 = true;
						break;
					}
				}
				else if( !injuryProc2 && avatar.LastTimeHit >= 120.0f )
				{
					switch( logic.level )
					{
					case "Easy":
						OnAchieved( InjuryProc2Name, InjuryProc2Desc, InjuryProc2Icon, InjuryProc2Id );
						injuryProc2 = true;
						break;
					case "Medium":
						OnAchieved( InjuryProc2NormalName, InjuryProc2NormalDesc, InjuryProc2NormalIcon, InjuryProc2NormalId );
						injuryProc2 = true;
						break;
					case "Hard":
						OnAchieved( InjuryProc2HardName, InjuryProc2HardDesc, InjuryProc2HardIcon, InjuryProc2HardId );
						injuryProc2 = true;
						break;
					}
				}
				else if( !injuryProc3 && avatar.LastTimeHit >= 180.0f )
				{
					switch( logic.level )
					{
					case "Easy":
						OnAchieved( InjuryProc3Name, InjuryProc3Desc, InjuryProc3Icon, InjuryProc3Id );
						injuryProc3 = true;
						break;
					case "Medium":
						OnAchieved( InjuryProc3NormalName, InjuryProc3NormalDesc, InjuryProc3NormalIcon, InjuryProc3NormalId );
						injuryProc3 = true;
						break;
					case "Hard":
						OnAchieved( InjuryProc3HardName, InjuryProc3HardDesc, InjuryProc3HardIcon, InjuryProc3HardId );
						injuryProc3 = true;
						break;
					}
				}
			}
		}
	}

	void OnFracture( FractureEvent e )
	{
		// A fracture on a limb piece that is already in amputations sets no bit, so pieces that
		// have been cut off never count as broken.
		if( e.MemberName == "leftleg1" )
		{
			if( !amputations.ContainsKey( e.MemberName ) )
			{
				legs |= LeftLeg1;
			}
		}
		else if( e.MemberName == "leftleg2" )
		{
			if( !amputations.ContainsKey( e.MemberName ) )
			{
				legs |= LeftLeg2;
			}
		}
		else if( e.MemberName == "rightleg1" )
		{
			if( !amputations.ContainsKey( e.MemberName ) )
			{
				legs |= RightLeg1;
			}
		}
		else if( e.MemberName == "rightleg2" )
		{
			if( !amputations.ContainsKey( e.MemberName ) )
			{
				legs |= RightLeg2;
			}
		}
		else if( e.MemberName == "leftarm1" )
		{
			if( !amputations.ContainsKey( e.MemberName ) )
			{
				arms |= LeftArm1;
			}
		}
		else if( e.MemberName == "leftarm2" )
		{
			if( !amputations.ContainsKey( e.MemberName ) )
			{
				arms |= LeftArm2;
			}
		}
		else if( e.MemberName == "rightarm1" )
		{
			if( !amputations.ContainsKey( e.MemberName ) )
			{
				arms |= RightArm1;
			}
		}
		else if( e.MemberName == "rightarm2" )
		{
			if( !amputations.ContainsKey( e.MemberName ) )
			{
				arms |= RightArm2;
			}
		}
		else if( e.MemberName == "torso1" )
		{
			// Torso and head fractures unlock their achievement right away and set their flag,
			// with no amputation check.
			OnAchieved( WanderingSpineName, WanderingSpineDesc, WanderingSpineIcon, WanderingSpineId );
			fractTorso1 = true;
		}
		else if( e.MemberName == "torso2" )
		{
			OnAchieved( SpleenectomyName, SpleenectomyDesc, SpleenectomyIcon, SpleenectomyId );
			fractTorso2 = true;
		}
		else if( e.MemberName == "head" )
		{
			OnAchieved( SkullFractureName, SkullFractureDesc, SkullFractureIcon, SkullFractureId );
			fractHead = true;
		}
		
		// All the combination tests below run on the whole masks after every fracture, so they
		// keep firing once they are true, and OnAchieved turns the repeats into no-ops. This test
		// passes when both pieces of either leg are set: legs&3 == 3 or legs&12 == 12. For
		// example, leftleg1 followed by leftleg2 gives legs = 3, which passes on the second event.
		if( ( legs & ( LeftLeg1 | LeftLeg2 ) ) == ( LeftLeg1 | LeftLeg2 ) || ( legs & ( RightLeg1 | RightLeg2 ) ) == ( RightLeg1 | RightLeg2 ) )
		{
			OnAchieved( AthleteFootName, AthleteFootDesc, AthleteFootIcon, AthleteFootId );
		}

		// This needs all four leg bits, so legs must equal 15.
		if( legs == ( LeftLeg1 | LeftLeg2 | RightLeg1 | RightLeg2 ) )
		{
			OnAchieved( AccordionLegsName, AccordionLegsDesc, AccordionLegsIcon, AccordionLegsId );
		}
		
		// This is an exact comparison with 5, so it passes only while both leg1 pieces are set and
		// neither leg2 piece is. If leftleg2 is already set, legs is 7 and the test fails.
		if( legs == ( LeftLeg1 | RightLeg1 ) )
		{
			OnAchieved( GrannyHipsName, GrannyHipsDesc, GrannyHipsIcon, GrannyHipsId );
		}
		
		// This needs all eight limb bits, both torso flags and the head flag, and no bit in either
		// amputation mask. A torso1 amputation sets torsooff and not a mask bit, so it does not
		// block this test.
		if( legs == ( LeftLeg1 | LeftLeg2 | RightLeg1 | RightLeg2 ) && arms == ( LeftArm1 | LeftArm2 | RightArm1 | RightArm2 ) && fractTorso1 && fractTorso2 && fractHead && amputedArms == 0 && amputedLegs == 0 )
		{
			OnAchieved( FullMontyName, FullMontyDesc, FullMontyIcon, FullMontyId );
		}
		
		// This needs both arm2 bits (mask 10) and no amputated arm piece. Leg amputations do not
		// block it.
		if( ( arms & ( LeftArm2 | RightArm2 ) ) == ( LeftArm2 | RightArm2 ) && amputedArms == 0 )
		{
			OnAchieved( PianoLessonsName, PianoLessonsDesc, PianoLessonsIcon, PianoLessonsId );
		}

		fractures[e.MemberName] = true;
	}
	
	void OnStake( StakeEvent e )
	{
		// Only a stake in torso1 unlocks anything here; stakes in other members are ignored.
		if( e.MemberName == "torso1" )
		{
			OnAchieved( PiercingName, PiercingDesc, PiercingIcon, PiercingId );
		}
	}
	
	void OnAmputation( JointBreakEvent e )
	{
		// This runs before the member branches, so a staked head or torso piece counts as well as
		// a limb.
		if( ( (MemberBehaviour)e.Target ).Staked )
		{
			OnAchieved( ShishKebabName, ShishKebabDesc, ShishKebabIcon, ShishKebabId );
		}

		if( e.MemberName == "head" )
		{
			// This looks only at the arm and leg masks, so an earlier torso1 amputation does not
			// prevent it.
			if( amputedArms == 0 && amputedLegs == 0 )
			{
				OnAchieved( AirHeadName, AirHeadDesc, AirHeadIcon, AirHeadId );
			}
			
			// This needs both arm1 pieces, both leg1 pieces and torso1 to be gone already at the
			// moment the head comes off.
			if( ( amputedArms & ( LeftArm1 | RightArm1 ) ) == ( LeftArm1 | RightArm1 ) && ( amputedLegs & ( LeftLeg1 | RightLeg1 ) ) == ( LeftLeg1 | RightLeg1 ) && torsooff )
			{
				OnAchieved( ScatteredPersonalityName, ScatteredPersonalityDesc, ScatteredPersonalityIcon, ScatteredPersonalityId );
			}
		}
		else if( e.MemberName == "leftleg1" )
		{
			// PegLeg and ShoeDiscount need no other amputation recorded before this one.
			if( amputations.Count == 0 )
			{
				OnAchieved( PegLegName, PegLegDesc, PegLegIcon, PegLegId );
				OnAchieved( ShoeDiscountName, ShoeDiscountDesc, ShoeDiscountIcon, ShoeDiscountId );
			}
			amputedLegs |= LeftLeg1;
		}
		else if( e.MemberName == "leftleg2" )
		{
			// A leg2 piece gives only ShoeDiscount, and only when it is the first amputation.
			if( amputations.Count == 0 )
			{
				OnAchieved( ShoeDiscountName, ShoeDiscountDesc, ShoeDiscountIcon, ShoeDiscountId );
			}
			amputedLegs |= LeftLeg2;
		}
		else if( e.MemberName == "rightleg1" )
		{
			if( amputations.Count == 0 )
			{
				OnAchieved( PegLegName, PegLegDesc, PegLegIcon, PegLegId );
				OnAchieved( ShoeDiscountName, ShoeDiscountDesc, ShoeDiscountIcon, ShoeDiscountId );
			}
			amputedLegs |= RightLeg1;
		}
		else if( e.MemberName == "rightleg2" )
		{
			if( amputations.Count == 0 )
			{
				OnAchieved( ShoeDiscountName, ShoeDiscountDesc, ShoeDiscountIcon, ShoeDiscountId );
			}
			amputedLegs |= RightLeg2;
		}
		else if( e.MemberName == "leftarm1" )
		{
			// Arm amputations unlock with no condition on earlier ones: an arm1 piece gives Armpit
			// and an arm2 piece gives Handoff.
			OnAchieved( ArmpitName, ArmpitDesc, ArmpitIcon, ArmpitId );
			amputedArms |= LeftArm1;
		}
		else if( e.MemberName == "rightarm1" )
		{
			OnAchieved( ArmpitName, ArmpitDesc, ArmpitIcon, ArmpitId );
			amputedArms |= RightArm1;
		}
		else if( e.MemberName == "leftarm2" )
		{
			OnAchieved( HandoffName, HandoffDesc, HandoffIcon, HandoffId );
			amputedArms |= LeftArm2;
		}
		else if( e.MemberName == "rightarm2" )
		{
			OnAchieved( HandoffName, HandoffDesc, HandoffIcon, HandoffId );
			amputedArms |= RightArm2;
		}
		else if( e.MemberName == "torso1" )
		{
			// torsooff is read by the ExtremeWeightLoss test below and by the ScatteredPersonality
			// test on a later head amputation.
			OnAchieved( ExposedBowelName, ExposedBowelDesc, ExposedBowelIcon, ExposedBowelId );
			torsooff = true;
		}

		// This needs one side's arm1 and leg1 amputated while the other side's arm1 and leg1 are
		// not. For example, after rightarm1 and rightleg1, both masks are 4 and the left bits (1)
		// are clear, so it passes; a later leftarm1 makes it false, but the unlock has already
		// happened.
		if( ( ( ( amputedArms & RightArm1 ) != 0 && ( amputedLegs & RightLeg1 ) != 0 ) && ( ( amputedArms & LeftArm1 ) == 0 && ( amputedLegs & LeftLeg1 ) == 0 ) ) || ( ( ( amputedArms & LeftArm1 ) != 0 && ( amputedLegs & LeftLeg1 ) != 0 ) && ( ( amputedArms & RightArm1 ) == 0 && ( amputedLegs & RightLeg1 ) == 0 ) ) )
		{
			OnAchieved( OneSidedName, OneSidedDesc, OneSidedIcon, OneSidedId );
		}
		
		// This passes for any left arm piece together with any right arm piece. For example,
		// leftarm2 followed by rightarm1 gives amputedArms = 6, and 6 & (2|4) == 6.
		if( ( amputedArms & ( LeftArm1 | RightArm1 ) ) == ( LeftArm1 | RightArm1 ) || ( amputedArms & ( LeftArm1 | RightArm2 ) ) == ( LeftArm1 | RightArm2 ) || ( amputedArms & ( LeftArm2 | RightArm1 ) ) == ( LeftArm2 | RightArm1 ) || ( amputedArms & ( LeftArm2 | RightArm2 ) ) == ( LeftArm2 | RightArm2 ) )
		{
			OnAchieved( NoHandsName, NoHandsDesc, NoHandsIcon, NoHandsId );
		}
		
		// Only the leg1 pieces count here (mask 5); amputating both leg2 pieces does not satisfy
		// it.
		if( ( amputedLegs & ( LeftLeg1 | RightLeg1 ) ) == ( LeftLeg1 | RightLeg1 ) )
		{
			OnAchieved( ChildPerspectiveName, ChildPerspectiveDesc, ChildPerspectiveIcon, ChildPerspectiveId );
		}
		
		// This is the same test as ScatteredPersonality, but it is checked on every amputation, so
		// it can pass while the head is still attached.
		if( ( amputedArms & ( LeftArm1 | RightArm1 ) ) == ( LeftArm1 | RightArm1 ) && ( amputedLegs & ( LeftLeg1 | RightLeg1 ) ) == ( LeftLeg1 | RightLeg1 ) && torsooff )
		{
			OnAchieved( ExtremeWeightLossName, ExtremeWeightLossDesc, ExtremeWeightLossIcon, ExtremeWeightLossId );
		}
		
		// The amputation is recorded last, so the Count == 0 checks above see only earlier
		// amputations. Head and torso1 entries also count, so cutting torso1 first blocks any
		// later PegLeg or ShoeDiscount.
		amputations[e.MemberName] = true;
	}

	void OnAchieved( string achievement, string desc, Texture2D icon, string id )
	{
		// A repeat is filtered two ways: by id with SolnoLio, and by display name within this
		// session.
		if( !SolnoLio.HasAchievement( id ) && !achieved.Contains( achievement ) )
		{
			Dictionary<string, string> paramDict = new Dictionary<string, string>();
            paramDict.Add("Achievement", achievement);
            // The analytics event is logged before the in-game event is dispatched.
            SolnoLioFlurry.LogEvent("EventWithParams", paramDict);
			
			achieved.Add( achievement );
			Debug.Log( achievement );
            // These fields are written onto the shared instance, so a listener that keeps the
            // reference will see the next unlock's values.
            achievementEvent.AchievementName = achievement;
			achievementEvent.AchievementDescription = desc;
			achievementEvent.Icon = icon;
			
			GlobalDispatcher.Instance.Dispatch( achievementEvent );
			
			Debug.Log( "ID: " + id );
			// The service unlock happens after listeners have already been notified.
			SolnoLio.UnlockAchievement( id, achievement );
		}
	}
}
