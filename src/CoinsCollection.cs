/*
 * Pulls nearby coins toward this object: magneticCoins finds colliders on the "Coins" layer within
 * a fixed radius and moves each one a step closer, with closer coins moving faster.
 */
using UnityEngine;

public class CoinsCollection : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void magneticCoins()
	{
		float speed = 100f;
		float radius = 10f;
		int coinsLayer = LayerMask.NameToLayer("Coins");
		Vector3 position = transform.position;
		// The mask 1 << coinsLayer keeps only colliders on the Coins layer.
		Collider[] m_Colliders = Physics.OverlapSphere (position, radius, 1 << coinsLayer);
			
			foreach(var target in m_Colliders)
			{

				Vector3 pos = target.transform.position;
				float distance = Vector3.Distance(position, pos);
				if (distance < radius){
					// The step grows as radius/distance, so a coin 5 units away moves twice as far
					// per frame as one 10 away.
					target.transform.position = Vector3.MoveTowards(pos, position, Time.deltaTime * speed * (radius/distance) );
				}
			}
		}
}
