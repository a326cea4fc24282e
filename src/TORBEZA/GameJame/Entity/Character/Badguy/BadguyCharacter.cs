/*
 * An enemy character whose behaviour is run by a PlayMakerFSM on the same object; it reacts to
 * distractions and dies from a shuriken. React passes the FSM a direction through FSM variables
 * and then sends an event. ReceiveShurikenCollision turns off the FSM, the collider, vision and
 * the field-of-view child, then plays the death animation and sound.
 */
using UnityEngine;
using TORBEZA.GameJame.Entity.Character;
using TORBEZA.GameJame.Entity.Character.LightFixture;
using TORBEZA.GameJame.Entity.Character.Player;
using TORBEZA.GameJame.Entity.Interface;


namespace TORBEZA.GameJame.Entity.Character.Badguy
{
	public class BadguyCharacter : AbstractCharacter, IBreakReact, IReceiveShuriken
	{
		
		protected override void Start()
		{
			animator = this.GetComponent<Animator>();
			huhAudioSource = GetComponent<AudioSource>();
			this.gameObject.layer =  LayerMask.NameToLayer("Enemy");
		}
		private bool CanReact
		{
			// While the FSM's reacting flag is true, which React sets, further reactions are
			// ignored.
			get { return alive && !GetComponent<PlayMakerFSM>().FsmVariables.GetFsmBool("reacting").Value; }
		}
		public void ReceiveShurikenCollision(ShurikenCharacter receivedShuriken)
		{
			alive = false;
			this.GetComponent<PlayMakerFSM> ().enabled = false;
			this.GetComponent<Collider2D> ().enabled = false;
			this.GetComponent<VisionCaster> ().enabled = false;
			this.GetComponentInChildren<BadguyFieldOfView> ().gameObject.SetActive (false);
			this.animator.Play ("Die");

			GameObject clone = (GameObject)Instantiate (this.BloodSplatterPrefab);
			Vector3 position = this.BloodSplatterOffset;
			position += this.transform.position;
			// The splatter is placed at the offset from this object and 0.1 lower on z.
			position.z -= 0.1f;
			clone.transform.position = position;
            huhAudioSource.clip = deathSound;
            huhAudioSource.Play();
		}
		public void React(MonoBehaviour toObject)
		{

			if(CanReact)
			{
				PlayMakerFSM hearDetectorPlayMaker;

				hearDetectorPlayMaker = GetComponent<PlayMakerFSM>();
				if (hearDetectorPlayMaker != null) {
					huhAudioSource.Play();
					GetComponent<PlayMakerFSM>().FsmVariables.GetFsmBool("reacting").Value = true;
					// Positive when the source is to the right of this enemy on x: a source at 5
					// and an enemy at 2 give 3.
					hearDetectorPlayMaker.FsmVariables.GetFsmFloat("difference").Value = -1f*(this.transform.position.x - toObject.gameObject.transform.position.x);
					hearDetectorPlayMaker.SendEvent("React");
				}
			}
		}
		public void PlayBadguyAnimation(string animationName){
			if (animator) {
				animator.Play(animationName);
			}
		}
		private bool alive = true;
		public AudioClip deathSound;
		private Animator animator;
		private AudioSource huhAudioSource;
		public GameObject BloodSplatterPrefab;
		public Vector2 BloodSplatterOffset;
	}
}
