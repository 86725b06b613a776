using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A single body part of the ragdoll, handling its gore texture, bleeding, damage and joint
/// breaking.
/// </summary>
public class MemberBehaviour : MonoBehaviour 
{
	public bool IsRoot = false;			
	public GameObject Wund = null;					// The wund that will be instantiated if this joint is connected to another one
	public GameObject StakeWund = null;				// Wund created because of a stake
	public float BloodTimer = 2f;					// The time in seconds of how long it will bleed
	public float Energy = 100f;				        // the energie of this body part	
    public float MinForceForDecal = 25f;			// the minimal collision force to display a decal
	public float DamageFactor = 0.5f;
	[HideInInspector]
	public bool Dismantle = false;				    // if it is set to true the system should remove this joint
	public Texture2D[] GoreTextures = null;			// the gore textures
	public CharacterJoint Joint = null;			    // the joint of this object
	[HideInInspector]
	public bool IsJointBroke = false;				// true if this joint is broken
	[HideInInspector]
	public bool Staked = false;					    // true if it is stuck in a stake
	public float WindSpeed = 10f;					// Wind speed when root is in air
	public MemberBehaviour ChildMember = null;      // The child member (e.g. left leg1 if this is left leg2, torso if this is left leg1)
	public GameObject[] Eyes = null;				// The eye objects that share the gore texture
	public Renderer memberRenderer = null;          // The renderer of the body part
	private MemberHitEvent memberHitEvent = new MemberHitEvent();
	private JointBreakEvent jointBreakEvent = new JointBreakEvent();
	private StakeEvent stakeEvent = new StakeEvent();
	                					                
    private DecalsFactory factory;					 // The factory for blood decals on the wall
    private DecalsFactory cameraBloodFactory;        // The factory for eventually blood on the screen corner
	private DecalsFactory bigSplatFactory;			 // The factory for creating the big blood splat below Fred
	private ParticleEmitter wund1;					 // The wund from this body part
    private ParticleEmitter wund2;					 // The wund from the other body part (if this one is broken as well)
    private ParticleEmitter stakeWund = null;		 // Wund created when it got staked
    private float timer = 0f;						 // The timer
    private AvatarMovement movement = null;			 // The avatar movement script
	private int currentGoreTexture = 0;				 // The index to the current gore texture
	private int lastSnd = -1;						 // the id of the last broken joint sound
	private float goreTextureEnergyFactor = 0f;
	private float currentEnergyFactor = 0f;
    private Material[] memberMaterial = null;		 // The materials
    public MemberBehaviour otherMember;				 // The other member of this joint
	private Color memberColor = Color.white;		 // The color for the red flash animation
	public MemberBehaviour[] attachedBodies;		 // A list of body parts that are attached to this one
	private ReplayManager replayManager = null;		 // The replay manager for while playing the replay
	private float collisionTimer = 0f;				 // The timer for collision check
	
	public int CurrentGoreTexture 
	{ 
		get 
		{ 
			return currentGoreTexture; 
		}
		set 
		{
			// Out-of-range indices are silently ignored; UpdateGoreTexture clamps its index to the
			// last texture.
			if (value < GoreTextures.Length) 
			{
				currentGoreTexture = value;
				if (GoreTextures.Length > 0) 
				{
					// The eyes share the body part texture so they change together with it.
					memberRenderer.material.mainTexture = GoreTextures[currentGoreTexture];
					if (Eyes != null && Eyes.Length > 0) 
					{
						foreach (GameObject obj in Eyes) 
						{
							obj.renderer.material.mainTexture = GoreTextures[currentGoreTexture];
						}
					}
				}
			}
		}
	}
	
	public bool Bleeding 
	{
		get 
		{
			// Throws if the Wund prefab was not assigned, since wund1 is only created when Wund is
			// set.
			return wund1.emit;
		}
		set 
		{
			wund1.emit = value;
			if (wund2 != null) 
			{
				wund2.emit = value;
			}
		}
	}
	
	public bool StakeBleeding 
	{
		get 
		{
			if (stakeWund != null) 
			{
				return stakeWund.emit;
			}
			return false;
		}
		set 
		{
			if (stakeWund != null) 
			{
				stakeWund.emit = value;
			}
		}
	}
	
	public float BleedTimer 
	{
		get 
		{
			return timer;
		}
		set 
		{
			timer = value;
		}
	}
	
	private void Awake () 
	{
		LoadTextures();// load textures for this body part
		
		replayManager = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;// get the replay manager
		
		// Every body part reseeds the time on Awake, so the last part to wake wins.
		InitTime.SetTime(DateTime.Now.Millisecond / 1000f);// init time
		
        Renderer[] renderers = GetComponentsInChildren<Renderer>();// get all renderers (a body part may have eye geometry)
		if (renderers != null && renderers.Length > 0)// if there are renderer ...
        {
            memberMaterial = new Material[renderers.Length];// ... create a material array ...
            for (int i = 0; i < renderers.Length; i++)
            {
                memberMaterial[i] = renderers[i].material;// ... and assign all materials of the renderers
            }
        }

        movement = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;// get the avatar movement script

        // Only the lower torso gets continuous collision detection; the name must match exactly in
        // lower case.
        if (this.gameObject.name == "torso1")// if it is the lower part of the torso ...
        {
            rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic; // ... enable collision detections very often so that the fences have less to no errors
        }

        GameObject factoryObj = GameObject.Find("BigSplatFactory");// find the factory for the big splat below Fred ...
        bigSplatFactory = factoryObj.GetComponent<DecalsFactory>();// ... and store the decals factory

        factoryObj = GameObject.Find("DecalsFactory");// find the factory for decal whilst colliding
        if (factoryObj != null) 
		{
			factory = factoryObj.GetComponent<DecalsFactory>();// ... and store the decals factory
		}

        // The screen blood factory is looked up only when the wall decal factory exists, so a
        // scene without it leaves both null.
        if (factoryObj != null) 
		{
			factoryObj = GameObject.Find("BloodCamera");// find the factory for blood on the screen ...
			cameraBloodFactory = factoryObj.GetComponent<DecalsFactory>();// ... and store the decals factory
		}
				
        Joint = this.GetComponent<CharacterJoint>();// get the connecting joint
        if (!this.IsRoot && Joint != null) 
		{
			// Non-root parts with a joint always have a connected body here; a joint without one
			// would throw.
			otherMember = Joint.connectedBody.gameObject.GetComponent<MemberBehaviour>();// get the other body part script
		}
		
        MemberBehaviour[] members = FindObjectsOfType(typeof(MemberBehaviour)) as MemberBehaviour[];// get all member behaviours
		List<MemberBehaviour> attachedbodies = new List<MemberBehaviour>();// create a list
		foreach (MemberBehaviour m in members)// for each member behaviour
		{
			// The switch tests this part's name, not m's, so only torso2 and the upper limbs
			// collect attached bodies.
			switch (name.ToLower()) 
			{
			case "torso2": 
				if (m.name.ToLower().StartsWith("rightleg") || m.name.ToLower().StartsWith("leftleg"))// if this member is a leg
				{
					Debug.Log(m.name);// ... debug info
					attachedbodies.Add(m);// ... add  it to the attached list
				}
				break;
			case "rightleg1": // if it is the right upper leg ...
				if (m.name.ToLower() == "rightleg2") // ... and the other member is the right lower leg ...
				{
					attachedbodies.Add(m); // ... add this member to the attached list
				}
				break;
			case "leftleg1":// if it is the left upper leg ...
				if (m.name.ToLower() == "leftleg2") // ... and the other member is the left lower leg ...
				{
					attachedbodies.Add(m); // ... add this member to the attached list
				}
				break;
			case "leftarm1": // if it is the left upper arm ...
				if (m.name.ToLower() == "leftarm2") // ... and the other member is the left lower arm ...
				{
					attachedbodies.Add(m);// ... add this member to the attached list
				}
				break;
			case "rightarm1":// if it is the right upper arm ...
				if (m.name.ToLower() == "rightarm2") // ... and the other member is the right lower arm ...
				{
					attachedbodies.Add(m);// ... add this member to the attached list
				}
				break;
			}
		}
		attachedBodies = attachedbodies.ToArray();// store the attached body parts
		
			
		if (Wund != null) // If we need to create a wund
		{
			GameObject wundGO = (GameObject)Instantiate(Wund);// Create the wund ...
			wundGO.transform.parent = this.transform;// we set the shooting wund to this transform ...
			wundGO.transform.localPosition = Vector3.zero;// and make sure it is on the joint
			wundGO.transform.rotation = Quaternion.identity;// (just to make sure ...)
			wund1 = wundGO.GetComponent<ParticleEmitter>();// store the particle emitter
			wund1.emit = false;// it should not display any wund now
			
			// The second wound sits on the connected body at this joint's position, so a broken
			// joint bleeds from both ends; this needs Joint to be set.
			if (!IsRoot) // if this member is not the torso1 ...
            {
				wundGO = (GameObject)Instantiate(Wund);
				wundGO.transform.parent = Joint.connectedBody.transform;// ... add the wund to the other member as well
				wundGO.transform.localPosition = Vector3.zero;
				wundGO.transform.position = this.transform.position;
				wundGO.transform.rotation = Quaternion.identity;
				wund2 = wundGO.GetComponent<ParticleEmitter>();
				wund2.emit = false;
			}
		}
		
		if (StakeWund != null) // if this body part can be impaled in a stake ...
		{
			GameObject wundGO = (GameObject)Instantiate(StakeWund);// ... instantiate a wund for the stake...
			wundGO.transform.parent = this.transform;// ... we set the shooting wund to this transform ...
			wundGO.transform.localPosition = Vector3.zero;// and make sure it is on the joint
			wundGO.transform.rotation = Quaternion.identity;// (just to make sure ...)
			stakeWund = wundGO.GetComponent<ParticleEmitter>();// store the particle emitter
			stakeWund.emit = false;// it should not display any wund now
		}
		
		// Energy per gore texture step, read before GoreTextures is replaced only if LoadTextures
		// ran first, which Awake guarantees by calling it at the top.
		goreTextureEnergyFactor = this.Energy / this.GoreTextures.Length;// store that magic value ;)
		
		if (memberRenderer == null) // if there is no renderer attached ...
        {
            renderers = this.GetComponentsInChildren<Renderer>();// try to find it. Get all renderers ...
            if (renderers != null && renderers.Length > 0)// if there are any renderers ...
            {
                memberRenderer = renderers[0];// ... try to store the first member ...
                foreach (Renderer r in renderers) // ... and check if there is a better member
                {
                    // Prefers the renderer whose parent is named like this part, which skips eye
                    // renderers nested deeper.
                    if (r.transform.parent.name == this.name)// if the parent name is this name of this object ...
                    {
                        memberRenderer = r;// ... we want this one! Store it, break and return ...
                        break;
                    }
                }
			}
		}
		memberColor = Color.white;// ... set the color to white
	}
	
	void LoadTextures() 
	{
		string texture = string.Empty;// init empty texture string
		// Head texture count depends on the avatar; every other part uses two stages.
		int numOfTextures = 2;// for most of the textures we need only two gore textures
		if (this.gameObject.name.ToLower() == "torso1") // if it is the lower part of the torso ...
        {
            texture = "Torso";// ... we need the corresponding textures
        }
        else if (this.gameObject.name.ToLower() == "torso2") // if it is the upper part of the torso ...
        {
            texture = "Hips";
        }
        else if (this.gameObject.name.ToLower() == "head") // if it is the head ...
        {
            texture = "Face";// ... we need this texture
            if (GameLogic.Instance.currentAvatar == "Osama")
            {
                numOfTextures = 3;
            }
			else 
			{
				numOfTextures = 4;
			}
        }
        else if (this.gameObject.name.ToLower() == "leftarm1" || this.gameObject.name.ToLower() == "rightarm1") // if it is the lower or the upper arm ...
        {
            if (GameLogic.Instance.currentAvatar != "ZombieFred" || this.gameObject.name.ToLower() != "rightarm1") // ... and the avatar is not the zombie avatar ...
            {
                texture = "Arm";
            }
            else
            {
                texture = "BrokenArm";// ... we need other textures for the right upper arm of the zombie avatar
            }
        }
        else if (this.gameObject.name.ToLower() == "leftarm2" || this.gameObject.name.ToLower() == "rightarm2") // if it is the lower or the upper arm ...
        {
            if (GameLogic.Instance.currentAvatar != "ZombieFred" || this.gameObject.name.ToLower() != "rightarm2")// ... and the avatar is not the zombie avatar ...
            {
                texture = "Hand";
            }
            else
            {
                texture = "HandBroken";// ... we need other textures for the right lower arm of the zombie avatar
            }
        }
        else if (this.gameObject.name.ToLower() == "leftleg1" || this.gameObject.name.ToLower() == "rightleg1") // if it is one of the leg upper members ...
        {
            texture = "Leg";// which textures ...
        }
        else if (this.gameObject.name.ToLower() == "leftleg2" || this.gameObject.name.ToLower() == "rightleg2") // if it is one of the leg lower members ...
        {
            if (GameLogic.Instance.currentAvatar != "ZombieFred" || this.gameObject.name.ToLower() != "rightleg2") // ... and the avatar is not the zombie version ...
            {
                texture = "Foot";
            }
            else
            {
                texture = "FootBroken";// ... we need other textures for the right lower leg of the zombie avatar
            }
        }
		
		// load the only texture (and assign it) or all gore texture ...
        if (GameLogic.Instance.currentAvatar == "Dummy" || !GlobalParameters.Instance.Gore) 
		{
			// ... of the dummy!
			GoreTextures = new Texture2D[1];
            Texture2D texture2D = Resources.Load("Textures/Gore/" + GameLogic.Instance.currentAvatar + "/" + texture, typeof(Texture2D)) as Texture2D;
			GoreTextures[0] = texture2D;
			if (memberRenderer != null)
			{
				memberRenderer.material.mainTexture = texture2D;
			}
        } 
		else 
		{
			GoreTextures = new Texture2D[numOfTextures];
			// ... get all textures for this body part
			for (int i = 1; i <= numOfTextures; i++) 
			{
			    // Numbered textures start at 1, so GoreTextures[0] holds the texture named with
			    // suffix 1.
			    Texture2D texture2D = Resources.Load
                    ("Textures/Gore/" + GameLogic.Instance.currentAvatar + "/" + texture + i.ToString(), 
					typeof(Texture2D)) as Texture2D;
				GoreTextures[i-1] = texture2D;
				if (i == 1 && memberRenderer != null) 
				{
					// ... assign it
					memberRenderer.material.mainTexture = texture2D;
					if (this.gameObject.name.ToLower() == "head") 
					{
						// ... assign it to the eyes as well!
						Renderer[] renderers = GetComponentsInChildren<Renderer>();
				        foreach (Renderer r in renderers) 
						{
							r.material.mainTexture = texture2D;
						}
					}
				}
			}
		}
	}
	
    void Update()
    {// for debug
        // Pressing J breaks the lower torso joint once, guarded by its broken flags.
        if (Input.GetKeyDown(KeyCode.J) && !this.Dismantle && !this.IsJointBroke && name == "torso1") 
		{
			BreakJoint();
		}
		
		// certain behaviour to spill some blood ...
		if (movement.ActivateBlood) // if we want to spill blood ...
		{
			// Bleeding stops once the timer reaches BloodTimer; the else branch keeps it off on
			// later frames.
			if (Dismantle && timer < BloodTimer) // and we want ...
			{
				timer += Time.deltaTime;// ... the timer ...
				if (timer >= BloodTimer) // ... and the blood should stop bleeding after a period of time ...
				{ 
					if (wund1 != null) 
					{
						wund1.emit = false;// ... set wund1 to false
					}
					
					if (wund2 != null) 
					{
						wund2.emit = false;// ... set wund2 to false (if it exists)
					} 
				}
			}
			else if (Dismantle) // if the timer is expired, stop bleeding!
			{
				if (wund1 != null) 
				{
					wund1.emit = false;
				}
					
				if (wund2 != null) 
				{
					wund2.emit = false;
				} 
			}
		}
		
		// this is for the color blend effect (red flash in/out)
		if (this.memberColor.g != 1.0f || this.memberColor.b != 1.0f || this.memberColor.r != 1.0f)
		{
            memberColor.r += 1.0f * Time.deltaTime;
            if (this.memberColor.r >= 1.0f)
			{
				memberColor.r = 1.0f;
			}
				
			memberColor.b += 1.0f * Time.deltaTime;
			if (memberColor.b >= 1.0f)
			{
				memberColor.b = 1.0f;
			}
			
			memberColor.g += 1.0f * Time.deltaTime;
			if (memberColor.g >= 1.0f)
			{
				memberColor.g = 1.0f;
			}
			this.memberRenderer.material.color = memberColor;
		}
    }
	
	void OnTriggerEnter(Collider collider) 
	{// hit with item?
		if (collider.tag == "Item") // the item has to be an item!
		{
            if (collider.name == "F" || collider.name == "R" || collider.name == "E" || collider.name == "D")
            {// if it is a letter ...
				movement.OnLetterCollected(collider.name);// ... notify the avatar move script about the collected letter ...
				collider.GetComponent<FredItem>().Recycle();// ... and recycle the letter
			}
		} else if (collider.tag == "Beam") // detect the beam ...
		{
			// The beam runs the joint break handling directly, since destroying the joint does not
			// raise Unity's break callback.
			BreakJoint();// ... and kick (almost) Fred's ass!
			
			OnJointBreak(0f);// also run the joint break handling
		}
		else if (collider.tag == "Stake") // we detect a stake ...
		{
			Stake stake = collider.GetComponent<Stake>();// get the stake script ...
			// A stake holds only one body part; HasJoint blocks a second one from attaching.
			if (!stake.HasJoint) // ... and the stake has no joint ...
			{
				FixedJoint jnt = this.gameObject.AddComponent<FixedJoint>();// ... add a fixed joint ...
				jnt.connectedBody = stake.rigidbody;// ... and attach it with the stake ...
				Vector3 newPos = collider.transform.position;// ... store the position of the stake dummy pyramid ...
				// The part moves to the stake position but keeps its own height.
				newPos.y = this.transform.position.y;// ... and finally set the right height
				stake.HasJoint = true;// update stake joint
				this.transform.position = newPos;// update the frickin' position
				if (movement.ActivateBlood && stakeWund != null)
				{
					stakeWund.emit = true;// create some blood visual
				}
				// only limbs get their joint broken, not the head or the torsos
				if (this.gameObject.name != "torso1" && this.gameObject.name != "torso2" && this.gameObject.name != "head")
				{
					BreakJoint();
				} else if (gameObject.name == "torso1") // if the lower torso got impaled ...
				{
					stakeEvent.MemberName = this.name;// store some event information ...
					stakeEvent.target = this;// ... tell the event who got stuck ...
					GlobalDispatcher.Instance.Dispatch(stakeEvent);// ... dispatch this to some other codes
				}
				this.Staked = true;// this body part is stuck in a stake
				stake.OnStake();// the stake tells the level control that we are impaled
			}
		}
	}
	
	void OnTriggerStay(Collider collider) {
		if (collider.tag == "Wind") 
		{
			if (IsRoot) // apply wind when the body part is the root component, i.e., when it is the torso1
			{
				this.rigidbody.AddForce(-collider.transform.right * WindSpeed);
			}
		} 
		else if (collider.tag == "Flames") 
		{
			if (IsRoot) // apply wind when the body part is the root component, i.e., when it is the torso1
			{
				this.rigidbody.AddForce(-collider.transform.right * WindSpeed);
			}
			
			// Flame damage is 10 per physics step while inside, clamped at 0, and skipped during
			// replay so replays do not alter energy.
			if (!replayManager.Playing) // if we are running in the game (not the replay) ...
			{
				Energy -= 10f;// the flame does damage
				if (Energy < 0f) 
				{
					Energy = 0f;
				}
			}
			memberColor = Color.black;// black for all members
			memberRenderer.material.color = memberColor;// update member color
			movement.OnHit(this);
			if (name == "head") // update the gore textures
			{
				UpdateGoreTexture();
			}
		}
		else 
		{
			movement.OnHit(this);
		}
	}
	
	void OnCollisionEnter (Collision collisionInfo) 
	{// breaking joints, changing textures and dispatching to other methods
		// Stamped on every collision so the big splat waits two seconds after the last impact.
		collisionTimer = Time.time; // set the collision time ...
		if (!Dismantle && !IsJointBroke) // ... and the member is still intact ...
		{
			if (collisionInfo.collider.tag != "Player")
			{
				movement.OnHitOnce(this);// notify the avatar movement about the hit
                float force = collisionInfo.impactForceSum.y;// store the y impact
				// dispatch informations about this event
				memberHitEvent.target = this;
				memberHitEvent.MemberName = this.gameObject.name;
				memberHitEvent.Force = force;
                GlobalDispatcher.Instance.Dispatch(memberHitEvent);
				if (movement.ActivateBlood && force > this.MinForceForDecal && factory != null)
				{
					ContactPoint contact = collisionInfo.contacts[0];
					factory.Create(contact.point, contact.normal, force);// ... hit blood on the wall ...
					cameraBloodFactory.Create(force);// ... and hit some blood on the screen!
				}
				
                // Damage is the full impact magnitude times DamageFactor; values of 1 or less are
                // ignored.
                float damage = collisionInfo.impactForceSum.magnitude * this.DamageFactor;// get damage value
                if (damage > 1.0f) 
				{
                    // No energy loss during the tutorial or a replay, though the head still
                    // flashes red.
                    if (TutorialManager.Instance == null || !TutorialManager.Instance.Tutorial) 
					{
						if (!replayManager.Playing) 
						{
							Energy -= damage;
						}
					}
					
					if (this.name == "head") 
					{
						// Zeroing green and blue gives a red flash that Update fades back to
						// white.
						memberColor.g = memberColor.b = 0f;
					}
				}
				
				if (Energy < 0f) 
				{
					Energy = 0f;
				}
				
				// update gore textures
				if (name == "head") 
				{
					UpdateGoreTexture();
				}
			}
			if (collisionInfo.collider.tag == "Floor") 
			{
				// some fancy stuff, when we slam Fred into the floor ...
                if (collisionInfo.impactForceSum.y >= 50) 
				{
                    if (collisionInfo.contacts[0].normal.y > 0)
                    {
                        float factor = collisionInfo.impactForceSum.y / 100f;
                        Vector3 pos = collisionInfo.contacts[0].point;
                        // The crater height is fixed relative to the floor's parent, not the
                        // contact point.
                        pos.y = collisionInfo.collider.transform.parent.position.y - 12.3f;
                        movement.CreateCrater(pos, factor);
                        if (collisionInfo.impactForceSum.y >= 80)
                        {
                            movement.Explode();
                        }
                    }
                }
			}
		}
	}
	void OnCollisionStay (Collision collisionInfo) {
		if (collisionInfo.collider.tag != "Player") 
		{
			if (!Dismantle && !IsJointBroke) 
			{
				movement.OnHit(this);
			}
			
			if (movement.ActivateBlood && (Time.time - collisionTimer >= 2f) && bigSplatFactory != null) 
			{
				// The big splat appears once, when the part has nearly stopped; clearing the
				// factory prevents repeats.
				if (Mathf.Abs(this.rigidbody.velocity.sqrMagnitude) <= 3.0f && collisionInfo.contacts.Length > 0) 
				{
					ContactPoint contact = collisionInfo.contacts[0];
					bigSplatFactory.Create(contact.point, contact.normal);
					bigSplatFactory = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Marks the part on the far side of a broken joint as dismantled and shows its most damaged
	/// texture, without sound or event.
	/// </summary>
	public void JointBreak() 
	{
		Dismantle = true;
		if (GoreTextures.Length > 0) 
		{
			CurrentGoreTexture = GoreTextures.Length-1;
		}
	}
	
	void OnJointBreak(float breakForce) 
	{
		// Guarded so the break runs once per part and not during replays.
		if (!IsJointBroke && !replayManager.Playing) 
		{
			IsJointBroke = true;// update the joint state
			SoundManager.PlaySound((int) SndIdInGame.SND_CRACK1);// play sound
			Dismantle = true;
			// for all body parts, create and display some blood creation
			if (movement.ActivateBlood) 
			{
				if (wund1 != null) 
				{
					wund1.emit = true;
				}
					
				if (wund2 != null) 
				{
					wund2.emit = true;
				}
			}
			Energy = 0f;// body dead!
			if (GoreTextures.Length > 0) // create some gore textures
			{
				CurrentGoreTexture = GoreTextures.Length-1;
			}
			
			if (otherMember != null) // the other member breaks as well
            {
				otherMember.JointBreak();
			}
            
            if (attachedBodies != null && attachedBodies.Length > 0) 
            {
                foreach (MemberBehaviour m in attachedBodies) 
                {
                    Debug.Log("Dismante: " + m.name);
                    m.Dismantle = true;
                }
            }

			// Clears only the reference; the component itself is removed by Unity or by
			// BreakJoint.
			Joint = null;// discard the joint, it's dead!
			
			jointBreakEvent.target = this;// event information
			jointBreakEvent.MemberName = this.gameObject.name;// event information
			GlobalDispatcher.Instance.Dispatch(jointBreakEvent);// dispatch the joint break
		}
	}
	
	/*
	 * Break this joint
	 */
	public void BreakJoint() 
	{
		// Removing the joint lets the part fall away freely.
		Joint joint = GetComponent<Joint>();
		Destroy(joint);
				
		Dismantle = true;
			
		// for all body parts that are connected (via joint) with each other create some blood creation
		if (movement.ActivateBlood) 
		{
			if (wund1 != null) 
			{
				wund1.emit = true;
			}
					
			if (wund2 != null) 
			{
				wund2.emit = true;
			}
		}
		
		// energy is only reset outside of the replay
		if (!replayManager.Playing) 
		{
			Energy = 0f;
		}
		
		if (GoreTextures.Length > 0) // create some gore textures
		{
			CurrentGoreTexture = GoreTextures.Length-1;
		}
		
		if (otherMember != null) // and do the same with the other member
		{
            otherMember.JointBreak();

            // When the lower torso breaks, the legs attached to the upper torso are dismantled
            // too.
            if (name == "torso1" && otherMember != null && otherMember.attachedBodies != null && otherMember.attachedBodies.Length > 0)
            {
                foreach (MemberBehaviour m in otherMember.attachedBodies)
                {
                    Debug.Log("Dismantle: " + m.name);
                    m.Dismantle = true;
                }
            }
		}

		// Avoids stacking decompose sounds by only playing when the previous one has finished.
		if (lastSnd == -1 || !SoundManager.IsPlayingSound(lastSnd)) 
		{
			// only play if no other decompose sound is playing
			lastSnd = SoundManager.PlaySound((int) SndIdInGame.SND_CRACK1);
		}
		Joint = null;// this joint does not exist any more ...
		IsJointBroke = true;// joint got destroyed

		jointBreakEvent.target = this;// event information
		jointBreakEvent.MemberName = this.gameObject.name;// event information
		GlobalDispatcher.Instance.Dispatch(jointBreakEvent);// dispatch the joint break
	}
	
	public void UpdateGoreTexture () 
	{
		// Maps lost energy to a texture index: with 4 textures, Energy 60 gives floor(0.4 * 4) = 1
		// and Energy 0 gives 4, clamped to the last texture, 3.
		int newIdx = Mathf.FloorToInt((1.0f - Energy / 100f) * GoreTextures.Length);// magic stuff
		newIdx = Mathf.Min(newIdx, GoreTextures.Length - 1);
		CurrentGoreTexture = newIdx;// update the gore texture index
	}
}
