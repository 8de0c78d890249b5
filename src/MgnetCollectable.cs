/*
 * Caches its own transform and, on Awake, finds the scene object named Player and stores its
 * transform.
 */
using UnityEngine;

public class MgnetCollectable : MonoBehaviour
{
    Vector3 NewPos;
    Transform CoinTrans;
    public Transform Player;
    [SerializeField]
    bool testMagnet;

    void Awake()
    {
        CoinTrans = transform;
        Player = GameObject.Find("Player").transform;
   
    }

    // Update is called once per frame
    void Update()
    {
     
    }

}
