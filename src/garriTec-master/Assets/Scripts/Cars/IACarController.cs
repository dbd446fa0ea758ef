using UnityEngine;
using System;

/// <summary>
/// Pooled traffic car. While there is no collision it moves itself by transform; after a collision
/// a Rigidbody is added and the script stops moving it.
/// </summary>
public class IACarController : MonoBehaviour {
 
	[SerializeField]
	private LayerMask m_mask;

	private float _angulo = 0;
	private bool _forward = false;
	private bool _colision = false;
	private bool _playerCarCollision = false;
	private bool _isActive = false;
	private bool _blinkTurnLigths;
	private bool _ligthsTurnEnabled;
	private bool _ligthsBrakeEnabled;
	private bool _ligthsEmergencyEnabled;
	private float _ligthsTimer;
	private float _hornTimer;
	private float _desplazamientoCarril = 0;

	private float velocity = 0.0f;
	private float _targetVelocity = 0.0f;
	private float _targetPosX;
	private int _numeroCarril;
	private bool _nightMode;
	
	private bool cambioCarrilAutomatico;
	
	private Game _game;
	private eGameMode _gameMode;
	public IACarLight _lights;
	
	//--------------
	// Mono methods
	//--------------
	
	private void Start () {
		_game = GameObject.Find("Game").GetComponent<Game>();
		_gameMode = Configuration.Instance.getGameMode();
		// Half a lane width. For example, a road 16 wide with 4 lanes gives lanes 4 wide and 2
		// here.
		_desplazamientoCarril = _game.AnchoRoad / _game.CantidadCarriles * 0.5f;
		_nightMode = Configuration.Instance.getNightMode();
	}
	
	/// <summary>
	/// Removes the Rigidbody that setCollision added, so the script drives the car by transform
	/// again, then clears all state back to lane 0.
	/// </summary>
	private void init(){
		if(gameObject.rigidbody != null){
			gameObject.rigidbody.velocity = Vector3.zero;
			gameObject.rigidbody.angularVelocity = Vector3.zero;
			Destroy(gameObject.rigidbody);
		}

		_colision = false;
		_playerCarCollision = false;
		_angulo = 0;
		velocity = 0.0f;
		_numeroCarril = 0;
		_targetVelocity = 0;
		_forward = false;
		cambioCarrilAutomatico = false;
		_blinkTurnLigths = false;
		_ligthsTurnEnabled = false;
		_ligthsBrakeEnabled = false;
		_ligthsEmergencyEnabled = false;
		_ligthsTimer = 0;
		
		transform.localPosition = Vector3.zero;
		transform.rotation = Quaternion.identity;
		
		CancelInvoke("cambiarCarrilAutomatico");
	}
	
	private void FixedUpdate () {
		// After a collision only physics moves the car.
		if(!_colision && _isActive){
			moveCar(Time.fixedDeltaTime);
		}
	}
	
	
	private void Update () {

		updateEngineSound();
		
		if(_isActive){
			
			if(!_colision){
				
				// Calcular en que carril estoy y ajustar la velocidad targettearla a esa velocidad en especial
				float _distCarril = Mathf.Abs(gameObject.transform.position.x - _targetPosX);
				// The car is still sliding toward its target x. It shows turn lights until it is
				// within 0.01.
				if(_distCarril > 0.01f){
					_ligthsTurnEnabled = true;
					// Within half a lane of the new lane, that lane's speed and direction take
					// over.
					if(_distCarril < _desplazamientoCarril){
						setVelocity();
					}
				}
				
				if(detectForwardCars()){
					// Braking takes priority over easing toward the target speed while anything is
					// detected.
					reduceVelocity(Time.deltaTime);
					_ligthsBrakeEnabled = true;
				}else{
					// Closes a share of the gap each frame, proportional to deltaTime. At 60 fps a
					// gap of 30 shrinks by 0.5.
					velocity += (_targetVelocity - velocity) * Time.deltaTime;
				}
				
				if(detectSideCars()){
					cambiarCarril();
				}
			}else{
				_ligthsBrakeEnabled = true;
				_ligthsEmergencyEnabled = true;
				_hornTimer += Time.deltaTime;
				// Horns once a second while crashed. setCollision starts the timer at 0.5, so the
				// first horn comes half a second after the crash.
				if(_hornTimer > 1.0f){
					if(audio.enabled){
						audio.PlayOneShot(_game.IACarHornSound);
					}
					_hornTimer = 0;
				}
			}
		
			if(_ligthsEmergencyEnabled || _ligthsTurnEnabled){
				blinkTurnLigths();
			}
			
			// The left signal is shown when the car sits right of its target x, so it is heading
			// toward smaller x.
			ColorTurnLights(_ligthsTurnEnabled, _ligthsEmergencyEnabled, gameObject.transform.position.x > _targetPosX);
			
			ColorBrakeLights(_ligthsBrakeEnabled);
			
			// Flags are cleared every frame, so lights only show what was detected in this frame.
			_ligthsTurnEnabled = false;
			_ligthsBrakeEnabled = false;
			_ligthsEmergencyEnabled = false;
		}
	}
	
	//--------
	// Sonido
	//--------
	
	public void updateEngineSound(){
		// The engine sound plays only while the car is active and within the audio's maxDistance
		// of the player car along z.
		if(Mathf.Abs(transform.position.z - _game.getPlayerCar().transform.position.z) < audio.maxDistance){
			audio.enabled = true && _isActive;
		}else{
			audio.enabled = false;
		}
	}
	
	//----------
	// Movimiendo
	//----------
	
	private void moveCar(float deltaTime){
		// y is pinned at 0.1 and z advances by velocity. A negative velocity moves the car toward
		// -z.
		Vector3 targetPosition = gameObject.transform.position;
		targetPosition.y = 0.1f;
		targetPosition.z += velocity * deltaTime;
		transform.position = targetPosition;
		
		targetPosition.x = _targetPosX;
		float speed = 1.5f;
		// x slides toward the lane's target at 1.5 units per second, independent of speed.
		transform.position = Vector3.MoveTowards (gameObject.transform.position, targetPosition, speed * deltaTime);
		
		gameObject.transform.rotation = Quaternion.AngleAxis(_angulo, Vector3.up);
	}

	/// <summary>
	/// Needs a BoxCollider, otherwise _bc is null here. Returns true when a car is in the path in
	/// the direction of travel.
	/// </summary>
	private bool detectForwardCars(){
		BoxCollider _bc = gameObject.collider as BoxCollider; // formula
		Vector3 _direction;
		Vector3 _startRayPos = gameObject.transform.position; // obtengo la posicion del auto
		bool detectar = false;
		//dependiendo del sentido hacia donde vaya el auto desde el centro hacia atras o hacia adelante
		if (_forward){
			// Rays start at the car's rear end, so the horizontal ray below adds the car's own
			// length to its reach.
			_startRayPos.z -= _bc.size.z * .50f; //el punto de donde salen los rayos(para delante), mientras sea mas grande mas atras es.
		}else{
			_startRayPos.z += _bc.size.z * .50f; //el punto de donde salen los rayos(para atras), mientras sea mas grande mas adelante es.
		}
		
		
		///////////////////////////////////////////
		//primero se detecta si un lado de un auto esta arriba del otro.
		_direction = Vector3.down; //me fijo hacia abajo
		// A downward ray from height 4 catches a car overlapping the rear point.
		float _distanciaMinima = 4f; //valor de la distancia a ver si detecta
		_startRayPos.y = 4; /// empiezan detectar desde la altura

		RaycastHit[] _hits;
		_hits = Physics.RaycastAll(_startRayPos, _direction, _distanciaMinima, m_mask);
		foreach (RaycastHit _hit in _hits){
			if (_hit.collider.gameObject != gameObject){ // si no se detecta asi mismo
				// Another AI car counts only if it is ahead in the direction of travel. The player
				// car counts anywhere on the ray.
				if (_hit.collider.gameObject.tag == "IACar"){// y se detecta algun auto
					if (((_hit.collider.gameObject.transform.position.z) > (transform.position.z) && _forward)
					    || ((_hit.collider.gameObject.transform.position.z) < (transform.position.z) && !_forward)){
						detectar = true;
					}
				}else if (_hit.collider.gameObject.tag == "PlayerCar"){// y se detecta algun auto
					detectar = true;
				}
			}
		}
		

		///////////////////////////////////////////
		//luego se detecta si delante o por detras 
		if (_forward){
			// Cars heading toward -z look 60 ahead, twice as far as forward cars.
			_direction = Vector3.forward;
			_distanciaMinima = 30f;
		}else{
			_direction = Vector3.back;
			_distanciaMinima = 60f;			
		}
		_startRayPos.y = .5f; /// empiezan detectar desde la altura, aumentar la altura si la rampa es muy pronunciada
		_hits = Physics.RaycastAll(_startRayPos, _direction, _bc.size.z + _distanciaMinima, m_mask);
		foreach (RaycastHit _hit in _hits){
			if (_hit.collider.gameObject != gameObject){ // si no se detecta asi mismo
				if (_hit.collider.gameObject.tag == "IACar"){// y se detecta algun auto
					if (((_hit.collider.gameObject.transform.position.z) > (transform.position.z) && _forward)
					    || ((_hit.collider.gameObject.transform.position.z) < (transform.position.z) && !_forward)){
						detectar = true;
					}
				}else if (_hit.collider.gameObject.tag == "PlayerCar"){// y se detecta algun auto
					detectar = true;
				}
			}
		}
		
		return detectar;
		
	}
	
	/// <summary>
	/// Se fija qeu aumenta mas el lado que tiene mas númerp de auto o camion.
	/// </summary>
	/// <returns>
	/// The side cars.
	/// </returns>
	private bool detectSideCars(){
		BoxCollider _bc = gameObject.collider as BoxCollider; // coordenadas del auto
		Vector3 _direction;
		bool detectar = false;

		Vector3 _startRayPos = gameObject.transform.position; // obtengo la posicion del auto
		// Centre x of the current lane. With 16 wide and 4 lanes, lane 1 is at 2 and lane 4 at 14.
		float _targetPos = _game.AnchoRoad / _game.CantidadCarriles * _numeroCarril - _desplazamientoCarril;
		
		// Checks only while the car is more than 0.1 off its lane centre, which means it is
		// changing lanes.
		if (Mathf.Abs(_startRayPos.x - _targetPos) > 0.1f){ //si el auto se encuentra escapado del target -> lo manda a volver
			
			_startRayPos = new Vector3(_startRayPos.x, 0.5f, _startRayPos.z - _bc.size.z * 0.6f);
			//primero se detecta a los demas autos que estan detras o alado a una distancia dependiendo de el auto y velocidad
			
			if (_startRayPos.x < _targetPos){ 
				_direction = Vector3.right; //me fijo a la derecha
			}else{
				_direction = Vector3.left; //me fijo a la izquierda
			}
			
			RaycastHit[] _hits;
			// Any hit between the car and the lane centre counts, whatever its tag. A true result
			// makes Update switch the car back.
			_hits = Physics.RaycastAll(_startRayPos, _direction, Mathf.Abs(_startRayPos.x - _targetPos), m_mask);
			if (_hits.Length > 0){
				foreach (RaycastHit _hit in _hits){
					if (_hit.collider.gameObject != gameObject){ // si no se detecta asi mismo
						// PlayerCar estaba causando que los autos no puedan cambiar de carril para salir al castigo y se queden pegados a la ruta para siempre
							detectar = true;
					}
				}
			}else{
				/// me fijo a los autos que estan a los lados a lo largo de todo el auto
				_startRayPos.x = _targetPos;
				// With the crossing clear, checks along the target lane centre for 1.5 car
				// lengths.
				_hits = Physics.RaycastAll(_startRayPos, Vector3.forward, _bc.size.z * 1.5f, m_mask);
				if (_hits.Length > 0){
					foreach (RaycastHit _hit in _hits){
						if (_hit.collider.gameObject != gameObject){ // si no se detecta asi mismo
							// PlayerCar estaba causando que los autos no puedan cambiar de carril para salir al castigo y se queden pegados a la ruta para siempre
								detectar = true;
						}
					}
				}
				
			}
	
		}

		return detectar;
	}

	/// <summary>
	/// At 60 fps this removes about 3.3% per frame. A deltaTime of 0.5 makes the factor zero.
	/// </summary>
	private void reduceVelocity(float dt){
		velocity *= (1f - dt * 2f);
	}

	/// <summary>
	/// Lane 0, as left by init, gives a target of 0.
	/// </summary>
	public void setVelocity(){
		float _velocity = 0;
		switch (_numeroCarril){
		//carril(velocidad)
		case 1:
			_velocity = 80.0f;
			break;
		case 2:
			_velocity = 100.0f;
			break;
		case 3:
			_velocity = 120.0f;
			break;
		case 4:
			_velocity = 90.0f;
			break;
		}

		// Halved, so lanes 1 to 4 target 40, 50, 60 and 45.
		_velocity /= 2;

		_targetVelocity = _velocity;
		
		// In TwoWay mode lanes 1 and 2 run toward -z. setForward then halves and negates the
		// speed, for example lane 2 gives -25.
		if(_gameMode == eGameMode.TwoWay && _numeroCarril < 3){
			setForward(false);
		}else{
			setForward(true);
		}
	}
	
	/// <summary>
	/// Same as setVelocity, but at a quarter of the lane speed instead of half.
	/// </summary>
	public void setVelocitySpawInicial(){
		float _velocity = 0;
		switch (_numeroCarril){
			//carril(velocidad)
			//los carriles no corresponden a el sentido en el que van a ir manejando
		case 1:
			_velocity = 80.0f;
			break;
		case 2:
			_velocity = 100.0f;
			break;
		case 3:
			_velocity = 120.0f;
			break;
		case 4:
			_velocity = 90.0f;
			break;
		}

		_velocity *= 0.5f;
		_velocity /= 2;

		_targetVelocity = _velocity;
		
		if(_gameMode == eGameMode.TwoWay && _numeroCarril < 3){
			setForward(false);
		}else{
			setForward(true);
		}
	}
	
	public void setCambioCarrilAutomatico(){
		cambioCarrilAutomatico = true;
		cambiarCarrilAutomatico();
	}
	
	/// <summary>
	/// Repeats every 7 seconds until init clears the flag and cancels the Invoke.
	/// </summary>
	private void cambiarCarrilAutomatico(){
		if(cambioCarrilAutomatico){
			Invoke("cambiarCarrilAutomatico", 7);
			cambiarCarril();
		}
	}
	
	/// <summary>
	/// Restarts the 0.5 second delay, so repeated calls give a single lane change.
	/// </summary>
	public void darLugar(){//game controller
		CancelInvoke("cambiarCarril");
		Invoke("cambiarCarril", 0.5f);
	}

	/// <summary>
	/// Swaps only within the pairs 1↔2 and 3↔4, so a car never crosses between the two halves of
	/// the road. Any other lane stays as it is.
	/// </summary>
	private void cambiarCarril(){
		//Transicion Si estoy en un carril Lo mando al otro carril con el numero
		switch (_numeroCarril){
		case 1: //me muevo a 2(der)
			_numeroCarril = _numeroCarril + 1;
			break;
		case 2: //me muevo a 1(izq)
			_numeroCarril = _numeroCarril - 1;
			break;
		case 3: //me muevo a 4(der)
			_numeroCarril = _numeroCarril + 1;
			break;
		case 4: //me muevo a 3(izq)
			_numeroCarril = _numeroCarril - 1;
			break;
		}
		
		_targetPosX = _game.AnchoRoad / _game.CantidadCarriles * _numeroCarril - _desplazamientoCarril;
	}
	
	private void blinkTurnLigths(){
		//el coso blinkea
		_ligthsTimer += Time.deltaTime;
		// Toggles every 0.5 seconds, so the lights blink once a second.
		if(_ligthsTimer > 0.5f){
			_ligthsTimer = 0;
			_blinkTurnLigths = !_blinkTurnLigths;
		}
	}
	
	private void ColorTurnLights(bool pTurn, bool pEmergency, bool pLeft){
		if(pEmergency){
			_lights.TurnLeft.SetActive(_blinkTurnLigths);
			_lights.TurnRight.SetActive(_blinkTurnLigths);
		}else if(pTurn){
			_lights.TurnLeft.SetActive(_blinkTurnLigths && pLeft);
			_lights.TurnRight.SetActive(_blinkTurnLigths && !pLeft);
		}else{
			_lights.TurnLeft.SetActive(false);
			_lights.TurnRight.SetActive(false);
		}
	}
	
	private void ColorBrakeLights(bool pEnabled){
		// At night the brake lights stay on all the time.
		_lights.BrakeLeft.SetActive(pEnabled || _nightMode);
		_lights.BrakeRight.SetActive(pEnabled || _nightMode);
	}
	
	//----------
	// Setter y Getters

	public void setCollision(){
		// Acts only on the first collision. Later calls leave the Rigidbody and timers alone.
		if(!_colision){
			_colision = true;
			if(gameObject.rigidbody == null){
				gameObject.AddComponent<Rigidbody>();
				gameObject.rigidbody.mass = 5000;
			}
			_blinkTurnLigths = false;
			_hornTimer = 0.5f;
			_ligthsTimer = 0;
		}
	}
	
	public bool getCollision(){
		return _colision;
	}

	public void setPlayerCarCollision(){
		_playerCarCollision = true;
	}
	
	public bool getPlayerCarCollision(){
		return _playerCarCollision;
	}

	/// <summary>
	/// setForward(true) leaves _angulo as it is. Only init resets it to 0.
	/// </summary>
	public void setForward(bool pValue){
		_forward = pValue;
		if(!_forward){
			_targetVelocity = -_targetVelocity * 0.5f;
			_angulo = 180;
		}
	}
	
	public bool getForward(){
		return _forward;
	}
	
	public bool getIsActive(){
		return _isActive;
	}
	
	/// <summary>
	/// Always runs init, so activating or deactivating the car resets its position, lane and speed.
	/// </summary>
	public void setIsActive(bool pValue){
		_isActive = pValue;
		init();
	}

	public float getVelocity(){
		return velocity;
	}

	public void setTargetVelocity(float pVelocity){
		_targetVelocity = pVelocity;
	}
	
	public float getTargetVelocity(){
		return _targetVelocity;
	}
	
	/// <summary>
	/// Uses _game and _desplazamientoCarril, so Start must have run first.
	/// </summary>
	public void setNumeroCarril(int pCarril){
		_numeroCarril = pCarril;
		_targetPosX = _game.AnchoRoad / _game.CantidadCarriles * _numeroCarril - _desplazamientoCarril;
	}
	
	[Serializable]
	public class IACarLight{
		public GameObject TurnLeft;
		public GameObject TurnRight;
		public GameObject BrakeLeft;
		public GameObject BrakeRight;
	}

}
