/*
 * Slides a coloured SpriteRenderer overlay sideways across the view by moving its local position
 * from startPos to endPos over WipeDuration. Each Wipe method sets the endpoints to plus or minus
 * ScreenWidth or to zero, then restarts the timer. Update interpolates between them, keeps the
 * sprite's own z, and stops once the end is reached. The overlay stays enabled at its end
 * position, so callers use Hide to remove it.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class CameraWiper : MonoBehaviour
{
	private SpriteRenderer overlaySprite;
	public bool Wiping = false;
	public float ScreenWidth = 10.0f;
	public float ScreenHeight = 10.0f;
	public float WipeDuration = 0.5f;
	private Vector2 startPos;
	private Vector2 endPos;
	private float wipeTime;

	void Awake()
	{
		overlaySprite = GetComponent<SpriteRenderer>();
		Hide();
	}

	public CameraWiper Show(){
		overlaySprite.enabled = true;
		return this;
	}

	public CameraWiper Hide(){
		overlaySprite.enabled = false;
		return this;
	}

	public CameraWiper SetColor(Color color){
		overlaySprite.color = color;
		return this;
	}

	public CameraWiper SetDuration(float duration){
		WipeDuration = duration;
		return this;
	}

	public void WipeLeft()
	{
		Wiping = true;
		startPos = new Vector2(ScreenWidth, 0f);
		endPos = new Vector2(-ScreenWidth, 0f);
		wipeTime = 0f;
	}

	public void WipeRight()
	{
		Wiping = true;
		startPos = new Vector2(-ScreenWidth, 0f);
		endPos = new Vector2(ScreenWidth, 0f);
		wipeTime = 0f;
	}

	public void WipeOutLeft()
	{
		Wiping = true;
		startPos = Vector2.zero;
		endPos = new Vector2(-ScreenWidth, 0f);
		wipeTime = 0f;
	}

	public void WipeOutRight()
	{
		Wiping = true;
		startPos = Vector2.zero;
		endPos = new Vector2(ScreenWidth, 0f);
		wipeTime = 0f;
	}

	public void WipeInLeft()
	{
		Wiping = true;
		startPos = new Vector2(ScreenWidth, 0f);
		endPos = Vector2.zero;
		wipeTime = 0f;
	}

	public void WipeInRight()
	{
		Wiping = true;
		startPos = new Vector2(-ScreenWidth, 0f);
		endPos = Vector2.zero;
		wipeTime = 0f;
	}

	void Update()
	{
		if (!Wiping){
			return;
		}

		wipeTime += Time.deltaTime;
		float time = wipeTime / WipeDuration;

		// Clamping makes the last frame land exactly on endPos before Wiping is cleared below.
		// With ScreenWidth 10, WipeLeft passes x = 0 halfway through WipeDuration.
		if (time > 1.0f)
		{
			time = 1.0f;
		}

		Vector3 position = Vector2.Lerp(startPos, endPos, time);
		position.z = overlaySprite.transform.localPosition.z;
		overlaySprite.transform.localPosition = position;
		overlaySprite.enabled = true;

		if (time >= 1.0f)
		{
			Wiping = false;
		}
	}

}
