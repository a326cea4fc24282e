/*
 * Drives a wall-mounted security camera that sweeps its view back and forth, can be switched on
 * and off, and breaks when a shuriken hits it. Start caches the field-of-view child and the sound,
 * and starts the Rotate coroutine only when both a sweep angle and a speed are set. A shuriken hit
 * turns off vision and collision, spawns a break effect facing the shuriken, swaps the sprite,
 * stops the sweep and calls React on every linked entity that has an IBreakReact component.
 * ToggleOn and ToggleOff only switch the field-of-view child and the VisionCaster, so a switch can
 * blind the camera without breaking it.
 */
namespace TORBEZA.GameJame.Entity.Character.Badguy
{
    using TORBEZA.GameJame.Entity.Character.Player;
    using TORBEZA.GameJame.Entity.Character.Switch;
    using TORBEZA.GameJame.Entity.Character.LightFixture;
    using TORBEZA.GameJame.Entity.Interface;
    using System.Collections.Generic;
    using UnityEngine;

    public class CameraCharacter : AbstractCharacter, IRespondToSwitch, IReceiveShuriken
    {
        public Sprite BreakSprite;

        public GameObject BreakPrefab;

        /// <summary>
        /// Total sweep in degrees, centred on the camera's starting z angle. Zero disables
        /// rotation. A magnitude of 360 or more makes the camera keep turning in one direction
        /// instead of swinging back.
        /// </summary>
        public float rotationAngle;

        /// <summary>
        /// Entities told through IBreakReact.React when this camera breaks. Null entries and
        /// objects without that component are skipped.
        /// </summary>
        public List<GameObject> affectedEntities;

        private BadguyFieldOfView fieldOfView;

        private AudioSource deathSound;

        protected override void Start()
        {
            // Sets the layer this object is on.
            this.gameObject.layer = LayerMask.NameToLayer("Enemy");

            fieldOfView = this.gameObject.GetComponentInChildren<BadguyFieldOfView>();
            deathSound = this.gameObject.GetComponent<AudioSource>();

            // A negative speed or a zero angle leaves the camera static. A negative angle still
            // sweeps, only mirrored.
            if (rotationAngle != 0 && this.speed > 0)
            {
                // The coroutine is started by name so that StopCoroutine("Rotate") in
                // ReceiveShurikenCollision can stop it.
                StartCoroutine("Rotate");
            }
        }

        /// <summary>
        /// Processes the Shuriken collision.
        /// </summary>
        /// <param name="receivedShuriken">The shuriken that hit this object.</param>
        public void ReceiveShurikenCollision(ShurikenCharacter receivedShuriken)
        {
            // Vision and the collider go off first, so the broken camera no longer detects the
            // player or takes further collisions.
            fieldOfView.gameObject.SetActive(false);
            GetComponent<VisionCaster>().enabled = false;
            GetComponent<Collider2D>().enabled = false;

            GameObject breakEffect = (GameObject)Object.Instantiate(this.BreakPrefab);
            breakEffect.transform.position = this.transform.position;

            Vector2 differenceInLocation = new Vector2(receivedShuriken.transform.position.x - this.transform.position.x,
                                                       receivedShuriken.transform.position.y - this.transform.position.y);
            // Atan2 gives the direction from the camera to the shuriken, and adding π/2 turns it a
            // quarter turn. Example: a shuriken straight to the right gives 0 + π/2, so the effect
            // is rotated to 90°.
            float angle = Mathf.Atan2(differenceInLocation.y, differenceInLocation.x) + Mathf.PI / 2;
            breakEffect.transform.rotation = Quaternion.Euler(0, 0, angle * Mathf.Rad2Deg);
            this.GetComponent<SpriteRenderer>().sprite = this.BreakSprite;

            // Freezes the sweep at its current angle so the broken camera stops turning.
            StopCoroutine("Rotate");
            deathSound.Play();
            // Linked entities are notified only after the camera's own state has changed, so a
            // reacting entity sees it already broken.
            if (this.affectedEntities != null && this.affectedEntities.Count > 0)
            {
                for (int i = 0; i < this.affectedEntities.Count; i++)
                {
                    var entity = this.affectedEntities[i];
                    if (entity == null)
                    {
                        continue;
                    }
                    IBreakReact entityBreakReact = (IBreakReact)entity.GetComponent(typeof(IBreakReact));
                    if (entityBreakReact != null)
                    {
                        entityBreakReact.React(this);
                    }
                }
            }
        }

        public void ToggleOn()
        {
            if (fieldOfView != null)
            {
                fieldOfView.gameObject.SetActive(true);
            }
            GetComponent<VisionCaster>().enabled = true;
        }

        public void ToggleOff()
        {
            if (fieldOfView != null)
            {
                fieldOfView.gameObject.SetActive(false);
            }
            GetComponent<VisionCaster>().enabled = false;
        }

        #region Rotation
        /// <summary>
        /// Rotate this instance in between the given rotational angle (angle is in degrees).
        /// </summary>
        private System.Collections.IEnumerator Rotate()
        {
            float deltaTime = 0;
            // Real time is used, so the sweep ignores Time.timeScale and keeps running while the
            // game is slowed or paused.
            float lastTime = Time.realtimeSinceStartup;
            float deltaAngle = 0;

            // Progress through the sweep from 0 to 1. Speed is read as the fraction of a full
            // sweep covered per second.
            float accumulator = 0;
            bool direction = false; // false is left, true is right

            // The starting angle is captured once, so every later frame is an offset from it
            // rather than an accumulation.
            float originalAngle = this.transform.eulerAngles.z;

            while (true)
            {
                // Computes the time spent since the last computation
                deltaTime = Time.realtimeSinceStartup - lastTime;
                lastTime  = Time.realtimeSinceStartup;

                // Checks the rotation direction and rotates it accordingly.
                if (direction) // Clockwise (Left)
                {
                    accumulator -= deltaTime * this.speed;
                }
                else // Counter-Clockwise (Right)
                {
                    accumulator += deltaTime * this.speed;
                }

                // Clamps the progress and changes the direction at either end.
                accumulator = Mathf.Clamp01(accumulator);

                // With a sweep of 360° or more, reaching 1 wraps back to 0 instead of reversing.
                // The ends of a full turn face the same way, so the turn continues without a
                // visible jump. Smaller sweeps flip direction at 1 and again at 0.
                if (this.rotationAngle >= 360 && accumulator == 1)
                {
                    accumulator = 0;
                }
                else if (this.rotationAngle <= -360 && accumulator == 1)
                {
                    accumulator = 0;
                }
                else if (accumulator == 1 && this.rotationAngle < 360)
                {
                    direction = true;
                }
                else if (accumulator == 0 && this.rotationAngle > -360)
                {
                    direction = false;
                }

                // The yield comes before the angle is applied, so each frame shows the progress
                // computed at the end of the previous loop.
                yield return null;

                // Example: with rotationAngle 90 the offset runs from -45 to 45. At accumulator
                // 0.5 it is 0, the starting angle. At speed 0.5 each half-swing takes 2 seconds.
                deltaAngle = Mathf.Lerp(-this.rotationAngle / 2, this.rotationAngle / 2, accumulator);
                this.transform.eulerAngles = new Vector3(0, 0, originalAngle + deltaAngle);
            }

        }
        #endregion Rotation
    }
}
