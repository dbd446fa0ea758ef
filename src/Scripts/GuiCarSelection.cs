/*
 * Runs the car selection screen: it spawns the chosen player car above a rotating base, shows its
 * upgrade levels and prices from the store, and turns touches into actions. A touch counts as a
 * tap when it ends; OnPointerDown then casts a ray through the GUI Camera against Layer and acts
 * on the name of the object it hits. Dragging over the area_rotation object spins the car;
 * otherwise Update spins it slowly on its own. Buying takes two steps: a buy button stores the
 * purchase kind in _buyType and spawns a confirmation prefab, and the yes button performs that
 * purchase and destroys the prompt.
 */
using UnityEngine;
using BxLib.BxAds;

public class GuiCarSelection : MonoBehaviour
{
	/// <summary>
	/// Records which purchase the open confirmation prompt will carry out; Handling and Brake take
	/// the implicit values 2 and 3.
	/// </summary>
	private enum eBuyType
	{
		Car = 0,
		Engine = 1,
		Handling,
		Brake
	}

	private eBuyType _buyType;

	[SerializeField]
	LayerMask Layer;

	[SerializeField]
	GameObject btn_play;

	[SerializeField]
	GameObject Ob_buy;

	[SerializeField]
	GameObject btn_buy;

	[SerializeField]
	GameObject btn_engine;

	[SerializeField]
	GameObject btn_handling;

	[SerializeField]
	GameObject btn_brake;
	

	[SerializeField]
	GameObject GuiConfirmPrefab;

	[SerializeField]
	TextMesh LabelMoney;
	
	[SerializeField]
	TextMesh LabelCarPrice;

	[SerializeField]
	TextMesh LabelUpgradeEnginePrice;

	[SerializeField]
	TextMesh LabelUpgradeBrakePrice;

	[SerializeField]
	TextMesh LabelUpgradeHandlingPrice;

	[SerializeField]
	LevelBar _levelSpeed;

	[SerializeField]
	LevelBar _levelHandling;
	
	[SerializeField]
	LevelBar _levelBrake;

	[SerializeField]
	Transform _base;

	private ePlayerCarType _selectedCarType;
	
	private GameObject _selectedCar;
	private GameObject _guiConfirm;
	/// <summary>
	/// Screen x of the previous touch sample, used to turn horizontal drag distance into rotation.
	/// </summary>
	private float _lastX;

	/// <summary>
	/// Set by OnPointerHold when this frame's drag hits the rotation area; Update clears it after
	/// deciding whether to auto-rotate.
	/// </summary>
	private bool rotateAreaTouched;

	void Start ()
	{
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1);

		LabelMoney.text = Market.Store.Instance.FindCoin().Stock.ToString( "n0" );
		_selectedCarType = Configuration.Instance.getPlayerCarType();
		instantiatePlayerCar();

		checkAchievement();
	}

	void Update ()
	{
		// Pins the car to the origin horizontally while it is free to fall or settle on y.
		_selectedCar.transform.position = new Vector3(0,_selectedCar.transform.position.y,0);	
		
		leerTouch();

		if(!rotateAreaTouched)
			rotateCar();

		rotateAreaTouched = false;
	}

	void checkAchievement ()
	{
		// Unlocks the achievement once the store reports an upgrade quantity of 25 or more; this
		// runs at start and after each upgrade purchase.
		if( Market.Store.Instance.getUpgradesQuantity() >= 25 )
		{
			Debug.Log ( "BxAds.GetInstance().GPUnlockAchievement(Common.IDAchievement_tune_my_ride);" );
			BxAds.GetInstance().GPUnlockAchievement( "ACHIEVEMENT_ID_PLACEHOLDER" );
		}
	}

	void OnPointerDown( Vector3 position )
	{
		_lastX = position.x;
		foreach (Camera cam in Camera.allCameras) {
			if(cam.name == "GUI Camera"){
				
		Ray ray = cam.ScreenPointToRay(position);
		RaycastHit hit = new RaycastHit();
		
		bool isCollider = Physics.Raycast (ray, out hit, 10f, Layer);
				
				if (isCollider) {
					GameObject target = hit.transform.gameObject;
			
						switch(target.name){
						
			
							case "btn_right":
								showNextCar();
								break;
							case "btn_left":
								showPrevCar();
								break;
						
							case "btn_colorright":
								showNextColor();
								break;
							case "btn_colorleft":
								showPrevColor();
								break;
						
							case "btn_back":
								Back();
								break;
						
							case "btn_play":
								Configuration.Instance.setPlayerCarType( _selectedCarType );
								Application.LoadLevel("SceneModeSelection");
								break;
							case "btn_buy":
								_buyType = eBuyType.Car;
								_guiConfirm = (GameObject)Instantiate(GuiConfirmPrefab);
							break;
							
							case "btn_buyupgradeEngine":
								_buyType = eBuyType.Engine;
								_guiConfirm = (GameObject)Instantiate(GuiConfirmPrefab);
							break;
							
							case "btn_buyupgradeHandling":
								_buyType = eBuyType.Handling;
								_guiConfirm = (GameObject)Instantiate(GuiConfirmPrefab);
							break;
							
							case "btn_buyupgradeBrake":
								_buyType = eBuyType.Brake;
								_guiConfirm = (GameObject)Instantiate(GuiConfirmPrefab);
							break;

						case "btn_confirm_yes":
							switch(_buyType)
							{
							case eBuyType.Car:
								buyCar();
								break;
							case eBuyType.Engine:
								buyUpgrade( eUpgradeType.Engine );
								break;
							case eBuyType.Handling:
								buyUpgrade( eUpgradeType.Handling );
								break;
							case eBuyType.Brake:
								buyUpgrade( eUpgradeType.Brake );
								break;
							}
							
							Destroy(_guiConfirm);
							
							break;
						case "btn_confirm_no":
							Destroy( _guiConfirm );
							break;
							
						case "btn_store":
							Application.LoadLevel("SceneStore");
							break;
							
						default:
								break;
						}
			
			}}
		}
	}

	void OnPointerHold( Vector3 position )
	{
		foreach (Camera cam in Camera.allCameras) {
			if(cam.name == "GUI Camera"){
				
				Ray ray = cam.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				
				bool isCollider = Physics.Raycast (ray, out hit, 10f, Layer);
				
				if (isCollider) {
					GameObject target = hit.transform.gameObject;
					
					switch(target.name){
					case "area_rotation":
						rotateCar(position.x);
						rotateAreaTouched = true;
						break;
					default:
						break;
					}
				
				}
			}
		}
		// Updated after rotating, so the next move event rotates only by the newly dragged
		// distance.
		_lastX = position.x;
	}

	void leerTouch(){
		// Escape first closes an open confirmation prompt, found by its instantiated clone name,
		// and leaves the screen only when no prompt is open.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			GameObject goConfirm = GameObject.Find("GUIConfirm(Clone)");
			if(goConfirm == null)
			Back ();
			else Destroy(goConfirm);
		}
		foreach (Touch touch in Input.touches) {
			
			Vector3 position = Vector3.zero;
			position.x = touch.position.x;
			position.y = touch.position.y;
	
			// Began only records the start x; the tap action fires on Ended, so a drag that ends
			// over a button also triggers that button.
			if (touch.phase == TouchPhase.Began) {
				_lastX = position.x;
			}else if (touch.phase == TouchPhase.Ended) {
				OnPointerDown (position);
			}else if(touch.phase == TouchPhase.Moved)
			{
				OnPointerHold(position);
			}
			
		}
	}

	private void Back ()
	{
		Application.LoadLevel( "SceneMainMenu" );
	}

	private void rotateCar()
	{
		Vector3 angles = _base.rotation.eulerAngles;
		
		// Auto-rotation turns 20 degrees per second, independent of frame rate.
		angles.y += 20f * Time.deltaTime;

		_selectedCar.transform.rotation = Quaternion.Euler(angles);

		_base.rotation = Quaternion.Euler(angles);
	}

	private void rotateCar(float pPointX)
	{
		Vector3 angles = _base.rotation.eulerAngles;

		// Half a degree per pixel dragged: moving 40 pixels left (lastX 300, now 260) adds 20
		// degrees of yaw.
		angles.y += ( _lastX - pPointX ) * 0.5f;

		_selectedCar.transform.rotation = Quaternion.Euler(angles);

		_base.rotation = Quaternion.Euler(angles);
	}

	private void instantiatePlayerCar ()
	{

		// The previous preview car is destroyed so that switching cars does not stack them.
		if( _selectedCar != null )
			Destroy( _selectedCar );

		_selectedCar = (GameObject)Instantiate(GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getPlayerCar(_selectedCarType), new Vector3(0, 2, 0), new Quaternion(0, 0, 0, 0));
		// Car and base both start at 220 degrees of yaw. From the first rotation on, the car
		// copies the base's full angles, which removes this 5-degree tilt.
		_selectedCar.transform.rotation = Quaternion.Euler(5, 220, 5);
		GameObject.Find( "Base" ).transform.rotation = Quaternion.Euler(0, 220, 0);

		// The car is spawned 2 units up with a downward velocity, so it starts falling; its audio
		// listener is removed.
		_selectedCar.rigidbody.velocity = new Vector3(0, -10, 0);
		Destroy(_selectedCar.GetComponent<AudioListener>());

		// Update Stats
		
		showCarInfo ();
	}

	private void showNextColor()
	{

		CarController car = _selectedCar.GetComponent<CarController> ();
		
		// The stored color index plus one is tried; it is saved only if setPlayerColor accepts it,
		// so a rejected index leaves the saved color unchanged.
		int color = Configuration.Instance.getPlayerCarColor( car.getCarType() ) + 1;
		
		if( car.setPlayerColor( color ) )
		{
			Configuration.Instance.setPlayerCarColor( car.getCarType(), color );
		}
	}

	private void showPrevColor()
	{
		CarController car = _selectedCar.GetComponent<CarController> ();
		
		int color = Configuration.Instance.getPlayerCarColor( car.getCarType() ) - 1;

		if( car.setPlayerColor( color ) )
		{
			Configuration.Instance.setPlayerCarColor( car.getCarType(), color );
		}
	}

	private void showNextCar ()
	{
		_selectedCarType++;
		
		// Advancing onto MaxCars wraps to a fixed first entry of the enum.
		if (_selectedCarType == ePlayerCarType.MaxCars)
		{
			_selectedCarType = ePlayerCarType.CarPontiac;
		}
		
		instantiatePlayerCar ();
	}

	private void showPrevCar ()
	{
		_selectedCarType--;
		
		// Stepping back below 0 wraps to a fixed last entry of the enum.
		if (_selectedCarType < 0)
		{
			_selectedCarType = ePlayerCarType.CarBugatti;
		}
		
		instantiatePlayerCar ();
	}

	public void showCarInfo()
	{

		CarController car = _selectedCar.GetComponent<CarController>();
		car.loadUpgrades();

		// cargar las barritas de velocidad nivel, max nivel, siguiente nivel
		_levelSpeed.setLevel( car.engine.getLevel(), car.engine.getMaxLevel(), car.engine.getNextLevel() );
		
		_levelBrake.setLevel( car.breakSystem.getLevel(), car.breakSystem.getMaxLevel(), car.breakSystem.getNextLevel() );
		
		_levelHandling.setLevel( car.handling.getLevel(), car.handling.getMaxLevel(), car.handling.getNextLevel() );

		Market.TicketCar pTicket = Market.Store.Instance.FindCarTicket(_selectedCarType);

		// A car counts as owned when its ticket quantity is above zero. Owned cars show the play
		// and upgrade buttons; other cars show the buy group and the price.
		bool pBuyed = pTicket.Quantity > 0; 

		btn_play.SetActive ( pBuyed );
		Ob_buy.SetActive ( !pBuyed );

		btn_engine.SetActive ( pBuyed );
		btn_handling.SetActive ( pBuyed );
		btn_brake.SetActive ( pBuyed );

		string priceText = string.Empty;

		if(!pBuyed)
			priceText = pTicket.getPrice.ToString("n0");
		
		LabelCarPrice.text = priceText;

		// With 5,000 coins, a price of 5,000 shows the buy button and 5,001 hides it.
		if(pTicket.getPrice <= Market.Store.Instance.FindCoin().Stock)
			btn_buy.SetActive( true );
		else
			btn_buy.SetActive( false );

		// These calls run after the ownership toggles, so they can only hide an upgrade button,
		// never show it again.
		showUpgradeLevel(eUpgradeType.Engine);
		showUpgradeLevel(eUpgradeType.Brake);
		showUpgradeLevel(eUpgradeType.Handling);
	}

	private void showUpgradeLevel( eUpgradeType pType )
	{
		Market.TicketCarUpgrade pUpgradeTicket = Market.Store.Instance.FindUpgradeTicket(_selectedCarType, pType);
		float actualCoins = Market.Store.Instance.FindCoin().Stock;

		string upgradePrice = string.Empty;
		if( pUpgradeTicket.upgradeLevel < Market.TicketCarUpgrade.MaxLevel )
			upgradePrice = pUpgradeTicket.actualPrice.ToString("n0");
		
		switch( pType )
		{
		case eUpgradeType.Engine:
			LabelUpgradeEnginePrice.text = upgradePrice;
			break;
		case eUpgradeType.Brake:
			LabelUpgradeBrakePrice.text = upgradePrice;
			break;
		case eUpgradeType.Handling:
			LabelUpgradeHandlingPrice.text = upgradePrice;
			break;
		}

		// The button is hidden when the upgrade is maxed or its current price exceeds the coin
		// stock.
		if( pUpgradeTicket.upgradeLevel >= Market.TicketCarUpgrade.MaxLevel ||
		   pUpgradeTicket.actualPrice > actualCoins )
		{
			
			switch( pType )
			{
			case eUpgradeType.Engine:
				btn_engine.SetActive( false );
				break;
			case eUpgradeType.Brake:
				btn_brake.SetActive( false );
				break;
			case eUpgradeType.Handling:
				btn_handling.SetActive( false );
				break;
			}
		}

	}

	private void buyCar()
	{
		Market.TicketCar pTicket = Market.Store.Instance.FindCarTicket(_selectedCarType);

		// Buying is skipped for an owned car; the screen and money label refresh only after a
		// purchase.
		if( pTicket.Quantity == 0 )
		{
			Market.Store.Instance.buyCar( pTicket );
			
			showCarInfo();
			
			LabelMoney.text = Market.Store.Instance.FindCoin().Stock.ToString( "n0" );
		}

	}

	private void buyUpgrade( eUpgradeType pType )
	{
		Market.TicketCarUpgrade pTicket = Market.Store.Instance.FindUpgradeTicket( _selectedCarType, pType );
		
		// Upgrade purchases stop at MaxLevel; after each one the screen, the coin label and the
		// achievement check are refreshed.
		if( pTicket.upgradeLevel < Market.TicketCarUpgrade.MaxLevel )
		{
			Market.Store.Instance.buyCarUpgrade( pTicket );
			
			showCarInfo();
			
			LabelMoney.text = Market.Store.Instance.FindCoin().Stock.ToString( "n0" );

			checkAchievement ();
		}
	}
}
