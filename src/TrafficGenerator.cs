using UnityEngine;

/// <summary>
/// Places traffic cars on the road's lanes, Spacing apart from this object's z on, up to AheadDistance
/// in front of the player as it advances.
/// </summary>
public class TrafficGenerator : MonoBehaviour {

	public GameObject[] TrafficCars;
	public float[] Lanes;
	public float Spacing;
	public float AheadDistance;
	public bool IsBoosted;
	public static TrafficGenerator Instance;
	float NextCarZ;

	void Start () {
		Instance = this;
		NextCarZ = transform.position.z;
	}

	// Update is called once per frame
	void Update () {
		while (NextCarZ < PlayerController.Instance.transform.position.z + AheadDistance) {
			GameObject car = (GameObject)Instantiate (TrafficCars [Random.Range (0, TrafficCars.Length)]);
			car.transform.position = new Vector3 (Lanes [Random.Range (0, Lanes.Length)], 0f, NextCarZ);
			NextCarZ += Spacing;
		}
	}
}
