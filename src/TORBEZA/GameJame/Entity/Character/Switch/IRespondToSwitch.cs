using UnityEngine;

namespace TORBEZA.GameJame.Entity.Character.Switch
{
	/// <summary>
	/// On and off arrive as separate calls, not one call with a bool.
	/// </summary>
	public interface IRespondToSwitch
	{
		/**
		 * Called when switch is turned on
		 */
		void ToggleOn ();

		/**
		 * Called when switch is turned off
		 */
		void ToggleOff ();
	}
}
