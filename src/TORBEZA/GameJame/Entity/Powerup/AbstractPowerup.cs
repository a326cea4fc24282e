/*
 * Base for pickups. Awake makes the collider a trigger and moves the object to the Ignore Raycast
 * layer. When a PlayerCharacter enters, it plays the collect sound, reports the pickup to the
 * player, runs the subclass's OnCollected and then hides itself. Only the collider and renderer
 * are disabled, so the GameObject stays active and its AudioSource can finish the sound.
 */
namespace TORBEZA.GameJame.Entity.Powerup
{
    using TORBEZA.GameJame.Entity.Character;
    using TORBEZA.GameJame.Entity.Character.Player;
    using UnityEngine;

    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(CircleCollider2D))]
    public abstract class AbstractPowerup : MonoBehaviour
    {
        private AudioSource collectAudioSource;

        private void Awake()
        {
            this.GetComponent<CircleCollider2D>().isTrigger = true;
            this.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");

            this.collectAudioSource = this.GetComponent<AudioSource>();
        }

        /// <summary>
        /// Abstract, so every pickup must provide its own Start.
        /// </summary>
        protected abstract void Start();

        private void OnTriggerEnter2D(Collider2D collider)
        {
            PlayerCharacter player = collider.GetComponent<PlayerCharacter>();
            if (player != null)
            {
                this.collectAudioSource.Play();
                player.Collect(this);
                this.OnCollected(player);
                // Disabling the trigger keeps a second contact from collecting the pickup again.
                this.collider2D.enabled = false;
                this.renderer.enabled = false;
            }
        }

        protected abstract void OnCollected(AbstractCharacter collector);
    }
}
