/*
 * Records the avatar's ragdoll, the camera and the level generator state into a fixed ring buffer
 * of frames on each physics step, plays that buffer back, and converts it to and from a binary
 * replay stream. Init and SetAvatarObjects build the tracked object list (camera at index 0, then
 * every MemberBehaviour under the avatar) and preallocate MaxIterations frames. FixedUpdate then
 * either records with RecordReplay or plays with ReplayUpdate. The indices iteration, read and
 * startRead are shared by recording, playback, Save, Load and GetReplayString, and each of those
 * resets or rewinds them. BeginReplay puts the random seed, level blocks and avatar pose back to
 * the oldest frame so playback starts where the recording did.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class ReplayManager : MonoBehaviour 
{
	/// <summary>
	/// Reflects the private flag, which starts true so recording begins as soon as FixedUpdate
	/// finds an avatar; StartRecording and StopRecording change it.
	/// </summary>
	public bool Recording
	{
		get { return recording; }
	}

	/// <summary>
	/// Set by Play, and cleared by Stop or by FixedUpdate when ReplayUpdate reports that no frames
	/// remain.
	/// </summary>
	public bool Playing;
	public GameObject Avatar;
	public GameObject MainCamera;

    /// <summary>
    /// Magic and Version are the first two strings of every saved replay; Load rejects a different
    /// magic and any version whose numeric value is larger than Version.
    /// </summary>
    public string Magic = "DDL";
	public string Version = "0.2";
	/// <summary>
	/// Slot count of the ring buffer; one slot always stays unused so a full buffer differs from an
	/// empty one, so at most MaxIterations - 1 frames are readable (9999 with the default).
	/// </summary>
	public int MaxIterations = 10000;
	/// <summary>
	/// During slow motion the time scale falls by fixedDeltaTime times the deaccel factor per pass
	/// down to MinTimeScale, then climbs by the accel factor back to 1.
	/// </summary>
	public float SlowMotionDeaccelFactor = 0.75f;
	public float SlowMotionAccelFactor = 0.75f;
	public float MinTimeScale = 0.1f;
    public float MinPitch = 0.1f; 

	/// <summary>
	/// Transforms and bleeding state are stored only for frames whose index is 0 or a multiple of
	/// this value; other frames carry velocities only and physics fills in the motion. A file must
	/// be loaded with the same value it was saved with, because it decides which frames contain the
	/// transform fields.
	/// </summary>
	public int RecordPosInterval = 10; 


	private bool lastDismantleState;
	private bool lastJointBrokeState;
	/// <summary>
	/// Mirrors Time.timeScale during playback; timeScaleFactor is its rate of change and stays 0
	/// until the first dismantle starts slow motion.
	/// </summary>
	private float timeScale = 1.0f;
	private float timeScaleFactor;

	private bool recording = true;
	private int randomSeed;
	/// <summary>
	/// iteration is the next slot RecordReplay writes, read the next slot Read returns, startRead
	/// the oldest frame still kept; read == iteration means no frames remain.
	/// </summary>
	private int iteration;
	private int read;
	private int startRead;
	/// <summary>
	/// Every slot is preallocated with arrays sized to the object, member and visible block counts,
	/// so recording only overwrites fields.
	/// </summary>
	private ReplayData[] replayData;
	private List<GameObject> gameObjects;
	private List<MemberBehaviour> memberBehaviours;
	/// <summary>
	/// Joint settings of non-root members, indexed like memberBehaviours, used to rebuild joints
	/// that are missing when a replay restarts.
	/// </summary>
	private JointInfo[] joints;
	/// <summary>
	/// Transforms of every tracked object at the moment the avatar was found; ResetAvatarObjects
	/// puts them back.
	/// </summary>
	private ReplayGameObjectsData[] startGameObjectsData;
	private LevelFactory levelFactory;
	private DecalsFactory[] decalsFactory;
	private AvatarMovement avatarMovement;
	private bool init = false;

	void Awake()
	{
	}

	/// <summary>
	/// Must run before SetAvatarObjects finds an avatar, since that method expects both lists to
	/// exist and the camera to sit at index 0 of gameObjects.
	/// </summary>
	public void Init()
	{
		init = true;
		// Passes the millisecond part of the clock as a fraction from 0 to 0.999; for example 437
		// ms gives 0.437.
		InitTime.SetTime (DateTime.Now.Millisecond / 1000.0f);

		decalsFactory = FindObjectsOfType (typeof(DecalsFactory)) as DecalsFactory[];
		levelFactory = FindObjectOfType (typeof(LevelFactory)) as LevelFactory;
		gameObjects = new List<GameObject>();
		memberBehaviours = new List<MemberBehaviour>();
		// The camera stays at index 0, so gameObjects always holds one entry more than
		// memberBehaviours once an avatar is set.
		gameObjects.Add(MainCamera);


		SetAvatarObjects ();

		iteration = 0;
		read = 0;
		startRead = 0;
	}

	/// <summary>
	/// Does nothing while no AvatarMovement exists, and FixedUpdate calls it every fixed step until
	/// one does. Once found it rebuilds the member lists, captures joints and start transforms, and
	/// allocates a fresh buffer, which discards any recorded frames.
	/// </summary>
	public void SetAvatarObjects()
	{
		avatarMovement = FindObjectOfType (typeof(AvatarMovement)) as AvatarMovement;

		if (avatarMovement != null) {
			Avatar = avatarMovement.gameObject;
		

			MemberBehaviour[] mb = Avatar.GetComponentsInChildren<MemberBehaviour> ();
			// A new avatar's members replace the old one's; the camera stays first.
			memberBehaviours.Clear ();
			gameObjects.RemoveRange (1, gameObjects.Count - 1);
			// Sized to the member count and filled by index, so entries for root members keep
			// default values.
			joints = new JointInfo[mb.Length];
			foreach (MemberBehaviour m in mb) {

				memberBehaviours.Add (m);
				gameObjects.Add (m.gameObject);

			}



			for (int i=0; i<memberBehaviours.Count; ++i) {

				MemberBehaviour m = memberBehaviours [i];
				// Root members have no joint to capture.
				if(!m.IsRoot) {

					joints [i].ConnectedBody = m.Joint.connectedBody;
					joints [i].Axis = m.Joint.axis;
					joints [i].SwingAxis = m.Joint.swingAxis;
					joints [i].LowTwistLimit = m.Joint.lowTwistLimit;
					joints [i].HighTwistLimit = m.Joint.highTwistLimit;
					joints [i].Swing1Limit = m.Joint.swing1Limit;
					joints [i].Swing2Limit = m.Joint.swing2Limit;
					joints [i].BreakForce = m.Joint.breakForce;
					joints [i].BreakTorque = m.Joint.breakTorque;
				}
			}

			startGameObjectsData = new ReplayGameObjectsData[gameObjects.Count];
			for(int i=0; i<startGameObjectsData.Length; ++i) {
				startGameObjectsData[i].localPosition = gameObjects[i].transform.localPosition;
				startGameObjectsData[i].position = gameObjects[i].transform.position;
				startGameObjectsData[i].rotation = gameObjects[i].transform.rotation;
			}

			// levelFactory must already be found, since its VisibleBlocksCount sizes the block
			// arrays of every slot.
			replayData = new ReplayData[MaxIterations];
			for (int i=0; i<MaxIterations; ++i) {
				replayData [i] = new ReplayData();
				replayData [i].gameObjectsData = new ReplayGameObjectsData[gameObjects.Count];
				replayData [i].membersData = new ReplayMembersData[memberBehaviours.Count];
				replayData [i].currentBlocks = new int[levelFactory.VisibleBlocksCount];
				replayData [i].currentBlockAngleId = new int[levelFactory.VisibleBlocksCount];
				
				for(int j=0; j<gameObjects.Count; ++j) {
					replayData[i].gameObjectsData[j] = new ReplayGameObjectsData();
				}

				for(int j=0; j<memberBehaviours.Count; ++j) {
					replayData[i].membersData[j] = new ReplayMembersData();
				}
			}
		}
	}


	/// <summary>
	/// Restores the start transforms captured by SetAvatarObjects, then adds back joints that were
	/// destroyed during play or playback.
	/// </summary>
	void ResetAvatarObjects()
	{
		// position is written after localPosition, so if a parent has moved since the snapshot the
		// saved world position decides the placement.
		for(int i=0; i<startGameObjectsData.Length; ++i) {
			gameObjects[i].transform.localPosition = startGameObjectsData[i].localPosition;
			gameObjects[i].transform.position = startGameObjectsData[i].position;
			gameObjects[i].transform.rotation = startGameObjectsData[i].rotation;
		}

		
		for (int i=0; i<memberBehaviours.Count; ++i) {
			
			MemberBehaviour m = memberBehaviours [i];
			if (!m.IsRoot) {
				

				CharacterJoint cj = m.GetComponent<CharacterJoint> ();
				// A joint is recreated only where none exists and the member is not marked broken;
				// BeginReplay copies IsJointBroke from the first frame just before this, so
				// members already broken at the start of the recording stay detached.
				if (cj == null && !m.IsJointBroke) {
					cj = m.gameObject.AddComponent<CharacterJoint> ();
					m.Joint = cj;
					m.IsJointBroke = false;
					m.Dismantle = false;
					
					cj.connectedBody = joints [i].ConnectedBody;
					cj.axis = joints [i].Axis;
					cj.swingAxis = joints [i].SwingAxis;
					cj.lowTwistLimit = joints [i].LowTwistLimit;
					cj.highTwistLimit = joints [i].HighTwistLimit;
					cj.swing1Limit = joints [i].Swing1Limit;
					cj.swing2Limit = joints [i].Swing2Limit;
					cj.breakForce = joints [i].BreakForce;
					cj.breakTorque = joints [i].BreakTorque;
				} 
			}
		}


	}

	// Use this for initialization
	void Start () 
	{
		// The seed at start is kept so BeginReplay can reseed RandomTable and playback draws the
		// same random values; Load and GetReplayString overwrite it with the file's seed.
		randomSeed = RandomTable.Seed;
	}

	/// <summary>
	/// Writes one frame into slot iteration: random table position, level generator state, each
	/// object's transform and velocities, and member state.
	/// </summary>
	public void RecordReplay()
	{
		replayData [iteration].randomId = RandomTable.Id;
		replayData [iteration].emptyBlocksCount = levelFactory.EmptyBlocksCount;
		replayData [iteration].currentLevel = levelFactory.CurrentLevel;
		replayData [iteration].endGame = levelFactory.EndGame;
		replayData [iteration].emptyBlocksBetweenObstacles = levelFactory.EmptyBlocksBetweenObstacles;
		replayData [iteration].maxEmptyBlocksBetweenObstacles = levelFactory.MaxEmptyBlocksBetweenObstacles;
		replayData [iteration].currentBlocksIterator = levelFactory.CurrentBlockIterator;
		replayData [iteration].meters = avatarMovement.Meters;
		replayData [iteration].currentMetersPerLevel = levelFactory.meterPerLevelCounter;
		
		for (int i=0; i<levelFactory.VisibleBlocksCount; ++i) {
			replayData [iteration].currentBlocks [i] = levelFactory.CurrentBlocksId [i];
			replayData [iteration].currentBlockAngleId [i] = levelFactory.CurrentBlockAngleId [i];
		}

		for (int i=0; i<gameObjects.Count; ++i) {

			replayData [iteration].gameObjectsData [i].position = gameObjects [i].transform.position;
			replayData [iteration].gameObjectsData [i].localPosition = gameObjects [i].transform.localPosition;
			replayData [iteration].gameObjectsData [i].rotation = gameObjects [i].transform.rotation;

			// Member data uses the same loop index as memberBehaviours and has one entry fewer
			// than gameObjects; with 12 members, indices 0 to 11 copy member state and index 12
			// stores its transform only.
			if( i < replayData[iteration].membersData.Length ) {
				replayData [iteration].membersData [i].Bleeding = memberBehaviours [i].Bleeding;
				replayData [iteration].membersData [i].Energy = memberBehaviours [i].Energy;
				replayData [iteration].membersData [i].BleedTimer = memberBehaviours [i].BleedTimer;
				replayData [iteration].membersData [i].Dismantle = memberBehaviours [i].Dismantle;
				replayData [iteration].membersData [i].IsJointBroke = memberBehaviours [i].IsJointBroke;
				replayData [iteration].membersData [i].CurrentTexture = memberBehaviours [i].CurrentGoreTexture;
			}

			// Objects without a Rigidbody leave whatever velocity values the slot already held.
			Rigidbody rb = gameObjects [i].rigidbody;
			if (rb != null) {

				replayData [iteration].gameObjectsData [i].angularVelocity = rb.angularVelocity;
				replayData [iteration].gameObjectsData [i].velocity = rb.velocity;
			}
		}

		iteration++;
		if (iteration >= MaxIterations) {
			iteration = 0;
		}

		// When the write index catches up with read the buffer is full, so the oldest frame is
		// dropped by moving read and startRead one slot on. With 10000 slots, the 10000th write
		// wraps iteration to 0, read becomes 1, and slots 1 to 9999 hold the newest frames.
		if(iteration == read) {
			read++;
			if(read >= MaxIterations) {
				read = 0;
			}

			startRead = read;
		}
	}

	/// <summary>
	/// Empties the buffer by putting all three indices at 0; older frames stay in memory but become
	/// unreachable.
	/// </summary>
	public void StartRecording()
	{
		startRead = 0;
		read = startRead;
		iteration = 0;
		recording = true;
	}

	public void StopRecording()
	{
		recording = false;
	}

	/// <summary>
	/// Requires an avatar; turns its physics back on and rewinds the scene to the oldest frame
	/// through BeginReplay before FixedUpdate starts stepping playback.
	/// </summary>
	public void Play()
	{
		if (avatarMovement != null) {
			avatarMovement.SetKinematic (false);
			Playing = true;
			BeginReplay ();
		}

	}

	/// <summary>
	/// Restores normal time, ends playback and rewinds the scene to the first frame; read is
	/// rewound again so a following Play or Save starts from the oldest frame.
	/// </summary>
	public void Stop()
	{
		Time.timeScale = 1.0f;
		Playing = false;
		if (avatarMovement != null) {
			BeginReplay ();
		}



		read = startRead;
	}
	
	/// <summary>
	/// Runs at the physics rate, so each recorded frame matches one physics step and playback
	/// applies one frame per step; nothing is recorded or played while time is paused or a tutorial
	/// is active.
	/// </summary>
	void FixedUpdate () 
	{
		if (avatarMovement != null) {

						if (Time.timeScale != 0.0f) {
								bool isTutorialActive = (TutorialManager.Instance != null && TutorialManager.Instance.Tutorial);
								if (!isTutorialActive) {

										if (Playing) {
												// ReplayUpdate returns false once every frame has
												// been applied, which ends playback here.
												Playing = ReplayUpdate ();

										} else if (recording) {
												RecordReplay ();


										}
								}
						}
				} else {
			// Keeps searching for the avatar on every step until one exists.
			SetAvatarObjects();
				}
				

	}

	/// <summary>
	/// Applies the frame at read and advances; when no frames remain it rewinds read to startRead
	/// and returns false.
	/// </summary>
	private bool ReplayUpdate()
	{
		if (IsEmpty()) {
			read = startRead;
			return false;
		}

		bool dismantleState = false;
		bool jointBrokeState = false;
		ReplayData nextData;
		// ReadNext must run before Read, since it peeks at the slot after read and Read then
		// advances read; nextData is therefore the frame following data.
		bool readNext = ReadNext (out nextData);
		ReplayData data = Read ();
		// Restores the random table position so random draws match the recording.
		RandomTable.Id = data.randomId;
		
		for (int i=0; i<gameObjects.Count; ++i) {

			if( i < data.membersData.Length ) {
				// After Read, read - 1 is the slot just applied; bleeding is set only on slots
				// where Save and Load store it. With RecordPosInterval 10, slots 0, 10 and 20 set
				// it and slots 1 to 9 leave it as is.
				if(read-1 == 0 || (read-1) % RecordPosInterval == 0) {
					memberBehaviours [i].Bleeding = data.membersData [i].Bleeding;
					memberBehaviours [i].BleedTimer = data.membersData [i].BleedTimer;
				}
				// Energy, dismantle, broken flag and texture are stored for every frame, so they
				// are applied on each step.
				memberBehaviours [i].Energy = data.membersData [i].Energy;
				memberBehaviours [i].Dismantle = data.membersData [i].Dismantle;
				memberBehaviours [i].IsJointBroke = data.membersData [i].IsJointBroke;
				memberBehaviours [i].CurrentGoreTexture = data.membersData [i].CurrentTexture;

				if(readNext) {
					
					if(data.membersData != null && 
					   nextData.membersData != null &&
					   data.membersData.Length > i &&
					   nextData.membersData.Length > i) {
						// Each flag is true only when this member changes from false to true
						// between this frame and the next, one frame ahead of the recorded change.
						dismantleState = (!data.membersData [i].Dismantle && nextData.membersData [i].Dismantle);
						jointBrokeState = (!data.membersData [i].IsJointBroke && nextData.membersData [i].IsJointBroke);
					}
				}

			}

			// Transforms snap only on stored slots; between them the velocities below move the
			// bodies along the recorded path.
			if(read-1 == 0 || (read-1) % RecordPosInterval == 0) {
				gameObjects [i].transform.position = data.gameObjectsData [i].position;
				gameObjects [i].transform.localPosition = data.gameObjectsData [i].localPosition;
				gameObjects [i].transform.rotation = data.gameObjectsData [i].rotation;
			}
			Rigidbody rb = gameObjects [i].rigidbody;
			if (rb != null) {
			
				rb.angularVelocity = data.gameObjectsData [i].angularVelocity;
				rb.velocity = data.gameObjectsData [i].velocity;

			}

			// The joint is destroyed only on the frame where the break first appears, which
			// mirrors the physics break from the recording. jointBrokeState is that edge for
			// this member alone, so members that break in the same frame each lose their joint.
			if (jointBrokeState && i < data.membersData.Length)
			{
				if(memberBehaviours[i].Joint != null)
				{
					Destroy (memberBehaviours[i].Joint);
					memberBehaviours[i].Joint = null;
			
				}
			}

			// Slow motion starts only on the pass where dismantleState turns true after being
			// false, so a dismantle lasting several passes does not restart it.
			if(dismantleState && dismantleState != lastDismantleState ) {
				timeScaleFactor = -1.0f * SlowMotionDeaccelFactor;
				Debug.Log("Start slow motion");
			}
			

			// This block runs once per pass of the object loop, so time scale and pitch move
			// gameObjects.Count times per fixed step. With fixedDeltaTime 0.02 and factor -0.75
			// each pass subtracts 0.015, so falling from 1.0 to 0.1 takes 60 passes.
			timeScale += Time.fixedDeltaTime *timeScaleFactor;
			// At the floor the direction flips to speeding up; the ceiling only clamps, leaving
			// the factor positive so later passes stay at 1.0.
			if (timeScale <= MinTimeScale) {
				timeScale = MinTimeScale;
				timeScaleFactor = 1.0f * SlowMotionAccelFactor;
			} else if(timeScale > 1.0f ) {
				timeScale = 1.0f;
			}

			// Global pitch follows the same factor, clamped to MinPitch and 1.0, and reaching its
			// floor also flips the factor.
			SoundManager.GlobalPitch += Time.fixedDeltaTime *timeScaleFactor;
			if (SoundManager.GlobalPitch <= MinPitch) {
							SoundManager.GlobalPitch = MinPitch;
							timeScaleFactor = 1.0f * SlowMotionAccelFactor;
					} else if (SoundManager.GlobalPitch > 1.0f) {
							SoundManager.GlobalPitch = 1.0f;
					}

			Time.timeScale = timeScale;
			
			lastDismantleState = dismantleState;
			lastJointBrokeState = jointBrokeState;
		}

		return true;
	}

	/// <summary>
	/// Puts the scene back in the state of the oldest frame; nothing happens when the buffer is
	/// empty.
	/// </summary>
	public void BeginReplay()
	{
		if (!IsEmpty()) {
			
			// Clears end of game state, craters, decals, time scale and pitch, and reseeds
			// RandomTable so playback generates the same random values.
			avatarMovement.EndGame = false;
			avatarMovement.RecycleCrater ();
			
			
			Time.timeScale = 1.0f;
			timeScale = 1.0f;
			SoundManager.GlobalPitch = 1.0f;
			RandomTable.Seed = randomSeed;
			
			foreach (DecalsFactory d in decalsFactory) {
				d.RecycleAll ();
			}
			
			// Members are found in the whole scene, not only the tracked avatar; each loses its
			// FixedJoint and stake bleeding.
			MemberBehaviour[] mbs = FindObjectsOfType (typeof(MemberBehaviour)) as MemberBehaviour[];
			foreach (MemberBehaviour m in mbs) {
				FixedJoint fj = m.gameObject.GetComponent<FixedJoint> ();
				if (fj != null) {
					Destroy (fj);
				}
				m.StakeBleeding=false;
			}
			
			// Read advances read, so read is rewound to startRead around each of the three uses of
			// the first frame.
			read = startRead;
			ReplayData data = Read ();
			for (int i=0; i<memberBehaviours.Count; ++i) {
				// The broken and dismantled flags of the first frame must be in place before
				// ResetAvatarObjects, which rebuilds joints only for members not marked broken.
				memberBehaviours[i].Dismantle = data.membersData[i].Dismantle;
				memberBehaviours[i].IsJointBroke = data.membersData[i].IsJointBroke;
			}
			ResetAvatarObjects ();
			
			read = startRead;
			// Applies the first frame once so velocities, member state and, on slot 0 or an
			// interval slot, transforms match the start.
			ReplayUpdate ();
			read = startRead;
			
			data = Read ();
			// Only frame 0 of a saved file carries level generator state, so it is taken from the
			// oldest frame.
			levelFactory.EmptyBlocksCount = data.emptyBlocksCount;
			levelFactory.CurrentLevel = data.currentLevel;
			levelFactory.EndGame = data.endGame;
			levelFactory.EmptyBlocksBetweenObstacles = data.emptyBlocksBetweenObstacles;
			levelFactory.MaxEmptyBlocksBetweenObstacles = data.maxEmptyBlocksBetweenObstacles;
			levelFactory.meterPerLevelCounter = data.currentMetersPerLevel;
			// LevelFactory gets the meters truncated to an int, for example 152.8 becomes 152.
			levelFactory.Meters = (int)data.meters;
			avatarMovement.Meters = data.meters;
			
			levelFactory.CreateInPlace (data.currentBlocks, data.currentBlockAngleId, data.currentBlocksIterator);
			
			
			read = startRead;
		}

	}

	/// <summary>
	/// No unread frames when read has caught up with iteration, which is also the case for a
	/// freshly reset buffer with both at 0.
	/// </summary>
	bool IsEmpty()
	{
		return read == iteration;
	}

	/// <summary>
	/// Returns the slot at read even when empty and advances only while frames remain, so at the
	/// end it keeps returning the same slot.
	/// </summary>
	ReplayData Read()
	{
		ReplayData data = replayData [read];

		if (!IsEmpty ()) {
			read++;
			if (read >= MaxIterations) {
				read = 0;
			}
		}

		return data;
	}

	/// <summary>
	/// Peeks without moving read; returns false when the next slot is the write position, meaning
	/// the frame at read is the last one, though data is still set to that slot.
	/// </summary>
	bool ReadNext(out ReplayData data)
	{
		int nextRead = read + 1;
		if(nextRead >= MaxIterations) {
			nextRead = 0;
		}

		data = replayData[nextRead];

		if(nextRead == iteration) {
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// On iPhone the file goes under IPhonePaths.Documents(), elsewhere under persistentDataPath,
	/// with the name appended.
	/// </summary>
	public bool SaveInDocument(string name)
	{
		Debug.Log ("Saving...");
		string filename;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			filename = IPhonePaths.Documents() + "/" + name;
		}
		else {
			filename = Application.persistentDataPath + "/" + name;
		}

		return Save (filename);
	}

	/// <summary>
	/// Stops recording so the buffer cannot change while it is written, then streams frames from
	/// startRead after a header of magic, version, avatar name, seed and tile counts.
	/// </summary>
	protected bool Save(string filename)
	{
		Debug.Log ("Save: " + filename);
		StopRecording ();
		read = startRead;

		FileStream fileStream = File.Create (filename);
		BinaryWriter bw = new BinaryWriter (fileStream);

		bw.Write (Magic);
		bw.Write (Version);
		bw.Write (GameLogic.Instance.currentAvatar);
		bw.Write (RandomTable.Seed);
		bw.Write (levelFactory.CommonTilesCount);
		// Writes TilesCount.Length ints while Load and GetReplayString read back exactly 10, so
		// files load only when the array has 10 entries.
		for (int i=0; i<levelFactory.TilesCount.Length; ++i) {
			bw.Write (levelFactory.TilesCount [i]);
		}

		Debug.Log ("Seed: " + RandomTable.Seed);

		// Counts from the oldest frame, so frame 0 carries level state; Load stores frames from
		// slot 0, making this frame number the loaded slot index.
		int frame = 0;
		while (!IsEmpty()) {
			ReplayData data = Read ();

			bw.Write (data.randomId);

			if(frame == 0) {
				// Level, spacing, iterator and angle ids are written as bytes and block ids as
				// shorts, so values above 255 or 32767 do not round-trip.
				bw.Write ((byte)data.currentLevel);
				bw.Write (data.emptyBlocksCount);
				bw.Write (data.endGame);
				bw.Write ((byte)data.emptyBlocksBetweenObstacles);
				bw.Write ((byte)data.maxEmptyBlocksBetweenObstacles);
				bw.Write (data.meters);
				bw.Write (data.currentMetersPerLevel);
				bw.Write ((byte)data.currentBlocksIterator);
				for (int i = 0; i < data.currentBlocks.Length; ++i) {
					bw.Write ((short)data.currentBlocks [i]);
					bw.Write ((byte)data.currentBlockAngleId [i]);
				}
			}
			
			for (int i = 0; i < data.gameObjectsData.Length; ++i) {
				
				// Velocities are written only for objects with a Rigidbody, so the scene that
				// loads the file must have the same objects with the same Rigidbodies or the
				// reader gets out of step.
				if (gameObjects [i].rigidbody != null) {
					bw.Write (data.gameObjectsData [i].angularVelocity.x);
					bw.Write (data.gameObjectsData [i].angularVelocity.y);
					bw.Write (data.gameObjectsData [i].angularVelocity.z);

					bw.Write (data.gameObjectsData [i].velocity.x);
					bw.Write (data.gameObjectsData [i].velocity.y);
					bw.Write (data.gameObjectsData [i].velocity.z);
					
				}

				// With RecordPosInterval 10, frames 0, 10 and 20 add ten transform floats per
				// object plus member bleeding; other frames hold only velocities and member state.
				if(frame == 0 || frame % RecordPosInterval == 0) {
					bw.Write (data.gameObjectsData [i].localPosition.x);
					bw.Write (data.gameObjectsData [i].localPosition.y);
					bw.Write (data.gameObjectsData [i].localPosition.z);
					bw.Write (data.gameObjectsData [i].position.x);
					bw.Write (data.gameObjectsData [i].position.y);
					bw.Write (data.gameObjectsData [i].position.z);

					bw.Write (data.gameObjectsData [i].rotation.x);
					bw.Write (data.gameObjectsData [i].rotation.y);
					bw.Write (data.gameObjectsData [i].rotation.z);
					bw.Write (data.gameObjectsData [i].rotation.w);

					if (i < data.membersData.Length) {
						bw.Write (data.membersData [i].Bleeding);
						bw.Write (data.membersData [i].BleedTimer);
					}
				}

				if (i < data.membersData.Length) {
					bw.Write (data.membersData [i].Energy);
					bw.Write (data.membersData [i].Dismantle);
					bw.Write (data.membersData [i].IsJointBroke);
					bw.Write ((byte)data.membersData [i].CurrentTexture);
				}
			}
			frame++; 
		}
				
		bw.Close ();
		fileStream.Close();

		// Rewinds so the buffer can be played or saved again.
		read = startRead;

		Debug.Log ("Save: " + frame + " iterations.");

		return true;
	}

	/// <summary>
	/// Ends recording and playback, reads currentreplay.replay, refills the buffer from it and
	/// returns the same bytes as base64. Unlike Load it requires the exact version and always reads
	/// an avatar name.
	/// </summary>
	public string GetReplayString()
	{
		StopRecording();
		Stop ();
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter bw = new BinaryWriter (memoryStream);

		string filename = "currentreplay.replay";
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			filename = IPhonePaths.Documents() + "/" + filename;
		}
		else {
			filename = Application.persistentDataPath + "/" + filename;
		}
		
		FileStream fileReplayStream = File.OpenRead (filename);
		BinaryReader replayReader = new BinaryReader (fileReplayStream);
		
		// On a bad magic or version it returns an empty string; closing the reader also closes the
		// file stream.
		string magic = replayReader.ReadString ();
		if (magic != Magic) {
			Debug.LogError (name + " is not a valid replay file.");
			replayReader.Close ();
			return string.Empty;
		}
		bw.Write (magic);

		string version = replayReader.ReadString ();
		if (version != Version) {
			Debug.LogError (name + ": invalid replay file version.");
			replayReader.Close ();
			return string.Empty;
		}
		bw.Write (version);

		string currentAvatarName = replayReader.ReadString ();
		bw.Write (currentAvatarName);

		// Buffer reset so the file's frames fill slots from 0.
		iteration = 0;
		read = 0;
		startRead = 0;

		randomSeed = replayReader.ReadInt32 ();
		bw.Write (randomSeed);
		RandomTable.Seed = randomSeed;

		// The 11 tile count ints are copied through without being applied to levelFactory.
		bw.Write (replayReader.ReadInt32 ());
		for (int i=0; i<10; ++i) {
			bw.Write (replayReader.ReadInt32 ());
		}

		while (replayReader.BaseStream.Position < replayReader.BaseStream.Length) {
			// Frames overwrite the preallocated slots in place, whose arrays SetAvatarObjects
			// already sized.
			ReplayData data = replayData[iteration];

			data.randomId = replayReader.ReadInt32 ();
			bw.Write (data.randomId);
			if (iteration == 0) {
					byte current = replayReader.ReadByte();
					data.currentLevel = current;
					bw.Write (current);

					data.emptyBlocksCount = replayReader.ReadInt32 ();
					bw.Write (data.emptyBlocksCount);


					data.endGame = replayReader.ReadBoolean ();
					bw.Write (data.endGame);


					current = replayReader.ReadByte();
					data.emptyBlocksBetweenObstacles = current;
					bw.Write (current);

					current = replayReader.ReadByte();
					data.maxEmptyBlocksBetweenObstacles = current;
					bw.Write (current);


					data.meters = replayReader.ReadSingle ();
					bw.Write (data.meters);


					data.currentMetersPerLevel = replayReader.ReadSingle ();
					bw.Write (data.currentMetersPerLevel);

					current = replayReader.ReadByte();
					data.currentBlocksIterator = current;
					bw.Write (current);

					for (int i = 0; i < data.currentBlocks.Length; ++i) {
							short id = replayReader.ReadInt16 ();
							data.currentBlocks [i] = id;
							bw.Write (id);

							current = replayReader.ReadByte ();
							data.currentBlockAngleId [i] = current;
							bw.Write (current);
					}
			}

			for(int i=0; i<data.gameObjectsData.Length; ++i) {

				if( gameObjects[i].rigidbody != null ) {
					
					data.gameObjectsData[i].angularVelocity.x = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].angularVelocity.x);
					
					data.gameObjectsData [i].angularVelocity.y = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].angularVelocity.y);
					
					data.gameObjectsData [i].angularVelocity.z = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].angularVelocity.z);
					

					data.gameObjectsData [i].velocity.x = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].velocity.x);
					
					data.gameObjectsData [i].velocity.y = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].velocity.y);
					
					data.gameObjectsData [i].velocity.z = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].velocity.z);

				}
				
				if(iteration == 0 || iteration % RecordPosInterval == 0) {

					data.gameObjectsData [i].localPosition.x = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].localPosition.x);
					
					data.gameObjectsData [i].localPosition.y = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].localPosition.y);
					
					data.gameObjectsData [i].localPosition.z = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].localPosition.z);
					

					data.gameObjectsData [i].position.x = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].position.x);
					
					data.gameObjectsData [i].position.y = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].position.y);
					
					data.gameObjectsData [i].position.z = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].position.z);
					

					data.gameObjectsData [i].rotation.x = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].rotation.x);
					
					data.gameObjectsData [i].rotation.y = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].rotation.y);
					
					data.gameObjectsData [i].rotation.z = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].rotation.z);
					
					data.gameObjectsData [i].rotation.w = replayReader.ReadSingle();
					bw.Write (data.gameObjectsData [i].rotation.w);
					

					if(i < data.membersData.Length) {
						data.membersData [i].Bleeding = replayReader.ReadBoolean();
						bw.Write (data.membersData [i].Bleeding);
						
						data.membersData [i].BleedTimer = replayReader.ReadSingle();
						bw.Write (data.membersData [i].BleedTimer);
					}
				}
				
				if(i < data.membersData.Length) {
					data.membersData [i].Energy = replayReader.ReadSingle();
					bw.Write (data.membersData [i].Energy);
					data.membersData [i].Dismantle = replayReader.ReadBoolean();
					bw.Write (data.membersData [i].Dismantle);
					data.membersData [i].IsJointBroke = replayReader.ReadBoolean();
					bw.Write (data.membersData [i].IsJointBroke);
					byte current = replayReader.ReadByte();
					data.membersData [i].CurrentTexture = current;
					bw.Write (current);
				}
			}

			replayData [iteration] = data;
			iteration++;
		}

		replayReader.Close ();
		fileReplayStream.Close ();
		
		
		Debug.Log (string.Format ("memory buffer len: {0}", memoryStream.Length));

		// GetBuffer returns the stream's internal array, which can be longer than the data
		// written, so only the first Length bytes are encoded.
		string result = System.Convert.ToBase64String (memoryStream.GetBuffer(),0,(int)memoryStream.Length);
		bw.Close ();
		memoryStream.Close ();

		return result;
	}

	/// <summary>
	/// Decodes the base64 text into bytes and parses them exactly as a file is parsed.
	/// </summary>
	public bool LoadFromString(string replay)
	{
		byte[] buffer = System.Convert.FromBase64String(replay);
		MemoryStream memoryStream = new MemoryStream(buffer);
		bool loaded = Load (memoryStream); 
		memoryStream.Close(); 
		return loaded; 
	}

	public string GetAvatarFromString (string replay)
	{
		string avatarName = "Fred";

		byte[] buffer = System.Convert.FromBase64String (replay);
		MemoryStream memoryStream = new MemoryStream(buffer);
		avatarName = GetAvatarName (memoryStream); 
		memoryStream.Close(); 
		
		return avatarName;
	}

	public string GetAvatarFromDocument (string name)
	{
		string avatarName = "Fred";

		string filename;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			filename = IPhonePaths.Documents() + "/" + name;
		}
		else {
			filename = Application.persistentDataPath + "/" + name;
		}
		
		FileStream fileStream = File.OpenRead (filename);
		avatarName = GetAvatarName (fileStream); 
		fileStream.Close ();
		
		return avatarName;
	}

	/// <summary>
	/// Reads only the header; a name is returned only for version 0.2 files, while other versions
	/// keep the default. The version is compared as a number, so "0.1" passes the check but yields
	/// no name.
	/// </summary>
	private string GetAvatarName (Stream stream)
	{
		string avatarName = "Fred";

		BinaryReader reader = new BinaryReader (stream);

		string magic = reader.ReadString ();
		if (magic != Magic) {
			Debug.LogError (name + " is not a valid replay file.");
			reader.Close ();
			return avatarName;
		}

		string version = reader.ReadString ();
		float ver1 = System.Convert.ToSingle (version);
		float ver2 = System.Convert.ToSingle (Version);
		if (ver1 > ver2) {
			Debug.LogError (name + ": invalid replay file version.");
		} else if (version == "0.2") {
			avatarName = reader.ReadString();
    	}
		
		reader.Close ();

		return avatarName;
	}

	/// <summary>
	/// Builds the path the same way as SaveInDocument.
	/// </summary>
	public bool LoadFromDocument (string name)
	{
		string filename;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			filename = IPhonePaths.Documents() + "/" + name;
		}
		else {
			filename = Application.persistentDataPath + "/" + name;
		}

		return Load (filename);
	}

	protected bool Load(string filename)
	{
		Debug.Log ("Load: " + filename);

		FileStream fileStream = File.OpenRead (filename);
		bool loaded = Load (fileStream); 
		fileStream.Close ();

		return loaded;
	}

	/// <summary>
	/// Accepts any version not numerically above Version, and reads the avatar name only for 0.2
	/// files; header values go straight into RandomTable and levelFactory.
	/// </summary>
	protected bool Load (Stream stream)
	{
		BinaryReader reader = new BinaryReader (stream);

		string magic = reader.ReadString ();
		if (magic != Magic) {
			Debug.LogError (name + " is not a valid replay file.");
			return false;
		}

		string version = reader.ReadString ();
		float ver1 = System.Convert.ToSingle (version);
		float ver2 = System.Convert.ToSingle (Version);
		if (ver1 > ver2) {
			Debug.LogError (name + ": invalid replay file version.");
			return false;
		}

		if(version == "0.2") {
			GameLogic.Instance.currentAvatar = reader.ReadString();
		}

		iteration = 0;
		read = 0;
		startRead = 0;
		
		// Kept in randomSeed so BeginReplay reseeds with the file's seed.
		randomSeed = reader.ReadInt32();
		Debug.Log ("Seed: " + randomSeed);
		RandomTable.Seed = randomSeed;
		levelFactory.CommonTilesCount = reader.ReadInt32 ();
		for (int i=0; i<10; ++i) {
			levelFactory.TilesCount [i] = reader.ReadInt32 ();
		}

		// Loading refills the buffer from slot 0, and iteration ends as the frame count, so
		// read == 0 marks the start. The slots after the loaded frames keep their allocated
		// arrays for later recording or reading.
		if (replayData == null)
			replayData = new ReplayData[MaxIterations];

		while(reader.BaseStream.Position < reader.BaseStream.Length) {
			// Each loaded frame gets new arrays, replacing the preallocated slot object.
			ReplayData data = new ReplayData();
			data.gameObjectsData = new ReplayGameObjectsData[gameObjects.Count];
			data.membersData = new ReplayMembersData[memberBehaviours.Count];
			data.currentBlocks = new int[levelFactory.VisibleBlocksCount];
			data.currentBlockAngleId = new int[levelFactory.VisibleBlocksCount];
			for(int j=0; j<gameObjects.Count; ++j) {
				data.gameObjectsData[j] = new ReplayGameObjectsData();
			}
			
			for(int j=0; j<memberBehaviours.Count; ++j) {
				data.membersData[j] = new ReplayMembersData();
			}
			data.randomId = reader.ReadInt32();
			// iteration is both slot and frame number here, so frame 0 reads level state and the
			// interval test matches the frame counter used by Save.
			if(iteration == 0) {
					data.currentLevel = reader.ReadByte ();
					data.emptyBlocksCount = reader.ReadInt32 ();
					data.endGame = reader.ReadBoolean ();
					data.emptyBlocksBetweenObstacles = reader.ReadByte ();
					data.maxEmptyBlocksBetweenObstacles = reader.ReadByte ();
					data.meters = reader.ReadSingle ();
					data.currentMetersPerLevel = reader.ReadSingle ();	
					data.currentBlocksIterator = reader.ReadByte();
					for (int i = 0; i < data.currentBlocks.Length; ++i) {
							data.currentBlocks [i] = reader.ReadInt16 ();
							data.currentBlockAngleId [i] = reader.ReadByte ();
					}
			}

			for(int i=0; i<data.gameObjectsData.Length; ++i) {

				if( gameObjects[i].rigidbody != null ) {
					
					data.gameObjectsData[i].angularVelocity.x = reader.ReadSingle();
					data.gameObjectsData[i].angularVelocity.y = reader.ReadSingle();
					data.gameObjectsData[i].angularVelocity.z = reader.ReadSingle();
					
					data.gameObjectsData[i].velocity.x = reader.ReadSingle();
					data.gameObjectsData[i].velocity.y = reader.ReadSingle();
					data.gameObjectsData[i].velocity.z = reader.ReadSingle();
					
				}
				
				if( iteration == 0 || iteration % RecordPosInterval == 0) {
					data.gameObjectsData[i].localPosition.x = reader.ReadSingle();
					data.gameObjectsData[i].localPosition.y = reader.ReadSingle();
					data.gameObjectsData[i].localPosition.z = reader.ReadSingle();
					
					data.gameObjectsData[i].position.x = reader.ReadSingle();
					data.gameObjectsData[i].position.y = reader.ReadSingle();
					data.gameObjectsData[i].position.z = reader.ReadSingle();
					
					data.gameObjectsData[i].rotation.x = reader.ReadSingle();
					data.gameObjectsData[i].rotation.y = reader.ReadSingle();
					data.gameObjectsData[i].rotation.z = reader.ReadSingle();
					data.gameObjectsData[i].rotation.w = reader.ReadSingle();
					
					if(i < data.membersData.Length) {
						data.membersData[i].Bleeding = reader.ReadBoolean();
						data.membersData[i].BleedTimer = reader.ReadSingle();
					}
				
				}
				
				if(i < data.membersData.Length) {
					data.membersData[i].Energy = reader.ReadSingle();
					data.membersData[i].Dismantle = reader.ReadBoolean();
					data.membersData[i].IsJointBroke = reader.ReadBoolean();
					data.membersData[i].CurrentTexture = reader.ReadByte();
				}
			}

			
			replayData [iteration] = data;
			iteration++;
		}

		// Closing the reader also closes the stream that was passed in.
		reader.Close ();

		Debug.Log ("Loaded: " + iteration + " iterations.");

		return true;
	}
}
