/*
 * Runs a key pickup that unlocks its linked IKeyResponder when collected. Start checks the link,
 * shows a random sprite from the chosen set and starts an endless up-and-down bob. Collection
 * stops the bob and calls Unlock.
 */
namespace TORBEZA.GameJame.Entity.Powerup.Key
{
    using TORBEZA.GameJame.Entity.Character;
    using TORBEZA.GameJame.Entity.Character.Player;
    using TORBEZA.GameJame.Entity.Interface;
    using System;
    using UnityEngine;

    public class KeyPowerup : AbstractPowerup
    {
        /// <summary>
        /// Must carry a component implementing IKeyResponder, or Start throws.
        /// </summary>
        public GameObject keyResponder;

        public Sprite[] SpriteSet1;

        public Sprite[] SpriteSet2;

        public Sprite[] SpriteSet3;

        [Range(1,3)]
        public int SpriteSetToUse = 1;

        protected override void Start()
        {
            if (this.keyResponder == null)
            {
                throw new ArgumentException("Key Responder for KeyPowerup (" + this.gameObject.name + ") may not be null");
            }

            IKeyResponder responder = (IKeyResponder)this.keyResponder.GetComponent(typeof(IKeyResponder));
            
            if (responder == null)
            {
                throw new ArgumentException(this.keyResponder.name + " does not implement IKeyResponder interface.");
            }

            Sprite[] sprites = null;
            // Values outside 1 to 3 leave the sprite set null.
            switch (this.SpriteSetToUse)
            {
                case 1:
                    sprites = this.SpriteSet1;
                    break;
                case 2:
                    sprites = this.SpriteSet2;
                    break;
                case 3:
                    sprites = this.SpriteSet3;
                    break;
            }

            // A missing or empty set leaves the renderer's existing sprite.
            if (sprites != null && sprites.Length > 0)
            {
                // The integer Range leaves out its maximum, so the index stays from 0 to Length - 1.
                var sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
                this.GetComponent<SpriteRenderer>().sprite = sprite;
            }

            // Bobs 0.5 units up over 1 second in local space and back, looping.
            iTween.MoveBy(this.gameObject, iTween.Hash("amount", new Vector3(0, 0.5f, 0),
                                                       "time", 1,
                                                       "islocal", true,
                                                       "easetype", iTween.EaseType.easeInOutSine,
                                                       "looptype", iTween.LoopType.pingPong));
        }

        protected override void OnCollected(AbstractCharacter collector)
        {
            // The bob is stopped so the hidden key no longer moves.
            iTween.Stop(this.gameObject);
            // The responder was checked in Start, so it is looked up again here without a null
            // check.
            IKeyResponder responder = (IKeyResponder)this.keyResponder.GetComponent(typeof(IKeyResponder));
            responder.Unlock();
        }
    }
}
