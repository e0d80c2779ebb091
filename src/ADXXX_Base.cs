/*
 * Static front for interstitial ads: Init runs ADXXX_Setup.Setup, and Preload and Show pass to the
 * shared AdmobAd instance. SaveTime stores the current local time in PlayerPrefs under "_ad_time"
 * as DateTime.ToBinary text, which LoadTime reads back to give the seconds elapsed since.
 */
using UnityEngine;

public class ADXXX_Base : MonoBehaviour
{
    public static bool TAG_FOR_CHILDREN = false;

    public static void Init()
    {
        ADXXX_Setup.Setup();
    }

    public static void Preload()
    {
        AdmobAd.Instance().LoadInterstitialAd();
    }

    public static void Show()
    {
        AdmobAd.Instance().ShowInterstitialAd();
    }

    public static void SaveTime()
    {
        PlayerPrefs.SetString("_ad_time", System.DateTime.Now.ToBinary().ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    // Seconds since the stored ad time.
    public static double LoadTime()
    {
        return (System.DateTime.Now - System.DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("_ad_time"), System.Globalization.CultureInfo.InvariantCulture))).TotalSeconds;
    }

    public static bool GetTagForChildren()
    {
        return TAG_FOR_CHILDREN;
    }
}
