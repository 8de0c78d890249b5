/*
 * Builds an endless track along z. Start picks a set of room prefabs from the saved GameMode and
 * measures the orthographic view's width. Every physics step, rooms whose end falls more than one
 * view width behind this object are destroyed. A random room is added past the farthest end when
 * no room starts beyond one view width ahead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GroundController : MonoBehaviour {
	public GameObject[] availableRooms;

	public GameObject[] Mode1Rooms;
	public GameObject[] Mode2Rooms;
	public GameObject[] Mode3Rooms;
	public List<GameObject> currentRooms;
	private float screenWidthInPoints;
	public GameObject MyCurrentRoom;
	int i;

	// Use this for initialization
	void Start () {

		// For a GameMode other than 1, 2 or 3, availableRooms keeps its Inspector value.
		if (PlayerPrefs.GetInt ("GameMode") == 1) {
			availableRooms = Mode1Rooms;
		}
		else  if (PlayerPrefs.GetInt ("GameMode") == 2) {
			availableRooms = Mode2Rooms;
		}else if (PlayerPrefs.GetInt ("GameMode") == 3) {
			availableRooms = Mode3Rooms;
		}

		float height = 2f * Camera.main.orthographicSize;
		// The visible width is 2 × orthographicSize × aspect: a size of 5 at 16:9 gives 10 × 1.78
		// ≈ 17.8 units.
		screenWidthInPoints = height * Camera.main.aspect;
	}

	private void AddRoom(float farthestRoomEndZ)
	{
		int randomRoomIndex = UnityEngine.Random.Range(0, availableRooms.Length);
		GameObject room = (GameObject)Instantiate(availableRooms[randomRoomIndex]);
		// For placement, the width is the floor child's z scale plus a fixed constant.
		float roomWidth = room.transform.FindChild("floor").localScale.z+196.45f;
			// The room's center lies half a width past the farthest end, so its near edge meets
			// that end.
			float roomCenter = farthestRoomEndZ + roomWidth * 0.5f;
		room.transform.position = new Vector3 (0, 0, roomCenter);
		currentRooms.Add(room);  
		i++;

	}

	// Key-down holds for one frame only, so it is polled in Update, which runs every frame.
	void Update () {
		
		if (Input.GetKeyDown (KeyCode.C)) {
			// Pressing C switches the spawn set to the mode 2 rooms. Rooms already spawned stay.
			availableRooms = null;

		
			availableRooms = Mode2Rooms;
		}
	}

	private void FixedUpdate () {
		GenerateRoomIfRequired();
	}

	private void GenerateRoomIfRequired()
	{
		
		List<GameObject> roomsToRemove = new List<GameObject>();  

		bool addRooms = true;  
		float playerZ = transform.position.z;  
		float removeRoomZ = playerZ - screenWidthInPoints;  
		float addRoomZ = playerZ + screenWidthInPoints;  
		// Starting at 0 means that with no rooms, the first room begins at z 0.
		float farthestRoomEndZ = 0;  

		foreach (var room in currentRooms)    
		{      
			float roomWidth = room.transform.FindChild("floor").localScale.z;  
			float roomStartZ = room.transform.position.z - (roomWidth * 0.5f);
			float roomEndZ = roomStartZ + roomWidth;  

			// A single room beyond the add line stops spawning for this step, so at most one room
			// is added per FixedUpdate.
			if (roomStartZ > addRoomZ)
				{
					addRooms = false; 
				}
			if (roomEndZ < removeRoomZ)
				{
					roomsToRemove.Add(room); 
				}

			farthestRoomEndZ = Mathf.Max(farthestRoomEndZ, roomEndZ);  
		 }  

		// Removal happens after the scan, because changing currentRooms inside its own foreach
		// would throw.
		foreach (var room in roomsToRemove)  
		{  
			currentRooms.Remove(room);  
			Destroy(room); 
		}  

		if (addRooms)  
		{  
			AddRoom(farthestRoomEndZ);  
		} 

	}
}
