// Stand-in for the AdMob plug-in: prints what the SDK would do on the phone.
using UnityEngine;

public class AdmobAd
{
	static AdmobAd instance = new AdmobAd();
	bool loaded;

	public static AdmobAd Instance() => instance;
	public void Init(string bannerId, string interstitialId) => Debug.Log("ads: set up with " + bannerId + " and " + interstitialId);

	public void LoadInterstitialAd()
	{
		loaded = true;
		Debug.Log("ads: interstitial requested");
	}

	public void ShowInterstitialAd()
	{
		if (loaded)
			Debug.Log("ads: interstitial shown");
		loaded = false;
	}
}

public class AdmobAdAgent : MonoBehaviour
{
	public bool tagForChildrenDirectedTreatment;
}
