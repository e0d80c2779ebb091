/*
 * Gates interstitial ads: Init resets the PlayerPrefs flags and may enable preloading; Show can
 * skip the first request, preloads when enabled, and shows only once ADXXX_Base.LoadTime reaches
 * AD_INTERVAL, then rerolls the interval.
 */
using UnityEngine;

public class AdXXX : MonoBehaviour
{
    /// <summary>
    /// Integer Random.Range excludes its maximum, so this yields 180, 240 or 300.
    /// </summary>
    private static int AD_INTERVAL = Random.Range(3, 6) * 60; //seconds
    private static bool TRY_PRELOAD = false;

    public static void Init(bool initPreload = true)
    {
        ADXXX_Base.Init();

        PlayerPrefs.SetString("_ad_time", System.DateTime.Now.AddDays(-1).ToBinary().ToString(System.Globalization.CultureInfo.InvariantCulture));

        PlayerPrefs.SetInt("_ad_preload", 0); //1 is have preload
        PlayerPrefs.SetInt("_ad_first", 1);

        if (initPreload)
        {
            TRY_PRELOAD = true;
            Preload();
        }
    }

    public static void Preload()
    {
        if (PlayerPrefs.GetInt("_ad_preload") <= 0)
        {
            ADXXX_Base.Preload();
            PlayerPrefs.SetInt("_ad_preload", 1);
        }
    }

    public static bool CanShowAd()
    {
        return ADXXX_Base.LoadTime() >= AD_INTERVAL;
    }

    public static void Show(bool showFirst = true)
    {
        // With showFirst false, the first call after Init only clears the flag, so later calls go
        // on to the interval check.
        if (!showFirst && PlayerPrefs.GetInt("_ad_first") == 1)
        {
            Debug.Log("Skipping first ad");
            PlayerPrefs.SetInt("_ad_first", 0);
            return;
        }

        if (TRY_PRELOAD) {
            Preload();
        }

        if (CanShowAd())
        {
            ADXXX_Base.SaveTime();

            ADXXX_Base.Show();
            // Clearing the flag lets the next Preload request a new ad.
            PlayerPrefs.SetInt("_ad_preload", 0); //load next ad
            AD_INTERVAL = Random.Range(3, 6) * 60; //seconds
        }
    }
}
