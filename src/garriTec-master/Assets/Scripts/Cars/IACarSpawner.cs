using UnityEngine;
using System;

public class IACarSpawner : MonoBehaviour {
	
 	[SerializeField]
 	private LayerMask m_mask;
 	
	public IACarSpawnerOptions RaceModeOptions;
	public IACarSpawnerOptions TimeModeOptions;
	private IACarSpawnerOptions _modeOptions;

	private float _anchoCarril = 0;
	private float _desplazamientoCarril = 0;
	
	private bool _modoDebug;
	
	private Game _game;
	private eGameMode _gameMode;
	
	
	//-------------
	// Monobehavior methods
	//-------------
	
	private void Awake () {
	}
	
	private void Start () {
		_game = GameObject.Find("Game").GetComponent<Game>();
		_gameMode = Configuration.Instance.getGameMode();
		if(_gameMode == eGameMode.Race){
			_modeOptions = RaceModeOptions;
		}else{
			_modeOptions = TimeModeOptions;
		}
		_modoDebug = _game.GetModoDebug();
		
		_anchoCarril = _game.AnchoRoad / _game.CantidadCarriles; //primero obtengo el tamaño del una sola carril chiquitito
		_desplazamientoCarril = _game.AnchoRoad / _game.CantidadCarriles/2f; //la mitad del camino es el tamaño de _desplazamientoCarril xq arranca desde la mitad
	}
	
	
	private void Update () {
	}
	
	/// <summary>
	/// Each pass of the player spawns one batch and moves the trigger one road length ahead for the
	/// next batch. In debug mode nothing spawns.
	/// </summary>
	private void OnTriggerEnter(Collider other){
		if (!_modoDebug && other.gameObject.tag =="PlayerCar"){
			SpawnIACars();
			
			transform.position = transform.position + new Vector3(0, 0, _modeOptions.LargoRoad);
		}
	}

	//-------------
	// Spawn methods
	//-------------

	private void SpawnIACars(){
		if(_game == null) {
			_game = GameObject.Find("Game").GetComponent<Game>();
		}
		int _carril;
		GameObject _myIACar = null;
		float _spawnIACarsNumber = 0;
		if(_gameMode == eGameMode.Race){
			_spawnIACarsNumber = _modeOptions.CantidadAutos;
		}else{
			// Outside race mode the count grows by one every 5000 units of z. For example, 6 cars
			// at z 0 and 7 at z 5000.
			_spawnIACarsNumber = Mathf.Floor(_modeOptions.CantidadAutos + transform.position.z*0.0002f);
		}
		for (int i = 0; i < _spawnIACarsNumber; i++){
			// The integer Range excludes its maximum, so lanes run from 1 to CantidadCarriles.
			_carril =  UnityEngine.Random.Range(0, _game.CantidadCarriles) +1;
			
			// Lane centre, the same as the controller's formula. With 16 wide and 4 lanes, lane 3
			// gives 2 + 8 = 10.
			float _posicionIzq = _desplazamientoCarril + (_anchoCarril * (_carril-1)); //le resto una unidad del carril para que sea cero  el inicial -> 0*10+5

			// Spreads the batch evenly over LargoRoad, starting 120 ahead of the trigger.
			float _spawnSpaceZ = (_modeOptions.LargoRoad / _spawnIACarsNumber) * (i);
			//Genero la posicion del auto para lanzarlo
			Vector3 _spawnPosition = new Vector3(_posicionIzq, 0.2f, 120 + transform.position.z + _spawnSpaceZ);

			//pregunto si hay un auto disponible del pull
			_myIACar = _game.getIACar();
			if (_myIACar != null){
				//calcular longitud del auto + distancia minima al adelante
				float _detectDistance = ((BoxCollider)_myIACar.collider).size.z + 100.0f;
				// The ray covers the car length plus 100, centred on the spawn point. Any hit, or
				// an empty pool, skips this slot, so a batch can hold fewer cars than the count.
				Vector3 _startRayPos = new Vector3(_spawnPosition.x, .5f, _spawnPosition.z - (_detectDistance * .50f));
				RaycastHit[] _hits; //This keeps track of our hits
				_hits = Physics.RaycastAll(_startRayPos, Vector3.forward, _detectDistance, m_mask.value); //Cast our rays		
				if (_hits != null && _hits.Length == 0){ // si no hay un auto adelante 
					IACarController _iaCarController = _myIACar.GetComponent<IACarController>();
					// Must come before placing the car, because init resets its local position to
					// zero. setNumeroCarril must come before setVelocity, which reads the lane.
					_iaCarController.setIsActive(true); // activo el carro
					_myIACar.transform.position = _spawnPosition;
					_iaCarController.setNumeroCarril(_carril);
					_iaCarController.setVelocity();
					// Only the second and sixth cars of a batch change lanes on their own.
					if(i == 1 || i == 5){
						_iaCarController.setCambioCarrilAutomatico();
					}
				}
			}

		}
		
	}
	
	//------------
	// Classes
	//------------
	
	[Serializable]
	public class IACarSpawnerOptions{
		public int CantidadAutos;
		public int LargoRoad;
	}

}
