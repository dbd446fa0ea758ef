/*
 * Runs the in-app store screen. Start hides the remove-ads and unlock-all buttons for tickets
 * already bought, shows the coin balance and subscribes to the store's restore-success event. A
 * finished touch over a named button on Layer either starts a purchase, triggers a restore, or
 * goes back. Each purchase is given a success callback that refreshes the buttons or the balance.
 * Market.Store carries out the purchases, and this class only reacts to their success.
 */
using UnityEngine;

public class GuiStore : MonoBehaviour {

	[SerializeField]
	private LayerMask Layer;
	[SerializeField]
	private GameObject _btn_removeads;
	[SerializeField]
	private GameObject _btn_unlockall;
	[SerializeField]
	private GameObject _btn_restoreTransactions;
	[SerializeField]
	private TextMesh _labelMoney;

	void Start () {
		
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(),Configuration.Instance.getScaleYFactor(),1);
		
		Market.Ticket remove = Market.Store.Instance.FindTicket("removeads");
		_btn_removeads.SetActive(!remove.IsBought());
		
		Market.Ticket unlock = Market.Store.Instance.FindTicket("unlockall");
		_btn_unlockall.SetActive(!unlock.IsBought());

		// The "n0" format adds group separators and no decimals. For example, 150000 becomes
		// "150,000" in an English culture.
		_labelMoney.text = Market.Store.Instance.FindCoin().Stock.ToString("n0");

		// The restore button is hidden on every start.
		_btn_restoreTransactions.SetActive(false);
		listenRestoreTransactionsSuccess();
	}
	
	// Update is called once per frame

	void Update () {
		
		leerTouch();
	}
	
	void buyUnlockAllSuccess(Market.ITransaction transaction) {
		Debug.Log("UnlockAll success");
		_btn_removeads.SetActive(false);
		_btn_unlockall.SetActive(false);
	}
	
	void buyRemoveAdsSuccess(Market.ITransaction transaction) {
		Debug.Log("remove ads success");
		
		_btn_removeads.SetActive(false);
	}
	
	void buyCoinsSuccess(Market.ITransaction transaction) {
		Debug.Log("buy coins success");
		_labelMoney.text = Market.Store.Instance.FindCoin().Stock.ToString("n0");
		// Unsubscribes this handler from the finished transaction's Success event.
		transaction.Success -= buyCoinsSuccess;
		
		// Any successful coin purchase also hides the remove-ads button.
		_btn_removeads.SetActive(false);
	}

	void listenRestoreTransactionsSuccess() {
		Debug.Log("restoreTransactionsSuccess");
		// Re-reads both tickets after a restore, so each button shows only while its ticket is
		// unbought.
		Market.Store.Instance.restoreTransactionSucceded += () => {
			_btn_removeads.SetActive(!Market.Store.Instance.FindTicket("removeads").IsBought());
			_btn_unlockall.SetActive(!Market.Store.Instance.FindTicket("unlockall").IsBought());
		};
	}

	void OnPointerDown (Vector3 position) {
		
		foreach (Camera cam in Camera.allCameras) {
			
			if( cam.name == "GUI Camera"){
				
				Ray ray = cam.ScreenPointToRay( position );
				RaycastHit hit = new RaycastHit();
				
				bool didHit = Physics.Raycast( ray, out hit, 10.0f, Layer);
				if( didHit ){
					
					GameObject target = hit.transform.gameObject;
					
					switch (target.name){
						
					case "btn_buy1":
						// Each coin pack passes its product id, a float coin amount (20000 to
						// 350000) and buyCoinsSuccess to refresh the balance.
						Market.Store.Instance.BuyCoins("coins1",20000f, new Market.TransactionHandler(buyCoinsSuccess));
						break;
						
					case "btn_buy2":
						Market.Store.Instance.BuyCoins("coins2",50000f, new Market.TransactionHandler(buyCoinsSuccess));
						break;

					case "btn_buy3":
						Market.Store.Instance.BuyCoins("coins3",150000f, new Market.TransactionHandler(buyCoinsSuccess));
						break;

					case "btn_buy4":
						Market.Store.Instance.BuyCoins("coins4",350000f, new Market.TransactionHandler(buyCoinsSuccess));
						break;
						
					case "btn_remove_ads":
						Market.Store.Instance.buyRemoveAds(new Market.TransactionHandler(buyRemoveAdsSuccess));
						break;
						
					case "btn_unlock_all":
						Market.Store.Instance.BuyUnlockAll(new Market.TransactionHandler(buyUnlockAllSuccess));
						break;
						
					case "btn_restoreTransactions":
						Market.Store.Instance.restoreTransactions();
						break;
						
					case "btn_back":
						Back ();
						break;
					}
				}
			}
		}
	}
	
	void leerTouch() {
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Back ();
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
	
	void Back() {
		Application.LoadLevel("SceneCarSelection");
	}
}
