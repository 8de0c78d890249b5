/*
 * When the player or the guard touches this cube, it jumps 2000 units ahead along z, resets the
 * game timer and plays the notice animation.
 */
using UnityEngine;

public class CubeTrigger : MonoBehaviour {
	public GameObject TimeResestNotif;
	void OnTriggerEnter(Collider Other)
	{
		if (Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard") {
			transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z + 2000f);
			GamePlayManager.Instance.TimeReset ();
			TimeResestNotif.GetComponent<Animation> ().Play ("TimerAnim");
		}
	}
}
