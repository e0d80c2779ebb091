/*
 * Runs one level's session. Start finds the level, player, coins and touch controller in the
 * scene, places the player at the spawn, counts the active coins, and reads the level number and
 * score from PlayerPrefs. Update moves to the next level once that coin count reaches zero,
 * handles pause, fades the level banner and culls distant level content. The Show methods switch
 * panels, time scale, listener volume and touch input together. Score and level pass between
 * scenes only through the CurrentScore and CurrentLevel keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class Logic : MonoBehaviour 
{
	public Text txtCoins;
	public Text txtLevel;
	public Text txtScore;
	public Text txtHighScore;
	public GameObject panelGame;
	public GameObject panelGameOver;
	public GameObject panelLevelCompleted;
	public GameObject panelPause;

	private PlayerLogic player;
	private Level level;
	private int score;
	public int totalCoins;
	private int currentLevel;
	private TouchController touchCtrl;
	private AudioSource audioSrc;
	public AudioClip clipOver;

	private Coin[] coins;
	
	void Start()
	{
		coins = FindObjectsOfType<Coin>();
		level = FindObjectOfType<Level>();
		player = FindObjectOfType<PlayerLogic>();
		touchCtrl = FindObjectOfType<TouchController>();

		player.transform.position = level.playerSpawn;

		// Only coins active at load count toward completion, and CoinCollected decrements this
		// total.
		for(int i = 0; i < coins.Length; i++)
			if(coins[i].gameObject.activeSelf)
				totalCoins++;
		
		// Defaults to 1 when no level is stored, while the score read below defaults to 0.
		currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
		txtLevel.text = "Level " + currentLevel + "\n\nPickup all coins!";
		score = PlayerPrefs.GetInt("CurrentScore");

		audioSrc = gameObject.AddComponent<AudioSource>();
		audioSrc.playOnAwake = false;
		audioSrc.loop = false;
		audioSrc.clip = clipOver;
		audioSrc.volume = 1f;
	}

	void Update()
	{
		// Next Level
		if(totalCoins <= 0)
		{
			// Saves the score and the next level number, then reloads the same Level1 scene, whose
			// Start reads both keys back.
			PlayerPrefs.SetInt("CurrentScore", score);
			PlayerPrefs.SetInt("CurrentLevel", currentLevel + 1);
			Application.LoadLevel("Level1");
			return;
		}

		if(CFInput.GetButtonDown("Pause") && panelGame.activeSelf)
		{
			ShowPause();
			return;
		}

		// Alpha drops 0.5 per second, so a fully opaque banner fades out in about two seconds.
		if(txtLevel.color.a > 0f)
		{
			Color col = txtLevel.color;
			col.a -= Time.deltaTime * 0.5f;
			txtLevel.color = col;
		}

		// Performance Optimization
		if(Time.frameCount % 30 == 0)
		{
			txtCoins.text = score.ToString();
			// Tile x is compared against column j and tile y against row i of the content grid.
			Vector2 playerPos = level.GetTileByWorldPos(player.transform.position.x, player.transform.position.z);
			for(int i = 0; i < level.contentObjs.GetLength(0); i++)
			{
				for(int j = 0; j < level.contentObjs.GetLength(1); j++)
				{
					if(level.contentObjs[i, j] == null)
						continue;

					// Render everything in a 7x7 area around player
					if(Mathf.Abs(playerPos.x - j) > 3 || Mathf.Abs(playerPos.y - i) > 3)
					{
						level.contentObjs[i, j].SetRendering(false);
					}
					else
					{
						level.contentObjs[i, j].SetRendering(true);
					}
				}
			}
		}
	}

	public void GameOver()
	{
		FindObjectOfType<PlayerLogic>().transform.position = new Vector3(0f, -100f, 0f);

		// Every audio source is stopped before the game-over clip plays, and ShowOver leaves the
		// listener volume at 1 so the clip stays audible.
		AudioSource[] audioSrcs = FindObjectsOfType<AudioSource>();
		for(int i = 0; i < audioSrcs.Length; i++)
			audioSrcs[i].Stop();

		audioSrc.Play();

		ShowOver();

		AdXXX.Show(true);
	}

	public void BackToMenu()
	{
		Time.timeScale = 1f;
		AudioListener.volume = 1f;
		Application.LoadLevel("MenuMain");
	}

	public void ShowGame()
	{
		Time.timeScale = 1f;
		AudioListener.volume = 1f;
		panelPause.gameObject.SetActive(false);
		panelGame.gameObject.SetActive(true);
		panelGameOver.gameObject.SetActive(false);
		touchCtrl.EnableController();
	}
	
	public void ShowPause()
	{
		// A time scale of 0 stops deltaTime-driven updates, and ShowGame restores it to 1.
		Time.timeScale = 0f;
		AudioListener.volume = 0f;
		panelGame.gameObject.SetActive(false);
		panelGameOver.gameObject.SetActive(false);
		panelPause.gameObject.SetActive(true);
		touchCtrl.DisableController();
		AdXXX.Show(true);
	}

	public void ShowOver()
	{
		Time.timeScale = 0f;
		AudioListener.volume = 1f;
		panelGame.gameObject.SetActive(false);
		panelGameOver.gameObject.SetActive(true);
		panelPause.gameObject.SetActive(false);

		// Highscore reads 0 when unset, so any positive score counts as a new highscore.
		int highscore = PlayerPrefs.GetInt("Highscore");
		txtScore.text = "Your Score: " + score;
		if(score > highscore)
		{
			txtHighScore.text = "!!! NEW HIGHSCORE !!!";
			PlayerPrefs.SetInt("Highscore", score);
		}
		else
		{
			txtHighScore.text = "Highscore: " + highscore;
		}
		PlayerPrefs.Save();
		touchCtrl.DisableController();
	}

	public void Retry()
	{
		Time.timeScale = 1f;
		AudioListener.volume = 1f;
		// Resetting both keys makes the reloaded scene start a fresh run at level 1 with no score.
		PlayerPrefs.SetInt("CurrentScore", 0);
		PlayerPrefs.SetInt("CurrentLevel", 1);
		Application.LoadLevel("Level1");
	}

	public void CoinCollected()
	{
		AddScore(10);
		totalCoins--;
	}

	public void AddScore(int val)
	{
		score += val;
	}
	

}
