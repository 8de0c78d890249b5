using UnityEngine;

public class CamFollow : MonoBehaviour {

	public GameObject player;
	Vector3 offset;

	// Use this for initialization
	void Start () {

		offset = transform.position - player.transform.position;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Only z follows the player; x and y keep the camera's own position, so sideways car
		// movement does not move the camera.
		transform.position = new Vector3 (transform.position.x, transform.position.y, player.transform.position.z + offset.z);
	}
}
