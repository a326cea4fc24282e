/*
 * Sets the visible width and height, and pulls the camera back along z so a view of that size
 * fits. Width is clamped to a fixed range and height always follows from TrueAspectRatio. Update
 * either snaps to TargetZoomWidth or eases toward it, and CameraPositioner reads the resulting
 * CurrentZoomWidth and CurrentZoomHeight.
 */
using UnityEngine;

namespace TORBEZA.BBTC.CameraControl
{
	[AddComponentMenu("Barbarian Time Cop/Camera/Camera Zoomer")]
	public class CameraZoomer : MonoBehaviour
	{
		/// <summary>
		/// The width and height limits below, and the default target of 30 by 17, all divide to
		/// this ratio.
		/// </summary>
		public const float TrueAspectRatio = 1.7647059f;
		public const float MinCameraWidthInUnits= 7.5f;
		public const float MinCameraHeightInUnits = 4.25f;
		public const float MaxCameraWidthInUnits = 75;
		public const float MaxCameraHeightInUnits = 42.5f;
		
		public float CameraZoomDistance { get; private set; }
		public float CurrentZoomWidth { get; private set; }
		public float CurrentZoomHeight { get; private set; }
		
		public float TargetZoomWidth = 30f;
		public float TargetZoomHeight = 17f;
		public float ZoomSpeed = 1f;
		
		private void Awake()
		{
			CameraZoomDistance = 0;
		}

		private void Update()
		{
			
			if (ZoomSpeed == 0 || !Application.isPlaying)
			{
				CalculateAndSetCorrectRatio(TargetZoomWidth);
			}
			else
			{
				// Mathf.Lerp clamps its third argument to 0..1, so easing speeds up as the width
				// nears the target and snaps once current/target × ZoomSpeed reaches 1. Starting
				// from a width of 0, the first frame clamps to 7.5. The next frame, with target 30
				// and speed 1, uses 0.25 and gives 13.125.
				float widthToZoom = Mathf.Lerp(CurrentZoomWidth, TargetZoomWidth, CurrentZoomWidth / TargetZoomWidth * ZoomSpeed);
				
				CalculateAndSetCorrectRatio(widthToZoom);
			}
			transform.position = new Vector3(transform.position.x, transform.position.y, CameraZoomDistance);
			
		}
		
		
		void OnDrawGizmos()
		{
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireCube(new Vector3(transform.position.x, transform.position.y, 0f), new Vector3(CurrentZoomWidth, CurrentZoomHeight , 0f));
			Gizmos.color = Color.blue;
			Gizmos.DrawWireCube(new Vector3(transform.position.x, transform.position.y, 0f), new Vector3(TargetZoomWidth, TargetZoomHeight , 0f));
		}
		
		public Vector2 CalculateAndSetCorrectRatio(float width)
		{

			Vector2 ratio = CalculateCorrectRatio(width);
			CurrentZoomWidth =  ratio.x;
			// Also overwrites TargetZoomHeight, so any height set in the inspector is replaced by
			// the derived one.
			TargetZoomHeight = CurrentZoomHeight = ratio.y;
			// This is the distance at which a 60-degree vertical view angle spans the height: a
			// height of 17 gives about -14.72.
			CameraZoomDistance =  -(CurrentZoomHeight / 2F ) / Mathf.Tan(Mathf.Deg2Rad * 0.5f * 60);
			return ratio;
			
		}
		
		
		public Vector2 CalculateCorrectRatio(float width)
		{
			width = ClampWidth(width);
			
			float height = width / TrueAspectRatio;
			
			return new Vector2(width, height);
		}
		
		float ClampHeight(float height)
		{
			if (height > MaxCameraHeightInUnits) {
				height = MaxCameraHeightInUnits;
			}
			
			if (height < MinCameraHeightInUnits) {
				height = MinCameraHeightInUnits;
			}
			
			return height;
		}
		
		float ClampWidth(float width)
		{
			if (width > MaxCameraWidthInUnits) {
				width = MaxCameraWidthInUnits;
			}
			
			if (width < MinCameraWidthInUnits) {
				width = MinCameraWidthInUnits;
			}
			return width;
		}
	}
}
