using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the clock of a run: it starts the run once the scene runs, counts TimeLeft down from RunTime
/// and ends the run at zero, adding the run's coins to "Balance".
/// </summary>
public class GamePlayManager : MonoBehaviour {

	public Text Distance;
	public float TotalDistance;
	public int TotalCarsHit;
	public float RunTime;
	public float TimeLeft;
	public int CoinsCount;
	public static GamePlayManager Instance;

	void Start () {
		Instance = this;
		TimeLeft = RunTime;
	}

	// Update is called once per frame
	void Update () {
		// PlayerController's Start clears IsGameStarted, so the run starts here, after every Start.
		if (!PlayerController.Instance.IsGameStarted) {
			PlayerController.Instance.GameStartInitPos ();
		}
		if (PlayerController.Instance.IsGameOver) {
			return;
		}
		TimeLeft -= Time.deltaTime;
		if (TimeLeft <= 0) {
			TimeLeft = 0;
			PlayerController.Instance.IsGameOver = true;
			PlayerPrefs.SetInt ("Balance", PlayerPrefs.GetInt ("Balance") + CoinsCount);
		}
	}

	/// <summary>
	/// Called by the checkpoint: the time goes back to the full run time.
	/// </summary>
	public void TimeReset () {
		TimeLeft = RunTime;
	}
}
