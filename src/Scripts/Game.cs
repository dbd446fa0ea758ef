/*
 * Runs one driving session. Start creates the state holder and IA car pool, then init resets the
 * per-run counters and spawns the player car, a road and, in Race mode, a rival car. While the
 * state is begin, Update drives the countdown; while it is play, it adds distance, high-speed and
 * opposite-lane score from the player's speedometer and moves to revive or end on zero health,
 * zero timer or a Race checkpoint. Other components feed overtakes, checkpoints and damage in
 * through the public add and reduce methods, and SavePlayerGameInfo turns the result into coins,
 * leaderboard reports and achievement counters.
 */
using UnityEngine;

public class Game : MonoBehaviour
{

	//Debug
	[SerializeField] bool _modoDebug;

	//local info
	//player info
	[SerializeField] ePlayerCarType PlayerCarType;
	/// <summary>
	/// Overwritten from Configuration in every init; Race ends on the first checkpoint, while any
	/// other mode runs on the countdown timer and can reach revive.
	/// </summary>
	public eGameMode GameMode;

	//config 
	[SerializeField] float MaxHealth;
	[SerializeField] int MinVelocityOverTake;
	/// <summary>
	/// Speedometer KPH above which high-speed time accumulates and scores.
	/// </summary>
	[SerializeField] int MinVelocityHighSpeed;
	/// <summary>
	/// Speedometer KPH above which driving on the opposite side counts toward opposite distance in
	/// TwoWay mode.
	/// </summary>
	[SerializeField] int MinVelocityOppositeDistance;
	/// <summary>
	/// Overtake, checkpoint and win values are flat points per event; distance and high-speed
	/// values are multiplied by the distance or seconds added that frame.
	/// </summary>
	public int ScoreOverTake;
	public int ScoreHighSpeedTime;
	public int ScoreDistance;
	public int ScoreOppositeDistance;
	public int ScoreCheckpoint;
	public int ScoreWinRace;	
	/// <summary>
	/// Size handed to the IACarsPool built in Start.
	/// </summary>
	[SerializeField] int MaxIACarPool;
	/// <summary>
	/// Starting value of the timer outside debug mode, and the minimum the timer is raised to on
	/// revive.
	/// </summary>
	[SerializeField] float InitialTime;
	/// <summary>
	/// addTime replaces the remaining time with this value instead of adding to it.
	/// </summary>
	[SerializeField] float CheckpointTime;
	[SerializeField] float RaceDistance;
	[SerializeField] float CoeficienteMoneyDay;
	[SerializeField] float CoeficienteMoneyNight;
	
	[SerializeField] Checkpoint _checkpoint;
	
	//sounds
	[SerializeField] AudioClip _hornSound;
	[SerializeField] AudioClip[] _crashSounds;
	[SerializeField] AudioClip _skidSound;
	[SerializeField] AudioClip _backfireSound;
	[SerializeField] public AudioClip IACarHornSound;

	//values in a score
	private float _score;
	[SerializeField] private float _healt;	
	private bool _playerWinRace;
	private int _cantOverTakes;
	private float _totalHighSpeedTime;
	private float _maxHighSpeedTime;
	private float _lastHighSpeedTime;
	/// <summary>
	/// Set when speed falls below the high-speed threshold so the next fast frame restarts the
	/// current streak; the streak therefore measures one unbroken run, while the total keeps
	/// growing.
	/// </summary>
	private bool _clearLastHighSpeedTime;
	private float _distance;
	private float _oppositeDistance;
	/// <summary>
	/// Set in init to 40% of AnchoRoad; with AnchoRoad 10 the player counts as on the opposite side
	/// while x is below 4.
	/// </summary>
	private float _maxPosOppositeDistance;
        
	//some atributes
	public float AnchoRoad;
	public int CantidadCarriles;
	
	//the game state
	private GameState gameState;

	//countDown
	private int _countDownCount;
	/// <summary>
	/// Unscaled seconds gathered toward the next countdown tick.
	/// </summary>
	private float _countDownTime;
		
	//road control
	private int _roadCount;
	private int _maxRoadCount;
	private eRoadType _roadType;

	//IACar	
	private IACarsPool _iaCarsPool;

	//PlayerCar
	private  GameObject _playerCar;
	/// <summary>
	/// Counts down outside debug mode and up in debug mode.
	/// </summary>
	private  float _timer;
	
	//checkpoints
	private int _checkPointCount;

	//prefabs list
	PrefabsList _PrefabsList;

	//revive
	private Vector3 revivePosition;
	
	//variables para controlar el Pause App
	private bool viendoVideo;

	/// <summary>
	/// GameState must exist before init calls setGameState, and the PrefabsList component must be
	/// found before init spawns cars and roads from it.
	/// </summary>
	void Start (){

		//init the game state
		gameState = new GameState ();
		setMusic (true);

		if (Configuration.Instance.getSound()){			
			AudioListener.volume = 1f;			
		}else {			
			AudioListener.volume = 0f;	
		}

		// Looked up by tag; Main's loader instantiates it under its own persistent object.
		_PrefabsList = (PrefabsList)GameObject.FindWithTag ("PrefabsList").GetComponent ("PrefabsList");
		_iaCarsPool = new IACarsPool (MaxIACarPool);
		init ();
	}

	/// <summary>
	/// Resets every per-run counter and rebuilds the scene objects.
	/// </summary>
	public void init(){

		//eGameState
		setGameState (eGameState.begin);

		//player config
		if (!_modoDebug) {
				_timer = InitialTime;
		} else {
				_timer = 0;

		}
		_checkPointCount = 0;
		_score = 0;
		_healt = MaxHealth;
		_playerWinRace = false;
		_cantOverTakes = 0;
		_totalHighSpeedTime = 0;
		_maxHighSpeedTime = 0;
		_lastHighSpeedTime = 0;
		_clearLastHighSpeedTime = false;
		_distance = 0;
		_oppositeDistance = 0;
		_countDownTime = 0;
		_countDownCount = 0;

		//roads
		_roadCount = 1;
		_maxRoadCount = 10;
		_roadType = eRoadType.RoadField;

		//player car
		if (!_modoDebug) {
			// In debug mode the car type set in the inspector is kept.
			PlayerCarType = Configuration.Instance.getPlayerCarType();
		}
		GameMode = Configuration.Instance.getGameMode();
				
		crearPlayerCar (false);
		crearRoad ();

		if (GameMode == eGameMode.Race) {
				crearIACarRace ();
		}

		_iaCarsPool.init ();
		_maxPosOppositeDistance = AnchoRoad * 0.4f;

		if (Configuration.Instance.getNightMode()) {
			GameObject.Find ("RoadLights").transform.position = new Vector3 (0, 0, 0);
		}
		GameObject.Find ("IACarSpawner").transform.position = new Vector3 (10, 0, 100);

		if (Configuration.Instance.getNightMode ()) {	
			// Night mode removes every object tagged CarShadow.
			GameObject[] sombras = GameObject.FindGameObjectsWithTag ("CarShadow");
			foreach (GameObject sombra in sombras) {
				Destroy(sombra);
			}
		}
		
	}

	/// <summary>
	/// The rival is spawned from the player's own prefab, flagged as non-player, centred in lane 1
	/// at z 50; with AnchoRoad 12 and 4 lanes, x = 3 + 1.5 = 4.5.
	/// </summary>
	private void crearIACarRace(){	
		Destroy (GameObject.FindWithTag ("IACarRace"));
		GameObject temp_playerCar = (GameObject)Instantiate (_PrefabsList.getPlayerCar (PlayerCarType), new Vector3 (AnchoRoad / CantidadCarriles * (1) + (AnchoRoad / CantidadCarriles / 2), 0.2f, 50), new Quaternion (0, 0, 0, 0));	
		temp_playerCar.tag = "IACarRace";
		temp_playerCar.name = "IACarRace";
		temp_playerCar.GetComponent<CarController>().IsPlayerCar = false;
	}
	/// <summary>
	/// Race places the car at rest in the centre of lane 2 (x 7.5 with 12 width and 4 lanes); other
	/// modes place it mid-road at z 50, or at the stored revive z, moving forward at 10 along z.
	/// The camera is then pointed at the new car.
	/// </summary>
	private void crearPlayerCar(bool revive){
		//borro si alguna posicion existe
		Destroy (_playerCar);

		//instancio el objeto
		GameObject temp_playerCar = _PrefabsList.getPlayerCar(PlayerCarType);

		//validacion
		if (GameMode == eGameMode.Race) {
			_playerCar = (GameObject)Instantiate (temp_playerCar, new Vector3 (AnchoRoad / CantidadCarriles * (2) + (AnchoRoad / CantidadCarriles / 2), 0.1f, 50), new Quaternion (0, 0, 0, 0));	
			_playerCar.rigidbody.velocity = new Vector3(0,0,0);
		} else {
			if(revive)
				_playerCar = (GameObject)Instantiate (temp_playerCar, new Vector3 ( AnchoRoad*0.5f, 0f, revivePosition.z), new Quaternion (0, 0, 0, 0));
			else
				_playerCar = (GameObject)Instantiate (temp_playerCar, new Vector3 ( AnchoRoad*0.5f, 0f, 50), new Quaternion (0, 0, 0, 0));
			
			_playerCar.rigidbody.velocity = new Vector3(0,0,10);
		}

		((AudioListener)_playerCar.GetComponent("AudioListener")).enabled = true;

		//camara
		GameObject MainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		CameraController cam = (CameraController)MainCamera.GetComponent ("CameraController");
		cam.setPlayerCar (_playerCar.transform);

	}


	/// <summary>
	/// Removes every object tagged Road and places one random road of the current road type at the
	/// origin.
	/// </summary>
	private void crearRoad(){

		GameObject[] roads = GameObject.FindGameObjectsWithTag("Road");		
		foreach(GameObject r in roads){
			Destroy(r);
		}
			
		//creo la ruta
		GameObject Road = _PrefabsList.getRandomRoad (_roadType);
		Instantiate (Road, new Vector3 (0, 0, 0), new Quaternion (0, 0, 0, 0));
	}
	/// <summary>
	/// Called each play frame; the speedometer distance is added as a fresh increment on every
	/// call.
	/// </summary>
	private void UpdateInGamePlayerCarData(){		

		CarController _carController = (CarController)_playerCar.GetComponent ("CarController");

		//distancia recorrida
		addDistance (_carController.speedometer.Distance);
			
		//velocidad alta, con establecer el minimo de alta velocidad
		if (_carController.speedometer.KPH > MinVelocityHighSpeed) {
			// Example: fast for 2 s, slow, then fast again, the streak restarts from 0 while the
			// max keeps 2.
			if (_clearLastHighSpeedTime) {
					_lastHighSpeedTime = 0;
					_clearLastHighSpeedTime = false;
			}

			addHighSpeedTime (Time.deltaTime);

			//updateMaxTopSpeed
			if (_lastHighSpeedTime > _maxHighSpeedTime) {
					_maxHighSpeedTime = _lastHighSpeedTime;
			}

		} else {			
			_clearLastHighSpeedTime = true;
		}

		//distancia recorrida del lado opuesto
		if (GameMode == eGameMode.TwoWay) {
			// Both conditions must hold: x below the 40% boundary and speed above the
			// opposite-distance threshold.
			if (_playerCar.transform.position.x < _maxPosOppositeDistance && _carController.speedometer.KPH > MinVelocityOppositeDistance) {
				addOppositeDistance (_carController.speedometer.Distance);
			}
		}
	}

	/// <summary>
	/// Coins granted are floor(score × money coefficient); score 1234.7 with coefficient 0.5 gives
	/// 617. Leaderboard reports are skipped when no LeaderBoard object exists. Won races,
	/// checkpoints and overtakes are added to saved totals, which unlock achievements at 25, 25 and
	/// 150.
	/// </summary>
	public void SavePlayerGameInfo(){
		//Guardamos las monedasotorgadsa por la puntucion
		Market.Store.Instance.Give (Market.Store.Instance.FindCoin(), Mathf.Floor(_score * getCoeficienteMoney()));
		Market.Store.Instance.Save ();
		
		
		//guardamos los datos en los leaderboards
		GameObject LeaderB = GameObject.Find ("LeaderBoard");
		if (LeaderB != null) {
			LeaderBoard lb = (LeaderBoard)LeaderB.GetComponent ("LeaderBoard");
			lb.reportScore (_score);
			lb.reportMaxHighSpeedTime (_maxHighSpeedTime);
			lb.reportDistance (_distance);
			lb.reportOppositeDistance (_oppositeDistance);
		}

		//guardamos en data info
		//race
		if (GameMode == eGameMode.Race) {
			//achivements
			if (_playerWinRace) {
				//win without damege achivement
				if (_healt == 100f) {
					Debug.Log ("resistance_master");
					BxLib.BxAds.BxAds.GetInstance ().GPUnlockAchievement ("YOUR_ACHIEVEMENT_ID_RESISTANCE_MASTER");
				}

				int playerWinRaces = Configuration.Instance.getPlayerWonRaces ();

				playerWinRaces++;

				Configuration.Instance.setPlayerWonRaces (playerWinRaces);

				if (playerWinRaces >= 25) {
					Debug.Log ("  BxAds.GetInstance().GPUnlockAchievement(Common.IDAchievement_duel_master);");
					BxLib.BxAds.BxAds.GetInstance ().GPUnlockAchievement ("YOUR_ACHIEVEMENT_ID_DUEL_MASTER");
				}
			}

		} else {//2way

			int playerCheckPoints = Configuration.Instance.getPlayerCheckpoints ();
			playerCheckPoints = playerCheckPoints + _checkPointCount;
			Configuration.Instance.setPlayerCheckpoints (playerCheckPoints);

			if (playerCheckPoints >= 25) {		
				Debug.Log (" BxAds.GetInstance().GPUnlockAchievement(Common.IDAchievement_checkpoint_master);");
				BxLib.BxAds.BxAds.GetInstance ().GPUnlockAchievement ("YOUR_ACHIEVEMENT_ID_CHECKPOINT_MASTER");
			}
		}


		//Overtakes
		int playerOvertakes = Configuration.Instance.getPlayerOvertakes ();
		playerOvertakes = playerOvertakes + _cantOverTakes;
		Configuration.Instance.setPlayerOvertakes (playerOvertakes);

		//achivements
		if (playerOvertakes >= 150) {

			//open achivement show login
			Debug.Log (" BxAds.GetInstance().GPUnlockAchievement(Common.IDAchievement_overtake_master);");
			BxLib.BxAds.BxAds.GetInstance ().GPUnlockAchievement ("YOUR_ACHIEVEMENT_ID_OVERTAKE_MASTER");
		}
			
	}

	/// <summary>
	/// Each time 1 s of unscaled time has gathered, the count advances and is shown; 0 is shown
	/// first, then 1, 2, 3, and at 4 the state switches to play and the counters reset.
	/// </summary>
	private void updateCountDown(){
		
		if (_countDownTime >= 1f) {
			_countDownTime = 0;
			_countDownCount++;
			GameObject countDownObj = GameObject.Find ("CountDown");
			CountDown countDown = (CountDown)countDownObj.GetComponent ("CountDown");
			countDown.setCount (_countDownCount);
		}

		//para setiar la primera vez el cuntdown
		if (_countDownCount == 0) {
			GameObject countDownObj = GameObject.Find ("CountDown");
			CountDown countDown = (CountDown)countDownObj.GetComponent ("CountDown");
			countDown.setCount (0);
		}


		if (_countDownCount == 4) {
			setGameState (eGameState.play);
			_countDownCount = 0;
			_countDownTime = 0f;
		}

		//time
		if (Time.deltaTime < 0.0001f) {
			// Time only gathers while scaled frame time is under 0.0001 s, as when the time scale
			// is zero; otherwise the count stays put.
			_countDownTime += Time.unscaledDeltaTime;
		}

	}
	private void Update(){
		if (getGameState() == eGameState.play) {
			//actualizo los datos del jugador
			UpdateInGamePlayerCarData ();

			if (GameMode != eGameMode.Race) {
				//2 way
				//actualizar el timer
				if (!_modoDebug) {
					_timer -= Time.deltaTime;
				} else {
					_timer += Time.deltaTime;
				}

				// Clamped so the exact-zero test below can fire.
				if (_timer < 0) {
					_timer = 0;
				}

				// setGameState may still turn this revive into end.
				if (_healt == 0 || _timer == 0) {
					setGameState (eGameState.revive);
				}
			} else {

				// In Race any checkpoint means the finish line was reached, so the race ends
				// whether or not it was won.
				if(_checkPointCount > 0){
						setGameState(eGameState.end);
				}
				//validate damage or timeOver
				if (_healt == 0 || _timer == 0) {
					setGameState (eGameState.end);
				}
			}

		} else if (getGameState() == eGameState.begin) {
			//actualizar count down
			updateCountDown();
		}
	}
	
	#region getters and setters
	
	//player
	public GameObject getPlayerCar(){
		return _playerCar;
	}
	
	//IACar
	public GameObject getIACar(){
		return _iaCarsPool.getIACar ();
	}
	
	public void instantiateIACars(int pCant){
		_iaCarsPool = new IACarsPool(pCant);
	}
	
	public int getIACarsActive(){
		return _iaCarsPool.cantIACarActive ();
	}

	//roadcount
	public int getRoadCount(){
		return _roadCount;
	}
	
	public void setRoadCount(int pCount){
		_roadCount = pCount;
	}
	
	public int getMaxRoadCount(){
		return _maxRoadCount;
	}
	
	public void setMaxRoadCount(int pCount){
		_maxRoadCount = pCount;
	}
	
	//road type
	public void setRoadType(eRoadType pType){
		_roadType = pType;
	}
	
	public eRoadType getRoadType(){
		return _roadType;
	}
	
	//Health
	public float getHealth(){
		return _healt;
	}
	
	/// <summary>
	/// Only a tenth of the value is taken: MaxHealth 100 and a hit of 250 leave 75. Anything below
	/// 1 snaps to 0 so Update's equality test detects death.
	/// </summary>
	public void reduceHealth(float pValue){
		_healt -= pValue * 0.1f;

		if (_healt < 1) {
			_healt = 0;
		}
	}
	
	//checkpoint
	public void addcheckPoint(){
		// Race awards the win once, only if the player is ahead of the rival in z; the bonus is
		// ScoreWinRace × (car type index + 1), so 500 with index 2 gives 1500.
		_checkPointCount++;

		if (GameMode == eGameMode.Race) {
		
			//validar si se gano la cursa(en caso que el player llege a finish line)
			if (_playerCar.transform.position.z > GameObject.FindWithTag ("IACarRace").transform.position.z && !_playerWinRace) {
				_playerWinRace = true;
				_score += ScoreWinRace * ((int)Configuration.Instance.getPlayerCarType() + 1);
			}
		} else {
			//sumamos score para chk
			_score += ScoreCheckpoint;
		}

		}
	
	public int getCheckPointCount(){
		return _checkPointCount;	
	}

	public bool getPlayerWinRace(){
			return _playerWinRace;	
	}

	//time
	public void addTime(){
		_timer = CheckpointTime;
	}
	
	public float getTimer(){
		return _timer;
	}

	//score random
	private void addDistance(float pDistance){
		_distance += pDistance;
		_score += ScoreDistance*pDistance;
	}

	private void addOppositeDistance(float pDistance){
		_oppositeDistance += pDistance;
		_score += ScoreOppositeDistance*pDistance;
	}
	
	private void addHighSpeedTime(float dt){		
		_lastHighSpeedTime += dt;
		_totalHighSpeedTime += dt;
		_score += ScoreHighSpeedTime * dt;
	}
	
	public void addOvertake(){
		_cantOverTakes++;
		_score += ScoreOverTake;
	}

	//get score info
	public float getScore(){
		return _score;
	}
	
	public int getOverTakes(){
		return _cantOverTakes;
	}
	
	public float getTotalHighSpeedTime(){
		return _totalHighSpeedTime;
	}
	
	public float getLastHighSpeedTime(){
		return _lastHighSpeedTime;
	}
	
	public float getDistance(){
		return _distance;
	}

	public float getRaceDistance(){
			// Goes negative once the travelled distance passes RaceDistance.
			return RaceDistance - _distance;
	}
	
	public float getOppositeDistance(){
		return _oppositeDistance;
	}
	
	//max values
	
	public int getMinVelocityOverTake(){
		return MinVelocityOverTake;
	}
	
	
	//econnomy
	public float getCoeficienteMoney(){
		if (Configuration.Instance.getNightMode()) {
				return CoeficienteMoneyNight;
		} else {
				return CoeficienteMoneyDay;
		}
	}
	
	public int getEarnedCoins(){
			// The int cast truncates, matching the floor used in SavePlayerGameInfo for
			// non-negative scores.
			int value = (int)(getScore () * getCoeficienteMoney ());
			Debug.Log (value.ToString ());
			return (value);
	}

	public float getCheckPointDistance(){
			return _checkpoint.transform.position.z;
	}
	
	//Debug
	public bool GetModoDebug(){

			return _modoDebug;
	}
	
		
	//game state

	public void setGameState(eGameState pState){
		// A revive request first stores the player's position; it becomes end when no rewarded ad
		// can be shown and coin stock is under 10000. Entering play starts this object's audio.
		eGameState _lastState = gameState.getGameState();
		
		//si es revive
		if (pState == eGameState.revive) {
			//almacenamos el valor actual del Playercar
			setRevivePosition(getPlayerCar().transform.position);

			//si no tiene revive o no tiene coinsw
			if((!BxLib.BxAds.BxAds.GetInstance().IsRewardedAdAvailableToShow())
				&& Market.Store.Instance.FindCoin().Stock < 10000f){
					pState = eGameState.end;
			}
		}
		
		gameState.setGameState (pState, true);
		
		//si es un eGameState_PLAY hay audio

		if (pState == eGameState.play) {
			audio.Play();
		}
	}
	
	//se usa para pOpenOptions era para y el revive es para cerrar el pS
	public void setSimpleGameState(eGameState pState){
		// Passes false as the second argument where setGameState passes true, and skips the revive
		// check and audio.
		gameState.setGameState (pState, false);
	}
	
	private void createTimeUpPopup(){
	}
		
	public eGameState getGameState(){
		return gameState.getGameState();
	}
		
	#endregion
	
	
	//posicionPlayer
	public void setRevivePosition(Vector3 pos){
		revivePosition = pos;
	}
	
	//REVIVE
	public void setRevive(){
		
		// Unparented IA cars are destroyed; the player is respawned at the stored revive z, the
		// timer is raised to at least InitialTime, the pool and health reset, the camera
		// re-initialised and the countdown restarted through begin.
		GameObject[] iaCars = GameObject.FindGameObjectsWithTag("IACar");	
		foreach(GameObject r in iaCars){
			if(r.transform.parent==null)
				Destroy(r);
			
			 r.transform.position = new Vector3(0,0,0);
		}
		
		
		//se agregan los autos en la posicion X de la posicion del revive
		crearPlayerCar(true);
		
		if(_timer <= InitialTime)
			_timer = InitialTime;
		
		//creo los autos para el revive		
		_iaCarsPool.init ();
		//restablezco la vida
		_healt = MaxHealth;

		//init Camera
		GameObject MainCamera = GameObject.Find ("Main Camera");
		// Found by name here, while crearPlayerCar finds the camera by tag.
		CameraController cam = (CameraController)MainCamera.GetComponent ("CameraController");
		cam.init();

		setGameState(eGameState.begin);
	}
	
	//Sounds
	public void playHornSound(){
		audio.PlayOneShot (_hornSound);
	}
	
	public void playCrashSound(){
		// The integer Random.Range excludes the upper bound, so any clip in the array can be
		// picked.
		int pos = Random.Range (0, _crashSounds.Length);
		audio.PlayOneShot (_crashSounds[pos]);
	}
	
	public void playSkidSound(){
		audio.PlayOneShot (_skidSound);
	}
	
	public void playBackfireSound(){
		audio.PlayOneShot (_backfireSound);
	}
	
	//music
	public void setMusic(bool pInGame){		
		// Both branches look up the object named MusicSource, which the loader creates under that
		// exact name.
		if(pInGame){			
			GameObject MusicSource = GameObject.Find ("MusicSource");
			MusicController musicController = (MusicController)MusicSource.GetComponent ("MusicController");
			musicController.setInGameMusic();
		}else{			
			GameObject MusicSource = GameObject.Find ("MusicSource");
			MusicController musicController = (MusicController)MusicSource.GetComponent ("MusicController");
			musicController.setMenuMusic();
		}

	}

	//Para control del PauseApp(Restriccion ADS)
	private void OnApplicationPause(bool pauseStatus) 
	{
	    // Pauses when the app goes to the background, unless setVioVideo marked a video as
	    // playing, and only from play or begin.
	    if (pauseStatus && !viendoVideo) 
	    {
			if(getGameState() == eGameState.play || getGameState() == eGameState.begin)
			{
				setGameState (eGameState.pause);
			}
	    }
	}

	public void setVioVideo(bool val)
	{
		viendoVideo = val;
	}
}
