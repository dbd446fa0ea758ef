/*
 * Offers the player a revive after losing. The player can pay 10000 coins, watch a rewarded ad, or
 * decline, which ends the game. Start disables whichever option is unavailable and declines at
 * once if neither is. It then registers with the ad library so that onAdRewardedClosed receives
 * the ad result, and OnDestroy unregisters it. Releases over named buttons on Layer trigger
 * actions, gated by each button's enabled flag. A completed revive or a decline destroys this GUI
 * object.
 */
using UnityEngine;

public class GuiRevive : MonoBehaviour, BxLib.BxAds.IBXListener{
	
	[SerializeField]
	private LayerMask Layer;
	private bool touched;
	private GameObject _ObjectPressed;
	[SerializeField]
	private GameObject _btn_Yes_Video;
	[SerializeField]
	private GameObject _btn_Yes_Coins;
	
	void Start () {
		
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(),Configuration.Instance.getScaleYFactor(),1);

		Game _game = GameObject.Find("Game").GetComponent<Game>();
		// The coin revive needs at least 10000 coins. With exactly 10000 it stays enabled and
		// leaves 0 after paying.
		bool _notEnoughCoins = Market.Store.Instance.FindCoin().Stock < 10000;
		bool _notAvailable = !BxLib.BxAds.BxAds.GetInstance().IsRewardedAdAvailableToShow();
		// With both options unavailable, the screen is skipped. Destroy only takes effect at the
		// end of the frame, so AddListener below still runs and OnDestroy removes the listener
		// again.
		if(_notAvailable && _notEnoughCoins) {
			goReviveNo();
		} else if(_notAvailable) {
			_btn_Yes_Video.GetComponent<EffectButton>().setBtnEnable(false);
		} else if(_notEnoughCoins) {
			_btn_Yes_Coins.GetComponent<EffectButton>().setBtnEnable(false);
		}

		BxLib.BxAds.BxAds.GetInstance().AddListener(this);

	}

	void OnDestroy() {
		BxLib.BxAds.BxAds.GetInstance().RemoveListener(this);
	}
	// Update is called once per frame
	void Update () {
		
		leerTouch();
	}

	void leerTouch () {
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			goReviveNo();
		}
		
		foreach (Touch touch in Input.touches) {
			Vector3 pos = Vector3.zero;
			pos.x = touch.position.x;
			pos.y = touch.position.y;
			// Handle finger movements based on tocuh phase.
			if (touch.phase == TouchPhase.Began) {
				OnPointerDown(pos);
				
			} else if (touch.phase == TouchPhase.Ended) {
				OnPointerUp(pos);
			}
			else if (touch.phase == TouchPhase.Moved)  {
				OnPointer(pos);
			}
		}
	}
	
	void OnPointerDown (Vector3 position) {
		touched = false;
		foreach (Camera cam in Camera.allCameras) {
			
			if( cam.name == "GUI Camera"){
				
				Ray ray = cam.ScreenPointToRay( position );
				RaycastHit hit = new RaycastHit();
				
				bool didHit = Physics.Raycast( ray, out hit, 10.0f, Layer);
				
				if( didHit ){
					
					GameObject target = hit.transform.gameObject;
					_ObjectPressed = target;
				}
			}
		}
	}
	
	void OnPointerUp (Vector3 position) {
		touched = false;
		foreach (Camera cam in Camera.allCameras) {
			
			if( cam.name == "GUI Camera"){
				
				Ray ray = cam.ScreenPointToRay( position );
				RaycastHit hit = new RaycastHit();
				
				bool didHit = Physics.Raycast( ray, out hit, 10.0f, Layer);
				
				if( didHit ){
					
					GameObject target = hit.transform.gameObject;
					// Buttons are matched by GameObject name, so renaming them in the scene breaks
					// these cases.
					switch (target.name){
						
					case "btn_reviveCoins_yes":
						// Start may disable these buttons through setBtnEnable, and a release on a
						// disabled button is ignored.
						if(_btn_Yes_Coins.GetComponent<EffectButton>().getBtnEnable()) {
							goReviveYesCoins();
						}
						break;

					case "btn_reviveVideo_yes":
						if(_btn_Yes_Video.GetComponent<EffectButton>().getBtnEnable()) {
							goReviveYesVideo();
						} 
						break;

					case "btn_revive_no":
						goReviveNo();
						
						break;
						
					default:
						break;
					}
				}
			}
		}
	}
	
	void OnPointer (Vector3 position) {
		foreach (Camera cam in Camera.allCameras) {
			
			if( cam.name == "GUI Camera"){
				
				Ray ray = cam.ScreenPointToRay( position );
				RaycastHit hit = new RaycastHit();
				
				bool didHit = Physics.Raycast( ray, out hit, 10.0f);
				
				if( didHit ){
					
					GameObject target = hit.transform.gameObject;
					
					if(_ObjectPressed!=null&&
					   target.name!=_ObjectPressed.name) {
						
						_ObjectPressed = null;
					}
				}  else {
					
					if(_ObjectPressed!=null) {
						_ObjectPressed = null;
					}
				}
				
			}
		}
	}

	void goReviveYesCoins() {

		// Subtracts the price from the stored stock and saves before reviving. For example, 12500
		// coins become 2500.
		Market.Store.Instance.FindCoin().Stock -= 10000;
		Market.Store.Instance.Save(); 
		GameObject.Find("Game").GetComponent<Game>().setRevive();
		Destroy(gameObject);
	}

	/// <summary>
	/// Flags the game as waiting on a video and then shows the ad. The outcome arrives later in
	/// onAdRewardedClosed, and this object stays alive until then.
	/// </summary>
	void goReviveYesVideo() {		
		GameObject.Find("Game").GetComponent<Game>().setVioVideo(true);
		BxLib.BxAds.BxAds.GetInstance().SetAdReward(666);
		BxLib.BxAds.BxAds.GetInstance().ShowRewardedAd();
	}


	void goReviveNo() {
		// Sets the end state directly and asks GUIController for the immediate end screen, which
		// skips changeGui's 4-second delay.
		GameObject.Find("Game").GetComponent<Game>().setSimpleGameState(eGameState.end);
		GameObject.Find("GUI Camera").GetComponent<GUIController>().llamarEndSinDelay();
		Destroy(gameObject);
	}

	#region IBXListener implementation

	/// <summary>
	/// These callbacks are required by IBXListener. This screen reacts only to rewarded-ad results.
	/// </summary>
	public void onAdLoadClosed () {
	}


	public void onAdWinClosed () {
	}


	public void onAdLoseClosed () {
	}


	public void onAdExitClosed () {
	}


	/// <summary>
	/// A completed ad clears the video flag and revives the player. A failed or skipped ad is
	/// handled the same way as declining.
	/// </summary>
	public void onAdRewardedClosed (bool result) {
		if(result) {
		GameObject.Find("Game").GetComponent<Game>().setVioVideo(false);
			GameObject.Find("Game").GetComponent<Game>().setRevive();
			Destroy(gameObject);
		} else {
			goReviveNo();
		}
	}


	#endregion
}
