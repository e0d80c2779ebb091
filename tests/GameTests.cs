// The game, played through the example's scenes; the engine's state is static, so the tests share one class.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
	/// <summary>
	/// Collects what the game prints after the splash scene is built. Debug.Log and
	/// Application.OpenURL write through the console, so Count can find their lines.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// xUnit makes a new instance for each test and runs the tests of one class one at a time. So
	/// this rebuilds the splash scene and clears the static prefs and time scale before each test's
	/// first behaviour runs.
	/// </summary>
	public GameTests()
	{
		Program.Setup();
		Application.LoadLevel("Splash");
		Engine.Frame();
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
	}

	static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	/// <summary>
	/// Four seconds outlast the splash, which switches to the menu between 3.4 and 3.6 seconds;
	/// then one second runs into Level1.
	/// </summary>
	static void Play() => Run("wait 4", "click Play", "wait 1");
	static T Find<T>() => Object.FindObjectOfType<T>();
	/// <summary>
	/// Only active objects are searched, so anything under a switched-off panel counts as not
	/// shown.
	/// </summary>
	static bool Shown(string name) => Object.FindObjectsOfType<Component>().Any(c => c.gameObject.name == name);
	static Text Text(string name) => Object.FindObjectsOfType<Text>().First(t => t.gameObject.name == name);
	int Count(string line) => output.ToString().Split('\n').Count(l => l == line);

	/// <summary>
	/// Three frames: the first makes the switch at its end, and the second runs Awake, Start and
	/// Update on the new scene.
	/// </summary>
	static void Reload(string scene)
	{
		Application.LoadLevel(scene);
		Run("wait 0.1");
	}

	[Fact]
	public void SplashKeepsScreenAwakeSetsAdsUpAndOpensMenu()
	{
		Screen.sleepTimeout = 0;
		ADXXX_Base.TAG_FOR_CHILDREN = true;
		Run("wait 3.4");
		ADXXX_Base.TAG_FOR_CHILDREN = false;
		Assert.Equal("Splash", Engine.scene);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.True(Find<AdmobAdAgent>().tagForChildrenDirectedTreatment);
		Assert.Contains("set up with ca-app-pub-0000000000000000/BANNER_AD_UNIT_ID and ca-app-pub-0000000000000000/INTERSTITIAL", output.ToString());
		Assert.Equal(1, Count("ads: interstitial requested"));
		Run("wait 0.2");
		Assert.Equal("MenuMain", Engine.scene);
	}

	[Fact]
	public void MenuTogglesEyesLogsSkipsFirstAdOpensPagesAndPlays()
	{
		Run("wait 4");
		Assert.Equal(1, Count("analytics: screen Menu"));
		Assert.Equal(1, Count("Skipping first ad"));
		Assert.Equal(0, Count("ads: interstitial shown"));
		int playing = Object.FindObjectsOfType<Animation>().Count(a => a.isPlaying);
		// Runs frames up to the next multiple of 15, then expects exactly one eye to have started
		// or stopped.
		do
			Engine.Frame();
		while (Time.frameCount % 15 != 0);
		Assert.Equal(1, Math.Abs(Object.FindObjectsOfType<Animation>().Count(a => a.isPlaying) - playing));
		Run("click RateApp", "click MoreGames");
		Assert.Contains("open market://details?id=", output.ToString());
		Assert.Contains("open https://play.google.com/store/apps/dev?id=", output.ToString());
		PlayerPrefs.SetInt("CurrentScore", 50);
		Run("click Play", "wait 0.1");
		Assert.Equal("Level1", Engine.scene);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentScore"));
	}

	[Fact]
	public void RateButtonShowsFromTheSeventhMenuLoadOnceThreeDaysHavePassed()
	{
		PlayerPrefs.SetInt("app_startup", 6);
		// The first menu load runs under the Persian culture's formats; later loads run under the
		// invariant one.
		CultureInfo.CurrentCulture = new CultureInfo("fa-IR");
		Run("wait 4");
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Reload("MenuMain");
		Assert.False(Shown("RateApp"));
		PlayerPrefs.SetString("app_first_start", DateTime.Now.Date.AddDays(-3).ToString());
		// With the first start three days back, the load after this one still hides the button and
		// the one after that shows it, which the test's name counts as the seventh.
		PlayerPrefs.SetInt("app_startup", 5);
		Reload("MenuMain");
		Assert.False(Shown("RateApp"));
		Reload("MenuMain");
		Assert.True(Shown("RateApp"));
		PlayerPrefs.SetString("app_first_start", DateTime.Now.Date.AddDays(-2).ToString());
		Reload("MenuMain");
		Assert.False(Shown("RateApp"));
	}

	[Fact]
	public void LevelWaitsForTheFirstMoveThenWalksAndTurnsByFacing()
	{
		Play();
		Transform player = Find<PlayerLogic>().transform;
		Assert.Equal(0, Time.timeScale);
		Assert.True(player.position == new Vector3(1, 0, 1));
		// Turning makes forward the +x direction. Time stays stopped until the first move, so the
		// first of the 15 frames has a delta of 0. The other 14 frames at 3 units a second give
		// 1.4, taking x from 1 to 2.4.
		Run("turn 1.8", "move 0 1 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.True(player.position == new Vector3(2.4f, 0, 1));
	}

	[Fact]
	public void CoinsScoreTenAndTheLastLoadsTheNextLevelWithTheScore()
	{
		Play();
		GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
		Run("move 1 0 0.3");
		AudioSource sound = Find<PlayerLogic>().GetComponent<AudioSource>();
		Assert.True(sound.isPlaying && sound.clip == Find<PlayerLogic>().clipPickup);
		Assert.False(coins[0].activeSelf || coins[0].transform.Cast<Transform>().Any(m => m.gameObject.activeSelf));
		Assert.True(coins[1].activeSelf);
		Run("wait 1");
		Assert.Equal("10", Text("Coins").text);
		Run("move 1 0 2");
		// Seven coins at 10 each give 70.
		Assert.Equal(70, PlayerPrefs.GetInt("CurrentScore"));
		Assert.StartsWith("Level 2", Text("Level").text);
		Run("wait 2");
		Assert.True(Text("Level").color.a <= 0);
	}

	[Fact]
	public void LightFollowsTheNearestVisibleCoinTurnsRedForAGhostAndFadesBehindWalls()
	{
		Play();
		Light light = Find<PlayerLogic>().playerLight;
		Run("move -1 0 0.2", "wait 1");
		float far = light.intensity;
		Assert.Equal(Color.white, light.color);
		Run("move 1 0 0.2", "wait 1");
		Assert.True(light.intensity > far);
		Run("move 0 1 0.7", "wait 1");
		Assert.Equal(0, light.intensity);
		Run("turn 3.6", "move 0 -1 0.4", "wait 0.5");
		Assert.Equal(Color.red, light.color);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void GhostAheadWarnsChasesAndEndsTheGameWithTheHighscore()
	{
		Play();
		Run("move 1 0 0.3", "move -1 0 0.3", "move 0 1 0.9");
		Assert.Equal(1, Count("vibrate"));
		Run("wait 3");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Find<Logic>().GetComponent<AudioSource>().isPlaying);
		Assert.Equal("Your Score: 10", Text("Score").text);
		Assert.Equal("!!! NEW HIGHSCORE !!!", Text("HighScore").text);
		Assert.Equal(1, Count("ads: interstitial shown"));
		Run("click Retry", "move 0 1 1", "wait 3");
		Assert.Equal("Your Score: 0", Text("Score").text);
		Assert.Equal("Highscore: 10", Text("HighScore").text);
	}

	[Fact]
	public void PauseStopsTimeAndSoundShowingAnAdAtMostOncePerInterval()
	{
		Play();
		Run("move -1 0 0.1", "press Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Shown("ShowGame") && !Shown("Pause"));
		Assert.Equal(1, Count("ads: interstitial shown"));
		Run("click ShowGame");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Assert.True(Shown("Pause") && !Shown("ShowGame"));
		Run("press Pause", "click ShowGame");
		Assert.Equal(1, Count("ads: interstitial shown"));
		Assert.Equal(2, Count("ads: interstitial requested"));
		// Putting the stored ad time five minutes back lets the next pause show an ad again.
		PlayerPrefs.SetString("_ad_time", DateTime.Now.AddMinutes(-5).ToBinary().ToString());
		Run("press Pause");
		Assert.Equal(2, Count("ads: interstitial shown"));
	}

	[Fact]
	public void RetryRestartsTheLevelAndBackToMenuLeavesIt()
	{
		Play();
		Run("move 1 0 0.3", "press Pause", "click Retry", "wait 0.1");
		// The retry rebuilds the level, so all seven coins are back.
		Assert.Equal(7, GameObject.FindGameObjectsWithTag("Coin").Length);
		Assert.True(Find<PlayerLogic>().transform.position == new Vector3(1, 0, 1));
		Run("press Pause", "click BackToMenu");
		Assert.Equal("MenuMain", Engine.scene);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void RadarSwapsTheMarkerOfACoinBeyondSwitchDistanceForOneOnItsEdge()
	{
		Play();
		GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
		Run("move -1 0 0.1");
		Transform radar = Find<Radar>().transform;
		Transform[] near = coins[0].transform.Cast<Transform>().ToArray(), far = coins[6].transform.Cast<Transform>().ToArray();
		// The layer numbers are static, so asking for them here gives the numbers the game got.
		int shown = LayerMask.NameToLayer("Radar"), hidden = LayerMask.NameToLayer("Invisible");
		Assert.Equal(new[] { shown, hidden }, near.Select(m => m.gameObject.layer));
		Assert.Equal(new[] { hidden, shown }, far.Select(m => m.gameObject.layer));
		// The far coin's swapped-in marker sits 3 units out in x, at switchDistance from the
		// radar.
		Assert.True(far[1].position == radar.position + new Vector3(3, 0, 0));
	}

	[Fact]
	public void OnlyTilesWithinThreeOfThePlayerAreRendered()
	{
		Play();
		TileLocation[] tiles = Object.FindObjectsOfType<TileLocation>();
		GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
		// Tiles are found in the order made, row 1 from x 2. So tiles[2] lies at x 4, 3 from the
		// spawn at x 1, and tiles[3] lies at x 5, 4 away.
		Assert.True(tiles[2].GetComponent<Renderer>().enabled && coins[2].GetComponent<Renderer>().enabled);
		Assert.False(tiles[3].GetComponent<Renderer>().enabled || coins[3].GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void MenuPolicySetupGivesTheProductName() => Assert.NotEmpty(MenuPolicySetup.GetProductName());
}
