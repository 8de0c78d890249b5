/*
 * Runs one pickup: its tag picks what contact with the player or the player's guard does. A coin
 * adds to the coin count and then drifts off. A magnet, shield or turbo turns on a particle from
 * PlayerController and calls that effect. A timer adds time. Each pickup then destroys itself
 * after a delay, and also when no camera sees it.
 */
using UnityEngine;

public class CoinsTrigger : MonoBehaviour {
	
	public GameObject TriggerFx;
	[SerializeField]
	GameObject MagnetWave;
	[SerializeField]
	GameObject ShieldWave;
	[SerializeField]
	GameObject TurboWave;
	bool IsGetCoin;
	[SerializeField]
	GameObject Player;
	[HideInInspector]
	public bool IsMagnetActive;
	public AudioSource Source;
	public AudioClip CoinsCollect;
	float Radius=50f;
	float force=1000f;
	public static CoinsTrigger Instance;
	bool InsideMagnet;
	public float CoinsDestroyTime;

	// Use this for initialization
	void Start () {
		CoinsDestroyTime = 1f;
		// Instance points at whichever pickup ran Start last.
		Instance = this;
		IsGetCoin = false;
		InsideMagnet = false;
		IsMagnetActive = false;
		// The serialized Player reference is always replaced by a scene lookup here.
		Player = GameObject.Find ("Player");
		Source = Camera.main.GetComponent<AudioSource> () ;
	}


	void OnBecameInvisible()
	{
		Destroy (gameObject);
	}
	// Update is called once per frame
	void Update () {

		if (IsGetCoin) {
			// Once collected, a coin moves 1 unit sideways and 2 up each frame in local space,
			// plus the traffic speed along z, until it is destroyed.
			transform.Translate (1f, 2f, trafficCar.Instance.speed * Time.deltaTime);
		} 

		if (gameObject.tag == "Shield" ||gameObject.tag == "Magnet" || gameObject.tag == "Turbo" || gameObject.tag == "Timer") {
			// Power-ups advance along z at the traffic car speed every frame.
			transform.Translate (0f, 0f, trafficCar.Instance.speed * Time.deltaTime);
		}
	
	}


	void OnTriggerEnter(Collider Other)
	{
		
		// IsGetCoin makes the coin count only once, even if more colliders enter during the delay
		// before destruction.
		if (gameObject.tag == "Coins" && !IsGetCoin) {
			if (Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard") {
				IsGetCoin = true;
				GamePlayManager.Instance.CoinsCount++;
				Source.PlayOneShot (CoinsCollect);
				Invoke ("CoinCall", CoinsDestroyTime);
			}
		}
		if (gameObject.tag == "Magnet") {
			if (Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard") {
				// PlayerParticles index 0 is the magnet effect, 1 turbo and 2 shield, as used in
				// these branches.
				MagnetWave = Player.GetComponent<PlayerController> ().PlayerParticles [0];
				MagnetWave.SetActive (true);
				Player.GetComponent<PlayerController> ().MagnetCalled ();
				Invoke ("MagnetCall", 0.02f);
			}
		}

		if (gameObject.tag == "Shield") {
			if (Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard") {
				Invoke ("ShieldCall", 0.02f);
				ShieldWave = Player.GetComponent<PlayerController> ().PlayerParticles [2];
				Player.GetComponent<PlayerController> ().ShieldCalled();
				ShieldWave.SetActive (true);
			}
		}

		if (gameObject.tag == "Turbo") {
			if (Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard") {
				Invoke ("TurboCall", 0.02f);
				TurboWave = Player.GetComponent<PlayerController> ().PlayerParticles [1];
				Player.GetComponent<PlayerController> ().TurboCalled ();
				TurboWave.SetActive (true);
			}
		}

		if (gameObject.tag == "Timer") {
			if (Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard") {
				GamePlayManager.Instance.TimeLeft += 5f;
				// The short delay destroys the pickup just after its effect has started.
				Invoke ("TimerCall", 0.02f);
			}
		}
	}
	void TimerCall()
	{
		Destroy (gameObject);
	}
	void MagnetCall()
	{
		Destroy (gameObject);
	}
	void ShieldCall()
	{
		Destroy (gameObject);
	}
	void TurboCall()
	{
		Destroy (gameObject);
	}
	void CoinCall()
	{
		Destroy (gameObject);
	}
}
