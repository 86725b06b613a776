/*
 * Moves the camera to follow the avatar's root from above, easing its horizontal position, height
 * offset and field of view, and drives a particle emitter from the fall speed. Start looks up the
 * AvatarMovement and takes its root as Target, and FixedUpdate repeats the lookup until it
 * succeeds. Each FixedUpdate then updates distance, FOV, emitter and position in that order.
 */
using UnityEngine;

public class Follow : MonoBehaviour {

   public bool Following = true;
   public float DistanceWhenDead = 5;
   public float Distance = 3;
   public float Acceleration = 0.5f;
   public Transform Target;
   public AvatarMovement AvatarMovement;
   public Rigidbody Root;

   public float FovRatio = 0.1f;
   public float MinVelocityFactor = 0.2f;

   public int MaxEmitterCount = 55;
   public float MinFov = 60f;
   public float MaxFov = 90f;
   public float MaxBlur = 0.9f;
   public float MotionBlurRatio = 0.1f;
   private float fovDiff;

   private Vector3 position;
   private Camera mainCamera;
   public ParticleEmitter emitter;
   private Vector3 emitterRelativePosition;
   private Vector3 fogRelativePosition;

   private float emissionFactor;

   private float distance;
   private float targetDistance;
   private float targetFov = 60;


   void Start() {

      AvatarMovement=(AvatarMovement)FindObjectOfType(typeof(AvatarMovement));
      if (AvatarMovement != null) {
         Target=AvatarMovement.Root.transform;
         Root = AvatarMovement.Root;
         position = Target.position;
         position.y += Distance;
      }
      mainCamera = GetComponent<Camera>();
      
      if (emitter != null) {
         emitterRelativePosition = emitter.transform.localPosition;
      }

      targetFov = MinFov;
      // fovDiff is computed once here, so later changes to MinFov or MaxFov do not update it.
      fovDiff = MaxFov - MinFov;

      targetFov = mainCamera.fieldOfView;



      targetDistance = distance = Distance;
   }
   void FixedUpdate() {
      if (AvatarMovement == null) {
         AvatarMovement = (AvatarMovement)FindObjectOfType(typeof(AvatarMovement));
         if (AvatarMovement != null) {
            Target = AvatarMovement.Root.transform;
            Root = AvatarMovement.Root;
            position = Target.position;
            position.y += Distance;
         } else {
            return;
         }
      }


      if (!AvatarMovement.EndGame) {
         targetDistance = Distance;
      } else {
         targetDistance = DistanceWhenDead;
      }

      // FOV follows the ratio of vertical speed to MaxFallingSpeed; with 60 and 90, a ratio of
      // -0.5 gives 60 - 30 * -0.5 = 75.
      if (AvatarMovement.MaxFallingSpeed != 0) {
         targetFov = MinFov - (fovDiff) * (Root.velocity.y / AvatarMovement.MaxFallingSpeed);
      } else {
         targetFov = MinFov;
      }

      if (mainCamera.fieldOfView != targetFov) {
         if (mainCamera.fieldOfView < targetFov) {
            // Closes FovRatio * fixedDeltaTime of the gap each step and clamps so the FOV never
            // overshoots the target.
            mainCamera.fieldOfView += (targetFov - mainCamera.fieldOfView) * FovRatio * Time.fixedDeltaTime;
            if (mainCamera.fieldOfView > targetFov) {
               mainCamera.fieldOfView = targetFov;
            }
         } else {
            mainCamera.fieldOfView += (targetFov - mainCamera.fieldOfView) * FovRatio * Time.fixedDeltaTime;
            if (mainCamera.fieldOfView < targetFov) {
               mainCamera.fieldOfView = targetFov;
            }
         }
      }

      if (emitter != null) {
         // Emission scales with fall speed: a factor of 0.5 allows 55 * 0.5 = 27.5 particles, and
         // at or below MinVelocityFactor emission stops.
         emissionFactor = -Root.velocity.y / AvatarMovement.MaxFallingSpeed;
         if (emissionFactor > MinVelocityFactor) {
            emitter.emit = true;
            emitter.maxEmission = MaxEmitterCount * emissionFactor;
         } else {
            emitter.emit = false;
         }
      }

      // Horizontal position lags behind the target, while the height below is snapped to target
      // height plus distance every step.
      position.x += (Target.position.x - position.x) * Acceleration * Time.fixedDeltaTime;
      position.z += (Target.position.z - position.z) * Acceleration * Time.fixedDeltaTime;

      if (targetDistance != distance) {
         // Inside FixedUpdate, Time.deltaTime equals the fixed step, so distance eases towards
         // DistanceWhenDead after EndGame.
         distance += (targetDistance - distance) * Time.deltaTime;
      }

      position.y = Target.position.y + distance;


      transform.position = position;


      if (emitter != null) {
         // Writes minus the camera's x and z into the emitter's local x and y.
         emitterRelativePosition.x = -position.x;
         emitterRelativePosition.y = -position.z;
         emitter.transform.localPosition = emitterRelativePosition;
      }

   }
}
