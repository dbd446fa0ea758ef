/*
 * Persistent catalogue of prefabs used to spawn roads, cars and effects. getRandomRoad picks
 * uniformly from the array for the requested road type and returns null for a type with no case.
 * getPlayerCar scans every player car and returns the last one whose CarController reports the
 * requested type, or null when none match.
 */
using UnityEngine;


public class PrefabsList : MonoBehaviour {

	//listas de prefabs publicas
	[SerializeField] GameObject[] RoadsField;
	[SerializeField] GameObject[] RoadsFieldEnd;
	[SerializeField] GameObject[] RoadsConstruction;
	[SerializeField] GameObject[] RoadsBridge;
	[SerializeField] GameObject[] RoadsBridgeEnd;
	[SerializeField] GameObject[] RoadsCity;
	[SerializeField] GameObject[] RoadsPort;
	[SerializeField] GameObject[] PlayerCars;
	[SerializeField] GameObject[] IACars;
	[SerializeField] GameObject SkidMark;
	[SerializeField] GameObject Spark;
	[SerializeField] GameObject CarFlames;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public GameObject[] getIACarsList(){
		return IACars;
	}

	public GameObject getRandomRoad(eRoadType pType){

		int pos;
		GameObject ret = null;

		switch (pType) {
			case eRoadType.RoadField: 
				// The integer Random.Range excludes its upper bound, so every index of the array
				// is reachable.
				pos = Random.Range (0,RoadsField.Length);
				ret = RoadsField[pos];
				break;
			case eRoadType.RoadFieldEnd: 
				pos = Random.Range (0,RoadsFieldEnd.Length);
				ret = RoadsFieldEnd[pos];
				break; 
			case eRoadType.RoadConstruction: 
				pos = Random.Range (0,RoadsConstruction.Length);
				ret = RoadsConstruction[pos];
				break;
			case eRoadType.RoadCity: 
				pos = Random.Range (0,RoadsCity.Length);
				ret = RoadsCity[pos];
				break;
			case eRoadType.RoadBridge: 
				pos = Random.Range (0,RoadsBridge.Length);
				ret = RoadsBridge[pos];
				break;
			case eRoadType.RoadBridgeEnd: 
				pos = Random.Range (0,RoadsBridgeEnd.Length);
				ret = RoadsBridgeEnd[pos];
				break;
			case eRoadType.RoadPort: 
				pos = Random.Range (0,RoadsPort.Length);
				ret = RoadsPort[pos];
				break;
		}
	
		return ret;
	}
	
	public GameObject getPlayerCar(ePlayerCarType pType){

		GameObject ret = null;
		foreach(GameObject carro in PlayerCars){			
			
			// No break, so with duplicate types the later entry wins.
			if(carro.GetComponent<CarController>().getCarType() == pType){
				ret =  carro;
			}
		}
		return ret;
	
	}

	//skidMark
	public GameObject getSkidMark(){
		return SkidMark;
	}

	//spark
	public GameObject getSpark(){
		return Spark;
	}

	//CarFlames
	public GameObject getCarFlames(){
		return CarFlames;
	}
}
