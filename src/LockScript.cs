/*
 * Unlocks game modes by saved progress: mode 2 needs 5 completed missions of either kind, mode 3
 * needs 15. Each mode's button is enabled and its lock text is hidden when the rule is met.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class LockScript : MonoBehaviour {

	public  Button  PlayMode2;
	public  Button  PlayMode3;
	public GameObject TextMode2;
	public GameObject TextMode3;


	// Use this for initialization
	void Start () {
		// A missing key reads as 0, so a new player starts with both modes locked.
		if(PlayerPrefs.GetInt ("HitsMissionsCompleted") >=5 || PlayerPrefs.GetInt ("DriveMissionsCompleted") >=5)
		{PlayMode2.interactable = true;
		    TextMode2.SetActive (false);
		}else{PlayMode2.interactable = false;
			TextMode2.SetActive (true);}
		if(PlayerPrefs.GetInt ("HitsMissionsCompleted") >=15 || PlayerPrefs.GetInt ("DriveMissionsCompleted") >=15)
		{PlayMode3.interactable = true;
			TextMode3.SetActive (false);}else{PlayMode3.interactable = false;		TextMode3.SetActive (true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
