namespace TORBEZA.GameJame.Environment
{
    using TORBEZA.GameJame.Entity.Character.Player;
    using TORBEZA.GameJame.Entity.Interface;
    using TORBEZA.GameJame.Entity.Powerup;
    using TORBEZA.GameJame.Entity.Powerup.Key;
    using TORBEZA.GameJame.Entity.User;
    using UnityEngine;

    /// <summary>
    /// The level's exit. It watches the player, stays locked until its key is collected, leads to
    /// the next level when the player touches it open, and restarts the level when the player dies.
    /// </summary>
    public class ExitController : MonoBehaviour, IExitController, IKeyResponder, IObservePlayer
    {
        public PlayerCharacter player;

        public string nextLevelName;

        private bool locked;

        private void Start()
        {
            this.player.SetObserver(this);
            this.Lock();
        }

        public void Unlock()
        {
            this.locked = false;
        }

        public void Lock()
        {
            this.locked = true;
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (!this.locked && collider.GetComponent<PlayerCharacter>() != null)
            {
                this.ExitLevelSuccess(this.nextLevelName);
            }
        }

        public void ExitLevelSuccess(string nextLevelName)
        {
            // The next level opens with its intro.
            User.showIntro = true;
            Application.LoadLevel(nextLevelName);
        }

        public void ExitLevelFailed()
        {
            User.showIntro = false;
            Application.LoadLevel(Application.loadedLevelName);
        }

        public void PlayerDied()
        {
            this.ExitLevelFailed();
        }

        public void PlayerKilledBadGuy()
        {
        }

        public void PlayerCollectedPowerup(AbstractPowerup powerup)
        {
        }
    }
}
