using UnityEngine;

public class MapMarker : MonoBehaviour {

	// Hides the radar markers that Radar makes as children of this coin, so that Radar passes them over.
	public void hide () {
		foreach (Transform marker in transform)
			marker.gameObject.SetActive(false);
	}
}
