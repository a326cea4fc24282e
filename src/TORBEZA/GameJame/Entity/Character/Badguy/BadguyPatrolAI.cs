/*
 * At startup, sets up this enemy's PlayMakerFSM for a patrol between the spawn point and a point
 * patrolDistance along x, with patrolSpeed and the wait at each waypoint, then sends the Patrol
 * event. A negative patrolDistance puts the far end to the left.
 */
using UnityEngine;

namespace TORBEZA.GameJame.Entity.Character.Badguy
{
	[RequireComponent(typeof(BadguyCharacter))]
	public class BadguyPatrolAI : MonoBehaviour {

		BadguyCharacter badGuy;
		public float patrolDistance = 5.0f;
		public float patrolSpeed = 1.0f;
		public float patrolWaypointWaitTime = 3.0f;

		private void Awake()
		{
			badGuy = gameObject.GetComponent<BadguyCharacter>();
		}

		private void Start()
		{
			PlayMakerFSM aiPlayMaker = badGuy.GetComponent<PlayMakerFSM>();
			aiPlayMaker.FsmVariables.GetFsmString("aiRoutine").Value = "Patrol";
			aiPlayMaker.FsmVariables.GetFsmVector3("patrolStart").Value = transform.position;
			aiPlayMaker.FsmVariables.GetFsmVector3("patrolEnd").Value = transform.position + new Vector3(patrolDistance, 0, 0);
			aiPlayMaker.FsmVariables.GetFsmFloat("patrolSpeed").Value = patrolSpeed;
			aiPlayMaker.FsmVariables.GetFsmFloat("waitTime").Value = patrolWaypointWaitTime;
			aiPlayMaker.SendEvent("Patrol");
		}

	}
}
