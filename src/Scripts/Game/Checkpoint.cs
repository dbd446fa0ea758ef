/*
 * Counts a checkpoint when the player car leaves the trigger, then logs the timer in debug mode or
 * adds time otherwise. It then moves itself 2000 units further along z, so the same object serves
 * every checkpoint.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

	[SerializeField] private GameObject _cuadros;
	[SerializeField] private TextMesh _texto;

	// Use this for initialization
	void Start () {
		_cuadros.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void OnTriggerEnter(Collider other) {
		
		if(other.gameObject.tag == "PlayerCar")
		{
		}
		
	}
	
	private void OnTriggerExit(Collider other) {
		
		if(other.gameObject.tag == "PlayerCar")
		{
			Game tmpGame = GameObject.Find("Game").GetComponent<Game>();

			tmpGame.addcheckPoint();

			if(tmpGame.GetModoDebug())
			{
				Debug.Log(tmpGame.getTimer());
			}
			else if(other.gameObject.tag == "PlayerCar")
			{
				tmpGame.addTime();

				if(Configuration.Instance.getGameMode() != eGameMode.Race)
				{

				}

			}
						
			this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x , 0 ,this.gameObject.transform.position.z+2000 );
		}
		
	}
}
