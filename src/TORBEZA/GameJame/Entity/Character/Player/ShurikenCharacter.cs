/*
 * Drives the thrown shuriken, which flies under rigidbody force and spins 12.5° each frame. A
 * collision with an IReceiveShuriken object notifies that object and resets the shuriken. Other
 * surfaces count as bounces until maximumNumberOfBounces is used up, and the next collision after
 * that resets it. Resetting stops it, spawns a break effect if it was out, hands it back to an
 * IOwnShuriken owner and deactivates it.
 */
namespace TORBEZA.GameJame.Entity.Character.Player
{
    using TORBEZA.GameJame.Entity.Interface;
    using System;
    using UnityEngine;

    [RequireComponent(typeof(CircleCollider2D))]
    public class ShurikenCharacter : AbstractCharacter
    {
        public int maximumNumberOfBounces;

        /// <summary>
        /// Must be set, or Start throws. It gets the shuriken back only if it implements
        /// IOwnShuriken.
        /// </summary>
        public MonoBehaviour owner;
        public GameObject ShurikenBreakPrefab;

        private int currentNumberOfBounces;

        public bool Thrown
        {
            // True while the rigidbody has any velocity. A reset zeroes it.
            get { return this.characterRigidBody.velocity.sqrMagnitude != 0; }
        }

        protected override void Start()
        {
            if (owner == null)
            {
                throw new ArgumentException("Shuriken (" + this.gameObject.name + ") does not have an Owner");
            }

            if (this.maximumNumberOfBounces < 0)
            {
                // A negative bounce limit is raised to 0, so the first plain collision resets the
                // shuriken.
                this.maximumNumberOfBounces = 0;
            }
            this.currentNumberOfBounces = 0;
        }

        public override void Move(Vector2 destination)
        {
            this.gameObject.SetActive(true);
            // The argument is used as a force direction scaled by speed, not as a point to reach.
            this.characterRigidBody.AddForce(destination * this.speed);
        }

        protected override void OnCollisionEnter2D(Collision2D collision)
        {
            IReceiveShuriken shurikenCollider = (IReceiveShuriken)collision.collider.gameObject.GetComponent(typeof(IReceiveShuriken));
            if (shurikenCollider != null)
            {
                shurikenCollider.ReceiveShurikenCollision(this);
                this.ResetShuriken(shurikenCollider);
            }
            else if (this.currentNumberOfBounces < this.maximumNumberOfBounces)
            {
                // Example: with a limit of 2, the first two plain collisions are counted and the
                // third resets the shuriken.
                this.currentNumberOfBounces++;
            }
            else
            {
                this.ResetShuriken();
            }
        }

        /// <summary>
        /// The empty override replaces the base class's handling of ongoing contact.
        /// </summary>
        protected override void OnCollisionStay2D(Collision2D collision)
        {
        }

        void Update()
        {
            this.transform.localEulerAngles = new Vector3(0, 0, this.transform.localEulerAngles.z + 12.5f);
        }

        public void ResetShuriken()
        {
            this.ResetShuriken(null);
        }

        private void ResetShuriken(IReceiveShuriken shurikenCollider)
        {
            this.currentNumberOfBounces = 0;
            this.characterRigidBody.velocity = Vector2.zero;
            // Only a shuriken that was out spawns the break effect. Resetting one that is already
            // inactive, as ThrowShuriken does, shows nothing.
            if (this.gameObject.activeSelf)
            {
                Instantiate(this.ShurikenBreakPrefab, this.transform.position, this.transform.rotation);
            }

            if (this.owner is IOwnShuriken)
            {
                if (shurikenCollider != null)
                {
                    ((IOwnShuriken) this.owner).RetrieveShuriken(this, shurikenCollider);
                }
                else
                {
                    ((IOwnShuriken)this.owner).RetrieveShuriken(this);
                }
            }
            this.gameObject.SetActive(false);
        }
    }
}
