/*
 * Fills the end-of-game labels once from the Game object's results, rounding score and distance;
 * doubleCoins changes only the shown coin count, to twice the amount earned.
 */
using UnityEngine;

public class LabelsGuiEndGame : MonoBehaviour
{
	[SerializeField]
	TextMesh _score;
	[SerializeField]
	TextMesh _distance;
	[SerializeField]
	TextMesh _overtakes;
	[SerializeField]
	TextMesh _coins;

	private int _coinsWon;

	void Start()
	{
		Game game = GameObject.Find("Game").GetComponent<Game>();
		_coinsWon = game.getEarnedCoins();
		_score.text = Mathf.RoundToInt(game.getScore()).ToString();
		_distance.text = Mathf.RoundToInt(game.getDistance()).ToString();
		_overtakes.text = game.getOverTakes().ToString();
		_coins.text = _coinsWon.ToString();
	}

	public void doubleCoins()
	{
		_coins.text = (_coinsWon * 2).ToString();
	}
}
