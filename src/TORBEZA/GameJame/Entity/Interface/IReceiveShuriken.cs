using UnityEngine;
using TORBEZA.GameJame.Entity.Character.Player;

namespace TORBEZA.GameJame.Entity.Interface
{
	/**
	 * Marks a class as being able to receive a shuriken
	 */
	public interface IReceiveShuriken
	{
		/**
		 * Provides a reference to the received shuriken
		 */
		void ReceiveShurikenCollision (ShurikenCharacter receivedShuriken);
	}
}
