/*
 * Runs a shuriken-operated switch that flips its responder between on and off on each hit, with
 * matching sprite and sound. Start puts it on the Enemy layer and makes its rigidbody kinematic.
 */
namespace TORBEZA.GameJame.Entity.Character.Switch
{
    using TORBEZA.GameJame.Entity.Character.Player;
    using TORBEZA.GameJame.Entity.Interface;
    using UnityEngine;

    public class SwitchCharacter : AbstractCharacter, IReceiveShuriken
    {
        public Sprite OnSprite;
        public Sprite OffSprite;
        /// <summary>
        /// Starts true, so the first hit calls ToggleOff on the responder.
        /// </summary>
        public bool currentState = true;
        public GameObject switchResponder;

        private AudioSource switchSound;

        protected override void Start()
        {
            switchSound = GetComponent<AudioSource>();
            this.gameObject.layer = LayerMask.NameToLayer("Enemy");
            // Kinematic, so hits and contacts don't push the switch around.
            this.characterRigidBody.isKinematic = true;
        }

        /// <summary>
        /// Processes the Shuriken collision.
        /// </summary>
        /// <param name="receivedShuriken">The shuriken that hit this switch.</param>
        public virtual void ReceiveShurikenCollision(ShurikenCharacter receivedShuriken)
        {
            // The shuriken argument is never read, which is why TimedSwitchCharacter can pass
            // null. Without an IRespondToSwitch on the responder, the state, sprite and sound stay
            // unchanged.
            IRespondToSwitch switchResponse = (IRespondToSwitch)switchResponder.GetComponent(typeof(IRespondToSwitch));
            if (switchResponse != null)
            {
                this.currentState = !this.currentState;
                if (this.currentState)
                {
                    switchResponse.ToggleOn();
                    this.GetComponent<SpriteRenderer>().sprite = this.OnSprite;
                    // A higher pitch for on and a lower one for off makes the two states audible.
                    switchSound.pitch = 1.05f;
                    switchSound.Play();
                }
                else
                {
                    switchResponse.ToggleOff();
                    this.GetComponent<SpriteRenderer>().sprite = this.OffSprite;
                    switchSound.pitch = 0.95f;
                    switchSound.Play();
                }
            }
        }
    }
}
