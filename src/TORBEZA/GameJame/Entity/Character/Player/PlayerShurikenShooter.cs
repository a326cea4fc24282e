/*
 * Lets the player aim and throw the single shuriken by dragging away from the ninja, slingshot
 * style. OnMouseDown starts a fling only while the owner is not moving. OnMouseDrag previews the
 * flight with up to two aiming lines, using circle casts in the direction opposite the drag.
 * OnMouseUp throws when the drag is longer than one unit. The shuriken calls back into
 * RetrieveShuriken when it resets, which re-parents it here and reports hits to the owner.
 */
namespace TORBEZA.GameJame.Entity.Character.Player
{
    using TORBEZA.GameJame.Entity.Interface;
    using UnityEngine;

    public class PlayerShurikenShooter : MonoBehaviour, IOwnShuriken
    {
        public PlayerCharacter owner;

        public AimingLine aimingLine1;

        public AimingLine aimingLine2;

        public ShurikenCharacter shuriken;

        public int maximumNumberOfBounces;

        private Camera mainCamera;

        /// <summary>
        /// Set only by a press made while the owner is standing still. It gates both the drag
        /// preview and the release.
        /// </summary>
        private bool isFlinging;

        private Vector2 flingVector;

        private LayerMask raycastLayerMask;

        private AudioSource audioSource;

        public void Start()
        {
            // The preview casts stop on both Default-layer geometry and Enemy-layer objects.
            this.raycastLayerMask = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Enemy"));
            this.audioSource = this.GetComponent<AudioSource>();
            this.shuriken.ResetShuriken();
            this.mainCamera = Camera.main;
            this.aimingLine1.gameObject.SetActive(false);
            this.aimingLine2.gameObject.SetActive(false);
        }

        protected void OnMouseDown()
        {
            if (!owner.IsMoving)
            {
                this.isFlinging = true;
                this.flingVector = this.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            }
        }

        protected void OnMouseDrag()
        {
            if (this.isFlinging)
            {
                this.aimingLine1.gameObject.SetActive(true);
                this.aimingLine2.gameObject.SetActive(true);

                var shurikenRadius = 0.25f;
                Vector2 direction = (Vector2)this.mainCamera.ScreenToWorldPoint(Input.mousePosition) - (Vector2)this.transform.position;

                // A drag of under one unit hides the preview. Release uses a matching one-unit
                // check before throwing.
                if (direction.sqrMagnitude < 1)
                {
                    this.aimingLine1.gameObject.SetActive(false);
                    this.aimingLine2.gameObject.SetActive(false);
                    return;
                }

                // The cast goes along -direction because the shuriken flies opposite to the drag,
                // and its radius matches the shuriken's size. With no hit the first line runs the
                // cast's full 500 units.
                RaycastHit2D info = Physics2D.CircleCast(this.transform.position, shurikenRadius, -direction, 500, this.raycastLayerMask);
                Vector2 aimingLineEnd1 = info.collider != null ? info.centroid : (Vector2)this.transform.position - direction.normalized * 500;
                // The angle follows the drag, not the flight. The line is centred on the segment's
                // midpoint, so a half turn does not change which segment it covers.
                float lineAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                float lineDistance = Vector2.Distance(this.transform.position, aimingLineEnd1);

                this.SetupAimingLine(this.aimingLine1, this.transform.position, aimingLineEnd1, lineAngle, lineDistance);
                this.aimingLine2.gameObject.SetActive(false);

                // Early escape
                if (info.collider == null)
                {
                    return;
                }

                // Only Wall-tagged hits get a second, reflected line. An enemy hit ends the
                // preview at the first line.
                if (info.collider.CompareTag("Wall"))
                {
                    // Calculate the Reflection
                    var normal = new Vector3(info.normal.x, info.normal.y);
                    Vector2 reflectedDirection = Vector3.Reflect(-direction, normal);
                    // The second cast starts 0.01 along the reflection so it doesn't immediately
                    // register the wall it leaves.
                    RaycastHit2D info2 = Physics2D.CircleCast(info.centroid + (reflectedDirection.normalized * 0.01f),
                                                               shurikenRadius, reflectedDirection, 500, this.raycastLayerMask);
                    if (info2.collider != null)
                    {
                        this.aimingLine2.gameObject.SetActive(true);
                        Vector2 aimingLineEnd2 = info2.centroid;
                        float lineAngle2 = Mathf.Atan2(aimingLineEnd1.y - aimingLineEnd2.y, aimingLineEnd1.x - aimingLineEnd2.x) * Mathf.Rad2Deg;
                        float lineDistance2 = Vector2.Distance(aimingLineEnd1, aimingLineEnd2);

                        this.SetupAimingLine(this.aimingLine2, aimingLineEnd1, aimingLineEnd2, lineAngle2, lineDistance2);
                    }
                }
            }
        }

        /// <summary>
        /// Centres the line between its ends, rotates it and stretches it along x to the distance.
        /// The texture scale is set to the distance so the pattern repeats once per unit instead of
        /// stretching. The offset is rescaled to keep the same phase. Example: offset 0.5 at scale
        /// 2 gives 0.25 per unit, so a new distance of 4 becomes scale 4 and offset 1. Both lines
        /// take their y and z scale from aimingLine1.
        /// </summary>
        private void SetupAimingLine(AimingLine aimingLine, Vector2 start, Vector2 end, float angle, float distance)
        {
            aimingLine.transform.position = Vector2.Lerp(start, end, .5f);
            aimingLine.transform.rotation = Quaternion.Euler(0, 0, angle);
            Vector3 newScale = this.aimingLine1.transform.localScale;
            newScale.x = distance;
            aimingLine.transform.localScale = newScale;
            var origOffset = aimingLine.renderer.material.mainTextureOffset.x / aimingLine.renderer.material.mainTextureScale.x;
            aimingLine.renderer.material.mainTextureScale = new Vector2(distance, 1);
            aimingLine.renderer.material.mainTextureOffset = new Vector2(distance * origOffset, 0);
        }

        protected void OnMouseUp()
        {
            if (this.isFlinging)
            {
                // The fling is recomputed from the release point, so only where the mouse ends up
                // matters.
                this.flingVector = (Vector2)this.mainCamera.ScreenToWorldPoint(Input.mousePosition) - (Vector2)this.transform.position;
                var magnitude = this.flingVector.magnitude;
                if (magnitude > 1)
                {
                    // ThrowShuriken negates this direction, so the shuriken flies opposite the
                    // drag.
                    this.ThrowShuriken(this.flingVector.normalized, 1);
                    this.flingVector = Vector2.zero;
                }
            }
            // Fling state and lines are cleared on every release, including short drags that threw
            // nothing.
            this.isFlinging = false;
            this.aimingLine1.gameObject.SetActive(false);
            this.aimingLine2.gameObject.SetActive(false);
        }

        public void ThrowShuriken(Vector2 direction, float velocity)
        {
            // The reset runs first because it calls RetrieveShuriken, which parents the shuriken
            // to this shooter. Detaching must come after, or the shuriken would still follow the
            // player.
            this.shuriken.ResetShuriken();
            this.shuriken.transform.parent = null;
            this.shuriken.transform.position = this.transform.position;
            // Move re-activates the shuriken, which the reset deactivated, and adds the force.
            this.shuriken.Move(-direction * velocity);
            this.audioSource.pitch = 0.95f + Random.value * 0.1f;
            this.audioSource.Play();
            owner.ShurikenThrown();
        }

        public void RetrieveShuriken(ShurikenCharacter receivedShuriken)
        {
            // Snaps the shuriken to the shooter and parents it, so it travels with the player
            // until the next throw.
            receivedShuriken.transform.position = this.transform.position;
            receivedShuriken.transform.parent = this.transform;
            this.shuriken = receivedShuriken;
        }

        public void RetrieveShuriken(ShurikenCharacter receivedShuriken, IReceiveShuriken defeatedTarget)
        {
            this.RetrieveShuriken(receivedShuriken);
            // The target is forwarded so the owner can score a kill.
            owner.ShurikenRetrieved(receivedShuriken, defeatedTarget);
        }

        public ShurikenCharacter Shuriken
        {
            get
            {
                return this.shuriken;
            }
        }
    }
}
