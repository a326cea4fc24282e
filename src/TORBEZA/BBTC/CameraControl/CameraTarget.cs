/*
 * Keeps a box of size movementBounds that the object drags along. The box stays still while the
 * object is inside it, and when the object crosses an edge the box slides so the object sits on
 * that edge. CameraPositioner reads this box instead of the raw position, and velocity records the
 * displacement per frame, not per second.
 */
using UnityEngine;

namespace TORBEZA.BBTC.CameraControl
{
	[AddComponentMenu("Barbarian Time Cop/Camera/Camera Target")]
	public class CameraTarget : MonoBehaviour {
		
		public bool UseGroundLandOffset = true;
		public float groundLandOffset = 0;
		private Vector3 previousPosition;
		private Vector3 currentPosition;
		public Vector3 velocity { get; private set; }
		public Rect Bounds { get; private set; }
		public Vector2 movementBounds = new Vector2(1,1);
		
		public void Start() {
			Bounds = new Rect(transform.position.x - movementBounds.x / 2, transform.position.y - movementBounds.y / 2, movementBounds.x, movementBounds.y);
			previousPosition = transform.position;
		}

		public void Update() {
			velocity = transform.position - previousPosition;

			// Changing the size of movementBounds, such as in the inspector, recentres the box on
			// the object.
			if (movementBounds.x != Bounds.width || movementBounds.y != Bounds.height)
			{
				Bounds = new Rect(transform.position.x - movementBounds.x / 2, transform.position.y - movementBounds.y / 2, movementBounds.x, movementBounds.y);
			}
			Rect newBounds = Bounds;

			// update horizontal Bounds
			if (transform.position.x < newBounds.xMin)
				newBounds.x = transform.position.x;
			// With movementBounds (1, 1) and a box spanning x 0 to 1, moving to x 1.3 sets x to
			// 0.3, so the box then spans 0.3 to 1.3.
			if (transform.position.x > newBounds.xMax)
				newBounds.x = transform.position.x - movementBounds.x;
			
			// update vertical Bounds
			if (transform.position.y < newBounds.yMin)
				newBounds.y = transform.position.y;
			if (transform.position.y > newBounds.yMax)
				newBounds.y = transform.position.y - movementBounds.y;
			
			previousPosition = transform.position;
			this.Bounds = newBounds;
		}

		/// <summary>
		/// Moves the box's bottom to groundLandOffset below the object, so the blue gizmo line at
		/// yMin plus the offset then passes through the object.
		/// </summary>
		public void SetBoundsToTargetBottom() {
			if (UseGroundLandOffset)
			{
				Rect bounds = Bounds;
				bounds.y = transform.position.y - groundLandOffset;
				Bounds = bounds;
			}
		}

		public void OnDrawGizmos() {
			Gizmos.color = Color.red;
			Gizmos.DrawWireCube(new Vector3(Bounds.center.x, Bounds.center.y, 0f), new Vector3(Bounds.width, Bounds.height, 0f));
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(new Vector3(Bounds.xMin, Bounds.yMin + groundLandOffset), new Vector3(Bounds.xMax, Bounds.yMin + groundLandOffset));
		}

	}

}
