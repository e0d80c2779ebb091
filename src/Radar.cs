/*
 * Finds every object tagged Coin at start and parents two prefab markers to each, ten units below
 * it. Once needUpdate is set, each frame checks every active marker's distance from this object:
 * within switchDistance the marker takes the Radar layer and its twin the Invisible layer; beyond
 * it the twin moves to the range edge toward the marker and the layers swap. Both lists fill in
 * one loop, so index i pairs them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Radar : MonoBehaviour {
	public GameObject[] trackedObjects;
	private List<GameObject> radarObjects;
	public GameObject radarPrefab;
	private List<GameObject> borderObjects;
	public float switchDistance;
	public Transform helpTransform;
	int layerRadar, layerInvisible;
	public bool needUpdate=false;

	void Start () {
		layerRadar = LayerMask.NameToLayer("Radar");
		layerInvisible = LayerMask.NameToLayer("Invisible");
		trackedObjects = GameObject.FindGameObjectsWithTag("Coin");
		CreateRadarObjects();
	}

	public void Update () {
	if (!needUpdate) return;
		for (int i = 0; i < radarObjects.Count; i++) {
			if(!radarObjects[i].activeSelf)continue;
			float dx = radarObjects[i].transform.position.x- this.transform.position.x;
			float dy = radarObjects[i].transform.position.y- this.transform.position.y;
			float dz = radarObjects[i].transform.position.z- this.transform.position.z;
			// Squared distance, compared with switchDistance squared so no square root is needed.
			float dist = dx*dx+dy*dy+dz*dz;
			if(dist> switchDistance*switchDistance){
				// Aiming helpTransform makes its forward the unit direction to the marker; with
				// switchDistance 20 the twin lands 20 units out.
				helpTransform.LookAt(radarObjects[i].transform);
				borderObjects[i].transform.position = this.transform.position + switchDistance*helpTransform.forward;
				borderObjects[i].layer = layerRadar;
				radarObjects[i].layer = layerInvisible;
			}else{				
				borderObjects[i].layer = layerInvisible;
				radarObjects[i].layer = layerRadar;
			}
		}
	}

	void CreateRadarObjects () {
		radarObjects = new List<GameObject>();
		borderObjects = new List<GameObject>();
		foreach(GameObject trackedObject in trackedObjects)
		{
			GameObject newObject = Instantiate(radarPrefab, trackedObject.transform.position - Vector3.up*10, Quaternion.identity) as GameObject;
			newObject.transform.parent = trackedObject.transform;
			radarObjects.Add(newObject);

			GameObject newObjectBorder = Instantiate(radarPrefab, trackedObject.transform.position - Vector3.up*10, Quaternion.identity) as GameObject;
			newObjectBorder.transform.parent = trackedObject.transform;
			borderObjects.Add(newObjectBorder);
		}
	}
}
