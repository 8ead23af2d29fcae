/*
 * Plays a punch-scale bounce on its own GameObject. ShowEventObject stores the duration, stops any
 * running iTween and resets the scale to one. When the object is active, it starts a coroutine
 * that waits for the end of the frame and then punches x and y by 0.8 over that duration.
 */
using UnityEngine;
using System.Collections;

public class EventObjectController : MonoBehaviour
{
    // Hit 애니매이션 보여지는 시간
    private float eventLabelOnTime = 0.4f;

    public float EventLabelOnTime
    {
        set { eventLabelOnTime = value; }
    }

    public void ShowEventObject(float eventShowTime)
    {
        EventLabelOnTime = eventShowTime;
        // Stopping the tween and resetting the scale lets a bounce that restarts mid-animation
        // begin from normal size.
        iTween.Stop(gameObject);
        gameObject.transform.localScale = Vector3.one;


        if (GameUtility.IsNotNullAndActive(gameObject))
        {
            StartCoroutine(BounceCoroutine());
        }
    }
    
    IEnumerator BounceCoroutine()
    {
        yield return new WaitForEndOfFrame();

        iTween.PunchScale(gameObject, iTween.Hash(
            "x", 0.8f,
            "y", 0.8f,
            "time", eventLabelOnTime,
            "looptype", iTween.LoopType.none));

    }
}
