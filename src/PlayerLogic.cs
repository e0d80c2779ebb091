/*
 * Each frame, drives the player's light and sounds from nearby objects on the Item and Enemy
 * layers. Update collects touched coins and powerups, tints and dims the light by the closest
 * visible object, and warns when an enemy lies straight ahead.
 */
using UnityEngine;

public class PlayerLogic : MonoBehaviour {

	public Light playerLight;
	public AudioClip clipPickup, clipDanger;
	private AudioSource audioSrc, audioDngr;
	private LayerMask highlightMask;
	private Color startupColor;
	private Logic logic;
	
	private float normalRange = 4.5f;   //bright range
	/// <summary>
	/// Compared against squared distance, so the touch radius is about 0.87 units.
	/// </summary>
	private const float safeRange = 0.75f;      //touch range
	float startIntensity = 4f; 

	Color currentColor = Color.yellow;

	void Awake () {
		logic = FindObjectOfType<Logic>();
		highlightMask = (1 << LayerMask.NameToLayer("Item")) | 
			(1 << LayerMask.NameToLayer("Enemy"));
		startupColor = playerLight.color;
		audioSrc = gameObject.AddComponent<AudioSource>();
		audioDngr = gameObject.AddComponent<AudioSource>();
		audioSrc.playOnAwake = false;
		audioDngr.playOnAwake = false;
		playerLight.intensity = normalRange;

	}

	void Update () {
		Collider[] coll = Physics.OverlapSphere(transform.position, 
			normalRange, highlightMask);

		float closest = float.MaxValue;
		Vector3 pos;
		RaycastHit rayHit;

		for (int i = 0; i < coll.Length; i++) {
			float distance = (transform.position - coll[i].transform.position).sqrMagnitude;
		
			if (distance < safeRange ) {
				if (coll[i].CompareTag( "Coin") || coll[i].CompareTag( "Powerup")) {
					playerLight.intensity = startIntensity * 0.6f;
					coll[i].GetComponent<MapMarker>().hide();
					coll[i].gameObject.SetActive(false);
					audioSrc.playOnAwake = false;
					audioSrc.volume = 0.5f;
					audioSrc.clip = clipPickup;
					audioSrc.Play();
					logic.CoinCollected();
					continue;
				}
			}
			pos = transform.position;
			// The sight line starts one unit above the target's height at the player's position,
			// and counts only if the target itself is hit first.
			pos.y = coll[i].transform.position.y + 1;
			if (distance < closest && 
				Physics.Linecast(pos, coll[i].transform.position, out rayHit) &&
				rayHit.transform == coll[i].transform) {
				closest = distance;
				if (coll[i].CompareTag( "Enemy")) {
					currentColor = Color.red;
					// An enemy ends the scan, so a later item cannot turn the light back.
					break;
				} else {
					currentColor = startupColor;
				}
			} 
		}
		
		if (Physics.Raycast(transform.position + Vector3.up, transform.forward, out rayHit, 4) && rayHit.collider != null) {
			if (rayHit.collider.CompareTag( "Enemy")) {
				Ghost enemyRunning = rayHit.collider.GetComponent<Ghost>();
				if (enemyRunning != null) {
					enemyRunning.PlayerVisible();
				}
				// Vibration and the danger clip start only when the previous clip has finished.
				if (!audioDngr.isPlaying) {
					audioDngr.volume = 1;
					audioDngr.clip = clipDanger;
					audioDngr.Play();
					Handheld.Vibrate();
				}
			}
		} 

		float targetIntensity = 0;
		if (closest < normalRange*normalRange) {
			// Falls off linearly with squared distance: 0 gives 4, and 10.125 (half of 20.25)
			// gives 2. With nothing visible, closest stays MaxValue and the target is 0.
			targetIntensity = startIntensity * (1 - (closest / (normalRange*normalRange)));
		}

		Color targetColor = playerLight.color;
		// Each channel moves at most 4 units per second toward currentColor.
		targetColor.r = Mathf.MoveTowards(targetColor.r, currentColor.r, Time.deltaTime * 4f);
		targetColor.g = Mathf.MoveTowards(targetColor.g, currentColor.g, Time.deltaTime * 4f);
		targetColor.b = Mathf.MoveTowards(targetColor.b, currentColor.b, Time.deltaTime * 4f);
		playerLight.color = targetColor;


		playerLight.intensity = Mathf.MoveTowards(playerLight.intensity, targetIntensity, 
			Time.deltaTime * 4f);



	}
}
