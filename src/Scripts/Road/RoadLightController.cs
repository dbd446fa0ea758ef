using UnityEngine;

public class RoadLightController : MonoBehaviour {
	[SerializeField] private float _desplazamiento;
	
	private Game _game ;
	
	// Use this for initialization
	void Start () {
		_game = GameObject.Find("Game").GetComponent<Game>();
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.z < _game.getPlayerCar().transform.position.z)
		{
			// Once the player passes it, the light jumps ahead by _desplazamiento on z, with x and
			// y reset to zero.
			transform.position = new Vector3 (0 , 0 , transform.position.z + _desplazamiento);
		}
	}
}
