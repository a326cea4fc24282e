using UnityEngine;
using TORBEZA.GameJame.Entity.Powerup;

namespace TORBEZA.GameJame.Entity.Interface
{
	/// <summary>
	/// Each player event has its own method, so implementers must define all three.
	/// </summary>
	public interface IObservePlayer
	{
		/** The plyer has died */
		void PlayerDied ();

		/** The player killed someone else */
		void PlayerKilledBadGuy ();

		/** The player has collected a powerup */
		void PlayerCollectedPowerup (AbstractPowerup powerup);
	}
}
