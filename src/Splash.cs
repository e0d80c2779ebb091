/*
 * Keeps the screen awake, resets the startAd preference to 0, calls AdXXX.Init, then loads
 * MenuMain after 3.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {
	
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PlayerPrefs.SetInt("startAd",0);
		AdXXX.Init();
		StartCoroutine(DelaySplash());
		
	}
	
	IEnumerator DelaySplash() {
		
		yield return new WaitForSeconds(3.5f);
		
        Application.LoadLevel("MenuMain");
	}

}
