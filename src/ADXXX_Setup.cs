/*
 * Configures the AdMob wrapper with one banner and one interstitial unit ID, each picked at random
 * from its array, after copying the children-directed tag onto an AdmobAdAgent if the scene has
 * one.
 */
using UnityEngine;

public class ADXXX_Setup : MonoBehaviour
{
    public static bool AD_TEST = false;

    public static void Setup()
    {
        string[] BANNER_ADS = {
			"ca-app-pub-0000000000000000/BANNER_AD_UNIT_ID"
        };
        string[] INTER_ADS = {
			"ca-app-pub-0000000000000000/INTERSTITIAL_AD_UNIT_ID"
        };
        AdmobAdAgent adAgent = FindObjectOfType<AdmobAdAgent>();
        if (adAgent != null)
        {
            adAgent.tagForChildrenDirectedTreatment = ADXXX_Base.GetTagForChildren();
        }
        AdmobAd.Instance().Init(BANNER_ADS[Random.Range(0, BANNER_ADS.Length)], INTER_ADS[Random.Range(0, INTER_ADS.Length)]);
    }
}
