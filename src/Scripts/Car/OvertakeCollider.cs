/*
 * Awards an overtake when an IACar leaves this trigger on the player car, but only if that AI car
 * has not collided and the player exceeds the game's minimum overtake speed.
 */
using UnityEngine;

public class OvertakeCollider : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void OnTriggerExit(Collider other) {

		if(transform.parent.tag == "PlayerCar" && other.gameObject.tag == "IACar")
		{
			Game tmpGame = GameObject.Find("Game").GetComponent<Game>();

			if(!other.gameObject.GetComponent<IACarController>().getCollision() && tmpGame.getPlayerCar().GetComponent<CarController>().speedometer.KPH > tmpGame.getMinVelocityOverTake())
			{
				tmpGame.addOvertake() ; 
			}
		}
	}
}
