/*
 * When the player car first enters this trigger, spawns one random road of the current type at the
 * end point. After the maximum count of roads of one type, it moves on to the next type, and the
 * type after RoadPort wraps to index 0.
 */
using UnityEngine;

public class RoadSpawner : MonoBehaviour {
	[SerializeField] private Transform _end;

	private bool _spawned;

	private void OnTriggerEnter(Collider other) {

		if(!_spawned && other.gameObject.tag == "PlayerCar")
		{
			// Set before spawning, so each segment spawns only one follower.
			_spawned = true;
			Game game = GameObject.Find("Game").GetComponent<Game>();

			//despues de max rutas de un tipo, el tipo siguiente
			int count = game.getRoadCount() + 1;
			if(count > game.getMaxRoadCount())
			{
				count = 1;
				game.setRoadType((eRoadType)(((int)game.getRoadType() + 1) % ((int)eRoadType.RoadPort + 1)));
			}
			game.setRoadCount(count);

			GameObject road = GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getRandomRoad(game.getRoadType());
			Instantiate(road, _end.position, Quaternion.identity);
		}
	}
}
