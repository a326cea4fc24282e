/*
 * Controls the ninja, who jumps in straight lines from surface to surface. Move accepts a target
 * only within an angle band measured from the current facing. It spawns jump puffs, raycasts for
 * the landing point and tweens there with iTween. OnMoveComplete re-aligns the ninja to the
 * surface normal: a Wall-tagged surface ends the jump and replays any queued jump, while any other
 * surface makes the ninja bounce along the reflected direction. A target given mid-jump is queued,
 * and Update drops it after QueuedJumpSaveTime; Update also plays whichever animation was
 * requested during the frame. Powerups, kills and deaths are reported to the observer given
 * through SetObserver.
 */
namespace TORBEZA.GameJame.Entity.Character.Player
{
    using TORBEZA.GameJame.Entity.Character.Badguy;
    using TORBEZA.GameJame.Entity.Interface;
    using TORBEZA.GameJame.Entity.Powerup;
    using UnityEngine;

    [RequireComponent(typeof(CircleCollider2D))]
    public class PlayerCharacter : AbstractCharacter
    {
        public PlayerShurikenShooter shurikenShooter;

        private IObservePlayer playerObserver;

        /// <summary>
        /// A jump is allowed only when its angle relative to the facing lies between this threshold
        /// and 180 minus it. Example: with 20, targets from 20° to 160° are accepted, and shallower
        /// ones along the surface are ignored.
        /// </summary>
        [Range(0, 45)]
        public float JumpAngleThreshold;

        /// <summary>
        /// Seconds a jump requested mid-air stays queued before Update discards it.
        /// </summary>
        [Range(0.1f, 1f)]
        public float QueuedJumpSaveTime = 0.35f;

        public GameObject JumpPuffPrefab;

        public GameObject StartSmokePrefab;

        public Vector2 StartSmokeOffset;

        /// <summary>
        /// Width in degrees of the band around 90° in which two puffs spawn. Example: with 40,
        /// relative angles from 70° to 110° get two puffs.
        /// </summary>
        [Range(0, 180)]
        public float MiddlePuffThreshold = 40;

        private AudioSource swooshAudioSource;

        private Animator animator;

        /// <summary>
        /// The animation requested during this frame. Update plays it and then clears it, so a
        /// request lasts a single frame.
        /// </summary>
        private string animationToPlay;

        /// <summary>
        /// Target saved when Move is called mid-jump. It is replayed when the ninja lands on a
        /// Wall.
        /// </summary>
        private Vector2? queuedJump;

        private float queuedJumpSaveTime;

        protected override void Start()
        {
            this.animator = this.GetComponent<Animator>();
            this.swooshAudioSource = this.GetComponent<AudioSource>();

            GameObject startSmoke = (GameObject)Object.Instantiate(this.StartSmokePrefab);
            Vector3 startLocation = this.StartSmokeOffset;
            startLocation += this.transform.position;
            // The smoke is nudged 0.1 along z so it does not sit at exactly the player's depth.
            startLocation.z -= 0.1f;
            startSmoke.transform.position = startLocation;
        }

        private void SetAnimationToPlay(string animationName)
        {
            this.animationToPlay = animationName;
        }

        private void Update()
        {
            if (this.animationToPlay != null)
            {
                this.animator.Play(this.animationToPlay);
            }
            else
            {
                // With no request this frame, animator playback is stopped.
                this.animator.StopPlayback();
            }
            this.animationToPlay = null;

            // The timer advances only while a jump is queued. Example: with 0.35, a jump queued
            // early in the air is dropped once 0.35 s pass before landing.
            if (queuedJump != null)
            {
                queuedJumpSaveTime += Time.deltaTime;
                if (queuedJumpSaveTime >= QueuedJumpSaveTime)
                {
                    queuedJump = null;
                }
            }
        }

        public override void Move(Vector2 destination)
        {
            if (!this.IsMoving)
            {
                // First we calculate direction from the player to the destination
                float deltaRads = Mathf.Atan2(destination.y - this.transform.position.y,
                                              destination.x - this.transform.position.x);
                // Converts the direction to degrees in the range 0 to 360. Example: a target
                // straight below gives atan2 = -90°, and (-90 + 360) % 360 = 270.
                float deltaDegs = ((deltaRads * 180) / Mathf.PI + 360) % 360;
                // Measures the direction relative to the current facing. Example: standing on a
                // floor (facing 0°) and jumping straight up gives 90, which is straight out from
                // the surface.
                float deltaModRotation = (deltaDegs - this.transform.rotation.eulerAngles.z + 360) % 360;

                if (deltaModRotation >= this.JumpAngleThreshold && deltaModRotation <= (180 - this.JumpAngleThreshold))
                {
                    // Above the middle band a single unmirrored puff spawns, inside it one plain
                    // and one mirrored, and below it only a mirrored puff (x scale -1).
                    if (deltaModRotation >= 90 + this.MiddlePuffThreshold / 2)
                    {
                        Object.Instantiate(this.JumpPuffPrefab, this.transform.position, this.transform.rotation);
                    }
                    else if (deltaModRotation >= 90 - this.MiddlePuffThreshold / 2)
                    {
                        GameObject mirroredPuff = (GameObject)Object.Instantiate(this.JumpPuffPrefab, this.transform.position, this.transform.rotation);
                        Object.Instantiate(this.JumpPuffPrefab, this.transform.position, this.transform.rotation);
                        mirroredPuff.transform.localScale = new Vector3(-1, 1, 1);
                    }
                    else
                    {
                        GameObject mirroredPuff = (GameObject)Object.Instantiate(this.JumpPuffPrefab, this.transform.position, this.transform.rotation);
                        mirroredPuff.transform.localScale = new Vector3(-1, 1, 1);
                    }

                    Vector2 position = new Vector2(this.transform.position.x, this.transform.position.y);
                    Vector2 direction = (destination - position).normalized;

                    // Only the Default layer is cast against, so enemies and powerups never stop
                    // the jump path.
                    RaycastHit2D hit = Physics2D.Raycast(position, direction, 500, 1 << LayerMask.NameToLayer("Default"));
                    // With no wall within 500 units the tween and the facing change are skipped,
                    // and the ninja stays free to jump again.
                    if (hit.collider != null)
                    {
                        this.isMoving = true;
                        // Any running tween is cancelled before the new one starts, so two tweens
                        // never pull on the player at once.
                        iTween.Stop(this.gameObject);
                        // The end point is pulled back 0.01 along the path so the ninja stops just
                        // short of the surface instead of inside it.
                        Vector3 jumpEnd = hit.point - (direction * 0.01f);
                        jumpEnd.z = this.transform.position.z;
                        iTween.MoveTo(this.gameObject, iTween.Hash("position", jumpEnd,
                                                                   "speed", this.speed,
                                                                   "easetype", iTween.EaseType.linear,
                                                                   "oncomplete", "OnMoveComplete",
                                                                   "oncompleteparams", hit));
                        this.SetAnimationToPlay("NinjaJump");

                        // The ninja faces the travel direction during the jump. OnMoveComplete
                        // later reads this facing as the incoming direction.
                        this.transform.rotation = Quaternion.Euler(0, 0, deltaDegs);
                    }
                    
                    // The force is added whenever the angle check passes, whether or not a wall
                    // was found.
                    this.characterRigidBody.AddForce((destination - (Vector2)this.transform.position).normalized * this.speed);
                    // Randomises the pitch between 0.95 and 1.05 so repeated jumps don't sound
                    // identical.
                    this.swooshAudioSource.pitch = 0.95f + Random.value * 0.1f;
                    this.swooshAudioSource.Play();
                }
            }
            else
            {
                // A later request replaces an earlier one and restarts its expiry timer.
                this.queuedJump = destination;
                this.queuedJumpSaveTime = 0;
            }
        }

        private void OnMoveComplete(RaycastHit2D hit)
        {
            Vector2 normal = hit.normal;
            float angle = Mathf.Atan2(normal.y, normal.x);
            // The travel angle is read before the rotation is overwritten below, because the
            // bounce needs the incoming direction.
            float rotAngle = this.transform.rotation.eulerAngles.z * Mathf.Deg2Rad;

            this.isMoving = false;
            // Aligns the ninja to the surface: the normal angle plus 270°. Example: a floor normal
            // (0,1) gives 90 + 270 = 360, so the ninja faces 0°. A wall facing right, with normal
            // (1,0), gives 270°.
            this.transform.rotation = Quaternion.Euler(0, 0, angle * Mathf.Rad2Deg + 180 + 90);

            // Only Wall-tagged colliders end the jump. Any other surface hit by the raycast
            // bounces the ninja onward.
            if (hit.collider.CompareTag("Wall"))
            {
                this.SetAnimationToPlay("NinjaIdle");
                if (queuedJump != null)
                {
                    // isMoving is already false here, so Move performs the queued jump instead of
                    // queuing it again.
                    this.Move(queuedJump.Value);
                    queuedJump = null;
                }
            }
            else
            {
                // Reflects the travel direction about the normal with r - 2(r·n)n and jumps one
                // unit along it. Example: travelling (1,0) into normal (-1,0) gives (1,0) - 2(1,0)
                // = (-1,0), straight back. The new jump is checked against the facing just set
                // from the normal.
                Vector2 rotVector = new Vector2(Mathf.Cos(rotAngle), Mathf.Sin(rotAngle));
                Vector2 proj_n = Vector2.Dot(rotVector, normal) * normal;
                Vector2 reflect = (rotVector - 2 * proj_n).normalized;
                this.Move(new Vector2(this.transform.position.x, this.transform.position.y) + reflect);
            }
        }

        public void Collect(AbstractPowerup powerup)
        {
            this.playerObserver.PlayerCollectedPowerup(powerup);
        }

        public void SeenBy(AbstractCharacter badGuy)
        {
            this.StopPlayer();
        }

        public void SetObserver(IObservePlayer observer)
        {
            this.playerObserver = observer;
        }

        public void ShurikenThrown()
        {
            SetAnimationToPlay("NinjaThrow");
        }

        public void ShurikenRetrieved(ShurikenCharacter receivedShuriken, IReceiveShuriken defeatedTarget)
        {
            // Only BadguyCharacter targets count as kills. Switches, cameras and light fixtures do
            // not.
            if (defeatedTarget is BadguyCharacter)
            {
                this.playerObserver.PlayerKilledBadGuy();
            }
        }

        /// <summary>
        /// Zeroes the velocity and cancels the tween so the ninja halts where it is, then reports
        /// the death to the observer.
        /// </summary>
        public void StopPlayer()
        {
            this.characterRigidBody.velocity = Vector2.zero;
            iTween.Stop(this.gameObject);
            this.playerObserver.PlayerDied();
        }
    }
}
