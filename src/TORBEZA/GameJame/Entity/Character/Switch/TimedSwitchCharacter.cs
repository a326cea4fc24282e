/*
 * Runs a switch that flips its responder on a hit and flips it back after timer seconds of real
 * time. Hits that arrive during the countdown are ignored.
 */
namespace TORBEZA.GameJame.Entity.Character.Switch
{
    using TORBEZA.GameJame.Entity.Character.Player;
    using UnityEngine;

    public class TimedSwitchCharacter : SwitchCharacter
    {
        public float timer;

        private float currentTime;

        public bool Running
        {
            // The countdown keeps currentTime negative, so any non-zero value means a timer is
            // running.
            get { return this.currentTime != 0; }
        }

        protected override void Start()
        {
            base.Start();
            // A negative timer counts as positive. A timer of 0 flips the responder twice in the
            // same frame.
            this.timer = Mathf.Abs(this.timer);
            this.currentTime = 0;
        }

        public override void ReceiveShurikenCollision(ShurikenCharacter receivedShuriken)
        {
            if (!this.Running)
            {
                StartCoroutine(this.Toggle());
            }
        }

        private System.Collections.IEnumerator Toggle()
        {
            // Example: with timer 3, currentTime becomes -3. Real elapsed time is added each frame
            // until it reaches 0 after about 3 seconds.
            this.currentTime -= this.timer;
            float lastTime = Time.realtimeSinceStartup;

            base.ReceiveShurikenCollision(null);

            while (this.currentTime < 0)
            {
                this.currentTime += Time.realtimeSinceStartup - lastTime;
                lastTime = Time.realtimeSinceStartup;
                yield return null;
            }

            // The second flip restores the state from before the hit.
            base.ReceiveShurikenCollision(null);
            this.currentTime = 0;
        }
    }
}
