using UnityEngine;

public class RoadDestroyer : MonoBehaviour {
	[SerializeField] private Transform _limit;

	private Game _game;

	// Use this for initialization
	void Start () {
		_game = GameObject.Find("Game").GetComponent<Game>();
	
	}
	
	// Update is called once per frame
	void Update () {

		// Destroys this road piece once its limit is more than 200 units behind the player.
		if(_limit.transform.position.z < _game.getPlayerCar().transform.position.z - 200)
		{
			Destroy(transform.gameObject);
		}
	}
}
