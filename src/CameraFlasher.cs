/*
 * Animates the alpha of a full-screen SpriteRenderer overlay each frame. FadeOut, FadeIn and Flash
 * only reset the timer and the alpha endpoints, so they can be called before this component's
 * Start. Update then ramps alpha between startAlpha and endAlpha, and it hides the sprite on any
 * frame where Fading is false.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class CameraFlasher : MonoBehaviour
{
	private SpriteRenderer overlaySprite;
	public bool Fading = false;
	public bool Flashing = false;
	public float FadeDuration = 0.5f;
	public Color FadeColor = Color.black;
	private float startAlpha;
	private float endAlpha;
	private float fadeTime;

	void Start()
	{
		overlaySprite = GetComponent<SpriteRenderer>();
		overlaySprite.enabled = false;
	}

	public CameraFlasher SetColor(Color color){
		FadeColor = color;
		return this;
	}

	public CameraFlasher SetDuration(float duration){
		FadeDuration = duration;
		return this;
	}

	public void FadeOut(float alpha)
	{
		Fading = true;
		Flashing = false;
		startAlpha = 0f;
		endAlpha = alpha;
		fadeTime = 0f;
	}

	public void FadeOut()
	{
		FadeOut(1f);
	}

	public void FadeIn(float alpha)
	{
		Fading = true;
		Flashing = false;
		startAlpha = alpha;
		endAlpha = 0f;
		fadeTime = 0f;
	}

	public void FadeIn()
	{
		FadeIn(1f);
	}

	public void Flash(float alpha)
	{
		Fading = true;
		Flashing = true;
		startAlpha = 0f;
		endAlpha = alpha;
		fadeTime = 0f;
	}

	public void Flash()
	{
		Flash(1f);
	}

	void Update()
	{
		if (!Fading){
			overlaySprite.enabled = false;
			return;
		}

		overlaySprite.enabled = true;

		fadeTime += Time.deltaTime;
		float coefficient = 0f;

		if (Flashing)
		{
			// Flash rises and falls as a triangle. With FadeDuration 0.5, fadeTime 0.125 gives
			// time 0.25 and coefficient 0.5; the peak of 1 comes at time 0.5, and time 0.75 gives
			// 0.5 again.
			float time = fadeTime / FadeDuration;

			if (time > 1.0f)
			{
				Fading = false;
				Flashing = false;
				return;
			}

			if (time >= 0.5f)
			{
				coefficient = -2.0f * time + 2.0f;
			}
			else
			{
				coefficient = 2.0f * time;
			}
		}
		else
		{
			// With a FadeDuration of zero, this becomes infinite once fadeTime is positive, so the
			// fade ends on that frame.
			coefficient = fadeTime / FadeDuration;
			
			if (coefficient > 1.0f)
			{
				Fading = false;
				return;
			}
		}

		Color color = FadeColor;
		color.a = Mathf.Lerp(startAlpha, endAlpha, coefficient);
		overlaySprite.color = color;
	}
}
