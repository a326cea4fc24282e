/*
 * At startup, finds a CameraFlasher among this object's children and starts a fade-in from
 * FadeColor over FadeDuration. The flasher sits at local (0, 0, 0.5) for the fade, and its earlier
 * local position is put back once that delay has passed.
 */
using UnityEngine;
using System.Collections;

public class CameraFadeIn : MonoBehaviour {

	public Color FadeColor = Color.black;
	public float FadeDuration = 1;

	// Use this for initialization
	void Start () {
		CameraFlasher cameraFlasher = GetComponentInChildren<CameraFlasher>();

		if (cameraFlasher != null){
			Vector3 cameraPosition = cameraFlasher.transform.localPosition;
			cameraFlasher.transform.localPosition = new Vector3(0f, 0f, 0.5f);
			cameraFlasher
				.SetColor(FadeColor)
				.SetDuration(FadeDuration)
				.FadeIn();

			StartCoroutine(WaitToResetPosition(cameraFlasher, FadeDuration, cameraPosition));
		}
	}

	IEnumerator WaitToResetPosition(CameraFlasher cameraFlasher, float delay, Vector3 position) {
		yield return new WaitForSeconds(delay);
		cameraFlasher.gameObject.transform.localPosition = position;
	}

}
