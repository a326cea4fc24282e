/*
 * Drives a light fixture enemy that casts vision like a camera but never rotates. Switches can
 * toggle its vision through IRespondToSwitch, and a shuriken hit breaks it for good. When broken
 * it turns off vision and collision, swaps its sprite, notifies linked IBreakReact entities, then
 * spawns a break effect facing the shuriken and plays its sound.
 */
namespace TORBEZA.GameJame.Entity.Character.LightFixture
{
    using TORBEZA.GameJame.Entity.Character.Badguy;
    using TORBEZA.GameJame.Entity.Character.Player;
    using TORBEZA.GameJame.Entity.Character.Switch;
    using TORBEZA.GameJame.Entity.Interface;
    using System.Collections.Generic;
    using UnityEngine;

    public class LightFixtureCharacter : AbstractCharacter, IRespondToSwitch, IReceiveShuriken
    {
        /// <summary>
        /// Objects told through IBreakReact.React when this fixture breaks. Null entries and
        /// objects without that component are skipped.
        /// </summary>
        public List<GameObject> affectedEntities;

        public Sprite BreakSprite;

        public GameObject BreakPrefab;

        private AudioSource deathSound;

        private BadguyFieldOfView fieldOfView;

        protected override void Start()
        {
            // Sets the layer this object is on.
            this.gameObject.layer = LayerMask.NameToLayer("Enemy");

            fieldOfView = this.gameObject.GetComponentInChildren<BadguyFieldOfView>();
            deathSound = this.gameObject.GetComponent<AudioSource>();
        }

        /// <summary>
        /// Processes the Shuriken collision.
        /// </summary>
        /// <param name="receivedShuriken">The shuriken that hit this object.</param>
        public void ReceiveShurikenCollision(ShurikenCharacter receivedShuriken)
        {
            // Turning off the field of view, the vision caster and the collider stops the fixture
            // from detecting the player and from being hit again.
            fieldOfView.gameObject.SetActive(false);
            GetComponent<VisionCaster>().enabled = false;
            GetComponent<Collider2D>().enabled = false;

            this.GetComponent<SpriteRenderer>().sprite = this.BreakSprite;

            // Unlike the camera, linked entities are notified here before the break effect and
            // sound are produced.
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

            GameObject breakEffect = (GameObject)Object.Instantiate(this.BreakPrefab);
            breakEffect.transform.position = this.transform.position;

            Vector2 differenceInLocation = new Vector2(receivedShuriken.transform.position.x - this.transform.position.x,
                                                       receivedShuriken.transform.position.y - this.transform.position.y);
            // Points the effect at the shuriken, turned a quarter turn. Example: a shuriken
            // directly above gives atan2 = π/2, plus π/2 makes π, so the effect is rotated to
            // 180°.
            float angle = Mathf.Atan2(differenceInLocation.y, differenceInLocation.x) + Mathf.PI / 2;
            breakEffect.transform.rotation = Quaternion.Euler(0, 0, angle * Mathf.Rad2Deg);

            deathSound.Play();
        }

        /// <summary>
        /// The field-of-view child is optional here, but a VisionCaster component must be present.
        /// </summary>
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
    }
}
