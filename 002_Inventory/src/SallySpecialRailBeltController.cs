/*
 * Gives each non-kinematic coin that hits the belt a fixed velocity and scrolls the belt texture
 * with the rail. SetScroll multiplies direction, speed and the negative base, so direction -1 at
 * speed 0.5 sets SpeedX to 1.6.
 */
using UnityEngine;

public class SallySpecialRailBeltController : MonoBehaviour
{
    [System.NonSerialized]
    public float railSpeed;

    public Vector3 reactionForce = new Vector3(0.0f, 1.0f, -0.7f);

    private float moveSpeed = -3.2f;

    private UVScrolling beltScrolling;

    private void Awake()
    {
        beltScrolling = GetComponent<UVScrolling>();
    }

    private void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.CompareTag("COIN") == true &&
            collisionInfo.collider.rigidbody.isKinematic == false)
        {
            collisionInfo.collider.rigidbody.velocity = reactionForce;
        }
    }

    public void SetScroll(float way, float speed)
    {
        beltScrolling.SpeedX = way * speed * moveSpeed;
    }
}
