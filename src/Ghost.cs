using UnityEngine;

public class Ghost : MonoBehaviour {

	public float speed = 2f;
	private const float safeRange = 0.75f;      //touch range, squared as in PlayerLogic
	bool running;

	public void PlayerVisible () {
		running = true;
	}

	void Update () {
		if (!running)
			return;
		Transform player = FindObjectOfType<PlayerLogic>().transform;
		transform.LookAt(player);
		transform.position += transform.forward * speed * Time.deltaTime;
		if ((transform.position - player.position).sqrMagnitude < safeRange) {
			running = false;
			FindObjectOfType<Logic>().GameOver();
		}
	}
}
