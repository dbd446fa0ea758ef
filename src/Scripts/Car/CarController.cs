/*
 * Drives one car, either the player's or an AI race opponent, from an Inputer whose axes are read
 * each frame and reset to zero at the end of every Update. Start finds the Game object, prefabs
 * and configuration, then applies store upgrade levels to the Engine, BreakSystem and Handling
 * helpers. Their derived stats feed steering, braking, wheel torque and gear shifts. While a Game
 * exists, each Update lets the AI fill the Inputer from forward raycasts and its distance to the
 * player. The car then sets rigidbody velocity directly, clamps position and tilt, and drives the
 * four wheel colliders, while collision callbacks apply damage, sparks and pushes against cars
 * tagged IACar.
 */
using UnityEngine;
using System;
using Market;
	
public class CarController : MonoBehaviour {

	//Constantes
	private const float cAnguloMaximo = 5f;
	/// <summary>
	/// Base for the lateral speed cap, the front wheel steer angle, the body pitch rate and the
	/// AI's default look-ahead distance when it is not moving forward.
	/// </summary>
	private const float cAnguloMaximoRotacion = 10f;
	private const float cAnguloMaximoInclinacion = 5f;

/*-------------------Objetos y variables SERIALIZADAS*/
	//Basicas
	[SerializeField] private ePlayerCarType _carType;

	/// <summary>
	/// Indexed by the colour id from Configuration; setPlayerColor ignores ids outside this array.
	/// </summary>
	[SerializeField] private Material[] _pinturas;

	[SerializeField] private Material _pinturaIACarRace;

	[SerializeField] private GameObject _body;

	/// <summary>
	/// CalcEngineRPM averages only wheelRL and wheelRR collider rpm; WheelActions gives torque to
	/// every wheel whose isFront flag is false.
	/// </summary>
	public Wheel wheelFL ;//front left
	public Wheel wheelFR ;//front right
	public Wheel wheelRL ;//rear left
	public Wheel wheelRR ;//rear right
	public Engine engine;
	public BreakSystem breakSystem;
	public Handling handling;

	/// <summary>
	/// Lit red while the brake axis is negative, otherwise disabled.
	/// </summary>
	public Light[] rearLights;
	public Light[] frontLights;

	public Speedometer speedometer ;
	/// <summary>
	/// Created in Start, so getInputer returns null before then; Update zeroes both axes at the end
	/// of each frame, so whatever drives the car must write them every frame.
	/// </summary>
	private Inputer inputer ;

	/// <summary>
	/// Visual body that pitches and rolls in limitMovements independently of the root transform,
	/// whose yaw follows lateral speed.
	/// </summary>
	[SerializeField] private Transform _playerCarBody;
	[SerializeField] private Transform _exhaust1;
	[SerializeField] private Transform _exhaust2;

	//Variables
	private bool _isPlayerCar = true;
	/// <summary>
	/// True only if an object named "Game" existed at Start; without it Update skips all driving
	/// and only animates wheels and lights.
	/// </summary>
	private bool _inGame;

	private Game _game;
	private CameraController _camara ;
	/// <summary>
	/// Skid sound latch: it is set again only after the skid condition ends, so one continuous skid
	/// plays the sound once.
	/// </summary>
	private bool _playSkidSound;
	private float _skidSoundTime;
	private GameObject _sparkPrefab;
	private GameObject _FlamesPrefab;

	//Datos auto contrario en modo carrera
	private bool _IACarRaceLeft;
	/// <summary>
	/// These three are snapshots taken at the start of each in-game Update, so the AI steering,
	/// rubber-banding and torque scaling all compare against the same player position.
	/// </summary>
	private float _posIA ;
	private float _posPlayer;
	private float _velPlayer;
	/// <summary>
	/// Recomputed in WheelActions for every wheel as a scaled player-minus-AI z gap; it is not used
	/// between frames.
	/// </summary>
	[SerializeField] private float _distPlayer;

/*---------------PROPERTIES-----------------*/
		public bool IsPlayerCar {    get    {    return _isPlayerCar;    }  set    {    _isPlayerCar = value;    }
	}
	/*-------------------------Funciones propias VOIDs*/
	private void Awake()	{	}
	/*-------------------------Funciones propias VOIDs*/
	public void loadUpgrades ()
	{
		// The player car takes all three levels from the Store for its car type.
		if(_isPlayerCar)
		{
			int upgradeLevel = Store.Instance.FindUpgradeTicket(_carType , eUpgradeType.Engine).upgradeLevel;
			engine.upgrade(upgradeLevel);
			
			upgradeLevel = Store.Instance.FindUpgradeTicket(_carType , eUpgradeType.Brake).upgradeLevel;
			breakSystem.upgrade(upgradeLevel);

			upgradeLevel = Store.Instance.FindUpgradeTicket(_carType , eUpgradeType.Handling).upgradeLevel;
			handling.upgrade(upgradeLevel);
			
		}
		else
		{
			// An AI car takes its engine level from the Store, but brake and handling are set to
			// TicketCarUpgrade.MaxLevel whatever level the Store returns.
			int upgradeLevel = Store.Instance.FindUpgradeTicket(_carType , eUpgradeType.Engine).upgradeLevel;
			engine.upgrade(upgradeLevel);
			
			upgradeLevel = Store.Instance.FindUpgradeTicket(_carType , eUpgradeType.Brake).upgradeLevel;
			breakSystem.upgrade(TicketCarUpgrade.MaxLevel);

			upgradeLevel = Store.Instance.FindUpgradeTicket(_carType , eUpgradeType.Handling).upgradeLevel;
			handling.upgrade(TicketCarUpgrade.MaxLevel);
		}
	}

	/// <summary>
	/// Start branches on _isPlayerCar, which defaults to true, so an AI car needs IsPlayerCar set
	/// to false before its first frame.
	/// </summary>
	private void Start(){
		GameObject gamePlace = GameObject.Find("Game");

		if(gamePlace != null)
		{
			_inGame = true;

			_game = gamePlace.GetComponent<Game>();
			// Engine sound whose pitch Update ties to RPM.
			audio.Play();
		}
		else
		{
			_inGame = false;
			GetComponent<AudioListener>().enabled = false;
		}

		// Fixes the centre of mass 0.1 units above the object's origin instead of the one Unity
		// derives from the colliders.
		rigidbody.centerOfMass = new Vector3(0.0f, 0.1f, 0.0f);

		speedometer = new Speedometer();
		inputer = new Inputer();

		// Start throws if no object tagged PrefabsList with a PrefabsList component is present.
		_sparkPrefab = GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getSpark();
		_FlamesPrefab = GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getCarFlames();

		for (int i = 0; i < frontLights.Length; i++) 
		{
			frontLights[i].enabled = Configuration.Instance.getNightMode();
		}

		_IACarRaceLeft = false;

		_playSkidSound = false ;
		_skidSoundTime = 0f ;

		// Run after the Store level lookups are possible and before any Update uses the derived
		// stats.
		loadUpgrades();

		if(!_isPlayerCar)
		{
			Destroy(GetComponent<AudioListener>());

			setIACarRaceColor();
		}
		else
		{
			setPlayerColor(Configuration.Instance.getPlayerCarColor(_carType));

			// Only the player's rear wheels get skidmark objects; WheelActions skips skid marks
			// for any wheel whose getSkidmark is null, so all AI wheels and all front wheels leave
			// none.
			wheelRL.setSkidmark();
			wheelRR.setSkidmark();

			// Needed for the camera shake in OnCollisionEnter; it requires an object named "Main
			// Camera" with a CameraController.
			_camara = GameObject.Find("Main Camera").GetComponent<CameraController>();
		}

	}
	private void Update(){

		if(_inGame)
		{
			_posIA = gameObject.transform.position.z;
			_posPlayer = _game.getPlayerCar().transform.position.z;
			_velPlayer = _game.getPlayerCar().rigidbody.velocity.z;

			if(!_isPlayerCar)
			{
				// The AI writes its input before the physics below, so the same frame acts on it.
				updateInputIACarRace();
			}

			// KPH comes from forward rigidbody velocity only: Speedometer sets KPH to twice
			// velocity.z.
			speedometer.CalcSpeed(transform.position , gameObject.rigidbody.velocity.z);
			// RPM uses the current gear before ShiftGears may change it, so a new gear's RPM only
			// shows the next frame.
			engine.RPM = CalcEngineRPM(engine.currentGear);
			ShiftGears();

			// Example: RPM 3000 with maxRPM 6000 gives pitch 0.75; any pitch above 2 is cut to 2.
			audio.pitch = Mathf.Abs(engine.RPM / engine.maxRPM) + 0.25f;
			if(audio.pitch > 2)
			{
				audio.pitch = 2;
			}
			
			// Steering, braking and the horn act only in the play state; limitMovements still runs
			// in other states.
			if(_game.getGameState() == eGameState.play)
			{
				if(inputer.horn)
				{
					tocarBocina();
					// The horn flag is consumed here, so one SetHorn(true) sounds once.
					inputer.horn = false;
				}
				
				//Se calcula la diferencia que hay entre el angulo para girar a la izquierda y le que hay a la derecha.
				float carAngleOriginal = Mathf.DeltaAngle( 0, gameObject.transform.rotation.eulerAngles.y );
				float newAngleVar = Mathf.DeltaAngle( 0 , inputer.horizontal * handling.handlingForce ) - carAngleOriginal;

				//Se limita el angulo del auto
				if( Mathf.Abs(newAngleVar) > cAnguloMaximo ){
					newAngleVar = ( newAngleVar / Mathf.Abs(newAngleVar) ) * cAnguloMaximo;
				}

				//rotacion
				float xVelocity = gameObject.rigidbody.velocity.x; 
				
				// With steering input, lateral speed grows by handlingForce × horizontal × dt × 2;
				// for example 10 × 1 × 0.02 × 2 adds 0.4 per frame. Without input it decays by the
				// factor 1 − handlingForce × dt × 0.3; at the same values 0.06 is lost, so 94%
				// remains.
				if( inputer.horizontal != 0 ){
					xVelocity += handling.handlingForce * inputer.horizontal * Time.deltaTime * 2;
				}else{
					xVelocity *= 1 - ( handling.handlingForce * Time.deltaTime * 0.3f );
				}
				
				// The lateral speed cap is 10 plus 5% of handlingForce; handlingForce 20 gives
				// ±11, with the sign kept.
				if( Mathf.Abs(xVelocity) > cAnguloMaximoRotacion + ( handling.handlingForce * 0.05f ) ){
					xVelocity = ( xVelocity / Mathf.Abs(xVelocity) ) * (cAnguloMaximoRotacion + ( handling.handlingForce * 0.05f ));
				}
				
				//Se calcula la velocidad
				float zVelocity = gameObject.rigidbody.velocity.z;
				
				// Only braking changes forward speed here, because acceleration comes from wheel
				// torque in WheelActions. A backward speed is zeroed, so this path never reverses
				// the car. The AI loses speed twice as fast per second as the player.
				if( inputer.vertical < 0 ){
					if( zVelocity < 0 ){
						zVelocity = 0;
					}else{
						if(_isPlayerCar)
						{
							zVelocity -= breakSystem.breakForce * Time.deltaTime;
						}
						else
						{
							zVelocity -= breakSystem.breakForce * 2 * Time.deltaTime;
						}
					}
				}
				
				//Se asigna la velocidad al auto
				gameObject.rigidbody.velocity = new Vector3( xVelocity , gameObject.rigidbody.velocity.y , zVelocity );
			}
			
			
			// Runs in every in-game frame, after the velocity set above, so its clamps have the
			// final say on position and speed.
			limitMovements();
		}

		//Wheel amimations
		WheelActions(wheelFL);
		// Wheel visuals and torque are updated even when no Game exists.
		WheelActions(wheelFR);
		WheelActions(wheelRL);
		WheelActions(wheelRR);


		if(_isPlayerCar)
		{
			// A skid counts when steering beyond ±0.5 or braking above 75 KPH. After 0.1 s of
			// skidding the sound plays once, and the latch is set again only when the skid ends.
			if( (inputer.horizontal > 0.5f || inputer.horizontal < -0.5f || inputer.vertical < 0) && speedometer.KPH > 75 ){
				_skidSoundTime += Time.deltaTime;
				if(_skidSoundTime > 0.1f)
				{
					_skidSoundTime = 0 ;
					if(_playSkidSound)
					{
						_game.playSkidSound();
						_playSkidSound = false ;
					}
				}
			}else{
				_playSkidSound = true;
				_skidSoundTime = 0f ;
			}
		}

		// Any negative vertical axis counts as braking, for the lights as well as for skids.
		if(inputer.vertical < 0)
		{
			ColorRearLights(Color.red , true);
		}
		else
		{
			ColorRearLights(Color.black , false);
		}

		// Clears the axes so that input not written again next frame reads as no throttle and no
		// steering.
		inputer.SetAxis(0 , 0);
	}

	/// <summary>
	/// Defaults to full throttle and no steering; the steps below only override that.
	/// </summary>
	private void updateInputIACarRace()
	{
		inputer.vertical = 1;
		inputer.horizontal = 0;

		// Positive when a car is within the look-ahead rays; a hit on the player car comes back
		// with 100 added.
		float distancia = detectForwardCars();
		
		if(distancia > 0)
		{
			// The AI brakes only while it is ahead of the player and the car in front is closer
			// than 0.3 s of its own forward speed; at vz 40 that means closer than 12.
			if(_posIA > _posPlayer)
			{
				if(distancia < rigidbody.velocity.z * 0.3f)
				{
					inputer.vertical = -1;
				}
				
			}
			
			// Range(0, 20) on ints returns 0..19, so on each frame with a gap over 50 the
			// direction flips with a 1 in 20 chance.
			if(distancia > 50 && UnityEngine.Random.Range(0 , 20) == 10)
			{
				_IACarRaceLeft = !_IACarRaceLeft ;
			}
			
			// With u = AnchoRoad / CantidadCarriles, below 0.5u the car is forced toward +x and
			// above 3.5u toward −x. With AnchoRoad 20 and CantidadCarriles 4 these bounds are 2.5
			// and 17.5.
			if( transform.position.x < _game.AnchoRoad / _game.CantidadCarriles * 0.5f)
			{
				_IACarRaceLeft = false ;
			}
			else if( transform.position.x > _game.AnchoRoad / _game.CantidadCarriles * 3.5f)
			{
				_IACarRaceLeft = true ;
			}
			
			if(_IACarRaceLeft)
			{
				inputer.horizontal = -1 ;
			}
			else
			{
				inputer.horizontal = 1 ;
			}
		}
		else
		{
			// With nothing ahead, once past z 1503 and 1 to 10 units ahead of the player, the AI
			// steers toward the player's x if it is more than 1 unit off.
			if(transform.position.z > 1503)
			{
				distancia = transform.position.z - _game.getPlayerCar().transform.position.z;
				if(distancia > 1 && distancia < 10)
				{
					if(Mathf.Abs(transform.position.x - _game.getPlayerCar().transform.position.x) > 1)
					{
						if(transform.position.x > _game.getPlayerCar().transform.position.x)
						{
							inputer.horizontal = -1 ;
						}
						else
						{
							inputer.horizontal = 1 ;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// The lateral velocity is captured before the clamps below and drives both the root yaw and
	/// the body roll.
	/// </summary>
	private void limitMovements()
	{
		float velocidadX = rigidbody.velocity.x ;
		// Keeps forward speed at 5 or more during play, so no car stops or reverses.
		if(_game.getGameState() == eGameState.play)
		{
			float xVelocidadMin = 5 ;
			if(rigidbody.velocity.z < xVelocidadMin)
			{
				rigidbody.velocity = new Vector3(rigidbody.velocity.x , rigidbody.velocity.y , xVelocidadMin);
			}
		}
		
		Vector3 _bodyPos = transform.position;
		
		float yPos = 0.5f ;
		
		// Height is kept within 0 to 0.5; reaching the top also sets vertical speed to −20 to pull
		// the car back down.
		if(_bodyPos.y > yPos)
		{
			_bodyPos.y = yPos;
			rigidbody.velocity = new Vector3(rigidbody.velocity.x , -20 , rigidbody.velocity.z);
		}
		
		if(_bodyPos.y < 0)
		{
			_bodyPos.y = 0;
		}
		
		// The x position stays within 1 unit of each road edge, 0 to AnchoRoad.
		if(_bodyPos.x < 1)
		{
			_bodyPos.x = 1;
		}
		
		if(_bodyPos.x > _game.AnchoRoad - 1)
		{
			_bodyPos.x = _game.AnchoRoad - 1;
		}
		
		transform.position = _bodyPos;
		
		//Rotacion en eje Y:
		Vector3 myRotation = transform.rotation.eulerAngles;
		
		// Yaw in degrees is 0.6 × lateral speed, so vx 10 gives 6°. The root rotation is rebuilt
		// with zero pitch and roll.
		myRotation.y = velocidadX * 0.6f;

		transform.rotation = Quaternion.Euler(0 , myRotation.y , 0);
		
		myRotation = _playerCarBody.rotation.eulerAngles;
		
		//Da vuelta el angulo
		myRotation.y = transform.rotation.eulerAngles.y ;
		
		// eulerAngles returns 0..360, so 359 is turned into −1 before the signed limits below are
		// applied.
		if(myRotation.x > 180)
		{
			myRotation.x -= 360 ;
		}
		
		if(myRotation.x > 1.5)
		{
			myRotation.x = 1.5f ;
		}
		
		
		
		// While braking, pitch rises at 10° per second up to 1.5. While accelerating it falls
		// toward −1. With no input it shrinks by a fraction of 5 × dt per frame.
		if(inputer.vertical < 0)
		{
			if(myRotation.x < 1.5f)
			{
				myRotation.x += Time.deltaTime * cAnguloMaximoRotacion ;
				
			}
		}
		else if(inputer.vertical > 0)
		{
			if(myRotation.x > -1)
			{
				myRotation.x -= Time.deltaTime * cAnguloMaximoRotacion ;
			}
		}
		else
		{
			myRotation.x *= 1 - Time.deltaTime * 5;
		}
		
		// Roll is half the lateral speed in degrees.
		myRotation.z = velocidadX * 0.5f ;
		
		
		_playerCarBody.rotation = Quaternion.Euler(myRotation.x , myRotation.y , myRotation.z);
		
		
		// Rubber band: an AI car more than 50 behind is set to 1.025 × the player's forward speed,
		// and one more than 150 ahead is set to 0.8 ×.
		if(!_isPlayerCar)
		{
			if(_posIA < _posPlayer - 50)
			{
				rigidbody.velocity = new Vector3(rigidbody.velocity.x , rigidbody.velocity.y , _velPlayer * 1.025f);
			}
			else if(_posIA > _posPlayer + 150)
			{
				rigidbody.velocity = new Vector3(rigidbody.velocity.x , rigidbody.velocity.y , _velPlayer * 0.8f);
			}
			
		}
	}
	/// <summary>
	/// Averages both rear collider rpm values and multiplies by the gear ratio, with a floor of
	/// 1000. Example: 500 and 520 with ratio 3 give 1530. gearIndex must be a valid index into
	/// gearRatios.
	/// </summary>
	private float CalcEngineRPM( int gearIndex ){
		//Calculo de las RPM
		float engineRPM = ( wheelRL.collider.rpm + wheelRR.collider.rpm ) * 0.5f * engine.gearRatios[gearIndex];
		
		//Si la RPM es menor a la RPM minima
		if(engineRPM < 1000)
		{
			engineRPM = 1000 ;
		}
		
		return engineRPM ;
	}

	/// <summary>
	/// Flames are parented to the car so they follow it; only the player car plays the backfire
	/// sound.
	/// </summary>
	private void generateFlames ()
	{
		GameObject h1 = Instantiate(_FlamesPrefab , _exhaust1.position , Quaternion.identity ) as GameObject;
		GameObject h2 = Instantiate(_FlamesPrefab , _exhaust2.position , Quaternion.identity ) as GameObject;

		h1.transform.parent = gameObject.transform;
		h2.transform.parent = gameObject.transform;

		if(_isPlayerCar)
		{
			_game.playBackfireSound();
		}

	}

	//Cambio de velocidad
	private void ShiftGears(){
		
		// When RPM reaches maxRPM, gears are scanned from index 0 and the first one whose RPM
		// falls below maxRPM is chosen. Choosing it also zeroes body pitch and spawns flames. If
		// none fits, the gear stays.
		if(engine.RPM >= engine.maxRPM)
		{
			int GearNumber;
			
			for(GearNumber = 0 ; GearNumber < engine.gearRatios.Length ;GearNumber++)
			{
				if(CalcEngineRPM(GearNumber) < engine.maxRPM)
				{
					engine.currentGear = GearNumber ;
					_playerCarBody.rotation = Quaternion.Euler(0 , _playerCarBody.rotation.eulerAngles.y , _playerCarBody.rotation.eulerAngles.z );

					generateFlames ();
					return;
				}
			}
		}
		
		// When RPM falls to minRPM, gears are scanned from the last index down. Because
		// CalcEngineRPM never returns less than 1000, any minRPM below 1000 makes the last gear
		// qualify at once.
		if(engine.RPM <= engine.minRPM)
		{
			int GearNumber;
			
			for(GearNumber = engine.gearRatios.Length-1 ; GearNumber >= 0 ;GearNumber--)
			{
				if(CalcEngineRPM(GearNumber) > engine.minRPM)
				{
					engine.currentGear = GearNumber ;
					generateFlames ();
					return;
				}
			}
		}
	}
	private void WheelActions(Wheel wheel){
		float fTorque = 0 ; 
		
		float maxTorque = engine.force ;

		float fMaxRPM = engine.maxRPM ;
		
		// d is player z minus AI z, so it is positive when the AI is behind; a gap of exactly 0
		// becomes 5. Behind, both maxRPM and torque scale by 1 + 0.005d, so 100 behind gives ×1.5.
		// Ahead, only maxRPM scales, by 1 + 0.0001d, so 200 ahead gives ×0.98.
		if(!_isPlayerCar)
		{
			_distPlayer = _posPlayer - _posIA;

			if(_distPlayer == 0)
			{
				_distPlayer = 5 ;
			}

			if(_distPlayer < 0)
			{

				_distPlayer *= 0.0001f ;
				fMaxRPM *= 1 + _distPlayer ;
			}
			else
			{
				_distPlayer *= 0.005f ;
				fMaxRPM *= 1 + _distPlayer ;
				maxTorque *= 1 + _distPlayer ;
			}
		}

		// Torque goes only to non-front wheels below the RPM limit. Throttle gives maxTorque ×
		// vertical. Coasting above 50 KPH gives 10% of the unscaled force, and braking gives none.
		if(!wheel.isFront && Mathf.Abs(engine.RPM) < fMaxRPM){ 
			
			if(inputer.vertical > 0 && fMaxRPM >= 0){
				fTorque += maxTorque * inputer.vertical ;

			}else if(inputer.vertical == 0 && speedometer.KPH > 50){
				fTorque += engine.force * 0.1f;
			}
		}
		
		// Set every frame, so a frame without throttle leaves zero torque.
		wheel.collider.motorTorque = fTorque;
		
		//hit es la altura hasta donde el raycast llegó, si hit no es un vector nulo, es porque el raycast llegó a un objeto
		RaycastHit hit;
		
		//Ubicacion de la centro de la rueda
		Vector3 WheelPositionCenter = wheel.collider.transform.TransformPoint( wheel.collider.center );
		
		//Se calcula la posicion hacia abajo de la posision del centro de la rueda
	    if (Physics.Raycast (WheelPositionCenter, -wheel.collider.transform.up, out hit, wheel.collider.suspensionDistance + wheel.collider.radius)) {
	        wheel.transform.position = hit.point + (wheel.collider.transform.up * wheel.collider.radius);
	    } else {
	        wheel.transform.position = WheelPositionCenter - (wheel.collider.transform.up * wheel.collider.suspensionDistance) ;
	    }
		
		//Se mueven las ruedas
		wheel.rotationValue += wheel.collider.rpm * 6 * Time.deltaTime ;

		//Rueda delantera -> necesita rotar para darle direccion al auto
		if(wheel.isFront)
		{
			// Front wheel meshes yaw by the steering axis × 10°, purely visually.
			wheel.transform.rotation = wheel.collider.transform.rotation * Quaternion.Euler(wheel.rotationValue, inputer.horizontal * cAnguloMaximoRotacion, 0 );
		}
		else
		{
			wheel.transform.rotation = wheel.collider.transform.rotation * Quaternion.Euler(wheel.rotationValue, 0, 0 );
		}

		// A wheel marks when steering pushes it outward, under braking, or above 75 KPH. The mark
		// shows between 0.1 and 0.3 s of skidding and is hidden after that.
		if(wheel.getSkidmark() != null)
		{
			//Marcas de las ruedas en el piso
			if( ( (inputer.horizontal > 0.5f  && wheel.isLeft) || (inputer.horizontal < -0.5f &&  !wheel.isLeft) || inputer.vertical < 0  ) && speedometer.KPH > 75 ){
				wheel.skidmarkTime += Time.deltaTime ;

				if(wheel.skidmarkTime > 0.3f )
				{
					wheel.getSkidmark().SetActive(false);
				}
				else if(wheel.skidmarkTime > 0.1f)
				{
					wheel.getSkidmark().SetActive(true);
				}

			}else{
				// Otherwise the timer halves each frame and is reset, with the mark hidden, once
				// it drops under 0.1: 0.25 goes to 0.125, then 0.0625, then 0.
				wheel.skidmarkTime *= 0.5f ;

				if(wheel.skidmarkTime < 0.1f && wheel.skidmarkTime >0 )
				{
					wheel.skidmarkTime = 0f;

					wheel.getSkidmark().SetActive(false);
				}

			}
		}
	}

	/// <summary>
	/// Casts 20 units along world +z at height 0.5 and calls darLugar on every IACar hit; each such
	/// car must carry an IACarController.
	/// </summary>
	private void tocarBocina()
	{
		_game.playHornSound();
		
		Vector3 startPosition = gameObject.transform.position ;
		
		startPosition.y = 0.5f ;
		RaycastHit[] hits = Physics.RaycastAll(startPosition , Vector3.forward , 20);
		
		foreach(RaycastHit hit in hits)
		{
			if(hit.collider.gameObject.tag == "IACar")
			{
				IACarController tmpIACarController = hit.collider.gameObject.GetComponent<IACarController>() ;
				
				tmpIACarController.darLugar();
			}
		}
	}
	
	private void ColorRearLights(Color pColor , bool pEnabled )
	{
		for (int i = 0; i < rearLights.Length; i++) 
		{
			rearLights[i].color = pColor ;
			rearLights[i].enabled = pEnabled ;
		}
	}

	/// <summary>
	/// Reflection tint is 0.1 grey, darkened to 0.025 only in night mode inside a game.
	/// </summary>
	private Color getMaterialReflectionColor()
	{
		Color tmpColor = new Color(0.1f , 0.1f , 0.1f , 1f) ;

		if(Configuration.Instance.getNightMode() && _inGame)
		{
			tmpColor.r = 0.025f;
			tmpColor.g = 0.025f;
			tmpColor.b = 0.025f;

		}


		return tmpColor;
	}

	private void setIACarRaceColor()
	{
		_body.renderer.material = _pinturaIACarRace ;
		
		_body.renderer.material.SetColor("_ReflectColor" , getMaterialReflectionColor()  );
		
	}
	
	/// <summary>
	/// Returns false and leaves the material unchanged for an id outside _pinturas.
	/// </summary>
	public bool setPlayerColor(int pId)
	{
		bool exito = false ;

		if(pId > -1 && pId < _pinturas.Length)
		{
			_body.renderer.material = _pinturas[pId] ;

			_body.renderer.material.SetColor("_ReflectColor" , getMaterialReflectionColor()  );

			exito = true ;
			

		}
		return exito ;
	}
	
	/// <summary>
	/// Casts three rays along +z at height 0.5, starting 0.4 of the box depth ahead: one at the
	/// centre, then half the box width to +x, then half to −x. The length is 10, or half the
	/// forward speed while moving forward. It returns the z gap to the first IACar ahead in
	/// RaycastAll order, which is not sorted by distance, or the gap to the player plus 100. It
	/// returns 0 when nothing is hit. The car's collider must be a BoxCollider.
	/// </summary>
	private float detectForwardCars()
	{
		BoxCollider tmpSize = gameObject.collider as BoxCollider ;
		Vector3 tmpDir;
		
		
		Vector3 newPos = gameObject.transform.position ;
		
		float tmpDistancia = 0 ;
		
		float visionDist = cAnguloMaximoRotacion ;
		
		tmpDir = Vector3.forward ;

		if(rigidbody.velocity.z > 0)
		{
			visionDist = rigidbody.velocity.z * 0.5f ; 
		}
		
		
		newPos.z += tmpSize.size.z * 0.4f ;

		newPos.y = 0.5f ;
		
		RaycastHit[] hits = Physics.RaycastAll(newPos , tmpDir , visionDist);
		
		foreach(RaycastHit hit in hits)
		{
			if(hit.collider.gameObject != gameObject)
			{
				
				if(hit.collider.gameObject.tag == "IACar")
				{ 
					if(hit.collider.gameObject.transform.position.z > transform.position.z )
					{
						
						return hit.collider.gameObject.transform.position.z - transform.position.z ;
					}
				}
				else if(hit.collider.gameObject.tag == "PlayerCar")
				{ 
					// The added 100 keeps a player hit positive and over 50, so the AI may change
					// lanes around the player; a player 8 ahead reads as 108.
					return hit.collider.gameObject.transform.position.z - transform.position.z + 100;
				}
				
			}
			
		}
		
		newPos.x += tmpSize.size.x * 0.5f;
		
		hits = Physics.RaycastAll(newPos , tmpDir , visionDist);
		
		foreach(RaycastHit hit in hits)
		{
			if(hit.collider.gameObject != gameObject)
			{
				
				if(hit.collider.gameObject.tag == "IACar")
				{ 
					if(hit.collider.gameObject.transform.position.z > transform.position.z )
					{
						
						return hit.collider.gameObject.transform.position.z - transform.position.z;
					}
				}
				else if(hit.collider.gameObject.tag == "PlayerCar")
				{ 
					return hit.collider.gameObject.transform.position.z - transform.position.z + 100 ;
				}
				
			}
			
		}

		
		// Subtracting the full width moves the ray from +half width to −half width.
		newPos.x -= tmpSize.size.x;
		
		hits = Physics.RaycastAll(newPos , tmpDir , visionDist);
		
		foreach(RaycastHit hit in hits)
		{
			if(hit.collider.gameObject != gameObject)
			{
				
				if(hit.collider.gameObject.tag == "IACar")
				{ 
					if(hit.collider.gameObject.transform.position.z > transform.position.z )
					{
						
						return hit.collider.gameObject.transform.position.z - transform.position.z;
					}
				}
				else if(hit.collider.gameObject.tag == "PlayerCar")
				{ 
					return hit.collider.gameObject.transform.position.z - transform.position.z + 100 ;
				}
				
			}
			
		}
		
		return tmpDistancia ;
	}

	/// <summary>
	/// Marking the IACar as collided is what makes OvertakeCollider refuse overtake credit for it.
	/// </summary>
	private void OnCollisionEnter (Collision col){
		
		if(col.gameObject.tag == "IACar"){

			IACarController tmpIACarController = col.gameObject.GetComponent<IACarController>();
			
			if(!tmpIACarController.getCollision())
			{
				tmpIACarController.setCollision() ;
			}

			//Choque IA->Player
			float fEmpuje = Mathf.Abs(speedometer.KPH);

			//Si el otro auto no me hizo daño
			if(_isPlayerCar && !tmpIACarController.getPlayerCarCollision())
			{
				//Perdida de vida
				tmpIACarController.setPlayerCarCollision() ;
				_game.reduceHealth(fEmpuje);

				_camara.setCollision(fEmpuje);

				rigidbody.velocity = rigidbody.velocity * 0.5f ;

				_game.playCrashSound();
				
				GameObject myStarPrefab = Instantiate(_sparkPrefab, new Vector3(col.contacts[0].point.x , 0.5f , col.contacts[0].point.z), Quaternion.identity) as GameObject;
				myStarPrefab.transform.parent = transform ;					
			}
			
			
			float fFactorHorizontal = 1;
			
			// The push sets the other car's yaw rate to −0.1 × factor × |KPH| and its velocity to
			// 10% of this car's velocity after any halving. Example: at 100 KPH with this car on
			// the left, the factor is −1 and the yaw rate is +10.
			if(gameObject.transform.position.x < col.gameObject.transform.position.x)
			{
				fFactorHorizontal = -1 ;
			}
			
			//Empujo 
			if(col.gameObject.rigidbody != null){
				col.gameObject.rigidbody.angularVelocity = new Vector3(0 , (-10 * fFactorHorizontal * fEmpuje) * 0.01f , 0);
				col.gameObject.rigidbody.velocity = rigidbody.velocity * 0.1f ;
			}
		}
	}

	/// <summary>
	/// On every contact callback with an IACar or IACarRace car, the player car is nudged 0.05 ×
	/// timeScale in x away from it.
	/// </summary>
	private void OnCollisionStay ( Collision collisionInfo ){
		
		var other = collisionInfo.collider ;

		if(_isPlayerCar)
		{

			if(other.tag == "IACar" || other.tag == "IACarRace")
			{
				
				Vector3 newPos = rigidbody.position;

				if(other.transform.position.x < transform.position.x){
					newPos.x += 0.05f * Time.timeScale ;
				}else{
					newPos.x -= 0.05f * Time.timeScale ;
				}

				transform.position = newPos;
				
			}
			
		}
	}

	public Inputer getInputer()
	{
		return inputer ;
	}

	public ePlayerCarType getCarType()
	{
		return _carType ;
	}
				
	[Serializable]
	public class Wheel { 
		public Transform transform ; //above defined transform component of wheel
		public WheelCollider collider ; //above defined collider component of wheel
		public float rotationValue ; //to get rotation value of wheel
		public float skidmarkTime;
		private GameObject _skidmark;

		public ParticleSystem psSmoke;

		public bool isFront ;
		public bool isLeft;

		public GameObject getSkidmark() { return _skidmark ; }
		/// <summary>
		/// Places the skidmark at the wheel's parent, radius − 0.2 below the wheel centre;
		/// WheelActions then toggles its visibility.
		/// </summary>
		public void setSkidmark() 
		{ 
			_skidmark = Instantiate( GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getSkidMark() ) as GameObject;

			_skidmark.transform.parent = transform.parent;
			_skidmark.transform.position = transform.position - new Vector3(0 , collider.radius - 0.2f, 0);
		}
		
	}

	/// <summary>
	/// maxRPM and force grow 5% per upgrade level, so level 3 gives ×1.15. The get*Level methods
	/// report maxRPM / 100 for the current, base, maximum and next level, and the next level stops
	/// at TicketCarUpgrade.MaxLevel.
	/// </summary>
	[Serializable]
	public class Engine{

		public float[] gearRatios; //array of gear ratios, defines how much torque to be given to drive wheels at each gear
		public int currentGear;  //current gear of our car
		[SerializeField] private float _force ; //Motor torque(fuerza de fuerza), the force to move towards
		public float minRPM; //Minimum RPM, to state at before changing gear,mInE
		
		private int upgradeLevel;

		[SerializeField] private float _maxRPM; //Maximqum RPM, to state at before changing gear
		public float RPM;//to store engine rpm, to use at Ui
		
		public float maxRPM {get{return _maxRPM * ( 1 + 0.05f * upgradeLevel);}}
		public float force {get{return _force * ( 1 + 0.05f * upgradeLevel);}}
		
		public void upgrade(int pLevel)
		{
			upgradeLevel = pLevel; 
		}
		
		public float getLevel()
		{
			return maxRPM * 0.01f;
		}
		public float getOriginalLevel()
		{
			return _maxRPM * 0.01f;
		}
		public float getMaxLevel()
		{
			float tmpCurrentStat = _maxRPM * ( 1 + 0.05f * TicketCarUpgrade.MaxLevel);

			return  tmpCurrentStat * 0.01f;
		}
		public float getNextLevel()
		{
			int tmpCurrentLevel ;
			if(upgradeLevel == TicketCarUpgrade.MaxLevel)
			{
				tmpCurrentLevel = upgradeLevel;
			}
			else
			{
				tmpCurrentLevel = upgradeLevel + 1;
			}
			
			float tmpCurrentStat = _maxRPM * ( 1 + 0.05f * tmpCurrentLevel);

			return  tmpCurrentStat * 0.01f;
		}
		
	}

	/// <summary>
	/// Brake force grows additively, 2.5 per level; a base of 10 at level 4 gives 20. The get*Level
	/// methods return the unscaled forces.
	/// </summary>
	[Serializable]
	public class BreakSystem{
		private int upgradeLevel;
		[SerializeField] private float _breakForce;	//Fuerza del freno
		
		public float breakForce {get{return _breakForce + 2.5f * upgradeLevel;}}
		
		public void upgrade(int pLevel)
		{
			upgradeLevel = pLevel; 
		}
		
		public float getLevel()
		{
			return breakForce * 1;
		}
		public float getOriginalLevel()
		{
			return _breakForce * 1;
		}
		public float getMaxLevel()
		{
			float tmpCurrentStat = _breakForce + 2.5f * TicketCarUpgrade.MaxLevel ;
			
			return  tmpCurrentStat ;
		}
		public float getNextLevel()
		{
			int tmpCurrentLevel ;
			if(upgradeLevel == TicketCarUpgrade.MaxLevel)
			{
				tmpCurrentLevel = upgradeLevel;
			}
			else
			{
				tmpCurrentLevel = upgradeLevel + 1;
			}
			
			float tmpCurrentStat = _breakForce + 2.5f * tmpCurrentLevel;
			
			return  tmpCurrentStat;
		}
	}
	
	/// <summary>
	/// Same additive scheme as BreakSystem, 2.5 per level, applied to handlingForce.
	/// </summary>
	[Serializable]
	public class Handling{
		private int upgradeLevel;
		[SerializeField] private float _handlingForce; //Handling del auto
		
		public float handlingForce {get{return _handlingForce + (2.5f * upgradeLevel);}}
		
		public void upgrade(int pLevel)
		{
			upgradeLevel = pLevel; 
		}
		
		public float getLevel()
		{
			return handlingForce * 1;
		}
		public float getOriginalLevel()
		{
			return _handlingForce * 1;
		}
		public float getMaxLevel()
		{
			float tmpCurrentStat = _handlingForce + 2.5f * TicketCarUpgrade.MaxLevel ;
			
			return  tmpCurrentStat ;
		}
		public float getNextLevel()
		{
			int tmpCurrentLevel ;
			if(upgradeLevel == TicketCarUpgrade.MaxLevel)
			{
				tmpCurrentLevel = upgradeLevel;
			}
			else
			{
				tmpCurrentLevel = upgradeLevel + 1;
			}
			
			float tmpCurrentStat = _handlingForce + 2.5f * tmpCurrentLevel;
			
			return  tmpCurrentStat;
		}
	}

	public class Inputer{
		public bool handbreak;
		public float vertical, horizontal ;
		public bool horn;
		
		/// <summary>
		/// Vertical comes first, then horizontal.
		/// </summary>
		public void SetAxis( float pVertical , float pHorizontal)
		{
			horizontal = pHorizontal ;
			vertical = pVertical ;
		}
		
		public void SetHorn(bool pHorn)
		{
			horn = pHorn;
		}
	}

	public class Speedometer{

		private Vector3 lastPos ;
		public float KPH, MPH, Distance;

		/// <summary>
		/// Distance measures z travel only since the previous call, and the first call measures
		/// from the origin. KPH is twice the given velocity and MPH divides by 1.609344 km per
		/// mile; vz 30 gives 60 KPH, about 37.3 MPH.
		/// </summary>
		public void CalcSpeed(Vector3 currentPosition , float pVelocity){

			currentPosition.x = 0 ;
			currentPosition.y = 0 ;
			Distance = Vector3.Distance(lastPos, currentPosition);
			lastPos = currentPosition ;
			
			KPH = pVelocity * 2 ;
			
			MPH = KPH / 1.609344f;
		}
	}
}
