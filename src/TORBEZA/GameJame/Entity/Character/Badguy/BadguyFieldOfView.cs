/*
 * Decides whether the player is visible inside a cone in front of an enemy and reports it. The
 * trigger circle finds candidates on each physics step. DetermineSight then checks the angle to
 * the player and casts rays limited to the circle's radius, counting a sighting only when the
 * first thing hit is the player. A sighting plays the alert sound once for this component and
 * calls SeenBy with the parent's AbstractCharacter on every step.
 */
using UnityEngine;
using TORBEZA.GameJame.Entity.Character.Player;


namespace TORBEZA.GameJame.Entity.Character.Badguy
{
    [RequireComponent(typeof(CircleCollider2D))]
    public class BadguyFieldOfView : MonoBehaviour
    {
        public float fieldOfView;
        public LayerMask raycastLayerMask;

        private AbstractCharacter badGuy;
        private AudioSource alertSound;
        private bool playedSound = false;
        private RaycastHit2D hit;

        private void Start()
        {
            badGuy = gameObject.transform.parent.GetComponent<AbstractCharacter>();
            alertSound = gameObject.GetComponent<AudioSource>();
            fieldOfView = Mathf.Abs(fieldOfView);
            this.GetComponent<CircleCollider2D>().isTrigger = true;
            // The mask set next covers only the Player and Default layers, so objects on other
            // layers, this one included, neither block the rays nor count as hits.
            this.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            this.raycastLayerMask = (1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Default"));
        }

        bool Flipped
        {
            get
            {
                return transform.parent.localScale.x < 0;
            }
        }

        float Angle
        {
            get
            {
                // Facing is +y rotated by the object's z angle, turned a further 180 degrees when
                // the parent is mirrored on x.
                return transform.eulerAngles.z + (Flipped ? 180 : 0);
            }
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
			PlayerCharacter player = collider.gameObject.GetComponent<PlayerCharacter>();
            if (player != null)
            {
				if (this.DetermineSight(player))
				{
					if (!playedSound)
					{
						playedSound = true;
						alertSound.Play ();
					}
					player.SeenBy(badGuy);
				}
            }
        }

		private void OnTriggerStay2D(Collider2D collider)
		{
			PlayerCharacter player = collider.gameObject.GetComponent<PlayerCharacter>();
			if (player != null)
			{
				if (this.DetermineSight(player))
				{
					if (!playedSound)
					{
						playedSound = true;
						alertSound.Play ();
					}
					player.SeenBy(badGuy);
				}
			}
		}

		private bool DetermineSight(PlayerCharacter player)
		{
			float radius = GetComponent<CircleCollider2D>().radius;
			Vector3 leftFOV = Quaternion.Euler(0, 0, Angle - fieldOfView / 2) * Vector3.up;
			Vector3 rightFOV = Quaternion.Euler(0, 0, Angle + fieldOfView / 2) * Vector3.up;
			Vector3 toPlayer = player.transform.position - transform.position;


			Vector3 fwd = Quaternion.Euler(0, 0, Angle) * Vector3.up;
			float playerAngle = Vector3.Angle(toPlayer, fwd);

			// With fieldOfView 90, a player 30 degrees off the forward direction is inside the
			// 45-degree half-angle and gets a direct ray. A Default-layer object in between stops
			// that ray.
			if (playerAngle < fieldOfView / 2)
			{
				hit = Physics2D.Raycast(transform.position, player.transform.position - transform.position, radius, raycastLayerMask);

				if (hit.collider != null && hit.collider.gameObject == player.gameObject)
				{
					return true;
				}
			}

			// The two cone-edge rays are tried when the direct ray fails, so a player lying along
			// either edge within the radius is still seen.
			hit = Physics2D.Raycast(transform.position, leftFOV, radius, raycastLayerMask);
			if (hit.collider != null && hit.collider.gameObject == player.gameObject)
			{
				return true;
			}

			hit = Physics2D.Raycast(transform.position, rightFOV, radius, raycastLayerMask);
			if (hit.collider != null && hit.collider.gameObject == player.gameObject)
			{
				return true;
			}

			return false;
		}

        void OnDrawGizmos()
        {
            float radius = GetComponent<CircleCollider2D>().radius;
            Vector3 leftFOV = Quaternion.Euler(0, 0, Angle - fieldOfView / 2) * Vector3.up;
            Vector3 fwd = Quaternion.Euler(0, 0, Angle) * Vector3.up;
            Vector3 rightFOV = Quaternion.Euler(0, 0, Angle + fieldOfView / 2) * Vector3.up;

            Gizmos.color = Color.white;
            Gizmos.DrawRay(transform.position, fwd * radius);

            Gizmos.color = Color.red;
            Gizmos.DrawRay(transform.position, leftFOV * radius);

            Gizmos.color = Color.green;
            Gizmos.DrawRay(transform.position, rightFOV * radius);
        }
    }
}
