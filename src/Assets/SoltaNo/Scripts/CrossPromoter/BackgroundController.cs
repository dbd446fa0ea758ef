/*
 * Fades a sprite's alpha toward a target over unscaled time. Each new fade stops the running one
 * and starts from the current alpha, so reversing mid-fade causes no jump. isActive keeps the last
 * requested direction.
 */
using UnityEngine;
using System.Collections;

public class BackgroundController : MonoBehaviour
{
	public bool isActive;

	private SpriteRenderer _sprite;

	void Awake() {
		_sprite = GetComponent<SpriteRenderer>();
		Color color = _sprite.color;
		color.a = 0f;
		_sprite.color = color;
		collider.enabled = false;
	}

	public void FadeIn(float time, float alpha) {
		isActive = true;
		StopAllCoroutines();
		StartCoroutine(Fade(time, alpha));
	}

	public void FadeOut(float time) {
		isActive = false;
		StopAllCoroutines();
		StartCoroutine(Fade(time, 0f));
	}

	IEnumerator Fade(float time, float alpha) {
		Color color = _sprite.color;
		float start = color.a;
		for(float elapsed = 0f; elapsed < time; elapsed += Time.unscaledDeltaTime) {
			color.a = Mathf.Lerp(start, alpha, elapsed / time);
			_sprite.color = color;
			yield return null;
		}
		color.a = alpha;
		_sprite.color = color;
	}
}
