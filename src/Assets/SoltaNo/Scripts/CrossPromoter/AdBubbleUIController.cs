/*
 * Turns each new touch into a raycast from the promotion's GUI camera. A hit bubble gets a click,
 * and a hit background remembers the touching finger; when that finger lifts or is cancelled, the
 * background is released. Nothing runs until Init has found the controller.
 */
using UnityEngine;

public class AdBubbleUIController : MonoBehaviour
{
	private CrossPromotionController _controller;

	private int _backgroundFinger = -1;

	public void Init() {
		_controller = GetComponentInParent<CrossPromotionController>();
		_backgroundFinger = -1;
	}

	void Update() {
		if(!_controller) {
			return;
		}
		foreach(Touch touch in Input.touches) {
			if(touch.phase == TouchPhase.Began) {
				RaycastHit hit;
				if(Physics.Raycast(_controller.guiCamera.ScreenPointToRay(touch.position), out hit, 100f)) {
					AdBubbleEventHandler bubble = hit.collider.GetComponent<AdBubbleEventHandler>();
					if(bubble) {
						bubble.OnClick();
					} else if(hit.collider.GetComponent<BackgroundController>()) {
						// Only one background finger is tracked, so a second background touch
						// replaces the first.
						_backgroundFinger = touch.fingerId;
						_controller.OnBackgroundTouch();
					}
				}
			} else if(touch.fingerId == _backgroundFinger && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)) {
				_backgroundFinger = -1;
				_controller.OnBackgroundRelease();
			}
		}
	}
}
