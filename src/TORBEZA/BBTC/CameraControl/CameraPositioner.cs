/*
 * Moves the camera rig toward a CameraTarget each frame through a CharacterController, so every
 * move passes through the controller's collision handling. Update first tracks the centre of
 * CurrentTarget.Bounds. It then shifts the position so the target's bounds stay inside the view
 * size read from CameraZoomer, adjusted by the four buffers. Last, it clamps the result to the
 * bounds rectangle. ExecuteInEditMode makes it run in the editor as well.
 */
using UnityEngine;

namespace TORBEZA.BBTC.CameraControl
{
	[RequireComponent(typeof(CharacterController)),
	RequireComponent(typeof(CameraZoomer)),
	ExecuteInEditMode, AddComponentMenu("Barbarian Time Cop/Camera/Camera Positioner")]
	public class CameraPositioner : MonoBehaviour {
		/// <summary>
		/// Must be assigned, because Update reads its Bounds every frame with no null check.
		/// </summary>
		public CameraTarget CurrentTarget;
		public bool stickToTarget = false;
		public float trackingSpeed = 1f;
		public Rect bounds = new Rect(20, 12, 500, 86);
		public float LeftBuffer = 1;
		public float RightBuffer = -1f;
		public float TopBuffer = -1f;
		public float BottomBuffer = 1f;
		private CameraZoomer zoomer;
		private CharacterController controller;
		private Vector2 direction;

		void Start () {
			zoomer = GetComponent<CameraZoomer>();
			controller = GetComponent<CharacterController>();
		}
	 
		void Update () {
			Vector3 movement = Vector3.zero;

			Vector3 previousPosition = transform.position;
			Vector3 targetPosition = transform.position;

			// Tracking starts only when the camera is more than trackingSpeed from the target
			// centre on either axis, so trackingSpeed also works as a dead zone.
			if (previousPosition.x < CurrentTarget.Bounds.center.x - trackingSpeed || previousPosition.x > CurrentTarget.Bounds.center.x + trackingSpeed
			    || previousPosition.y < CurrentTarget.Bounds.center.y - trackingSpeed || previousPosition.y > CurrentTarget.Bounds.center.y + trackingSpeed)
			{
				direction = new Vector2(CurrentTarget.Bounds.center.x - transform.position.x, CurrentTarget.Bounds.center.y - transform.position.y);

				if (stickToTarget){
					targetPosition.x = CurrentTarget.Bounds.center.x;
					targetPosition.y = CurrentTarget.Bounds.center.y;
				} else {
					// trackingSpeed is a fraction of the gap: with 0.1, a camera at x 0 and a
					// centre at x 10 moves to x 1 this frame.
					targetPosition.x = previousPosition.x + trackingSpeed * direction.x;
					targetPosition.y = previousPosition.y + trackingSpeed * direction.y;
				}
			}

			// Each edge uses half the current zoom size. With width 30, RightBuffer -1 and x 0,
			// the right limit is 14, so a target xMax of 16 moves x to 2. The checks run in order,
			// so on one axis the left check can override the right, and the bottom check the top.
			if (targetPosition.x + zoomer.CurrentZoomWidth / 2 + RightBuffer < CurrentTarget.Bounds.xMax){
				targetPosition.x = CurrentTarget.Bounds.xMax - zoomer.CurrentZoomWidth / 2 - RightBuffer;
			} if (targetPosition.x - zoomer.CurrentZoomWidth / 2 + LeftBuffer > CurrentTarget.Bounds.xMin){
				targetPosition.x = CurrentTarget.Bounds.xMin + zoomer.CurrentZoomWidth / 2 - LeftBuffer;
			} if (targetPosition.y + zoomer.CurrentZoomHeight / 2 + TopBuffer < CurrentTarget.Bounds.yMax){
				targetPosition.y = CurrentTarget.Bounds.yMax - zoomer.CurrentZoomHeight / 2 - TopBuffer;
			} if (targetPosition.y - zoomer.CurrentZoomHeight / 2 + BottomBuffer > CurrentTarget.Bounds.yMin){
				targetPosition.y = CurrentTarget.Bounds.yMin + zoomer.CurrentZoomHeight / 2 - BottomBuffer;
			}

			// The clamp applies to the camera centre, so bounds limits where the centre may go,
			// not where the visible edges reach.
			targetPosition = BoundCamera(targetPosition);

			movement = targetPosition - previousPosition;
			controller.Move(movement);
		}

		public Vector3 BoundCamera(Vector3 position)
		{
			position.x = Mathf.Clamp(position.x, bounds.xMin, bounds.xMax);
			position.y = Mathf.Clamp(position.y, bounds.yMin, bounds.yMax);

			return position;
		}


		void OnDrawGizmos()
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireCube(bounds.center, bounds.size);

			// The red box widens the green one by the main camera's orthographic view size,
			// showing the farthest area the view can reach.
			Vector2 maxViewportBounds = bounds.size;
			maxViewportBounds.y += Camera.main.orthographicSize * 2;
			maxViewportBounds.x += (Camera.main.orthographicSize * 2) * Camera.main.aspect;

			Gizmos.color = Color.red;
			Gizmos.DrawWireCube(bounds.center, maxViewportBounds);

			Gizmos.color = Color.gray;

			//Draw Camera Buffer
			if (zoomer){
				Vector3 cameraBufferTopLeft = new Vector3(transform.position.x - zoomer.CurrentZoomWidth / 2 + LeftBuffer, transform.position.y + zoomer.CurrentZoomHeight / 2 + TopBuffer, 0f);
				Vector3 cameraBufferTopRight = new Vector3(transform.position.x + zoomer.CurrentZoomWidth / 2 + RightBuffer, transform.position.y + zoomer.CurrentZoomHeight / 2 + TopBuffer, 0f);
				Vector3 cameraBufferBottomRight = new Vector3(transform.position.x + zoomer.CurrentZoomWidth / 2 + RightBuffer, transform.position.y - zoomer.CurrentZoomHeight / 2 + BottomBuffer, 0f);
				Vector3 cameraBufferBottomLeft = new Vector3(transform.position.x - zoomer.CurrentZoomWidth / 2 + LeftBuffer, transform.position.y - zoomer.CurrentZoomHeight / 2 + BottomBuffer, 0f);

				Gizmos.DrawLine(cameraBufferTopLeft, cameraBufferTopRight);
				Gizmos.DrawLine(cameraBufferTopRight, cameraBufferBottomRight);
				Gizmos.DrawLine(cameraBufferBottomRight, cameraBufferBottomLeft);
				Gizmos.DrawLine(cameraBufferBottomLeft, cameraBufferTopLeft);
			}
		}

	}
}
