// The host: plays Unity's part for the game's scripts. It registers the two scenes, names layer 8
// "Coins", loads the menu and turns each typed command into frames and input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	// On-screen buttons held down (Left, Right): their down and up handlers, as an event trigger binds them.
	public static readonly Dictionary<string, (Action down, Action up)> holds = new Dictionary<string, (Action, Action)>();

	public static void Main(string[] args)
	{
		// With no argument, prefs are read from and written to PlayerPrefs.txt, a path relative to
		// the working directory.
		Start(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
		string line;
		// Reading stops at the end of input, or once a script calls Application.Quit, which sets
		// Engine.quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Command(line);
	}

	/// <summary>Loads the menu with the prefs of the given file (none: in memory only).</summary>
	public static void Start(string prefsFile)
	{
		// Prefs load before the scene is built, so the menu's scripts see the saved values from
		// their first Awake and Start.
		PlayerPrefs.Load(prefsFile);
		Engine.Reset();
		// Layer 8 is named before any scene is built because the gameplay rooms look up the
		// "Coins" layer by name while they are made. Without this name, NameToLayer would give -1.
		LayerMask.names[8] = "Coins";
		// Clearing first keeps MainMenu at index 0 and GamePlay at index 1 when Start is called
		// again.
		Engine.scenes.Clear();
		Engine.scenes.Add(("MainMenu", Scenes.Menu));
		Engine.scenes.Add(("GamePlay", Scenes.GamePlay));
		Engine.LoadScene(0);
		// One frame runs the Start of every active script, so the menu is ready before the first
		// command.
		Run(1);
	}

	public static void Command(string line)
	{
		Action action = null;
		try
		{
			// All arguments are parsed here, before anything runs, so a malformed command runs
			// nothing. An unknown key name throws ArgumentException, a bad number throws
			// FormatException and a missing word throws IndexOutOfRangeException. Each of these
			// ends in the same "unknown command" line as an unknown verb.
			action = Parse(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
		}
		if (action == null)
			Engine.Log("unknown command: " + line);
		else
			action();
	}

	static Action Parse(string[] words)
	{
		// A blank line gives no words, so it falls through to the null at the end.
		switch (words.Length > 0 ? words[0] : "")
		{
			case "click":
				return () => Click(words.Length > 1 ? words[1] : null);
			case "key":
				var key = Enum.Parse<KeyCode>(words[1]);
				// For example, "key Space 3" presses Space for three frames; the frame count
				// defaults to one.
				int keyFrames = words.Length > 2 ? int.Parse(words[2]) : 1;
				return () => Key(key, keyFrames);
			case "hold":
				int holdFrames = int.Parse(words[2]);
				return () => Hold(words[1], holdFrames);
			case "tilt":
				// The invariant culture reads "0.5" the same way whatever the machine's locale.
				var tilt = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
				int tiltFrames = int.Parse(words[3]);
				return () =>
				{
					Input.acceleration = tilt;
					Run(tiltFrames);
					// The tilt lasts only these frames; after them the device reads as level
					// again.
					Input.acceleration = Vector3.zero;
				};
			case "run":
				int frames = int.Parse(words[1]);
				return () => Run(frames);
			case "show":
				return Show;
		}
		return null;
	}

	public static void Run(int frames)
	{
		// Stops early once the game has quit, so a long run after Application.Quit steps no
		// further frames.
		for (int i = 0; i < frames && !Engine.quit; i++)
			Engine.Step();
	}

	/// <summary>A tap: one frame with the mouse button down, then the button's click on release.</summary>
	static void Click(string name)
	{
		Button button = name == null ? null : GameObject.Find(name)?.GetComponent<Button>();
		// Find sees only active objects, so a button on a hidden panel is reported as not shown. A
		// click with no name just taps the screen and presses no button.
		if (name != null && (button == null || !button.interactable))
		{
			Engine.Log(name + (button == null ? ": no such button shown" : ": not interactable"));
			return;
		}
		Input.mouseDown = true;
		Run(1);
		Input.mouseDown = false;
		// The click fires after the release frame, and one more frame lets the scripts react to
		// it.
		button?.onClick?.Invoke();
		Run(1);
	}

	static void Key(KeyCode key, int frames)
	{
		// Down lasts only the first frame, while held lasts them all. "key Space 3" gives one
		// frame with both, then two frames with held alone. With a count of one, Run(0) steps
		// nothing.
		Input.held.Add(key);
		Input.down.Add(key);
		Run(1);
		Input.down.Clear();
		Run(frames - 1);
		Input.held.Remove(key);
	}

	static void Hold(string name, int frames)
	{
		// This needs both a registered handler pair and an active object of that name, so holding
		// Left on the menu is refused.
		if (!holds.TryGetValue(name, out var handlers) || GameObject.Find(name) == null)
		{
			Engine.Log(name + ": no such button shown");
			return;
		}
		// The down handler runs, the frames pass with the button held, and the up handler runs
		// last.
		handlers.down();
		Run(frames);
		handlers.up();
	}

	static void Show()
	{
		Action<string> log = Engine.Log;
		log("scene: " + Engine.sceneName);
		if (Engine.sceneName == "MainMenu")
			log("panels: " + string.Join(", ", GameObject.Find("MenuManager").GetComponent<MainMenuManager>().MenuPanels.Where(p => p.activeSelf).Select(p => p.name)));
		foreach (var o in Engine.Objects)
		{
			if (o.GetComponent<Text>() != null)
				log(o.name + ": " + o.GetComponent<Text>().text);
			if (o.GetComponent<Button>() != null)
				log($"button {o.name}: {(o.GetComponent<Button>().interactable ? "interactable" : "not interactable")}, sprite {o.GetComponent<Image>().sprite?.name}");
		}
		if (Engine.sceneName == "GamePlay")
		{
			PlayerController player = GameObject.Find("Player").GetComponent<PlayerController>();
			GamePlayManager game = GameObject.Find("GamePlayManager").GetComponent<GamePlayManager>();
			Vector3 at = player.transform.position;
			log($"car {at} Speed {player.Speed} MaxSpeed {player.MaxSpeed} tag {player.tag} active car {player.ActiveCar?.name}");
			log($"TimeLeft {game.TimeLeft:0.##} CoinsCount {game.CoinsCount} carHits {PlayerController.carHits} checkpoint z {player.CubeTimeReset.position.z}");
			log("rooms: " + string.Join(", ", player.GetComponent<GroundController>().currentRooms.Select(r => $"{r.name} z {r.transform.position.z:0.#}")));
			foreach (var o in Engine.Objects)
			{
				if (o.GetComponent<Roadswip>() != null)
					log($"road block {o.name} z {o.transform.position.z}");
				if (o.GetComponent<trafficCar>() != null)
					log($"traffic {o.transform.position}");
				// Lists only pickups within 100 units of the car, each by its tag, such as Coins
				// or Magnet.
				if (o.GetComponent<CoinsTrigger>() != null && Vector3.Distance(o.transform.position, at) < 100)
					log($"{o.tag} {o.transform.position}");
			}
		}
		log("prefs: " + string.Join(" ", PlayerPrefs.All.Select(p => p.Key + "=" + p.Value)));
	}
}
