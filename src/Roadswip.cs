using UnityEngine;

public class Roadswip : MonoBehaviour
{
    public GameObject otherRoadBlock;
    public float BlockDistance;

    private void OnTriggerEnter(Collider col)
    {
        // This matches the tag exactly, so while the car is tagged "PlayerGuard" no road moves.
        if (col.gameObject.tag == "Player")
        {
            print("Road Change");
            change();
        }
    }
    public void change()
    {
        GameObject otherbg = otherRoadBlock;
        // This moves the other block BlockDistance along its own local z.
        otherRoadBlock.transform.Translate(0f, 0f, BlockDistance);
    }
}
