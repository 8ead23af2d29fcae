/*
 * Plays a short nudge on click. The object slides by the x gap from originTarget to moveTarget in
 * 0.3 s, waits 1.7 s and slides back over 0.3 s. Its BoxCollider stays disabled for the whole
 * cycle, about 2.3 s, so repeated clicks cannot stack the moves.
 */
using UnityEngine;

public class SocialCharLockManager : MonoBehaviour
{
    public void ClickLockBtn() {

        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

        GetComponent<BoxCollider>().enabled = false;

        // The gap is read from the sibling targets at each step, e.g. originTarget x 0 and
        // moveTarget x 2 gives +2 here and -2 in MoveStart.
        float dist = transform.parent.FindChild("moveTarget").transform.position.x - transform.parent.FindChild("originTarget").transform.position.x ;

        iTween.MoveBy(gameObject , iTween.Hash(
            "x" , dist ,
            "time" , 0.3f ,
            "easetype" , iTween.EaseType.easeInOutQuad ,
            "oncomplete" , "MoveStart" ,
            "oncompletetarget" , gameObject
            )
        );
    }

    public void MoveStart() {

        float dist = transform.parent.FindChild("originTarget").transform.position.x - transform.parent.FindChild("moveTarget").transform.position.x;

        iTween.MoveBy(gameObject , iTween.Hash(
            "x" , dist , 
            "delay" , 1.7f ,
            "time" , 0.3f ,
            "easetype" , iTween.EaseType.easeInOutQuad ,
            "oncomplete" , "MoveEnd" ,
            "oncompletetarget" , gameObject
            )
        );
    }

    public void MoveEnd() {
        GetComponent<BoxCollider>().enabled = true;
    }

}
