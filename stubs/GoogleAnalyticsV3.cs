// Stand-in for the analytics plug-in: prints the screen that it would log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(string title) => Debug.Log("analytics: screen " + title);
}
