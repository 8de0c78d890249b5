// The two scenes, built in code the way the editor's scene files wire them: fields set as the
// inspector serializes them, prefabs under an inactive holder, blank sprites and clips as placeholder art.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
	/// <summary>
	/// Every object sits at height 0 in its parent's space, and with no parent it is a root object.
	/// SetActive comes after parenting, so being active in the hierarchy already takes the parent
	/// into account.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, 0, z);
		go.SetActive(active);
		return go;
	}

	static void Set(object target, string field, object value)
	{
		// Sets public and private instance fields alike. A name with no matching field makes
		// GetField return null, and SetValue then throws.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>Adds the component with its fields given as name, value pairs.</summary>
	static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
	{
		T component = go.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2)
			Set(component, (string)fields[i], fields[i + 1]);
		return component;
	}

	static Button MakeButton(string name, GameObject parent, Action click)
	{
		var go = Make(name, parent);
		// Each button carries an Image because Host.Show reads the button's sprite from it.
		go.AddComponent<Image>();
		return Add<Button>(go, "onClick", click);
	}

	/// <summary>
	/// An empty string gives no names, so a panel with nothing listed gets no buttons or texts.
	/// </summary>
	static string[] Names(string names) => names.Split(' ', StringSplitOptions.RemoveEmptyEntries);

	public static void Menu()
	{
		var canvas = Make("Canvas");
		// Only MainPanel, at index 0, starts active; the other six panels stay hidden until the
		// menu shows them.
		GameObject[] panels = Names("MainPanel SelectionPanel LoadingPanel SettingsPanel CreditsPanel QuitPanel ShopPanel").Select((n, i) => Make(n, canvas, active: i == 0)).ToArray();
		var manager = Make("MenuManager");
		var menu = Add<MainMenuManager>(manager, "MenuPanels", panels, "Source", manager.AddComponent<AudioSource>(), "ButtonClick", new AudioClip { name = "ButtonClick" });
		// These two arrays run parallel to panels: entry i lists the buttons, then the texts, of
		// panel i. So "Yes No" lands on QuitPanel at index 5, and the price texts land on
		// ShopPanel at index 6.
		string[] panelButtons = { "PlayMode1 PlayMode2 PlayMode3 PlayMode4 Settings Credits Shop", "PlayCalled Back", "", "Sounds Missions Controls CloseSettings", "", "Yes No", "Coins1 Coins2 Coins3 Back" };
		string[] panelTexts = { "MainCoins MainXP MainGems", "SelectionCoins SelectionXP SelectionGems CarName", "", "", "", "", "ShopCoins ShopXp ShopGems PriceAcc PriceMaxSpeed PriceTurbo" };
		var buttons = new Dictionary<string, Button>();
		for (int i = 0; i < panels.Length; i++)
		{
			foreach (var n in Names(panelButtons[i]))
				buttons[n] = MakeButton(n, panels[i], () => menu.MainButtonCLick(n));
			foreach (var n in Names(panelTexts[i]))
				Set(menu, n, Add<Text>(Make(n, panels[i])));
		}
		foreach (var n in Names("AccSlider MaxSpeedSlider TurboSlider"))
			Set(menu, n, Add<Slider>(Make(n, panels[6])));
		foreach (var n in Names("SoundOn SoundOff Mission1 Mission2"))
			Set(menu, n, new Sprite { name = n });
		foreach (var n in Names("Sounds Missions Controls"))
			Set(menu, n + "Btn", buttons[n]);
		GameObject LockText(string name)
		{
			var text = Make(name, panels[0]);
			Add<Text>(text, "text", "Locked");
			return text;
		}
		// The two lockable mode buttons, and their "Locked" labels on MainPanel, are handed to
		// LockScript on the manager.
		Add<LockScript>(manager, "PlayMode2", buttons["PlayMode2"], "PlayMode3", buttons["PlayMode3"], "TextMode2", LockText("TextMode2"), "TextMode3", LockText("TextMode3"));
	}

	public static void GamePlay()
	{
		// Objects under this inactive holder are inactive in the hierarchy. Their scripts never
		// wake or update, and Find and the collision checks skip them. Only their copies made by
		// Instantiate, which are placed at the root, take part in the game.
		var prefabs = Make("Prefabs", active: false);
		var hud = Make("HUD");

		// The car starts on the middle lane at x -209, between the lanes at -213 and -205.
		var player = Make("Player", x: -209);
		player.tag = "Player";
		Add<Collider>(player, "size", new Vector3(2, 2, 4));
		// The checkpoint lies 2000 ahead, and its 40-wide box spans all three lanes.
		var checkpoint = Make("Checkpoint", x: -209, z: 2000);
		Add<Collider>(checkpoint, "size", new Vector3(40, 10, 1));
		var notice = Make("TimeResetNotice", hud);
		notice.AddComponent<Animation>();
		Add<CubeTrigger>(checkpoint, "TimeResestNotif", notice);
		var controller = Add<PlayerController>(player,
			"Cars", Enumerable.Range(1, 5).Select(i => Make("Car" + i, player)).ToArray(),
			"PlayerParticles", Names("MagnetEffect TurboEffect ShieldEffect").Select(n => Make(n, player, active: false)).ToArray(),
			"BigFoot", Make("BigFoot", player, active: false),
			"CubeTimeReset", checkpoint.transform, "ShieldTime", 5f, "MagnetTime", 5f);
		foreach (var n in Names("DistCoveredText PausedText RunGoalTitle RunGoalText BestDistance CoveredDistance Coins"))
			Set(controller, n, Add<Text>(Make(n, hud)));

		// A room per mode: its coins on the mode's own lane, then the pickups on the middle lane and
		// two coins on the right lane, within the magnet's reach of the middle.
		var coinClip = new AudioClip { name = "CoinsCollect" };
		GameObject[] Rooms(int mode)
		{
			var room = Make("Mode" + mode + "Room", prefabs);
			Make("floor", room).transform.localScale = new Vector3(12, 1, 400);
			void Item(string tag, float x, float z)
			{
				var item = Make(tag, room, x, z);
				item.tag = tag;
				// Coins go on the layer named in Host.Start and other pickups on layer 0, so a
				// sphere search with the Coins mask finds coins alone.
				item.layer = tag == "Coins" ? LayerMask.NameToLayer("Coins") : 0;
				Add<Collider>(item, "size", Vector3.one);
				Add<CoinsTrigger>(item, "CoinsCollect", coinClip);
			}
			foreach (float z in new[] { -160f, -155f, -150f })
				Item("Coins", new[] { -209f, -213f, -205f }[mode - 1], z);
			foreach (var (tag, z) in new[] { ("Magnet", -140f), ("Shield", -125f), ("Turbo", -110f), ("Timer", -95f) })
				Item(tag, -209, z);
			Item("Coins", -205, -80);
			Item("Coins", -205, -70);
			return new[] { room };
		}
		GameObject[] mode1 = Rooms(1);
		// availableRooms starts out as the very same array given for mode 1.
		Add<GroundController>(player, "Mode1Rooms", mode1, "Mode2Rooms", Rooms(2), "Mode3Rooms", Rooms(3), "availableRooms", mode1, "currentRooms", new List<GameObject>());

		var camera = Make("Main Camera", x: -209, z: -10);
		// The camera sits 10 units behind the car and 5 above it. The engine counts objects below
		// the camera's z as invisible.
		camera.transform.localPosition += Vector3.up * 5;
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		Add<CamFollow>(camera, "player", player);

		// With a run time of 30 and 1/60 of a second per frame, a run lasts about 1800 frames. The
		// distance goal is 200 and the hit goal is 1.
		Add<GamePlayManager>(Make("GamePlayManager"), "Distance", Add<Text>(Make("Distance", hud)), "TotalDistance", 200f, "TotalCarsHit", 1, "RunTime", 30f);

		var blocks = new[] { Make("RoadBlock1", x: -209, z: -100), Make("RoadBlock2", x: -209, z: 100) };
		for (int i = 0; i < 2; i++)
		{
			Add<Collider>(blocks[i], "size", new Vector3(40, 10, 1));
			// 1 - i gives the other block, so each block holds its partner.
			Add<Roadswip>(blocks[i], "otherRoadBlock", blocks[1 - i], "BlockDistance", 400f);
		}

		var traffic = Make("TrafficCar", prefabs);
		// The traffic template stays under the inactive holder, so only its copies drive.
		Add<Collider>(traffic, "size", new Vector3(2, 2, 4));
		Add<trafficCar>(traffic, "speed", 10f);
		// The generator places its first car at z 300 once the car passes z 0. After that it
		// places one every 150 units while the next spot is within 300 of the car.
		Add<TrafficGenerator>(Make("TrafficGenerator", z: 300), "TrafficCars", new[] { traffic }, "Lanes", new[] { -213f, -209f, -205f }, "Spacing", 150f, "AheadDistance", 300f);
		((GameObject)UnityEngine.Object.Instantiate(traffic)).transform.position = new Vector3(-209, 0, 150);

		var effect = Make("Effect", x: -209, z: 30);
		// A quarter turn about the y axis: the rotation operator maps forward (0, 0, 1) to (1, 0,
		// 0).
		effect.transform.rotation = new Quaternion(0, 0.7071068f, 0, 0.7071068f);
		// A two-unit quad of four corners in the x-y plane.
		var quad = new Mesh { name = "Quad", vertices = new[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0) } };
		Add<ParticleSystemRenderer>(effect, "mesh", quad);
		effect.AddComponent<WFX_ParticleMeshBillboard>();

		MakeButton("Boost", hud, controller.BoostUp);
		// Left and Right have no click action; the hold command drives them through the down and
		// up handlers in Host.holds. Each build of this scene points those handlers at its new
		// controller.
		MakeButton("Left", hud, null);
		MakeButton("Right", hud, null);
		Host.holds["Left"] = (controller.LeftDown, controller.LeftUp);
		Host.holds["Right"] = (controller.RightDown, controller.RightUp);
	}
}
