/*
 * Turns touch drag and axis input into player movement: horizontal aim drag yaws the body, and the
 * axes give a move direction in its local frame for CharacterMotor.
 */
using UnityEngine;

public class UserInput : MonoBehaviour {

	CharacterMotor cm;
	Vector3 directionVector = Vector3.zero;
	TouchZone zoneAim;
	Radar radar;
	bool didMove;

	void Start () {
		cm = GetComponent<CharacterMotor>();
		radar = 	GetComponentInChildren<Radar>();
		zoneAim = FindObjectOfType<TouchController>().GetZone("AIM");
		// Time stays frozen until the first nonzero move input in Update restores scale 1 and
		// starts radar updates.
		Time.timeScale = 0;
	}

	void Update () {
		var delta = zoneAim.GetUniDragDelta(TouchCoordSys.Momentary, true); 		
		// The rotation is not scaled by time, so aiming still works while time is frozen.
		transform.Rotate(Vector3.up * delta.x*50);
		directionVector.x = CFInput.GetAxis("Horizontal");
		directionVector.z = CFInput.GetAxis("Vertical");		
		cm.inputMoveDirection = transform.rotation * directionVector;
		if (cm.inputMoveDirection != Vector3.zero) {
			if(!didMove)
				Time.timeScale = 1;
			didMove = true;
			radar.needUpdate = true;
		}
	}
}
