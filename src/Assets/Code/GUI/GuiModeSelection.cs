/*
 * Drives the game-mode menu from touch input. Each frame, leerTouch passes touches to press,
 * release and move handlers that raycast through the camera named "GUI Camera". A press records
 * the touched button in _ObjectPressed and a drag off it clears that record. A release picks the
 * action: going back, choosing a mode, or answering the rate pop-up. Choosing a mode stores it in
 * Configuration and loads the time-selection scene after _TimerInvoke seconds. At start, the rate
 * pop-up replaces the mode buttons whenever the ad library reports that rating is available.
 */
using UnityEngine;

public class GuiModeSelection : MonoBehaviour {

	[SerializeField]
	private LayerMask Layer;
	/// <summary>
	/// Delay in seconds before the chosen mode's go method runs through Invoke.
	/// </summary>
	private float _TimerInvoke= 0.5f;
	

	
	[SerializeField]
	private GameObject _button_Back;
	[SerializeField]
	private GameObject _button_OneWay;
	[SerializeField]
	private GameObject _button_TwoWay;
	[SerializeField]
	private GameObject _button_Race;
	[SerializeField]
	private GameObject _modeButtons;
	[SerializeField]
	private GameObject _ratePopUp;
	[SerializeField]
	private GameObject _button_Yes;
	[SerializeField]
	private GameObject _button_No;


	/// <summary>
	/// Holds the button under the finger since the last press. OnPointerDown sets it and OnPointer
	/// clears it when the finger leaves. Release handling does not read it.
	/// </summary>
	private GameObject _ObjectPressed;
	private Color _OrigColor;

	void Start () {
		// Scales the whole menu by the configured per-axis factors, with z kept at 1.
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(),Configuration.Instance.getScaleYFactor(),1);

		if(BxLib.BxAds.BxAds.GetInstance().IsRateAvailable()) {
			_modeButtons.SetActive(false);
			_ratePopUp.SetActive(true);
		} else {
			_modeButtons.SetActive(true);
			_ratePopUp.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		leerTouch();
	}

	void OnPointerDown (Vector3 position) {
		
		foreach (Camera cam in Camera.allCameras) {
			
			// Only the camera with exactly this name is used for hit tests. If no camera matches,
			// a press does nothing.
			if( cam.name == "GUI Camera"){
				
				Ray ray = cam.ScreenPointToRay( position );
				RaycastHit hit = new RaycastHit();
				
				bool didHit = Physics.Raycast( ray, out hit, 10.0f, Layer);
				
				if( didHit ){
					
					GameObject target = hit.transform.gameObject;
					
					// The back button is matched by name and its parent is stored instead, so
					// OnPointer's parent-name comparison matches while the finger stays on it.
					if(target.name == "btn_back") {
						_ObjectPressed = target.transform.parent.gameObject;
						
					} else if(target==_button_OneWay) {
						_ObjectPressed = target.gameObject;
						
					} else if(target==_button_TwoWay) {
						_ObjectPressed = target.gameObject;
						
					}else if(target==_button_Race) {
						_ObjectPressed = target.gameObject;
						
					} else if(target==_button_Yes) {
						_ObjectPressed = target.gameObject;
					} else if(target==_button_No) {
						_ObjectPressed = target.gameObject;
					}
				}
				
			}
		}
	}
	
	void OnPointerUp (Vector3 position) {
		
		foreach (Camera cam in Camera.allCameras) {
			if( cam.name == "GUI Camera"){
				
				Ray ray = cam.ScreenPointToRay( position );
				RaycastHit hit = new RaycastHit();
				
				bool didHit = Physics.Raycast( ray, out hit, 10.0f, Layer);
				
				if( didHit ){
					
					GameObject target = hit.transform.gameObject;
					
					if(target.name == "btn_back") {
						Application.LoadLevel("SceneCarSelection");

					}else if(target==_button_OneWay) {
						// Invoke defers the scene change by _TimerInvoke (0.5 s). A second release
						// within that window schedules another call.
						Invoke("goOneWay",_TimerInvoke);
						
					} else if(target==_button_TwoWay) {
						Invoke("goTwoWay",_TimerInvoke);
						
					} else if(target==_button_Race) {
						Invoke("goRace",_TimerInvoke);
						
					} else if(target==_button_Yes) {
						// Opens the store page taken from the market_url property, or the built-in
						// fallback address. It then records that the player rated and returns to
						// the mode buttons.
						BxLib.BxAds.BxAds.GetInstance().OnRate(BxLib.BxAds.BxAds.GetInstance().GetStringProperty("market_url", "https://play.google.com/store/apps/details?id=com.example.trafficracer"));
						BxLib.BxAds.BxAds.GetInstance().HasRated();
						ClosePopUp();
					} else if(target==_button_No) {
						ClosePopUp();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Unlike the press and release casts, this ray has no layer mask, so any collider within 10
	/// units can count as a hit.
	/// </summary>
	void OnPointer (Vector3 position) {
		
		foreach (Camera cam in Camera.allCameras) {
			
			if( cam.name == "GUI Camera"){
				
				Ray ray = cam.ScreenPointToRay( position );
				RaycastHit hit = new RaycastHit();
				
				bool didHit = Physics.Raycast( ray, out hit, 10.0f);
				
				if( didHit ){
					
					GameObject target = hit.transform.gameObject;
					
					// Compares the hit object's parent name with the stored object's name. Both a
					// mismatch and a complete miss drop the pressed object.
					if(_ObjectPressed!=null&&
					   target.transform.parent.name!=_ObjectPressed.name) {
						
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

	void goOneWay() {
		Configuration.Instance.setGameMode(eGameMode.OneWay);
		Application.LoadLevel("SceneTimeSelection");
	}

	void goTwoWay() {
		Configuration.Instance.setGameMode(eGameMode.TwoWay);
		Application.LoadLevel("SceneTimeSelection");
	}


	void goRace() {
		Configuration.Instance.setGameMode(eGameMode.Race);
		Application.LoadLevel("SceneTimeSelection");
	}

	void leerTouch() {

		// Escape closes the rate pop-up when it is showing and otherwise returns to car selection.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(_ratePopUp.activeSelf) {
				ClosePopUp();
			} else {
				Application.LoadLevel("SceneCarSelection");
			}
		}
		
		// Touches are handled in Input.touches order. The Stationary and Canceled phases are
		// ignored.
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

	/// <summary>
	/// Hides the pop-up and restores the mode buttons. Both answers and the Escape key use it.
	/// </summary>
	void ClosePopUp() {
		_ratePopUp.SetActive(false);
		_modeButtons.SetActive(true);
	}
}
