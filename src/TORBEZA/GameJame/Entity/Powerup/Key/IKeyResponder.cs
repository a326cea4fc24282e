using UnityEngine;

namespace TORBEZA.GameJame.Entity.Powerup.Key
{
	/*
	 * Defines a class as Responding to a Key
	 */
	public interface IKeyResponder
	{
		/**
		 * Unlocks
		 */
		void Unlock ();

		/**
		 * Locks
		 */
		void Lock ();
	}
}
