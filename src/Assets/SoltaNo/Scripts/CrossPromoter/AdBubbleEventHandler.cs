/*
 * Handles taps on an ad bubble. The first tap launches a docked bubble toward the promotion
 * controller and makes it active. A tap on an active bubble opens its link, shows only the sprite
 * that was hidden in Awake, and destroys the bubble 0.3 seconds later.
 */
using UnityEngine;
using System.Collections;

public class AdBubbleEventHandler : MonoBehaviour
{
	private SpriteRenderer _popImage;

	void Awake() {
		// the pop image is the sprite hidden until the bubble pops
		foreach(SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>()) {
			if(!sprite.enabled) {
				_popImage = sprite;
			}
		}
	}

	public void OnClick() {
		BubbleController bubble = GetComponent<BubbleController>();
		CrossPromotionController controller = GetComponentInParent<CrossPromotionController>();
		if(bubble.docked) {
			bubble.docked = false;
			bubble.ZoomBubble();
			bubble._rotate = true;
			Vector3 push = controller.transform.position - transform.position;
			push.z = 0f;
			bubble._velocity = push.normalized * 2f;
			controller.activeBubbles.Add(bubble);
			controller.activeBubbleCount++;
			controller.GetNextAd(1f);
		} else if(controller.activeBubbles.Remove(bubble)) {
			Application.OpenURL(bubble.url);
			controller.SendBubbleClicked(bubble);
			bubble.popped = true;
			bubble.physicsObject.SetCollisionDisabled(true);
			foreach(SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>()) {
				sprite.enabled = sprite == _popImage;
			}
			controller.activeBubbleCount--;
			if(controller.activeBubbleCount <= 0) {
				controller.OnBackgroundRelease();
			}
			StartCoroutine(Pop(0.3f));
		}
	}

	IEnumerator Pop(float time) {
		// Uses unscaled time, so the pop finishes even while Time.timeScale is 0 during pause.
		for(float elapsed = 0f; elapsed < time; elapsed += Time.unscaledDeltaTime) {
			yield return null;
		}
		Destroy(gameObject);
	}
}
