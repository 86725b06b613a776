using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Controls the behaviour of the avatar
/// </summary>
public class AvatarMovement : MonoBehaviour
{
    /// <summary>
    /// Maximum Y acceleration to have control of Y axis
    /// </summary>
    public float Acceleration = 20;
    
    /// <summary>
    /// Maximum falling speed
    /// </summary>
    public float MaxFallingSpeed = 10;

    /// <summary>
    /// Minimum falling speed
    /// </summary>
    public float MinFallingSpeed = 50;

    /// <summary>
    /// It tell how much time it takes to stop when the falling isn't taking place.
    /// </summary>
    public float Deacceleration = 10;

    /// <summary>
    /// Maximum speed in YX axis.
    /// </summary>
    public float MaxMovingSpeed = 20;

    /// <summary>
    /// A factor to convert from units to meters.
    /// </summary>
    public float MetersFactor = 1f / 1000f;

    /// <summary>
    /// Root avatar gameobject rigidbody.
    /// </summary>
    public Rigidbody Root;

    /// <summary>
    /// Total travelled meters.
    /// </summary>
    public float Meters;

    /// <summary>
    /// Tells if replaying is taking place
    /// </summary>
    public bool Replay;

    /// <summary>
    /// Tells when to end the game.
    /// </summary>
    public bool EndGame;

    /// <summary>
    /// Penalize time when the avatar gets hit.
    /// </summary>
    public float HitTimePenalty = 2;

    /// <summary>
    /// A time without movement after hitting an obstacle.
    /// </summary>
    public float HitDontMoveTimePenalty = 1;

    /// <summary>
    /// Avatar wind speed.
    /// </summary>
    public float WindSpeed = 10;

    /// <summary>
    /// Exploding speed.
    /// </summary>
    public float ExplodingSpeed = 80;

    /// <summary>
    /// The animation of the avatar's head.
    /// </summary>
    public Animation HeadAnimation;

    /// <summary>
    /// The crater prefab, played when shutting the game.
    /// </summary>
    public GameObject Crater;

    /// <summary>
    /// Rubbish in the crater.
    /// </summary>
    public GameObject[] Rubbish;

    /// <summary>
    /// Set of textures to be rendered on the avatar head.
    /// Multiple textures cost more memory, so if Gore is disabled, only one texture is used.
    /// These are textures depends on the number of stars you have.
    /// </summary>
    public Texture[] TexturesA;    

    /// <summary>
    /// Set of textures to be rendered on the avatar head.
    /// Multiple textures cost more memory, so if Gore is disabled, only one texture is used.
    /// These textures depends on the number of hits you've received.
    /// </summary>
    public Texture[] TexturesB;

    /// <summary>
    /// Set of textures to be rendered on the avatar head.
    /// Multiple textures cost more memory, so if Gore is disabled, only one texture is used.
    /// Special textures, when you have the full energy and star.
    /// </summary>
    public Texture[] TexturesC;

    /// <summary>
    /// The size of the crater.
    /// </summary>
    private Vector3 craterScale;

    /// <summary>
    /// Rubbish scale.
    /// </summary>
    private Vector3[] rubbishScale;

    /// <summary>
    /// Explosion sound timer.
    /// </summary>
    private float soundTimer;

    /// <summary>
    /// A factor for controlling speed.
    /// </summary>
    private Vector3 velocity;

    /// <summary>
    /// The position of the head of the avatar.
    /// </summary>
    private Vector3 position;

    /// <summary>
    /// The last Y position.
    /// </summary>
    private float lastPositionY;

    /// <summary>
    /// The last accel.
    /// </summary>
    private Vector3 lastAccel;

    /// <summary>
    /// A time that doesn't allow the avatar to move when hitting an object.
    /// </summary>
    private float hitPenaltyTimer;

    /// <summary>
    /// A controll for readiness time.
    /// </summary>
    public float GetReadyTimer = 2;

    /// <summary>
    /// The replay saver class.
    /// </summary>
    private ReplayManager replaySaver;

    /// <summary>
    /// The factor.
    /// </summary>
    private float factor;

    /// <summary>
    /// Rigid bodies cache.
    /// </summary>
    private Rigidbody[] rigidBodies;

    /// <summary>
    /// Is the head is decapitated?
    /// </summary>
    private bool isDecapitated;

    /// <summary>
    /// Avatar members.
    /// </summary>
    private MemberBehaviour[] members;

    /// <summary>
    /// Is the blood is activated?
    /// </summary>
    public bool ActivateBlood = true;

    /// <summary>
    /// A correction value for iphone.
    /// </summary>
    private Vector3 accelCorrection = Vector3.zero;

    /// <summary>
    /// Letters collected.
    /// </summary>
    private int lettersCollected = 0;

    /// <summary>
    /// Stars rendering.
    /// </summary>
    private List<Renderer> stars = new List<Renderer>();

    /// <summary>
    /// The avatar head.
    /// </summary>
    private MemberBehaviour head;

    /// <summary>
    /// The orientation changer.
    /// </summary>
    private OrientationChanger orientation;

    /// <summary>
    /// Internal crater instance.
    /// </summary>
    private GameObject craterInstance;

    /// <summary>
    /// Internal rubbish instances
    /// </summary>
    private GameObject[] rubbishInstances;

    /// <summary>
    /// Available if explosion is not null.
    /// </summary>
    private Detonator explosion;

    /// <summary>
    /// The explosion prefab.
    /// </summary>
    public GameObject Explosion;

    /// <summary>
    /// Is the avatar kinematic?
    /// </summary>
    public bool kinematic;

    /// <summary>
    /// The time since the avatar was hit.
    /// </summary>
    public float LastTimeHit;

    /// <summary>
    /// Control to see if the avatar is exploded.
    /// </summary>
    bool exploded;

    /// <summary>
    /// Control to see if the avatar is crater created.
    /// </summary>
    bool craterCreated;

    /// <summary>
    /// The number of rubbish instances.
    /// </summary>
    public int RubbishCount = 10;

    /// <summary>
    /// The fracture event.
    /// </summary>
    FractureEvent fractureEvent = new FractureEvent();

    /// <summary>
    /// The letter event.
    /// </summary>
    LetterEvent letterEvent = new LetterEvent();

    /// <summary>
    /// Used to determine if the player has avoided the obstacle in less than YahooTime.
    /// If so, the avatar plays a sound.
    /// </summary>
    public float YahooTime = 10;

    /// <summary>
    /// Probability [0,100] to play the sounds.
    /// </summary>
    public int YahooProbability = 100;

    /// <summary>
    /// The last avoid time.
    /// </summary>
    float lastAvoidTime;

    /// <summary>
    /// The last letter collected time.
    /// </summary>
    float lastLetterCollectedTime;

    /// <summary>
    /// Gets the lettres collected.
    /// </summary>
    /// <value>The letters collected.</value>
    public int LettersCollected
    {
        get
        {
            return lettersCollected;
        }
    }

    /// <summary>
    /// Called when component is loaded.
    /// </summary>
    void Awake()
    {
        // Replaces any textures set in the inspector with ones loaded for the current avatar.
        LoadTextures();
        
        if(Explosion != null)
        {
            // One explosion instance is created up front and moved into place on each crash.
            // Without a prefab, CreateCrater skips the explosion.
            GameObject instance = Instantiate(Explosion) as GameObject;
            explosion = instance.GetComponent<Detonator>();
        }

        // Stars start fully transparent. OnHit makes them opaque on a head hit, and FixedUpdate
        // fades them with the hit penalty timer.
        GameObject[] goStars = GameObject.FindGameObjectsWithTag("Star");

        for (int i = 0; i < goStars.Length; i++)
        {
            Color c = goStars[i].renderer.material.color;
            c.a = 0f;
            goStars[i].renderer.material.color = c;

            stars.Add(goStars[i].renderer);
        }

        isDecapitated = false;

        rigidBodies = GetComponentsInChildren<Rigidbody>();

        Meters = 0;
        velocity = Root.velocity;
        hitPenaltyTimer = 0;

        replaySaver = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;

        accelCorrection = Vector3.zero;

        members = GetComponentsInChildren<MemberBehaviour>();

        // Each pair of avatar parts is told to ignore the other once, so the ragdoll does not
        // collide with itself. For example, 10 parts make 45 pairs.
        for (int i = 0; i < members.Length; i++)
        {
            MemberBehaviour member1 = members[i];

            if (member1.name == "head")
            {
                head = member1;
            }

            for (int j = i + 1; j < members.Length; j++)
            {
                MemberBehaviour member2 = members[j];

                Physics.IgnoreCollision(member1.collider, member2.collider);
            }
        }

        // Must run after members is filled, because each rubbish piece ignores collisions with
        // every avatar part.
        InstanciateCraterAndRubbish();

        if (HeadAnimation != null)
        {
            HeadAnimation.Play("shout");
        }

        // LastTimeHit starts at zero, so the falling clip stays blocked for the first two seconds.
        LastTimeHit = 0;
    }

    /// <summary>
    /// Fills TexturesA, B and C from Textures/Faces/&lt;avatar&gt;/ with names made of an index and
    /// a letter, such as 2B. With Gore on, each set holds four faces; otherwise it holds one.
    /// ZombieFred reuses its A faces for C. A missing file leaves a null slot.
    /// </summary>
    void LoadTextures()
    {
        if (GameLogic.Instance.currentAvatar != "Dummy")
        {
            if (GlobalParameters.Instance.Gore == true)
            {
                TexturesA = new Texture2D[4];
                TexturesB = new Texture2D[4];
                TexturesC = new Texture2D[4];

                for (int i = 1; i <= 4; ++i)
                {
                    Texture2D tex = Resources.Load("Textures/Faces/" + GameLogic.Instance.currentAvatar + "/" + i + "A", typeof(Texture2D)) as Texture2D;
                    TexturesA[i - 1] = tex;
                }
                for (int i = 1; i <= 4; ++i)
                {
                    Texture2D tex = Resources.Load("Textures/Faces/" + GameLogic.Instance.currentAvatar + "/" + i + "B", typeof(Texture2D)) as Texture2D;
                    TexturesB[i - 1] = tex;
                }
                for (int i = 1; i <= 4; ++i)
                {
                    if (GameLogic.Instance.currentAvatar == "ZombieFred")
                    {
                        Texture2D tex = Resources.Load("Textures/Faces/" + GameLogic.Instance.currentAvatar + "/" + i + "A", typeof(Texture2D)) as Texture2D;
                        TexturesC[i - 1] = tex;
                    }
                    else
                    {
                        Texture2D tex = Resources.Load("Textures/Faces/" + GameLogic.Instance.currentAvatar + "/" + i + "C", typeof(Texture2D)) as Texture2D;
                        TexturesC[i - 1] = tex;
                    }
                }
            }
            else
            {
                TexturesA = new Texture2D[1];
                TexturesB = new Texture2D[1];
                TexturesC = new Texture2D[1];

                Texture2D tex = Resources.Load("Textures/Faces/" + GameLogic.Instance.currentAvatar + "/1A", typeof(Texture2D)) as Texture2D;
                TexturesA[0] = tex;
                tex = Resources.Load("Textures/Faces/" + GameLogic.Instance.currentAvatar + "/1B", typeof(Texture2D)) as Texture2D;
                TexturesB[0] = tex;

                if (GameLogic.Instance.currentAvatar == "ZombieFred")
                {
                    tex = Resources.Load("Textures/Faces/" + GameLogic.Instance.currentAvatar + "/1A", typeof(Texture2D)) as Texture2D;
                    TexturesC[0] = tex;
                }
                else
                {
                    tex = Resources.Load("Textures/Faces/" + GameLogic.Instance.currentAvatar + "/1C", typeof(Texture2D)) as Texture2D;
                    TexturesC[0] = tex;
                }
            }
        }
        else
        {
            // The Dummy avatar gets a single A face and empty B and C sets, so code that reads
            // those sets must cope with zero length.
            TexturesA = new Texture2D[1];
            TexturesB = new Texture2D[0];
            TexturesC = new Texture2D[0];

            Texture2D tex = Resources.Load("Textures/Faces/Dummy/Dummy", typeof(Texture2D)) as Texture2D;
            TexturesA[0] = tex;
        }
    }

    /// <summary>
    /// Called when the game starts.
    /// </summary>
    void Start()
    {
        orientation = FindObjectOfType(typeof(OrientationChanger)) as OrientationChanger;
    }

    /// <summary>
    /// Instanciates the crater and rubbish. Everything is initialized in right position and desactivated.
    /// </summary>
    void InstanciateCraterAndRubbish()
    {
        // The crater and rubbish are built once and later only moved, scaled and switched on, so a
        // crash spawns nothing new.
        craterInstance = (GameObject) Instantiate(Crater);
        craterInstance.SetActiveRecursively(false);

        // Original scales are kept so CreateCrater scales from them each time instead of
        // compounding.
        craterScale = craterInstance.transform.localScale;

        rubbishScale = new Vector3[RubbishCount];
        rubbishInstances = new GameObject[RubbishCount];

        for (int i = 0; i < RubbishCount; i++)
        {
            // Each piece is a random pick from Rubbish, which must not be empty. It ignores
            // collisions with earlier pieces and with every avatar part.
            GameObject go = (GameObject) Instantiate(Rubbish[UnityEngine.Random.Range(0, Rubbish.Length)]);

            for (int j = i - 1; j >= 0; j--)
            {
                Physics.IgnoreCollision(go.collider, rubbishInstances[j].collider);                
            }

            foreach (MemberBehaviour behaviour in members)
            {
                Physics.IgnoreCollision(go.collider, behaviour.collider);
            }

            rubbishScale[i] = go.transform.localScale;
            rubbishInstances[i] = go;            
        }

        // Pieces are switched off only after every collision pair has been set up.
        for (int i = 0; i < RubbishCount; i++)
        {
            rubbishInstances[i].SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Desactivates crater and rubbish. In other words, recyling.
    /// </summary>
    public void RecycleCrater()
    {
        // Clearing craterCreated lets CreateCrater place the crater again.
        if (craterCreated)
        {                        
            craterInstance.SetActiveRecursively(false);

            for (int i = 0; i < RubbishCount; i++)
            {
                rubbishInstances[i].SetActiveRecursively(false);
            }

            craterCreated = false;
        }
    }

    /// <summary>
    /// Sets the kinematic flag for avatar.
    /// </summary>
    /// <param name="kinematic">if set to <c>true</c> [kinematic].</param>
    public void SetKinematic(bool kinematic)
    {
        // Rigidbodies are touched only when the flag actually changes.
        if (this.kinematic != kinematic)
        {
            this.kinematic = kinematic;

            foreach (Rigidbody rb in rigidBodies)
            {   
                rb.isKinematic = kinematic;
            }
        }
    }

    /// <summary>
    /// Update method, which is frame independent.
    /// </summary>
    void FixedUpdate()
    {
        // The timer is clamped to exactly zero because later checks compare GetReadyTimer with
        // zero.
        if (GetReadyTimer > 0)
        {
            GetReadyTimer -= Time.fixedDeltaTime;

            if (GetReadyTimer < 0)
            {
                GetReadyTimer = 0;
            }
        }

        // Star alpha follows the remaining penalty but never rises, so only stars shown by a head
        // hit fade. With HitTimePenalty 2 and 0.5 s left, alpha is at most 0.25.
        if (hitPenaltyTimer != 0)
        {
            hitPenaltyTimer -= Time.fixedDeltaTime;

            if (hitPenaltyTimer <= 0)
            {
                hitPenaltyTimer = 0;                
            }

            foreach (Renderer rend in stars)
            {
                Color c = rend.material.color;
                c.a = Mathf.Min(c.a, hitPenaltyTimer / HitTimePenalty);
                rend.material.color = c;
            }
        }

        // Player control runs only after the ready countdown, while the avatar is not kinematic,
        // the game has not ended and no replay is playing.
        if (GetReadyTimer == 0 && !kinematic && !EndGame)
        {            
            if (replaySaver == null || !replaySaver.Playing)
            {
                // Pressing D empties the energy of the avatar parts and ends the game.
                if (Input.GetKeyDown(KeyCode.D))
                {
                    for (int i = 0; i < members.Length; i++)
                    {
                        MemberBehaviour member1 = members[i];

                        member1.Energy = 0;
                    }

                    EndGame = true;
                }
                
                LastTimeHit += Time.fixedDeltaTime;

                float left = 0;
                float up = 0;

                // The first nonzero accelerometer reading is taken as the neutral tilt, and later
                // tilt is measured against it.
                if (accelCorrection == Vector3.zero)
                {
                    accelCorrection = Input.acceleration;
                }

                velocity = Root.velocity;

                // Right after a hit, while more than HitDontMoveTimePenalty remains, input is
                // ignored and sideways velocity is zeroed. After that, cFactor ramps input back
                // from 0 to 1. With a 1 s no-move time and 0.25 s left, input counts at 75%.
                if (hitPenaltyTimer <= HitDontMoveTimePenalty)
                {
                    float diff = (HitDontMoveTimePenalty - hitPenaltyTimer);
                    float cFactor = diff / HitDontMoveTimePenalty;

                    if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                    {
                        float mult = -1f;
                        left = (Input.acceleration.y - accelCorrection.y)* cFactor * mult;
                        up = (-Input.acceleration.x + accelCorrection.x)* cFactor * mult;
                    } 
                    else
                    {
                        // Keyboard input is scaled by 0.2, so a full press gives 0.2 * 20 = 4
                        // units per second at the default Acceleration.
                        left = Input.GetAxisRaw("Horizontal") * 0.2f * cFactor;
                        up = Input.GetAxisRaw("Vertical") * 0.2f * cFactor;
                    }
                }
                else
                {
                    velocity.x = velocity.z = 0;
                }

                // Input sets the sideways speed directly. With no input, speed decays toward zero
                // by Deacceleration per second and is clamped so it never flips sign.
                if (left != 0)
                {
                    velocity.x = left * Acceleration;
                }
                else if (velocity.x != 0)
                {
                    if (velocity.x > 0)
                    {
                        velocity.x -= Deacceleration * Time.fixedDeltaTime;

                        if (velocity.x < 0)
                        {
                            velocity.x = 0;
                        }
                    }
                    else
                    {
                        velocity.x += Deacceleration * Time.fixedDeltaTime;

                        if (velocity.x > 0)
                        {
                            velocity.x = 0;
                        }
                    }
                }

                if (up != 0)
                {
                    velocity.z = up * Acceleration;
                }
                else if (Root.velocity.z != 0)
                {
                    if (velocity.z > 0)
                    {
                        velocity.z -= Deacceleration * Time.fixedDeltaTime;

                        if (velocity.z < 0)
                        {
                            velocity.z = 0;
                        }
                    }
                    else
                    {
                        velocity.z += Deacceleration * Time.fixedDeltaTime;

                        if (velocity.z > 0)
                        {
                            velocity.z = 0;
                        }
                    }
                }

                // Each axis is clamped on its own, so diagonal speed can reach about 1.41 times
                // MaxMovingSpeed.
                if (velocity.x > MaxMovingSpeed)
                {
                    velocity.x = MaxMovingSpeed;
                }
                else if (velocity.x < -MaxMovingSpeed)
                {
                    velocity.x = -MaxMovingSpeed;
                }

                if (velocity.z > MaxMovingSpeed)
                {
                    velocity.z = MaxMovingSpeed;
                }
                else if (velocity.z < -MaxMovingSpeed)
                {
                    velocity.z = -MaxMovingSpeed;
                }

                // Only downward speed is capped here; otherwise the physics value of y is kept.
                if (Root.velocity.y < -MaxFallingSpeed)
                {
                    velocity.y = -MaxFallingSpeed;
                }

                Root.velocity = velocity;

                //
                // Just another trick to take care:
                // Head is always the head, always pointing in Y axis.
                // So add some angular velocity just for validation.
                //
                Vector3 angular = Root.angularVelocity;
                angular.y = velocity.x;
                angular.x = velocity.z;
                Root.angularVelocity = angular;
            }
        }

        // Upward speed is held at 20 whether or not the player has control.
        if (Root.velocity.y > 20)
        {
            velocity.y = 20;
            Root.velocity = velocity;
        }

        // The dead clip wins once the game ends. Falling plays only while descending, with no
        // other head clip running and two seconds since the last hit.
        if (HeadAnimation != null)
        { 
            if (EndGame && !HeadAnimation.IsPlaying("dead"))
            {
                HeadAnimation.Play("dead");
            }
            else if (Root.velocity.y <= -0.1f && !HeadAnimation.IsPlaying("dead") && 
                     !HeadAnimation.IsPlaying("hit") && !HeadAnimation.IsPlaying("shout") &&
                     LastTimeHit >= 2f)
            {
                HeadAnimation.Play("falling");
            } 
        }        

        #region Compute meters
        // Meters grow only when the root drops below the lowest Y seen so far, so rising and
        // falling back is not counted twice. With the default factor, a 500-unit drop adds 0.5.
        if (GetReadyTimer == 0)
        {
            if (lastPositionY > Root.transform.position.y)
            {
                Meters += (lastPositionY - Root.transform.position.y) * MetersFactor;

                lastPositionY = Root.transform.position.y;
            }
        }
        #endregion
    }

    /// <summary>
    /// Raises the hit event.
    /// </summary>
    /// <param name="behaviour">Sender member</param>
    public void OnHit(MemberBehaviour behaviour)
    {
        // The hit clip is not restarted within two seconds of an earlier hit.
        if (HeadAnimation != null && !EndGame && LastTimeHit >= 2f)
        {
            HeadAnimation.Play("hit");
        }

        LastTimeHit = 0;

        // Only a head hit shows the stars; they then fade as hitPenaltyTimer runs down.
        if (behaviour != null && behaviour.name == "head")
        {
            foreach (Renderer rend in stars)
            {
                Color c = Color.white;
                c.a = 1f;
                rend.material.color = c;
            }
        }

        // A full penalty first blocks control, then FixedUpdate eases it back in.
        hitPenaltyTimer = HitTimePenalty;
    }

    /// <summary>
    /// Makes the avatar explode.
    /// </summary>
    public void Explode()
    {
        // Runs once. Each unbroken joint is broken and every part but the root is flung. The
        // integer Random.Range excludes its upper bound, so x and z fall in -10..9 and y in 0..9.
        if (!exploded)
        {
            if (HeadAnimation != null)
            {
                HeadAnimation.Play("dead");
            }
            
            foreach (MemberBehaviour behaviour in members)
            {
                if (!behaviour.IsJointBroke)
                {
                    behaviour.BreakJoint();
                    if (behaviour.rigidbody != Root)
                    {
                        behaviour.rigidbody.velocity = 
                            new Vector3(UnityEngine.Random.Range(-10, 10), UnityEngine.Random.Range(0, 10), UnityEngine.Random.Range(-10, 10));
                    }
                }
            }

            exploded = true;
        }
    }

    /// <summary>
    /// Creates the crater.
    /// </summary>
    /// <param name="position">Position where to create the crater</param>
    /// <param name="scale">Size</param>
    public void CreateCrater(Vector3 position, float scale)
    {
        if (!craterCreated)
        {
            // The scale is halved, so a scale of 2 places the crater at its original size.
            scale *= 0.5f;

            GameObject crater = craterInstance;
            crater.transform.position = position;
            crater.transform.localScale = craterScale * scale;

            for (int i = 0; i < RubbishCount; i++)
            {
                // Rubbish starts within 2 units sideways of the impact point and exactly 1 unit
                // above it.
                Vector3 velocity = UnityEngine.Random.insideUnitSphere * 2;
                velocity.y = 1f;

                GameObject rubbish = rubbishInstances[i];
                rubbish.transform.position = position + velocity;
                rubbish.transform.rotation = UnityEngine.Random.rotation;
                rubbish.transform.localScale = rubbishScale[i] * scale;

                Rigidbody rgbd = rubbish.rigidbody;

                if (rgbd != null)
                {
                    rgbd.velocity = new Vector3(UnityEngine.Random.Range(-10, 10), UnityEngine.Random.Range(0, 10), UnityEngine.Random.Range(-10, 10));
                }
                
                rubbish.SetActiveRecursively(true);
            }
            
            crater.SetActiveRecursively(true);
            
            // The flag blocks a second crater until RecycleCrater clears it.
            craterCreated = true;

            SoundManager.PlaySound((int)SndIdInGame.SND_CRATER);

            // The avatar explodes only when an explosion prefab was given.
            if (explosion != null)
            {
                Debug.Log("Exploding");

                explosion.transform.position = position;
                explosion.Explode();

                Explode();
            }
        }
    }    

    /// <summary>
    /// Raises the hit once event. The delegate has one call of this method for each hit.
    /// </summary>
    /// <param name="behaviour">Sender member</param>
    public void OnHitOnce(MemberBehaviour behaviour)
    {
        // Impact sounds and fracture checks run at most once per 0.5 s.
        if (Time.time - soundTimer > 0.5f)
        {
            // A hit resets the avoid clock, so the avoid sound needs YahooTime seconds without a
            // hit.
            lastAvoidTime = Time.fixedTime;

            soundTimer = Time.time;

            int num = UnityEngine.Random.Range(0, 3);

            // Volume scales with squared speed relative to MaxFallingSpeed: at full falling speed
            // it is 100, at half speed 25. Sideways speed is included, so the value can exceed
            // 100.
            float velSqrMag = Root.velocity.sqrMagnitude / (MaxFallingSpeed * MaxFallingSpeed);
            int volume = (int)(100 * velSqrMag);
            SoundManager.PlaySound((int)SndIdInGame.SND_HIT1 + num, volume);

            // A voice plays unless the head is already gone. A hit on a dismantled head marks the
            // avatar as decapitated and silences later voices.
            if (!isDecapitated && (behaviour.name != "head" || !behaviour.Dismantle))
            {
                if (GameLogic.Instance.currentAvatar == "ZombieFred")
                {
                    num = UnityEngine.Random.Range(0, 3);
                    SoundManager.PlaySound((int)SndIdInGame.SND_ZOMBIEHIT1 + num, volume);
                }
                else if (GameLogic.Instance.currentAvatar == "Metal")
                {
                    num = UnityEngine.Random.Range(0, 3);
                    SoundManager.PlaySound((int)SndIdInGame.SND_METALOUCH1 + num, volume);
                }
                else if (GameLogic.Instance.currentAvatar == "LadyGaga" || GameLogic.Instance.currentAvatar == "LadyGaga_Android")
                {
                    SoundManager.PlaySound((int)SndIdInGame.SND_GAGAHIT4, volume);
                }
                else
                {
                    num = UnityEngine.Random.Range(0, 11);
                    SoundManager.PlaySound((int)SndIdInGame.SND_OUCH1 + num, volume);
                }
            }
            else
            {
                if (behaviour.name == "head")
                {
                    isDecapitated = true;
                }
            }
            
            // Fractures need velSqrMag above 0.5, which means speed above about 71% of
            // MaxFallingSpeed. The same event object is reused for each dispatch.
            if (velSqrMag > 0.5f)
            {
                fractureEvent.MemberName = behaviour.name;
                fractureEvent.target = behaviour;
                GlobalDispatcher.Instance.Dispatch(fractureEvent);
            }
        }
    }

    /// <summary>
    /// If any onstacle has been avoided, the player will hear some sounds.
    /// </summary>
    public void OnObstacleAvoided()
    {
        // Range(0, 100) yields 0 to 99, so a YahooProbability of 100 always passes and 0 passes
        // one time in a hundred.
        int mult = UnityEngine.Random.Range(0, 100);

        if (mult <= YahooProbability && Time.fixedTime - lastAvoidTime >= YahooTime)
        {
            // LadyGaga avatars have no avoid sound but still play the shout clip.
            if (GameLogic.Instance.currentAvatar == "ZombieFred")
            {
                SoundManager.PlaySound((int)SndIdInGame.SND_ZOMBIEYAHOO);
            }
            else if (GameLogic.Instance.currentAvatar == "Metal")
            {
                SoundManager.PlaySound((int)SndIdInGame.SND_METALYAHOO);
            }
            else if (GameLogic.Instance.currentAvatar != "LadyGaga" && GameLogic.Instance.currentAvatar != "LadyGaga_Android")
            {
                mult = UnityEngine.Random.Range(0, 2);
                SoundManager.PlaySound((int)SndIdInGame.SND_YAHOO1 + mult);
            }

            if (HeadAnimation != null)
            {
                HeadAnimation.Play("shout");
            }
        }
    }

    /// <summary>
    /// A delegate call when a letter is collected.
    /// </summary>
    /// <param name="letter">Letter name</param>
    public void OnLetterCollected(string letter)
    {
        // Letters are accepted at most once per second.
        if (Time.time - lastLetterCollectedTime >= 1f)
        {
            lastLetterCollectedTime = Time.time;

            #region Letter merging
            // Each of F, R, E and D sets its own bit, so repeats change nothing. Any other letter
            // leaves the state as it is but is still dispatched.
            switch (letter)
            {
                case "F": lettersCollected |= ItemManager.LetterF; break;
                case "R": lettersCollected |= ItemManager.LetterR; break;
                case "E": lettersCollected |= ItemManager.LetterE; break;
                case "D": lettersCollected |= ItemManager.LetterD; break;
            }
            #endregion

            letterEvent.Letter = letter;
            // The event is sent before the reset, so listeners see the full value 15.
            letterEvent.State = lettersCollected;
            GlobalDispatcher.Instance.Dispatch(letterEvent);

            // All four bits give 15. Head energy is then restored to 100 and the letters start
            // over.
            if (lettersCollected == (ItemManager.LetterF | ItemManager.LetterR | ItemManager.LetterE | ItemManager.LetterD))
            {
                head.Energy = 100;
                lettersCollected = 0;
                head.UpdateGoreTexture();

                SoundManager.PlaySound((int)SndIdInGame.SND_FRED);
            }
            else
            {
                SoundManager.PlaySound((int)SndIdInGame.SND_COLLECT);
            }
        }
    }
}
