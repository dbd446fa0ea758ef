/*
 * Puts the camera at the car's position plus (0, 3, -7) in LateUpdate, so it follows the car after
 * it has moved, and shakes it at random for 0.4 seconds after a collision.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	private Transform _car;
	private Vector3 _offset = new Vector3(0, 3, -7);
	private float _shake;
	private float _shakeTime;

	public void setPlayerCar(Transform pCar)
	{
		_car = pCar;
		init();
	}

	public void init()
	{
		_shakeTime = 0;
		LateUpdate();
	}

	//harder crash, harder shake
	public void setCollision(float pForce)
	{
		// Force 100 gives 0.5 units of shake, and 200 or more is capped at 1.
		_shake = Mathf.Min(pForce * 0.005f, 1f);
		_shakeTime = 0.4f;
	}

	void LateUpdate()
	{
		if (_car == null)
			return;
		Vector3 pos = _car.position + _offset;
		if (_shakeTime > 0)
		{
			_shakeTime -= Time.deltaTime;
			pos += new Vector3(Random.Range(-_shake, _shake), Random.Range(-_shake, _shake), 0);
		}
		transform.position = pos;
	}
}
