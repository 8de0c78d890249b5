/*
 * Drives the player car every frame. Speed rises by one per frame toward MaxSpeed and moves the
 * car along its forward axis, while sideways movement comes from A/D keys, on-screen button flags
 * or tilt. Start activates the car whose index matches SelectedCar and loads the MaxSpeed and
 * Turbo values the menu copied into PlayerPrefs. Turbo, shield and magnet each run a timer that
 * counts up by deltaTime to its duration, and turbo or shield sets the tag to PlayerGuard. Each
 * frame also checks the current mission goal and awards a gem when it is met.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    Vector3 PlayerPos;

    public float Speed;
    public float MaxSpeed;
    bool LeftPressed;
    bool RightPressed;
    float TurnSpeed = 50f;
    public GameObject[] PlayerParticles;
    public Transform CubeTimeReset;
    public bool IsShieldActive;
    public bool IsMagnetActive;
    public bool IsTurboActive;
    public bool IsBigFootActive;
    public bool IsGameStarted;
    public bool IsGameOver;

    float TurboTimeLeft;
    float ShieldTimeLeft;
    float MagnetTimeLeft;
    [SerializeField]
    float TurboTime;
    [SerializeField]
    float ShieldTime;
    [SerializeField]
    float MagnetTime;
    public GameObject[] Cars;
    [HideInInspector]
    public GameObject ActiveCar;
    public Text DistCoveredText;
    public Text PausedText;
    public Text RunGoalTitle;
    public Text RunGoalText;
    public Text BestDistance;
    public Text CoveredDistance;
    public Text Coins;
    public Vector3 InitPos;
    public Vector3 FinalPos;
    public GameObject BigFoot;
    public float DistanceCovered;
    /// <summary>
    /// Static and reset to 0 in Start; the car-hit mission goal is compared against it.
    /// </summary>
    public static int carHits;
    int MissionNo;
    bool isMissionCompleted;
    float testTime;

    public static PlayerController Instance;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        IsGameOver = false;
        IsGameStarted = false;
    
        for (int i = 0; i < Cars.Length; i++)
        {
            if (PlayerPrefs.GetInt("SelectedCar") == i)
            {
                Cars[i].SetActive(true);
                ActiveCar = Cars[i];
            }
            else
            {
                Cars[i].SetActive(false);
            }
        }
        carHits = 0;
        MaxSpeed = PlayerPrefs.GetInt("MaxSpeed");
        // Replaces the serialized TurboTime with the selected car's Turbo value, so turbo lasts
        // that many seconds (5 with the seeded stats).
        TurboTime = PlayerPrefs.GetInt("Turbo");
       
        isMissionCompleted = true;
        IsShieldActive = false;
        IsMagnetActive = false;
        Speed = 0;
        LeftPressed = false;
        RightPressed = false;
    }
    // Update is called once per frame
    void Update()
    {
        // Missions 0 tracks distance and any other value tracks car hits. The goal scales with the
        // completed count: TotalDistance 500 and DriveMissionsCompleted 2 give a 1000 m goal.
        if (PlayerPrefs.GetInt("Missions") == 0)
        {
            PausedText.text = Mathf.RoundToInt(DistanceCovered).ToString() + " / " + (GamePlayManager.Instance.TotalDistance * PlayerPrefs.GetInt("DriveMissionsCompleted")).ToString()+ " m";
            DistCoveredText.text = Mathf.RoundToInt(DistanceCovered).ToString() + " / " + (GamePlayManager.Instance.TotalDistance* PlayerPrefs.GetInt("DriveMissionsCompleted")).ToString() + " m";
            RunGoalText.text ="Drive "+ Mathf.RoundToInt((GamePlayManager.Instance.TotalDistance * PlayerPrefs.GetInt("DriveMissionsCompleted"))).ToString() + " m";
        }
        else
        {
            PausedText.text = carHits.ToString()+" / "+(GamePlayManager.Instance.TotalCarsHit * PlayerPrefs.GetInt("HitsMissionsCompleted")).ToString() ;
            RunGoalText.text = "HIT "+(GamePlayManager.Instance.TotalCarsHit * PlayerPrefs.GetInt("HitsMissionsCompleted")).ToString()+" CARS";
            DistCoveredText.text = carHits.ToString() + " / " + (GamePlayManager.Instance.TotalCarsHit * PlayerPrefs.GetInt("HitsMissionsCompleted")).ToString() ;

        }
        if (PlayerPrefs.GetInt("Missions") == 0)
        {
            // Meeting the goal raises the count, which moves the next goal up one step (1000 m
            // becomes 1500 m above), and adds one gem. A count of 0 makes the goal 0, so it is met
            // on the first frame and the count becomes 1.
            if (DistanceCovered >= GamePlayManager.Instance.TotalDistance * PlayerPrefs.GetInt("DriveMissionsCompleted"))
            {

                PlayerPrefs.SetInt("DriveMissionsCompleted", PlayerPrefs.GetInt("DriveMissionsCompleted") + 1);
                PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") +1);
                isMissionCompleted = false;
            }
        }
        else
        {
            if (carHits >= GamePlayManager.Instance.TotalCarsHit * PlayerPrefs.GetInt("HitsMissionsCompleted"))
            {

                PlayerPrefs.SetInt("HitsMissionsCompleted", PlayerPrefs.GetInt("HitsMissionsCompleted") + 1);
                PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") + 1);
                isMissionCompleted = false;
            }
        }
        if (IsGameStarted)
        {

            FinalPos = transform.position;
            // Straight-line distance from the point GameStartInitPos recorded, not path length;
            // before the game starts it keeps its last value.
            DistanceCovered = Vector3.Distance(FinalPos, InitPos);
            float distance = Mathf.Round(DistanceCovered);
            GamePlayManager.Instance.Distance.text = distance.ToString() + " m";
           
        }
        //Magnet ----------------------------------------------------------------------------
        if (IsMagnetActive)
        {

            // MagnetCalled resets the timer to 0, and coins are pulled only while it stays below
            // MagnetTime.
            if (MagnetTimeLeft < MagnetTime)
            {
                MagnetTimeLeft += Time.deltaTime;
               
                magneticCoins();
            }
            else if (MagnetTimeLeft >= MagnetTime)
            {
                PlayerParticles[0].SetActive(false);
                IsMagnetActive = false;
                CoinsTrigger.Instance.IsMagnetActive = false;
            }
        }
        //------------------------------------------------------------------------------------

        //Shield ----------------------------------------------------------------------------
        if (IsShieldActive)
        {
            if (ShieldTimeLeft < ShieldTime)
            {
                ShieldTimeLeft += Time.deltaTime;
            }
            else if (ShieldTimeLeft >= ShieldTime)
            {
                PlayerParticles[2].SetActive(false);
                IsShieldActive = false;
                // The tag goes back to Player only when neither turbo nor an active BigFoot still
                // needs PlayerGuard.
                if (!IsTurboActive&&!BigFoot.activeSelf)
                {
                    transform.tag = "Player";
                }
            }
        }
        //------------------------------------------------------------------------------------

        //Turbo ----------------------------------------------------------------------------
        if (IsTurboActive)
        {
            if (TurboTimeLeft < TurboTime)
            {
                TurboTimeLeft += Time.deltaTime;
            }
            else if (TurboTimeLeft >= TurboTime)
            {
                PlayerParticles[1].SetActive(false);
                IsTurboActive = false;
                // Turbo ends at a fixed speed of 50 with the car's normal MaxSpeed restored, and
                // the ramp climbs from there.
                Speed = 50;
                MaxSpeed = PlayerPrefs.GetInt("MaxSpeed");
                // Same check as for the shield: an active shield or BigFoot keeps the PlayerGuard
                // tag.
                if (!IsShieldActive&&!BigFoot.activeSelf)
                {
                    transform.tag = "Player";
                }
            }
        }
        //----------------------------------------------------------------------------
        
        
        if (Speed < MaxSpeed && !IsGameOver)
        {
            // Acceleration is one unit per frame, not per second; from 0 to a MaxSpeed of 50 takes
            // 50 frames.
            Speed += 1f;
        }

        // After game over Speed drops by 0.5 per frame while above 0; from 50 it reaches 0 after
        // 100 frames.
        if (IsGameOver && Speed > 0)
            Speed -= 0.5f;


        // PlayerPos is sampled before the forward move and only its x is written back below, so
        // the steering writes keep the freshly moved y and z.
        PlayerPos = transform.position;
        transform.Translate(Vector3.forward * Time.deltaTime * Speed);

        // The lane limits clamp the sampled x before any steering offset is added, so each frame's
        // steering starts from within -215 to -203.
        PlayerPos.x = Mathf.Clamp(PlayerPos.x, -215f, -203f);



        if (Input.GetKey(KeyCode.D))
        {
            // Key and button steering move the car sideways at 8 units per second.
            PlayerPos.x += 8 * Time.deltaTime;
            transform.position = new Vector3(PlayerPos.x, transform.position.y, transform.position.z);
        }
        if (Input.GetKey(KeyCode.A))
        {
            PlayerPos.x -= 8 * Time.deltaTime;
            transform.position = new Vector3(PlayerPos.x, transform.position.y, transform.position.z);
        }
        // Space brakes by 5 per frame, but only above 10, so braking alone never brings Speed to 5
        // or below.
        if (Input.GetKey(KeyCode.Space) && Speed > 10)
        {
            Speed -= 5f;
        }
        // The button flags are set only when Controls is 0, so these branches do nothing in tilt
        // mode.
        if (LeftPressed)
        {
            PlayerPos.x -= 8 * Time.deltaTime;
            transform.position = new Vector3(PlayerPos.x, transform.position.y, transform.position.z);
        }
        if (RightPressed)
        {
            PlayerPos.x += 8 * Time.deltaTime;
            transform.position = new Vector3(PlayerPos.x, transform.position.y, transform.position.z);
        }
        if (PlayerPrefs.GetInt("Controls") != 0)
        {
            Vector3 dir = Vector3.zero;
            // Tilt: acceleration.x drives dir.z, dir is capped to length 1 and scaled by
            // deltaTime, and TurnSpeed becomes this frame's x offset. Example: acceleration.x 0.5,
            // acceleration.y 0 and deltaTime 0.02 give 0.5 × 0.02 × 60 = 0.6 units.
            dir.x = -Input.acceleration.y;
            dir.z = Input.acceleration.x;
            if (dir.sqrMagnitude > 1)
                dir.Normalize();
            dir *= Time.deltaTime;
            TurnSpeed = dir.z * 60;

            PlayerPos.x += TurnSpeed;
            transform.position = new Vector3(PlayerPos.x, transform.position.y, transform.position.z);
        }
    }

   

    public void magneticCoins()
    {

        float coinSpeed = 100;
        float radius = 10;

        int coinsLayer = LayerMask.NameToLayer("Coins");
        Vector3 playerPosition = transform.position;

        // Returns only colliders on the Coins layer within radius 10, and each one is expected to
        // carry a CoinsTrigger component.
        Collider[] coinHits = Physics.OverlapSphere(playerPosition, radius, 1 << coinsLayer);
    

        foreach (Collider coinCollider in coinHits)
        {
            coinCollider.gameObject.GetComponent<CoinsTrigger>().CoinsDestroyTime = 0;
            Vector3 coinPosition = coinCollider.transform.position;
            float distance = Vector3.Distance(playerPosition, coinPosition);
            if (distance < radius)
            {
                // The step grows as a coin gets closer: radius / distance is 2 at distance 5, so
                // with deltaTime 0.02 the coin moves 0.02 × 100 × 2 = 4 units, and MoveTowards
                // caps it at the remaining gap.
                coinCollider.transform.position = Vector3.MoveTowards(coinPosition, playerPosition, Time.deltaTime * coinSpeed * (radius / distance));
            }
        }
    }
    public void GameStartInitPos()
    {
        IsGameStarted = true;
        InitPos = transform.position;
        // Places CubeTimeReset 2000 units ahead of the car on z and keeps its x and y.
        CubeTimeReset.position = new Vector3(CubeTimeReset.position.x, CubeTimeReset.position.y, (transform.position.z + 2000));
    }
   
    void GameOverManager()
    {

    }

  
    public void TurboCalled()
    {
        IsTurboActive = true;
        TurboTimeLeft = 0;
        Speed = 70;
        // The cap rises 20 above the car's base speed (60 becomes 80) and Speed jumps to 70;
        // calling it again restarts the timer.
        MaxSpeed = PlayerPrefs.GetInt("MaxSpeed") + 20;
        transform.tag = "PlayerGuard";
    }

    public void MagnetCalled()
    {
        IsMagnetActive = true;
        CoinsTrigger.Instance.IsMagnetActive = true;
        MagnetTimeLeft = 0;
    }
    public void ShieldCalled()
    {
        IsShieldActive = true;
        ShieldTimeLeft = 0;
        transform.tag = "PlayerGuard";
    }
    public void BoostUp()
    {
        // Sets Speed to 80 outright. The ramp never lowers Speed, so with MaxSpeed below 80 the
        // car holds 80 until braking, a turbo ending or game over lowers it.
        Speed = 80;
        TrafficGenerator.Instance.IsBoosted = true;
    }

    /// <summary>
    /// The button handlers act only when Controls is 0; a flag set by Down stays set until the
    /// matching Up.
    /// </summary>
    public void LeftDown()
    {
        if (PlayerPrefs.GetInt("Controls") == 0)
        {
            LeftPressed = true;
        }
    }
    public void LeftUp()
    {
        if (PlayerPrefs.GetInt("Controls") == 0)
        {
            LeftPressed = false;
        }
    }
    public void RightDown()
    {
        if (PlayerPrefs.GetInt("Controls") == 0)
        {
            RightPressed = true;
        }
    }
    public void RightUp()
    {
        if (PlayerPrefs.GetInt("Controls") == 0)
        {
            RightPressed = false;
        }
    }
}
