/*
 * Runs the main menu. Each frame it copies the Balance, XP and Gems PlayerPrefs into three sets of
 * labels. Every button passes a string id to MainButtonCLick, which shows or hides MenuPanels
 * entries by fixed index and flips persisted settings. Start restores the Sound, Missions and
 * Controls button sprites from PlayerPrefs and writes per-car stats once. Play copies the chosen
 * car's MaxSpeed and Turbo into keys that PlayerController reads, then loads scene 1. Panel
 * indices: 0 main, 1 shown for any play mode, 2 before loading, 3 settings, 4 credits, 5 quit
 * prompt, 6 shop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Addressed by fixed positions throughout, so the array needs at least seven entries because
    /// Back reads index 6 directly.
    /// </summary>
    public GameObject[] MenuPanels;
    public Text MainCoins;
    public Text MainXP;
    public Text MainGems;
    public Text SelectionCoins;
    public Text SelectionXP;
    public Text SelectionGems;
    public Text CarName;
    public Text ShopCoins;
    public Text ShopXp;
    public Text ShopGems;
    public Slider AccSlider;
    public Slider MaxSpeedSlider;
    public Slider TurboSlider;
    public Text PriceAcc;
    public Text PriceMaxSpeed;
    public Text PriceTurbo;
    public Sprite SoundOn;
    public Sprite SoundOff;
    public Button SoundsBtn;
    public int TotalLevels;
    public Sprite Mission1;
    public Sprite Mission2;
    public Button MissionsBtn;
    public Button ControlsBtn;
    public AudioSource Source;
    public AudioClip ButtonClick;

    /// <summary>
    /// Static handle assigned in Start, so it is unset until this component's Start has run.
    /// </summary>
    public static MainMenuManager Instance;

    private void Start()
    {

        // On first launch Controls is set to 1, which selects tilt steering in PlayerController;
        // the read further down then sees 1.
        if (!PlayerPrefs.HasKey("Controls"))
        {
            PlayerPrefs.SetInt("Controls", 1);
        }
        // Sound uses 0 for on and 1 for off; a missing key reads as 0, so a fresh install starts
        // unmuted.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.pause = false;
            SoundsBtn.image.sprite = SoundOn;
        }

        else
        {
            AudioListener.pause = true;
            SoundsBtn.image.sprite = SoundOff;
        }


        if (PlayerPrefs.GetInt("Missions") == 0)
        {

            MissionsBtn.image.sprite = Mission1;
        }
        else
        {
            MissionsBtn.image.sprite = Mission2;
        }


        // Controls reuses the mission sprites: 0 shows Mission1 and any other value shows
        // Mission2.
        if (PlayerPrefs.GetInt("Controls") == 0)
        {

            ControlsBtn.image.sprite = Mission1;
        }
        else
        {
            ControlsBtn.image.sprite = Mission2;
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Instance = this;
        // Time.timeScale is global and persists across scene loads, so it is forced back to normal
        // speed here.
        Time.timeScale = 1;

        // SetVal works as a one-time flag: the car stats below are written only while it is not 1,
        // so later changes to these keys survive restarts.
        if (PlayerPrefs.GetInt("SetVal") != 1)
        {
            // Cars are numbered from 1 in these keys while SelectedCar counts from 0; PlayCalled
            // bridges the two by adding 1.
            PlayerPrefs.SetInt("Car1ACC", 50);
            PlayerPrefs.SetInt("Car1MaxSpeed", 50);
            PlayerPrefs.SetInt("Car1Turbo", 5);

            PlayerPrefs.SetInt("Car2ACC", 60);
            PlayerPrefs.SetInt("Car2MaxSpeed", 60);
            PlayerPrefs.SetInt("Car2Turbo", 5);

            PlayerPrefs.SetInt("Car3ACC", 70);
            PlayerPrefs.SetInt("Car3MaxSpeed", 70);
            PlayerPrefs.SetInt("Car3Turbo", 5);

            PlayerPrefs.SetInt("Car4ACC", 80);
            PlayerPrefs.SetInt("Car4MaxSpeed", 80);
            PlayerPrefs.SetInt("Car4Turbo", 5);

            PlayerPrefs.SetInt("Car5ACC", 90);
            PlayerPrefs.SetInt("Car5MaxSpeed", 90);
            PlayerPrefs.SetInt("Car5Turbo", 5);
          
            PlayerPrefs.SetInt("SetVal", 1);
         

        }


    }
    void Update()
    {
        // PlayerPrefs are read again every frame, so coins and gems written by purchases or
        // mission rewards appear on the next frame without a refresh call.
        MainCoins.text = PlayerPrefs.GetInt("Balance").ToString();
        SelectionCoins.text = PlayerPrefs.GetInt("Balance").ToString();
        ShopCoins.text = PlayerPrefs.GetInt("Balance").ToString();

        MainXP.text = PlayerPrefs.GetInt("XP").ToString();
        SelectionXP.text = PlayerPrefs.GetInt("XP").ToString();
        ShopXp.text = PlayerPrefs.GetInt("XP").ToString();

        MainGems.text = PlayerPrefs.GetInt("Gems").ToString();
        SelectionGems.text = PlayerPrefs.GetInt("Gems").ToString();
        ShopGems.text = PlayerPrefs.GetInt("Gems").ToString();

        // In Unity the Android back key arrives as Escape, so it behaves like the Back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MainButtonCLick("Back");
        }
        // Any left click or touch start closes the credits panel while it is open.
        if (Input.GetMouseButtonDown(0))
        {
            if (MenuPanels[4].activeSelf)
            {
                MenuPanels[4].SetActive(false);
            }
        }

    }

    //For Main Menu
    public void MainButtonCLick(string Pid)
    {
        
         // The four PlayMode ids differ only in the GameMode value they store; each sets ShowAd
         // and leaves panel 1 as the only active panel.
         if (Pid == "PlayMode1")
        {
            PlayerPrefs.SetInt("ShowAd", 1);
            Source.PlayOneShot(ButtonClick);
            PlayerPrefs.SetInt("GameMode", 1);
            for (int i = 0; i < MenuPanels.Length; i++)
            {
                if (i == 1)
                {
                    MenuPanels[i].SetActive(true);
                }
                else
                {
                    MenuPanels[i].SetActive(false);
                }
            }
        }
        else if (Pid == "PlayMode2")
        {
            PlayerPrefs.SetInt("ShowAd", 1);
            Source.PlayOneShot(ButtonClick);
            PlayerPrefs.SetInt("GameMode", 2);
            for (int i = 0; i < MenuPanels.Length; i++)
            {
                if (i == 1)
                {
                    MenuPanels[i].SetActive(true);
                }
                else
                {
                    MenuPanels[i].SetActive(false);
                }
            }
        }
        else if (Pid == "PlayMode3")
        {
            PlayerPrefs.SetInt("ShowAd", 1);
            Source.PlayOneShot(ButtonClick);
            PlayerPrefs.SetInt("GameMode", 3);
            for (int i = 0; i < MenuPanels.Length; i++)
            {
                if (i == 1)
                {
                    MenuPanels[i].SetActive(true);
                }
                else
                {
                    MenuPanels[i].SetActive(false);
                }
            }
        }
        else if (Pid == "PlayMode4")
        {
            PlayerPrefs.SetInt("ShowAd", 1);
            Source.PlayOneShot(ButtonClick);
            PlayerPrefs.SetInt("GameMode", 4);
            for (int i = 0; i < MenuPanels.Length; i++)
            {
                if (i == 1)
                {
                    MenuPanels[i].SetActive(true);
                }
                else
                {
                    MenuPanels[i].SetActive(false);
                }
            }
        }
        else if(Pid=="PlayCalled")
        {
            Source.PlayOneShot(ButtonClick);
            for (int i = 0; i < MenuPanels.Length; i++)
            {
                if (i == 2)
                {
                    MenuPanels[i].SetActive(true);
                }
                else
                {
                    MenuPanels[i].SetActive(false);
                }
            }
            // Example: SelectedCar 2 builds "Car3", so with the seeded values MaxSpeed becomes 70
            // and Turbo 5; a missing SelectedCar reads 0 and picks Car1.
            string car = "Car" + (PlayerPrefs.GetInt("SelectedCar") + 1);
            PlayerPrefs.SetInt("MaxSpeed", PlayerPrefs.GetInt(car + "MaxSpeed"));
            PlayerPrefs.SetInt("Turbo", PlayerPrefs.GetInt(car + "Turbo"));
            // Both keys are written before the load so the next scene can read them in its Start.
            SceneManager.LoadScene(1);
        }
        else if(Pid=="Settings")
        {
            Source.PlayOneShot(ButtonClick);
            // Unlike the play branches, this loop only activates panel 3 and leaves the others
            // unchanged, so settings opens on top of the current panel.
            for (int i = 0; i < MenuPanels.Length; i++)
            {
                if (i == 3)
                {
                    MenuPanels[i].SetActive(true);
                }
                
            }
        }

        else if (Pid == "CloseSettings")
        {
            Source.PlayOneShot(ButtonClick);
            for (int i = 0; i < MenuPanels.Length; i++)
            {
                if (i == 3)
                {
                    MenuPanels[i].SetActive(false);
                }

            }
        }
        else if(Pid=="Missions")
        {
            Source.PlayOneShot(ButtonClick);
            // Toggles between 0 and 1; PlayerController treats 0 as distance missions and any
            // other value as car-hit missions.
            if (PlayerPrefs.GetInt("Missions") == 0)
            {
                PlayerPrefs.SetInt("Missions", 1);
                MissionsBtn.image.sprite = Mission2;
            }
            else
            {
                PlayerPrefs.SetInt("Missions", 0);
                MissionsBtn.image.sprite = Mission1;
            }
        }

        else if (Pid == "Controls")
        {
            Source.PlayOneShot(ButtonClick);
            // 0 selects the on-screen left and right buttons in PlayerController, and any other
            // value selects tilt steering.
            if (PlayerPrefs.GetInt("Controls") == 0)
            {
                PlayerPrefs.SetInt("Controls", 1);
                ControlsBtn.image.sprite = Mission2;
            }
            else
            {
                PlayerPrefs.SetInt("Controls", 0);
                ControlsBtn.image.sprite = Mission1;
            }
        }
        else if (Pid == "Credits")
        {
            Source.PlayOneShot(ButtonClick);
            for (int i = 0; i < MenuPanels.Length; i++)
            {
                if (i == 4)
                {
                    MenuPanels[i].SetActive(true);
                }

            }
        }
        else if (Pid == "Shop")
        {
            Source.PlayOneShot(ButtonClick);
            for (int i = 0; i < MenuPanels.Length; i++)
            {
                if (i == 6)
                {
                    MenuPanels[i].SetActive(true);
                }

            }
        }

        

        else if (Pid == "Sounds")
        {
            // The click is played only when turning sound back on, after AudioListener.pause has
            // been cleared.
            if (PlayerPrefs.GetInt("Sound") == 0)
            {
                PlayerPrefs.SetInt("Sound", 1);
                AudioListener.pause = true;
                SoundsBtn.image.sprite = SoundOff;
                
            }
            else
            {
                PlayerPrefs.SetInt("Sound", 0);
                AudioListener.pause = false;
                Source.PlayOneShot(ButtonClick);
                SoundsBtn.image.sprite = SoundOn;
            }

        }

        else if (Pid == "Back")
        {
            // Branches are tried in order and only the first match runs. With settings open over
            // the main panel, the second branch closes settings instead of raising the quit
            // prompt. The shop check excludes the first, third and fourth branches, so an open
            // shop is closed by the last one.
            Source.PlayOneShot(ButtonClick);
            if (MenuPanels[1].activeSelf&&!MenuPanels[6].activeSelf)
            {
                MenuPanels[1].SetActive(false);
                MenuPanels[0].SetActive(true);
              
            }
            else if (MenuPanels[3].activeSelf || MenuPanels[4].activeSelf)
            {
                MenuPanels[3].SetActive(false);
                MenuPanels[4].SetActive(false);
            }
            else if (MenuPanels[0].activeSelf && !MenuPanels[5].activeSelf&&!MenuPanels[6].activeSelf)
            {
                // Back on the bare main panel opens the quit prompt; Yes quits, while No or a
                // second Back closes it.
                MenuPanels[5].SetActive(true);
           
            }
            else if (MenuPanels[0].activeSelf && MenuPanels[5].activeSelf && !MenuPanels[6].activeSelf)
            {
                MenuPanels[5].SetActive(false);

            }

            else if (MenuPanels[6].activeSelf)
            {
                MenuPanels[6].SetActive(false);
            }
           
        }
        else if (Pid == "Yes")
        {
            Source.PlayOneShot(ButtonClick);
            Application.Quit();
        }
        else if (Pid == "No")
        {
            Source.PlayOneShot(ButtonClick);
            MenuPanels[5].SetActive(false);
        }



        else if (Pid == "Coins1")
        {
            Source.PlayOneShot(ButtonClick);
            // Gem packs: 60 gems buy 80000 coins, 180 buy 400000 and 1000 buy 1000000. With too
            // few gems only the click plays. Example: 200 gems and Coins2 leave 20 gems and add
            // 400000 coins.
            if (PlayerPrefs.GetInt("Gems") >= 60)
            {
                PlayerPrefs.SetInt("Balance", PlayerPrefs.GetInt("Balance") + 80000);
                PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") - 60);
            }
        }
        else if (Pid == "Coins2")
        {
            Source.PlayOneShot(ButtonClick);
            if (PlayerPrefs.GetInt("Gems") >=180)
            {
                PlayerPrefs.SetInt("Balance", PlayerPrefs.GetInt("Balance") + 400000);
                PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") - 180);
            }
        }
        else if (Pid == "Coins3")
        {
            Source.PlayOneShot(ButtonClick);
            if (PlayerPrefs.GetInt("Gems") >= 1000)
            {
                PlayerPrefs.SetInt("Balance", PlayerPrefs.GetInt("Balance") + 1000000);
                PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") - 1000);
            }
        }
    }

    /// <summary>
    /// Shows only panel 3 and loads the scene named GamePlay four seconds later. Invoke finds
    /// LoadGamePlay by its name string, so renaming the method means changing the string too.
    /// </summary>
    void LoadingScreen()
    {
        for (int i = 0; i < MenuPanels.Length; i++)
        {
            if (i == 3)
            {
                MenuPanels[i].SetActive(true);
            }
            else
            {
                MenuPanels[i].SetActive(false);
            }
        }
        Invoke("LoadGamePlay", 4f);
    }

    void LoadGamePlay()
    {
        SceneManager.LoadScene("GamePlay");
    }

}
