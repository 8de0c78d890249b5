/*
 * When the player enters this trigger under either tag, the other road block moves BlockDistance
 * along its own local z axis.
 */
using UnityEngine;

public class Roadswip : MonoBehaviour
{
    public GameObject otherRoadBlock;
    public float BlockDistance;

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "PlayerGuard")
        {
            print("Road Change");
            change();
        }
    }
    public void change()
    {
        otherRoadBlock.transform.Translate(0f, 0f, BlockDistance);
    }
}
