using UnityEngine;

/// <summary>
/// A traffic car drives forward at speed. Each touch by the player's car counts one hit toward the
/// hit goal.
/// </summary>
public class trafficCar : MonoBehaviour {

	public float speed;
	public static trafficCar Instance;

	void Start () {
		Instance = this;
	}

	// Update is called once per frame
	void Update () {
		transform.Translate (0f, 0f, speed * Time.deltaTime);
	}

	void OnTriggerEnter (Collider Other) {
		if (Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard") {
			PlayerController.carHits++;
		}
	}

	void OnBecameInvisible () {
		Destroy (gameObject);
	}
}
