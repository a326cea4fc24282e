/*
 * Declares a one-method interface whose implementers are handed a MonoBehaviour to react to.
 */
using UnityEngine;

namespace TORBEZA.GameJame.Entity.Character.LightFixture
{
	public interface IBreakReact
	{
		void React(MonoBehaviour toObject);
	}
}
