/*
 * Turns mouse clicks into player movement and can play a camera tour of the level. Awake checks
 * the required references, caches colliders, sizes the click area and starts ShowLevel when the
 * static showIntro flag is set. ShowLevel pans the camera from key to exit to player through
 * ShowLevelLerp. During the tour it disables this object's collider and hides the HUD, then
 * restores both.
 */
using System;
using System.Collections;
using TORBEZA.BBTC.CameraControl;
using TORBEZA.GameJame.Entity.Character.Player;
using TORBEZA.GameJame.HUD;
using UnityEngine;

namespace TORBEZA.GameJame.Entity.User
{
	public sealed class User : MonoBehaviour
	{
        /// <summary>
        /// Static, so one value is shared by every User and survives scene loads. Awake reads it
        /// once.
        /// </summary>
        public static bool showIntro = false;

		public Camera mainCamera;

		public PlayerCharacter player;

		private BoxCollider2D clickCollider;

		private Collider2D playerCollider;

		private SphereCollider shurikenShooterCollider;

		private CameraTarget key;

		private CameraTarget exit;

		private AnimationCurve animationCurve;

		private void Awake()
		{
			if (this.player == null)
			{
				throw new ArgumentException("No Player specified");
			}
			if (this.mainCamera == null)
			{
				throw new ArgumentException("No Main Camera specified");
			}
			this.clickCollider = this.GetComponent<BoxCollider2D>();
			this.playerCollider = this.player.GetComponent<Collider2D>();
			this.shurikenShooterCollider = this.player.GetComponentInChildren<PlayerShurikenShooter>().GetComponent<SphereCollider>();
			// Clicks must land inside this 50 by 50 world-unit box to count as move orders.
			this.clickCollider.size = Vector2.one * 50f;
			// A straight line from (0,0) to (1,1), so Evaluate returns its input unchanged within
			// that range, for example 0.5 gives 0.5.
			this.animationCurve = new AnimationCurve(new Keyframe[]
			{
				new Keyframe(0f, 0f),
				new Keyframe(1f, 1f)
			});
			GameObject playMakerGUI = GameObject.Find("PlayMakerGUI");
			if (playMakerGUI != null)
			{
				UnityEngine.Object.Destroy(playMakerGUI);
			}
            // show lv intro
            if (User.showIntro)
            {
                this.StartCoroutine(ShowLevel());
            }
		}

		private void Update()
		{
			Vector3 clickPoint = this.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			if (Input.GetMouseButtonDown(0))
			{
				// The click point takes the shooter's own z, so only the XY distance is compared
				// against the sphere radius.
				float shooterDistance = (this.shurikenShooterCollider.transform.position - new Vector3(clickPoint.x, clickPoint.y, this.shurikenShooterCollider.transform.position.z)).magnitude;
				// A move is issued only when the click is inside the click box, not on the player,
				// and outside the shooter's sphere.
				if (this.clickCollider.OverlapPoint(clickPoint) && !this.playerCollider.OverlapPoint(clickPoint) && shooterDistance > this.shurikenShooterCollider.radius)
				{
					this.player.Move(clickPoint);
				}
			}
		}

		private IEnumerator ShowLevel()
		{
			CameraPositioner positioner = Camera.main.GetComponent<CameraPositioner>();
			CameraTarget key = GameObject.Find("Key").GetComponent<CameraTarget>();
			CameraTarget exit = GameObject.Find("Exit").GetComponent<CameraTarget>();
			float keyDistance = (this.player.transform.position - key.transform.position).magnitude;
			float exitDistance = (this.player.transform.position - exit.transform.position).magnitude;
			// If both key and exit lie within 11 units of the player, the tour is skipped and the
			// collider and HUD are left as they are.
			if (keyDistance < 11 && exitDistance < 11)
				yield break;
			Collider2D col = this.GetComponent<Collider2D>();
			col.enabled = false;
			GameObject hudObject = GameObject.Find("HUD");
			HUD.HUD hud = hudObject.GetComponent<HUD.HUD>();
			hud.HideInGameComponents();
			positioner.CurrentTarget = key;
			yield return new WaitForSeconds(3f);
			Vector2 offset = key.transform.position - exit.transform.position;
			// Key and exit must differ by more than these x or y limits before a manual pan runs.
			// Otherwise the positioner is simply retargeted to the exit below.
			if (Mathf.Abs(offset.x) > 10.66666651f || Mathf.Abs(offset.y) > 8f)
			{
				float deltaTime = 0f;
				float currentLerpTime = 0f;
				float lerpTime = 1f;
				// The positioner is disabled so that only the loop sets the camera position.
				positioner.enabled = false;
				Vector2 cameraPos = Camera.main.transform.position;
				while (currentLerpTime < lerpTime)
				{
					// Frame time comes from realtimeSinceStartup, so the pan lasts about one real
					// second whatever Time.timeScale is. With 0.25 s frames it takes four steps,
					// and the last ratio may exceed 1.
					deltaTime = Time.realtimeSinceStartup;
					yield return null;
					deltaTime = Time.realtimeSinceStartup - deltaTime;
					// The destination is recomputed and bounded each frame.
					Vector2 destinationPos = positioner.BoundCamera(exit.gameObject.transform.position);
					currentLerpTime += deltaTime;
					this.ShowLevelLerp(this.animationCurve.Evaluate(currentLerpTime / lerpTime), cameraPos, destinationPos);
				}
				positioner.enabled = true;
			}
			positioner.CurrentTarget = exit;
			CameraZoomer zoomer = Camera.main.GetComponent<CameraZoomer>();
			zoomer.enabled = false;
            
            zoomer.enabled = true;

            Vector2 playerOffset = Camera.main.transform.position - this.player.transform.position;
            // There is a 3 s pause on the exit only when the camera panned there and now sits
            // beyond the same limits from the player.
            if (Mathf.Abs(offset.x) > 10.66666651f || Mathf.Abs(offset.y) > 8f)
            {
                if (Mathf.Abs(playerOffset.x) > 10.66666651f || Mathf.Abs(playerOffset.y) > 8f)
                {
                    yield return new WaitForSeconds(3f);
                }
            }
			offset = playerOffset;
			// Same limits as before, now applied to the camera-to-player offset.
			if (Mathf.Abs(offset.x) > 10.66666651f || Mathf.Abs(offset.y) > 8f)
			{
				float deltaTime = 0f;
				float currentLerpTime = 0f;
				float lerpTime = 1f;
				positioner.enabled = false;
				Vector2 cameraPos = Camera.main.transform.position;
				while (currentLerpTime < lerpTime)
				{
					deltaTime = Time.realtimeSinceStartup;
					yield return null;
					deltaTime = Time.realtimeSinceStartup - deltaTime;
					Vector2 destinationPos = positioner.BoundCamera(this.player.gameObject.transform.position);
					currentLerpTime += deltaTime;
					this.ShowLevelLerp(this.animationCurve.Evaluate(currentLerpTime / lerpTime), cameraPos, destinationPos);
				}
				positioner.enabled = true;
			}
			// The camera follows the player again, and input and HUD are restored.
			positioner.CurrentTarget = this.player.gameObject.GetComponent<CameraTarget>();
			zoomer.enabled = false;
			zoomer.enabled = true;
			col.enabled = true;
			hud.ShowInGameComponents();
		}

		/// <summary>
		/// Interpolates between the points, clamps the result with BoundCamera and keeps the
		/// camera's z. For example, time 0.5 from (0,0) to (10,4) gives (5,2) before bounding.
		/// </summary>
		private void ShowLevelLerp(float time, Vector2 start, Vector2 end)
		{
			Vector2 position = Vector2.Lerp(start, end, time);
			position = Camera.main.GetComponent<CameraPositioner>().BoundCamera(position);
			Camera.main.transform.position = new Vector3(position.x, position.y, Camera.main.transform.position.z);
		}
	}
}
