/*
 * Hosts the ad bubbles. It scales itself to the GUI camera, builds four border colliders and a
 * bounds box that it hands to the physics controller, then asks CrossPromotionManager for ads.
 * Each ad that arrives becomes a bubble spawned past a dock point on the screen edge and slid into
 * it; this undocks and releases the previous bubble, and the first bubble is clicked
 * automatically. The active bubble count drives a dimming background, and touching that background
 * fades every active bubble. An aspect change re-runs the layout, and a two-second loop refreshes
 * a pending-ads counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BxLib.BxAds;
using BxLib.BxAds.CrossPromotion;

public class CrossPromotionController : MonoBehaviour
{
	public int crossPromoMode = CROSS_PROMO_ICON_OUTSIDE_SCALED;

	/*
	 * cross_promo_mode:
	 * 0 = Don't scale, show outside bubble (Original)
	 * 1 = Scale, Show Outside bubble
	 * 2 = Scale, Don't show outside bubble
	 */
	public const int CROSS_PROMO_ICON_OUTSIDE_NORMAL_SIZE = 0;
	public const int CROSS_PROMO_ICON_OUTSIDE_SCALED = 1;
	public const int CROSS_PROMO_ICON_NO_OUTSIDE = 2;

	[SerializeField]
	public float bubbleInitialScale;

	[SerializeField]
	public float bubbleFinalScale;

	private enum DockPosition {
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}
		
	[SerializeField]
	private Camera _guiCamera;

	[SerializeField]
	private string cameraName;

	[SerializeField]
	private DockPosition dockPosition;

	[SerializeField]
	private Vector3 dockOffset;

	[SerializeField]
	private bool is3D = true;

	private float _aspect;

	[SerializeField]
	private bool resetAdList = true;

	[HideInInspector]
	private bool resetOnEnable = true;

	[SerializeField]
	private bool showPopup = true;

	private CrossPromotionManager.GetNextAdDelegate getNextAdDelegate;

	[HideInInspector]
	[SerializeField]
	private GameObject bubblePrefab;

	[HideInInspector]
	[SerializeField]
	private GameObject bubblePrefab2D;

	[HideInInspector]
	[SerializeField]
	private TextMesh popUp;

	[HideInInspector]
	[SerializeField]
	private GameObject background;

	[SerializeField]
	private float backgroundAlpha = 0.6f;

	[SerializeField]
	private float boundOffset;

	private GameObject[] borders;

	private bool _isDocking;
	private bool _firstBubble;

	private BubbleController _lastBubble;
	private List<BubbleController> _activeBubbles;
	/**
	 * OnClickMessageUrlFormat
	 * 0 - Base URL
	 * 1 - Origin Package
	 * 2 - Destination Package
	 * 3 - Icon Name
	 * 4 - Cross Promo Mode
	 * 5 - Destination Package Language ('en')
	 * 6 - Experiment ID
	 */
	const string defaultRequest = "http://203.0.113.10/WebCheckIcon/CrossPromoIconEvent.aspx";
	private string OnClickMessageUrlFormat = "{0}?originpkg={1}&destpkg={2}&icon={3}&crossmode={4}&lang={5}&exp={6}";

	[SerializeField]
	private string CrossPromotionIconEventURL = string.Empty;

	public List<BubbleController> activeBubbles
	{
		get;
		set;
	}

	int _activeBubbleCount;

	/// <summary>
	/// Setting the count re-evaluates the background, so every increment or decrement can fade it
	/// in or out.
	/// </summary>
	public int activeBubbleCount
	{
		get
		{
			return _activeBubbleCount;
		}
		set
		{
			_activeBubbleCount = value;

			UpdateBackground();
		}
	}

	private int _bubbleCount;

	public int bubbleCount
	{
		get;
		set;
	}

	Bounds cameraBounds;

	public Camera guiCamera
	{
		get
		{
			return _guiCamera;
		}
	}

	void Start()
	{
		// Falls back to the object named cameraName, then to the scene's cameras: the first
		// orthographic one found wins, otherwise the last one listed is kept.
		if(!_guiCamera) {
			GameObject camera = GameObject.Find(cameraName);
			if(camera) {
				_guiCamera = camera.GetComponent<Camera>();
			}

			if(!_guiCamera) {
				foreach(Camera cameraCandidate in GameObject.FindObjectsOfType<Camera>()) {
					_guiCamera = cameraCandidate;
					if(cameraCandidate.isOrthoGraphic) {
						break;
					}
				}
			}
		}
		// Both values come from BxAds properties, with defaultRequest and mode 0 passed as
		// defaults, and they replace any inspector values.
		CrossPromotionIconEventURL = BxAds.GetInstance().GetStringProperty("cross_promo_icon_event_url", defaultRequest);
		crossPromoMode = BxAds.GetInstance().GetIntProperty ("cross_promo_mode", CROSS_PROMO_ICON_OUTSIDE_NORMAL_SIZE);
		_isDocking = false;
		_firstBubble = true;
		_aspect = _guiCamera.aspect;
		bubbleCount = 0;
		activeBubbleCount = 0;
		activeBubbles = new List<BubbleController>();

		// Starting from a local scale of one, this makes world scale follow the camera whatever
		// the parent's scale: an orthographic size of 10 gives a world scale of 2.
		Vector3 scale = Vector3.one * (_guiCamera.orthographicSize / 5f);
		scale.x /= transform.lossyScale.x;
		scale.y /= transform.lossyScale.y;
		scale.z /= transform.lossyScale.z;
		transform.localScale = scale;

		if(resetAdList) {
			CrossPromotionManager.GetInstance().RestartAdSequence();
		}
		// Order matters: the borders must exist before AdjustBorders moves them, the bounds before
		// AdjustCameraBounds passes them on, and the delegate before GetFirstAd, which can request
		// an ad straight away.
		SpawnBorders();
		AdjustBorders();
		CreateCameraBounds();
		AdjustCameraBounds();
		getNextAdDelegate = new CrossPromotionManager.GetNextAdDelegate(onNextAdReady);
		StartCoroutine(GetFirstAd());
		UnscaledPhysicsController.instance.Init();
		GetComponentInChildren<AdBubbleUIController>().Init();
		// Computed only here. With _bubbleCount at 0, four downloaded ads give three pending.
		pendingAds = CrossPromotionManager.GetInstance().AdsDownloaded - _bubbleCount - 1;

		StartCoroutine(CheckPopupRoutine(2f));

		AdjustDocks();
	}

	void OnEnable()
	{
		if(resetAdList) {
			CrossPromotionManager.GetInstance().RestartAdSequence();
		}
	}

	void Update()
	{
		// Runs only when the aspect changes. It re-places the docked bubble, the popup, the
		// borders and the bounds for the new screen width.
		if(_aspect != _guiCamera.aspect) {
			if(_lastBubble && _lastBubble.docked) {
				_lastBubble.transform.localPosition = transform.InverseTransformPoint(GetDockPosition());
			}

			_aspect = _guiCamera.aspect;
			AdjustDocks();
			AdjustBorders();
			AdjustCameraBounds();
		}
	}

	void UpdateBackground()
	{
		// Zero or less turns bubble mode off and fades the background out. A positive count
		// enables the background's collider and fades it in to backgroundAlpha over one second,
		// unless it is already active.
		if(_activeBubbleCount <= 0) {
			if(background.GetComponent<BackgroundController>().isActive) {
				background.GetComponent<BackgroundController>().FadeOut(1f);
			}
			CrossPromotionManager.GetInstance().isInBubbleMode = false;
		} else {
			if(!background.GetComponent<BackgroundController>().isActive) {
				background.collider.enabled = true;
				background.GetComponent<BackgroundController>().FadeIn(1f, backgroundAlpha);
			}
			CrossPromotionManager.GetInstance().isInBubbleMode = true;
		}
	}

	public void OnBackgroundTouch()
	{
		// Each decrement goes through the setter, so the last one brings the count to zero and
		// fades the background out. The list is cleared after the loop, because removing items
		// during a foreach would break the enumeration.
		foreach(BubbleController bubble in activeBubbles) {
			bubble.FadeDestroy(1f);
			activeBubbleCount--;
		}
		activeBubbles.Clear();
	}

	public void OnBackgroundRelease()
	{
		StartCoroutine(DisableBackgroundCollider());
	}

	IEnumerator DisableBackgroundCollider()
	{
		yield return new WaitForEndOfFrame();
		background.collider.enabled = false;
	}

	void CreateCameraBounds()
	{
		Vector3 boundsCenter = guiCamera.transform.position - Vector3.up * boundOffset;
		boundsCenter.z = transform.position.z;

		cameraBounds = new Bounds(boundsCenter, new Vector3(guiCamera.orthographicSize * guiCamera.aspect * 2.5f, guiCamera.orthographicSize * 2 - Mathf.Abs(boundOffset) * 2));
		background.transform.localScale = new Vector3(guiCamera.orthographicSize * guiCamera.aspect / transform.lossyScale.x, guiCamera.orthographicSize * guiCamera.aspect / transform.lossyScale.y, 1f);
	}

	void AdjustCameraBounds()
	{
		Vector3 boundsCenter = guiCamera.transform.position - Vector3.up * boundOffset;
		boundsCenter.z = transform.position.z;
		cameraBounds.center = boundsCenter;
		// The box covers the full visible width and the visible height less boundOffset at top and
		// bottom, centred boundOffset below the camera. An ortho size of 5, aspect 1.5 and offset
		// 0.5 give 15 by 9. Bounds is a struct, so the physics controller holds a copy and must be
		// reassigned after each change.
		cameraBounds.size = new Vector3(guiCamera.orthographicSize * guiCamera.aspect * 2, guiCamera.orthographicSize * 2 - Mathf.Abs(boundOffset) * 2, 1f);
		UnscaledPhysicsController.instance.cameraBounds = cameraBounds;
		background.transform.localScale = new Vector3(guiCamera.orthographicSize * guiCamera.aspect * 2, guiCamera.orthographicSize / transform.lossyScale.y, 1f);
	}

	void AdjustDocks()
	{
		Vector3 bubblePosition = GetDockPosition();
		// One unit less in z than the controller, at the dock position.
		bubblePosition.z = transform.position.z - 1f;
		popUp.gameObject.transform.position = bubblePosition;
	}

	void AdjustBorders()
	{
		// The borders surround a box 1.2 times the visible half-width and the bounds' half-height.
		// Each border is 2w by 2h and is centred half its own size beyond that box. With ortho 5,
		// aspect 1.5 and no offset, the left border spans x from -27 to -9 relative to the centre.
		float width = guiCamera.orthographicSize * guiCamera.aspect * 1.2f;
		float height = guiCamera.orthographicSize - Mathf.Abs(boundOffset);
		Vector3 borderSize = Vector3.one;
		borderSize.x = width * 2;
		borderSize.y = height * 2;
		for(int i = 0; i < 4; i ++) {
			Transform parent = borders[i].transform.parent;
			// Detaching makes localScale equal to world scale, and reparenting keeps that world
			// scale.
			borders[i].transform.parent = null;
			borders[i].transform.localScale = borderSize;
			borders[i].transform.parent = parent;
		}
		Vector3 center = transform.position - Vector3.up * boundOffset;
		// Index 0 is left, 1 top, 2 right and 3 bottom.
		borders[0].transform.position = center + Vector3.left * (borders[0].transform.lossyScale.x / 2f + width);
		borders[1].transform.position = center + Vector3.up * (borders[1].transform.lossyScale.y / 2f + height);
		borders[2].transform.position = center + Vector3.right * (borders[2].transform.lossyScale.x / 2f + width);
		borders[3].transform.position = center + Vector3.down * (borders[3].transform.lossyScale.y / 2f + height);
	}

	void SpawnBorders()
	{
		GameObject bordersContainer = new GameObject();
		bordersContainer.name = "Borders";
		bordersContainer.transform.parent = transform;
		bordersContainer.transform.localPosition = Vector3.zero;

		if(borders != null) {
			foreach(GameObject border in borders) {
				Destroy(border);
			}
		}
		borders = new GameObject[4];
		// Each border gets a box collider matching is3D and an UnscaledPhysicsObject, so the
		// physics controller finds it and tests it against bubbles.
		for(int i = 0; i < 4; i ++) {
			borders[i] = new GameObject();
			borders[i].transform.parent = bordersContainer.transform;
			if(is3D) {
				borders[i].AddComponent<BoxCollider>();
			} else {
				borders[i].AddComponent<BoxCollider2D>();
			}
			UnscaledPhysicsObject physicsObject = borders[i].AddComponent<UnscaledPhysicsObject>();
			physicsObject.Is3D = is3D;
		}
		borders[0].name = "Left";
		borders[1].name = "Up";
		borders[2].name = "Right";
		borders[3].name = "Left";
	}

	IEnumerator GetFirstAd()
	{
		// Polls once per frame until the manager is initialized; the ad then arrives through the
		// delegate in onNextAdReady.
		while(!CrossPromotionManager.GetInstance().IsInitialized) {
			yield return null;
		}
		CrossPromotionManager.GetInstance().GetNextAd(getNextAdDelegate);
	}

	public void GetNextAd()
	{
		// A request made while a bubble is still sliding into the dock is dropped, not queued.
		if(_isDocking) {
			return;
		}
		CrossPromotionManager.GetInstance().GetNextAd(getNextAdDelegate);
	}

	public void GetNextAd(float time)
	{
		StartCoroutine(WaitRealSeconds(time, "GetNextAd"));
	}

	/// <summary>
	/// Counts unscaled time, so the wait itself ignores Time.timeScale; the named method is then
	/// called through Invoke.
	/// </summary>
	IEnumerator WaitRealSeconds(float seconds, string invokeOnFinish = "")
	{
		float elapsedTime = 0f;

		while(elapsedTime < seconds) {
			elapsedTime += Time.unscaledDeltaTime;
			yield return null;
		}

		if(invokeOnFinish != string.Empty) {
			Invoke(invokeOnFinish, 0f);
		}
	}
		
	int pendingAds;

	IEnumerator CheckPopupRoutine(float checkTime)
	{
		float elapsedTime = 0f;

		while(true) {
			elapsedTime += Time.unscaledDeltaTime;

			if(elapsedTime >= checkTime) {
				elapsedTime = 0f;
				CheckPopup();
			}

			yield return null;
		}
	}

	int lastFadeState = 0;
	public void CheckPopup()
	{
		if(showPopup) {
			// Shows the count when at least one ad is pending and hides the popup below one.
			if(pendingAds > 1) {
				popUp.text = pendingAds.ToString("n0");
			} else if(pendingAds < 1) {
				popUp.gameObject.SetActive(false);
			} else {
				popUp.text = pendingAds.ToString("n0");
			}
		}
	}

	public bool Is3D
	{
		get
		{
			return is3D;
		}
	}

	/// <summary>
	/// Points from the centre toward the chosen edge or corner, scaled by world y scale, plus
	/// dockOffset. TopRight is also the fallback.
	/// </summary>
	private Vector3 GetDockOffset()
	{
		Vector3 direction;
		switch(dockPosition) {
			case DockPosition.TopLeft: {
				direction = Vector3.up + Vector3.left;
				break;
			}
			case DockPosition.TopCenter: {
				direction = Vector3.up;
				break;
			}
			case DockPosition.TopRight:
			default: {
				direction = Vector3.up + Vector3.right;
				break;
			}
			case DockPosition.MiddleLeft: {
				direction = Vector3.left;
				break;
			}
			case DockPosition.MiddleRight: {
				direction = Vector3.right;
				break;
			}
			case DockPosition.BottomLeft: {
				direction = Vector3.down + Vector3.left;
				break;
			}
			case DockPosition.BottomCenter: {
				direction = Vector3.down;
				break;
			}
			case DockPosition.BottomRight: {
				direction = Vector3.down + Vector3.right;
				break;
			}
		}
		return direction * transform.lossyScale.y + dockOffset;
	}

	private Vector3 GetDockPosition()
	{
		Vector3 position;

		switch(dockPosition) {
			case DockPosition.TopLeft: {
				position = new Vector3(cameraBounds.min.x, cameraBounds.max.y, transform.position.z);

				break;
			}
			case DockPosition.TopCenter: {
				position = new Vector3(cameraBounds.center.x, cameraBounds.max.y, transform.position.z);

				break;
			}
			case DockPosition.TopRight:
			default: {
				position = new Vector3(cameraBounds.max.x, cameraBounds.max.y, transform.position.z);

				break;
			}
			case DockPosition.MiddleLeft: {
				position = new Vector3(cameraBounds.min.x, cameraBounds.center.y, transform.position.z);

				break;
			}
			case DockPosition.MiddleRight: {
				position = new Vector3(cameraBounds.max.x, cameraBounds.center.y, transform.position.z);

				break;
			}
			case DockPosition.BottomLeft: {
				position = new Vector3(cameraBounds.min.x, cameraBounds.min.y, transform.position.z);

				break;
			}
			case DockPosition.BottomCenter: {
				position = new Vector3(cameraBounds.center.x, cameraBounds.min.y, transform.position.z);

				break;
			}
			case DockPosition.BottomRight: {
				position = new Vector3(cameraBounds.max.x, cameraBounds.min.y, transform.position.z);

				break;
			}
		}

		// Pulls the chosen point of cameraBounds inward by half the offset. TopRight with bounds
		// max (7.5, 4.5), world scale 2 and no dockOffset gives (6.5, 3.5).
		return position - GetDockOffset() * 0.5f;
	}

	private void onNextAdReady(CrossPromotionAd theAd)
	{
		// !this catches a controller destroyed while the request was pending.
		if(_isDocking || !this) {
			return;
		}

		// Undocking re-enables the old bubble's collisions, so it floats away as the new bubble
		// arrives.
		if(_lastBubble && _lastBubble.docked) {
			_lastBubble.docked = false;
		}

		GameObject bubble;
		if(is3D) {
			// Spawned at twice the offset past the dock point, which is (10.5, 7.5) in the example
			// above, beyond the bounds, then slid inward.
			bubble = Instantiate(bubblePrefab, GetDockPosition() + GetDockOffset() * 2f, Quaternion.identity) as GameObject;
		} else {
			bubble = Instantiate(bubblePrefab2D, GetDockPosition() + GetDockOffset() * 2f, Quaternion.identity) as GameObject;
		}
		bubble.transform.parent = transform;

		bubble.transform.localScale = Vector3.one * bubbleInitialScale;

		SetLayer(bubble.transform, gameObject.layer);
		BubbleController bubbleController = bubble.GetComponent<BubbleController>();

		string[] urlSplit = theAd.imageUrl.Split('/');
		string imageName = string.Empty;
		if(urlSplit.Length > 0) {
			imageName = urlSplit[urlSplit.Length - 1];
		} else {
			imageName = theAd.imageUrl;
		}
		bubbleController.imageFileName = imageName;

		urlSplit = theAd.url.Split('/');
		string destName = string.Empty;
		try {
			// Takes the text after the last id= in the URL's last segment, so ...?id=abc gives
			// abc. Without id=, or if this throws, imageUrl is used instead.
			destName = urlSplit[urlSplit.Length - 1].LastIndexOf("id=") < 0 ? theAd.imageUrl : urlSplit[urlSplit.Length - 1].Substring(urlSplit[urlSplit.Length - 1].LastIndexOf("id=")+3);
		} catch {
			destName = theAd.imageUrl;
		}
		bubbleController.destinationPackage = destName;

		bubbleController.adSprite = theAd.sprite;
		bubbleController.url = theAd.url;

		bubbleController.docked = true;
		bubbleController._rotate = false;
		bubbleController.finalScale = bubbleFinalScale;

		// Mode 1 grows the outside ring by 1.51 and mode 2 hides it; 0 or any unknown mode shows
		// it at prefab size.
		switch(crossPromoMode) {
			case CROSS_PROMO_ICON_OUTSIDE_NORMAL_SIZE:
			default:
				bubbleController.SetOutsideBubbleActive(true);
				bubbleController.SetOutsideBubbleSize(1f);
				break;
			case CROSS_PROMO_ICON_OUTSIDE_SCALED:
				bubbleController.SetOutsideBubbleActive(true);
				bubbleController.SetOutsideBubbleSize(1.51f);
				break;
			case CROSS_PROMO_ICON_NO_OUTSIDE:
				bubbleController.SetOutsideBubbleActive(false);
				break;
		}

		bubbleController.GetComponent<Animator>().SetInteger("state", 0);

		// Ends 0.35 of the offset inside the dock point, which is (5.8, 2.8) in the example.
		StartCoroutine(DockBubble(bubble.transform, GetDockPosition() - GetDockOffset() * 0.35f, 1f));
		_lastBubble = bubbleController;
	}

	private void SetLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach(Transform child in root) {
			SetLayer(child, layer);
		}
	}

	private IEnumerator DockBubble(Transform bubble, Vector3 finalPosition, float time)
	{
		float elapsedTime = 0f;
		float percent = 0f;

		// Blocks GetNextAd and onNextAdReady until the slide ends. The loop quits early if the
		// bubble is destroyed, and only the first bubble to arrive is clicked.
		_isDocking = true;

		Vector3 startPosition = bubble.localPosition;
		Vector3 endPosition = transform.InverseTransformPoint(finalPosition);

		while(percent < 1f && bubble) {
			elapsedTime += Time.unscaledDeltaTime;
			percent = Mathf.Clamp01(elapsedTime / time);
			bubble.localPosition = Vector3.Lerp(startPosition, endPosition, percent);
			yield return null;
		}

		if(_firstBubble && bubble) {
			_firstBubble = false;
			bubble.GetComponent<AdBubbleEventHandler>().OnClick();
		}

		_isDocking = false;
	}

	public void SendBubbleClicked(BubbleController bubble)
	{
		int exp = BxAds.GetInstance().GetIntProperty("cross_promo_exp", 0);
		// Clicks are reported only when cross_promo_exp is non-zero. The URL format is filled in
		// the order its comment lists.
		if (exp != 0) {
			string request = string.Format(OnClickMessageUrlFormat, CrossPromotionIconEventURL, "com.example.originapp", bubble.destinationPackage, bubble.imageFileName, crossPromoMode.ToString(), "en", exp.ToString());
			StartCoroutine (SendBubbleClickedRoutine(request));
		}
	}

	IEnumerator SendBubbleClickedRoutine(string request)
	{
		Debug.Log ("Request Sent");
		// Yielding the WWW waits for the request to finish before its response is logged.
		using (WWW www = new WWW(request)) {
			yield return www;
			Debug.Log ("Request Response: " + www.text);
			Debug.Log ("Request Response: " + www.url.ToString());
		}
	}
}
