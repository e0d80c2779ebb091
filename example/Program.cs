// The start: plays the engine's part. It lays out, as the editor would, the three scenes that the scripts
// load by name, loads "Splash", then runs the commands read from standard input, one a line, and prints
// after each one line of what the screen shows.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	// '#' a wall, '.' a tile with its coin, ' ' bare floor, 'P' the player's spawn, 'G' a ghost; x is the
	// column and z the row.
	static readonly string[] maze = {
		"##########",
		"#P.......#",
		"# ########",
		"# #",
		"# #",
		"# #",
		"# #",
		"# #",
		"#G#",
		"###",
	};

	public static void Main()
	{
		Setup();
		Application.LoadLevel("Splash");
		// LoadLevel only records the name, and the scene is built at the end of this frame;
		// without this frame the first command would run in an empty scene.
		Engine.Frame();
		for (string line; (line = Console.ReadLine()) != null;)
		{
			Run(line);
			Console.WriteLine(Show());
		}
	}

	public static void Setup()
	{
		// Engine.Frame runs each entry when its name is asked for. Objects join the scene in the
		// order made here, and that is the order in which their behaviours are called and found.
		Engine.scenes["Splash"] = () => { Add<Splash>("Splash"); Add<AdmobAdAgent>("Ads"); };
		Engine.scenes["MenuMain"] = BuildMenu;
		Engine.scenes["Level1"] = BuildLevel;
	}

	static void BuildMenu()
	{
		GameObject eyes = new GameObject("Eyes");
		for (int i = 0; i < 3; i++)
			Add<Animation>("Eye", eyes);
		MenuMain menu = Add<MenuMain>("Menu");
		menu.eyeHolder = eyes;
		menu.buttonRate = Add<Button>("RateApp");
		menu.googleAn = Add<GoogleAnalyticsV3>("Analytics");
		// These two buttons feed no field. The click command calls the method of that name on
		// every active behaviour, and Show lists buttons by object name.
		Add<Button>("Play");
		Add<Button>("MoreGames");
	}

	static void BuildLevel()
	{
		// The coin is built once and taken out of the scene, so it gets no frames and is never
		// found; every tile holds it. Layer numbers are kept across scene loads, so a reload gives
		// the same numbers.
		GameObject coin = Prefab(Body("Coin", "Coin", LayerMask.NameToLayer("Item"), 0.3f, Vector3.zero));
		coin.AddComponent<Coin>();
		coin.AddComponent<MapMarker>();
		coin.AddComponent<Renderer>();
		GameObject marker = Prefab(new GameObject("Marker"));
		Level level = Add<Level>("Level");
		for (int z = 0; z < maze.Length; z++)
			for (int x = 0; x < maze[z].Length; x++)
			{
				// A tile size of 1 puts each cell at (column, 0, row). The 'P' in row 1, column 1
				// gives the spawn (1, 0, 1), and that row's seven dots give tiles at x 2 to 8.
				Vector3 at = new Vector3(x, 0, z);
				if (maze[z][x] == '#')
					Body("Wall", "Untagged", 0, 0.8f, at + Vector3.up * 0.5f);
				else if (maze[z][x] == 'G')
					Body("Ghost", "Enemy", LayerMask.NameToLayer("Enemy"), 0.5f, at + Vector3.up).AddComponent<Ghost>();
				else if (maze[z][x] == 'P')
					level.playerSpawn = at;
				else if (maze[z][x] == '.')
				{
					TileLocation tile = Add<TileLocation>("Tile");
					tile.transform.position = at;
					tile.coin = coin;
					tile.gameObject.AddComponent<Renderer>();
				}
			}

		// The pause and game-over panels are switched off below, and an object under an inactive
		// parent is not active. So their buttons and texts stay out of searches and out of Show
		// until a panel is switched on.
		GameObject game = new GameObject("GamePanel"), over = new GameObject("GameOverPanel"), pause = new GameObject("PausePanel");
		Logic logic = Add<Logic>("Logic");
		logic.panelGame = game;
		logic.panelGameOver = over;
		logic.panelPause = pause;
		logic.txtCoins = Add<Text>("Coins", game);
		logic.txtLevel = Add<Text>("Level", game);
		logic.txtScore = Add<Text>("Score", over);
		logic.txtHighScore = Add<Text>("HighScore", over);
		logic.clipOver = new AudioClip { length = 2 };
		Add<Button>("Pause", game);
		Add<Button>("ShowGame", pause);
		foreach (GameObject panel in new[] { pause, over })
		{
			Add<Button>("Retry", panel);
			Add<Button>("BackToMenu", panel);
			panel.SetActive(false);
		}
		Add<TouchController>("Touch");

		GameObject player = new GameObject("Player");
		PlayerLogic playerLogic = player.AddComponent<PlayerLogic>();
		playerLogic.playerLight = player.AddComponent<Light>();
		playerLogic.clipPickup = new AudioClip { length = 0.5f };
		playerLogic.clipDanger = new AudioClip { length = 2 };
		player.AddComponent<UserInput>();
		player.AddComponent<CharacterMotor>();
		// The radar lies under the maze, level with the markers, and turns itself to find their direction.
		Radar radar = Add<Radar>("Radar", player);
		radar.transform.position = Vector3.up * -10;
		radar.radarPrefab = marker;
		radar.switchDistance = 3;
		radar.helpTransform = radar.transform;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent?.transform;
		return o.AddComponent<T>();
	}

	static GameObject Body(string name, string tag, int layer, float radius, Vector3 at)
	{
		Collider body = Add<Collider>(name);
		body.radius = radius;
		body.gameObject.tag = tag;
		body.gameObject.layer = layer;
		body.transform.position = at;
		return body.gameObject;
	}

	// A prefab stays out of the scene.
	static GameObject Prefab(GameObject o)
	{
		Engine.objects.Remove(o);
		return o;
	}

	public static void Run(string command)
	{
		string[] word = command.Split(' ');
		// Numbers parse in the invariant culture, so 0.5 reads the same whatever the current
		// culture is; a missing or malformed word throws.
		Func<int, float> number = i => float.Parse(word[i], CultureInfo.InvariantCulture);
		switch (word[0])
		{
			case "wait":
				Frames(number(1));
				break;
			// The axes hold for the whole stretch and are cleared after it, so later frames read
			// 0: move 1 0 0.3 gives 9 frames with Horizontal at 1.
			case "move":
				CFInput.axes["Horizontal"] = number(1);
				CFInput.axes["Vertical"] = number(2);
				Frames(number(3));
				CFInput.axes.Clear();
				break;
			case "turn":
				// The zone hands out its drag once and then zeroes it, so a turn acts on this one
				// frame only.
				Object.FindObjectOfType<TouchController>().GetZone("AIM").drag.x = number(1);
				Engine.Frame();
				break;
			case "press":
				CFInput.buttonsDown.Add(word[1]);
				Engine.Frame();
				CFInput.buttonsDown.Clear();
				break;
			case "click":
				// Every active behaviour with a public method of this name gets the call, with no
				// arguments; a name that no behaviour has does nothing.
				foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
					b.GetType().GetMethod(word[1])?.Invoke(b, null);
				Engine.Frame();
				break;
		}
	}

	static void Frames(float seconds)
	{
		// At 30 frames a second, rounded: 0.1 gives 3 frames and 3.4 gives 102.
		for (int i = 0; i < Math.Round(seconds * 30); i++)
			Engine.Frame();
	}

	public static string Show()
	{
		string line = Engine.scene + " time " + Time.timeScale;
		PlayerLogic player = Object.FindObjectOfType<PlayerLogic>();
		if (player != null)
			line += " at " + player.transform.position + " light " + player.playerLight.intensity.ToString("0.00") + " " + player.playerLight.color;
		// Texts that are fully transparent or empty are left out, and line breaks are flattened so
		// that each command prints one line.
		foreach (Text text in Object.FindObjectsOfType<Text>())
			if (text.color.a > 0 && text.text != "")
				line += " | " + text.text.Replace("\n", " ");
		foreach (Button button in Object.FindObjectsOfType<Button>())
			line += " [" + button.gameObject.name + "]";
		return line;
	}
}
