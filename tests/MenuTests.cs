/*
 * Checks the main menu scene: first-launch defaults, preferences saved to a file and read back,
 * wallet labels, mode choice and locks, panel switching, settings toggles, the shop's gem exchange
 * and the Escape and quit flow. Tests click buttons by name through Do and read the results from
 * PlayerPrefs, the sprites of the toggle buttons and the names of the active panels. Where a
 * precondition lives in PlayerPrefs, the scene is reloaded so that the menu reads it again.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : HostTest
{
	MainMenuManager Menu => Get<MainMenuManager>("MenuManager");

	/// <summary>
	/// Names of the menu panels that are shown, in their list order, so tests can compare whole
	/// sets of open panels.
	/// </summary>
	string[] ActivePanels => Menu.MenuPanels.Where(p => p.activeSelf).Select(p => p.name).ToArray();

	[Fact]
	public void FirstLaunch()
	{
		string file = Path.GetTempFileName();
		// Time scale is set to 0 first, so that seeing 1 afterwards proves start-up resets it.
		Time.timeScale = 0;
		Host.Start(file);
		Assert.Equal(1, PlayerPrefs.GetInt("Controls"));
		Assert.Equal(70, PlayerPrefs.GetInt("Car3MaxSpeed"));
		Assert.Equal(1, PlayerPrefs.GetInt("SetVal"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new[] { "SoundOn", "Mission1", "Mission2" }, new[] { Menu.SoundsBtn, Menu.MissionsBtn, Menu.ControlsBtn }.Select(b => b.image.sprite.name));

		Do("click Settings", "click Controls", "click Sounds");
		// Settings changed in the first session are written to the file; the appended
		// "Car1MaxSpeed=99" line shows that the second start reads key=value lines back.
		File.AppendAllText(file, "Car1MaxSpeed=99\n");
		Host.Start(file);
		Assert.Equal(0, PlayerPrefs.GetInt("Controls"));
		Assert.Equal(99, PlayerPrefs.GetInt("Car1MaxSpeed"));
		Assert.True(AudioListener.pause);
		Assert.Equal(new[] { "SoundOff", "Mission1" }, new[] { Menu.SoundsBtn, Menu.ControlsBtn }.Select(b => b.image.sprite.name));
		File.Delete(file);
	}

	[Fact]
	public void Wallet()
	{
		PlayerPrefs.SetInt("Balance", 7);
		PlayerPrefs.SetInt("XP", 8);
		PlayerPrefs.SetInt("Gems", 9);
		Do("run 1");
		var labels = new[] { Menu.MainCoins, Menu.SelectionXP, Menu.ShopGems };
		Assert.Equal(new[] { "7", "8", "9" }, labels.Select(t => t.text));
	}

	[Fact]
	public void ModeChoice()
	{
		Do("click PlayMode4");
		Assert.Equal(4, PlayerPrefs.GetInt("GameMode"));
		Assert.Equal(1, PlayerPrefs.GetInt("ShowAd"));
		Assert.Equal(new[] { "SelectionPanel" }, ActivePanels);
	}

	[Fact]
	public void ModeLocks()
	{
		Do("click PlayMode2");
		Assert.Contains("PlayMode2: not interactable", output);
		// A locked mode button leaves GameMode at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("GameMode"));
		Assert.NotNull(GameObject.Find("TextMode2"));

		PlayerPrefs.SetInt("DriveMissionsCompleted", 5);
		// After 5 drive missions the scene is reloaded; mode 2 unlocks and its lock text goes
		// away, while mode 3 needs 15 hit missions.
		Engine.LoadScene(0);
		Do("run 1", "click PlayMode3", "click PlayMode2");
		Assert.Contains("PlayMode3: not interactable", output);
		Assert.Null(GameObject.Find("TextMode2"));
		Assert.Equal(2, PlayerPrefs.GetInt("GameMode"));

		PlayerPrefs.SetInt("HitsMissionsCompleted", 15);
		Engine.LoadScene(0);
		Do("run 1", "click PlayMode3");
		Assert.Equal(3, PlayerPrefs.GetInt("GameMode"));
	}

	[Fact]
	public void Play()
	{
		PlayerPrefs.SetInt("SelectedCar", 2);
		Do("click PlayMode1");
		// The handler is called directly, without a frame, so the loading panel can be seen before
		// the next frame switches the scene.
		Get<Button>("PlayCalled").onClick();
		Assert.Equal(new[] { "LoadingPanel" }, ActivePanels);
		Do("run 1");
		Assert.Equal("GamePlay", Engine.sceneName);
		// SelectedCar 2 picks Car3, whose maximum speed of 70 is copied into MaxSpeed along with a
		// Turbo of 5.
		Assert.Equal(70, PlayerPrefs.GetInt("MaxSpeed"));
		Assert.Equal(5, PlayerPrefs.GetInt("Turbo"));
	}

	[Fact]
	public void Settings()
	{
		Do("click Settings");
		Assert.Equal(new[] { "MainPanel", "SettingsPanel" }, ActivePanels);
		Do("click CloseSettings");
		Assert.Equal(new[] { "MainPanel" }, ActivePanels);
	}

	[Fact]
	public void MissionsToggle()
	{
		Do("click Settings", "click Missions");
		Assert.Equal(1, PlayerPrefs.GetInt("Missions"));
		Assert.Equal("Mission2", Menu.MissionsBtn.image.sprite.name);
		Do("click Missions");
		Assert.Equal(0, PlayerPrefs.GetInt("Missions"));
		Assert.Equal("Mission1", Menu.MissionsBtn.image.sprite.name);
	}

	[Fact]
	public void ControlsToggle()
	{
		Do("click Settings", "click Controls");
		Assert.Equal(0, PlayerPrefs.GetInt("Controls"));
		// Controls uses the same two sprites as Missions: "Mission1" for 0 and "Mission2" for 1.
		Assert.Equal("Mission1", Menu.ControlsBtn.image.sprite.name);
		Do("click Controls");
		Assert.Equal(1, PlayerPrefs.GetInt("Controls"));
		Assert.Equal("Mission2", Menu.ControlsBtn.image.sprite.name);
	}

	[Fact]
	public void SoundToggle()
	{
		Do("click Settings");
		// Output is cleared after opening Settings so only the toggle's own sounds are counted:
		// none when muting, one click when unmuting.
		output.Clear();
		Do("click Sounds");
		Assert.True(AudioListener.pause);
		Assert.Equal("SoundOff", Menu.SoundsBtn.image.sprite.name);
		Assert.Empty(output);
		Do("click Sounds");
		Assert.False(AudioListener.pause);
		Assert.Equal("SoundOn", Menu.SoundsBtn.image.sprite.name);
		Assert.Equal(new[] { "sound: ButtonClick" }, output);
	}

	[Fact]
	public void Credits()
	{
		Do("click Credits");
		Assert.Contains("CreditsPanel", ActivePanels);
		// A click on no button closes the credits panel.
		Do("click");
		Assert.DoesNotContain("CreditsPanel", ActivePanels);
	}

	[Fact]
	public void Shop()
	{
		Do("click Shop");
		Assert.Equal(new[] { "MainPanel", "ShopPanel" }, ActivePanels);
		Do("click Back");
		Assert.Equal(new[] { "MainPanel" }, ActivePanels);
	}

	[Fact]
	public void Back()
	{
		Do("click PlayMode1", "click Back");
		Assert.Equal(new[] { "MainPanel" }, ActivePanels);
		Do("key Escape");
		// Escape opens the quit panel on the main panel, closes it again, and closes Settings and
		// Credits; only Yes on the quit panel sets quit.
		Assert.Equal(new[] { "MainPanel", "QuitPanel" }, ActivePanels);
		Do("key Escape");
		Assert.Equal(new[] { "MainPanel" }, ActivePanels);
		Do("key Escape", "click No");
		Assert.Equal(new[] { "MainPanel" }, ActivePanels);
		Assert.False(Engine.quit);
		Do("click Settings", "key Escape", "click Credits", "key Escape");
		Assert.Equal(new[] { "MainPanel" }, ActivePanels);
		Do("key Escape", "click Yes");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void CoinsForGems()
	{
		Do("click Shop", "click Coins1");
		Assert.Equal(0, PlayerPrefs.GetInt("Balance"));
		PlayerPrefs.SetInt("Gems", 1240);
		Do("click Coins1");
		// Each button costs gems and adds coins: 60 gems give 80000, 180 give 400000, 1000 give
		// 1000000; with no gems the balance stays 0.
		Assert.Equal((80000, 1180), (PlayerPrefs.GetInt("Balance"), PlayerPrefs.GetInt("Gems")));
		Do("click Coins2");
		Assert.Equal((480000, 1000), (PlayerPrefs.GetInt("Balance"), PlayerPrefs.GetInt("Gems")));
		Do("click Coins3");
		Assert.Equal((1480000, 0), (PlayerPrefs.GetInt("Balance"), PlayerPrefs.GetInt("Gems")));
	}

	[Fact]
	public void UnknownCommandsAndHiddenButtonsSaySo()
	{
		output.Clear();
		Do("fly", "run x", "key W", "click Yes");
		// Bad commands, a run count that is not a number, an unmapped key and a hidden button are
		// each logged instead of acting.
		Assert.Equal(new[] { "unknown command: fly", "unknown command: run x", "unknown command: key W", "Yes: no such button shown" }, output);
		Assert.False(Engine.quit);
	}
}
