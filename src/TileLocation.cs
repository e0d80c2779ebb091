/*
 * Spawns a coin copy at this object's position in Start; SetRendering toggles both renderers and
 * needs that copy to exist.
 */
using UnityEngine;

public class TileLocation : MonoBehaviour {

	public GameObject coin;
	public GameObject powerup;
	GameObject myObj;
	
	void Start () {
		myObj = (GameObject) Instantiate(coin, transform.position, Quaternion.identity);
	}
	
	void Update () {
	}

	public void SetRendering (bool on) {
		GetComponent<Renderer>().enabled = on;
		myObj.GetComponent<Renderer>().enabled = on;
	}
}
