/*
 * Drives the main menu. It logs the screen for analytics and decides whether the rate button shows
 * from the startup count and days since first launch. It randomly toggles eye animations and
 * starts a new run by resetting the stored score and level before loading the first level scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuMain : MonoBehaviour 
{
	private Animation[] eyes;
	public GameObject eyeHolder;
	public Button buttonRate;
	public GoogleAnalyticsV3 googleAn;

	void Awake()
	{
		eyes = eyeHolder.GetComponentsInChildren<Animation>();
		HandleRateButton();
		AdXXX.Show(false);

		googleAn.LogScreen ("Menu");
	}

	void Update()
	{
		// Eyes
		if(Time.frameCount % 15 == 0)
		{
			// Every 15 frames one random eye is picked and switched between playing and stopped.
			int x = Random.Range(0, eyes.Length);
			if(!eyes[x].animation.isPlaying)
			{
				eyes[x].animation.Play();
			}
			else
			{
				eyes[x].animation.Stop();
			}
		}
	}

	public void Play()
	{
		PlayerPrefs.SetInt("CurrentScore", 0);
		PlayerPrefs.SetInt("CurrentLevel", 1);
		Application.LoadLevel("Level1");
	}

	private void HandleRateButton()
	{
		// Check App startups
		PlayerPrefs.SetInt ("app_startup", PlayerPrefs.GetInt ("app_startup") + 1);

		// Check first App Start
		if(!PlayerPrefs.HasKey("app_first_start"))
			PlayerPrefs.SetString("app_first_start", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));

		// The date is written and parsed with the invariant culture, so it round-trips whatever
		// the device locale.
		System.DateTime app_first_touch = System.DateTime.Parse (PlayerPrefs.GetString ("app_first_start"), System.Globalization.CultureInfo.InvariantCulture);
		double app_days = (System.DateTime.Now - app_first_touch).Days;

		// The button appears only after 7 or more startups and at least 3 whole days since the
		// first launch.
		if (PlayerPrefs.GetInt("app_startup") >= 7 && app_days >= 3) 
		{
			buttonRate.gameObject.SetActive(true);
		} 
		else
		{
			buttonRate.gameObject.SetActive(false);
		}
	}

	public void RateApp()
	{
		Application.OpenURL("market://details?id=com.pelvarel.FPSMan");
	}

	public void MoreGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
	}
}
