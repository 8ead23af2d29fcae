/*
 * A trigger that, when an object tagged COIN enters, replaces its collider material with the ice
 * coin physic material cached on Start, then asks the dozer plate to move that object onto the
 * plane.
 */
using UnityEngine;

public class GamePlayDozerbarChecker : MonoBehaviour
{
    PhysicMaterial iceMaterial;

    // Use this for initialization
    void Start()
    {
        iceMaterial = GamePhysics.Instance.GetPhysic().IceCoin;

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (null == other)
            return;

        if (other.tag == "COIN")
        {
            if (null != other.gameObject)
            {
                // This relies on Start having run first, so iceMaterial is set.
                other.gameObject.collider.material = iceMaterial;

                GPBaseMain.Instance.dozerPlate.MoveDozerToPlane(other.gameObject);
            }
        }

    }
}
