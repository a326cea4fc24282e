using UnityEngine;

namespace TORBEZA.GameJame.Environment
{
	/// <summary>
	/// Only the success path carries a next level name; failure takes nothing.
	/// </summary>
	public interface IExitController
	{
		/** Exit level, success */
		void ExitLevelSuccess (string nextLevelName);

		/** Exit laval, failed */
		void ExitLevelFailed ();
	}
}
