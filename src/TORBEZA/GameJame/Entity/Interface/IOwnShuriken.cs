using UnityEngine;
using TORBEZA.GameJame.Entity.Character.Player;

namespace TORBEZA.GameJame.Entity.Interface
{
	/**
	 * Defines a class that owns a shuriken
	 */
	public interface IOwnShuriken 
	{
		/** The owned shuriken */
		ShurikenCharacter Shuriken{ get; }

		/**
		 * Throw a shuriken
		 */
		void ThrowShuriken (Vector2 direction, float velocity);

		/**
		 * Retrieves the shuriken, does nothing other than destroy it
		 */
		void RetrieveShuriken (ShurikenCharacter receivedShuriken);

		/**
		 * Retrieves the shuriken, sends receipt to target
		 */
		void RetrieveShuriken (ShurikenCharacter receivedShuriken, IReceiveShuriken target);
	}
}
