using UnityEngine;

public class Ghost : MonoBehaviour {

	public float speed = 2f;
	/// <summary>
	/// 0.75 is compared with a squared distance, so contact is within about 0.87 units.
	/// </summary>
	private const float safeRange = 0.75f;      //touch range, squared as in PlayerLogic
	private Transform player;                   //set once the ghost has seen the player

	public void PlayerVisible () {
		player = FindObjectOfType<PlayerLogic>().transform;
	}

	void Update () {
		if (player == null)
			return;
		transform.LookAt(player);
		transform.position += transform.forward * speed * Time.deltaTime;
		if ((transform.position - player.position).sqrMagnitude < safeRange) {
			// Cleared first, so GameOver is called only once.
			player = null;
			FindObjectOfType<Logic>().GameOver();
		}
	}
}
