/*
 * Offers an unlock-all purchase when Configuration says to show it. Start hides Controls and, if
 * enabled, asks the ad library for a yes/no prompt whose answer arrives in clickUnlockAll.
 * Answering yes starts the purchase. On success, the car-selection GUI refreshes its car info if
 * it exists, and this object is destroyed.
 */
using UnityEngine;

public class GuiUnlockAll : MonoBehaviour {

	[SerializeField]
	private LayerMask Layer;
	[SerializeField]
	private GameObject Controls;
	private bool _show;

	// Use this for initialization
	void Start () {
		_show = Configuration.Instance.getShowUnlockGui();
		Controls.SetActive(false);

		if(_show) {
			// The prompt is requested once per Start. Answering no leaves this object alive,
			// because clickUnlockAll ignores false.
			BxLib.BxAds.BxAds.GetInstance().Prompt("Unlock All", "Would you like to unlock all items?", clickUnlockAll);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	void clickUnlockAll(bool pValue) {
		if(pValue) {
			Market.Store.Instance.BuyUnlockAll(new Market.TransactionHandler(buyUnlockAllSuccess));
		}
	}


	void buyUnlockAllSuccess(Market.ITransaction transaction) {
		Debug.Log("UnlockAll success");

		// The car-selection GUI may be absent from the current scene, so the refresh is skipped
		// when Find returns null.
		GameObject go = GameObject.Find("GuiCarSelection");
		if(go!=null) {
			go.GetComponent<GuiCarSelection>().showCarInfo();
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Destroys this popup without buying. It is called for btn_unlock_no and for Escape.
	/// </summary>
	void noBuy() {
		Destroy(gameObject);
	}



	void OnPointerDown (Vector3 position) {
		
		foreach (Camera cam in Camera.allCameras) {
			
			if( cam.name == "GUI Camera"){
				
				Ray ray = cam.ScreenPointToRay( position );
				RaycastHit hit = new RaycastHit();
				
				bool didHit = Physics.Raycast( ray, out hit, 10.0f, Layer);
				
				if( didHit ){
					
					GameObject target = hit.transform.gameObject;
					
					// Buttons are matched by name. The yes button only logs here, and purchases
					// start from clickUnlockAll.
					switch (target.name){
						
					case "btn_unlock_no":
						noBuy();
						
						break;
						
					case "btn_unlock_yes":
						
						Debug.Log(" unlock");
						
						break;
					}
				}
			}
		}
	}

	void leerTouch() {
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			noBuy();
		}
		
		foreach (Touch touch in Input.touches) {
			Vector3 pos = Vector3.zero;
			pos.x = touch.position.x;
			pos.y = touch.position.y;
			// Handle finger movements based on tocuh phase.
			if (touch.phase == TouchPhase.Ended) {
				OnPointerDown(pos);
			}
		}
	}
}
