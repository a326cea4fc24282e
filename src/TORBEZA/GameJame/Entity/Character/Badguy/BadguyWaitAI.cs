/*
 * At startup, sets this enemy's PlayMakerFSM to the Wait routine with waitTime and sends the Wait
 * event.
 */
using UnityEngine;

namespace TORBEZA.GameJame.Entity.Character.Badguy
{
	[RequireComponent(typeof(BadguyCharacter))]
	public class BadguyWaitAI : MonoBehaviour {

		BadguyCharacter badGuy;
		public float waitTime = 3.0f;

		private void Awake()
		{
			badGuy = gameObject.GetComponent<BadguyCharacter>();
		}
		
		private void Start()
		{
			PlayMakerFSM aiPlayMaker = badGuy.GetComponent<PlayMakerFSM>();
			aiPlayMaker.FsmVariables.GetFsmString("aiRoutine").Value = "Wait";
			aiPlayMaker.FsmVariables.GetFsmFloat("waitTime").Value = waitTime;
			aiPlayMaker.SendEvent("Wait");
		}
	}
}
