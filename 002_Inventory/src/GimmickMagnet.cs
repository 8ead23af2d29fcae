/*
 * One-shot magnet effect: StartMagnet plays a sound and starts a coroutine that picks every
 * COIN-tagged object with z below 1.15, shakes them, and shows the lightning effect for one
 * second. It then pushes each picked coin that still exists toward this object's position and
 * stops the sound a frame later. The target position and the effect object are static, so all
 * instances share them and the last instance to pick targets sets the position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GimmickMagnet : MonoBehaviour
{
    private static Vector3 mCoinMovePos;

    private List<GameObject> mTargetCoinColliders;
    private static GameObject mMagnetEffect;

    public GameObject magnetEffect
    {
        get { return mMagnetEffect; }
    }

    private void Awake()
    {
        mCoinMovePos = new Vector3(5f, -1f, 0f);

        // Only the first instance looks the effect up; later ones reuse the shared reference.
        if (mMagnetEffect == null)
			mMagnetEffect = GameObject.Find("E_magnet lighting");
    }

    private void Start()
    {
       mMagnetEffect.SetActive(false);
    }

    public void StartMagnet()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_Magnet_Elec, 1.0f);
        
        StartCoroutine("MagnetCoinEffect_Coroutine");
    }

    private IEnumerator MagnetCoinEffect_Coroutine()
    {
        SetMagnetTargetCoin();

        mMagnetEffect.SetActive(true);

        yield return new WaitForSeconds(1f);

        SetTargetCoinForce();
        
        mMagnetEffect.SetActive(false);

        yield return null;
        SoundDefine.Stop(SoundDefine.SoundId.UI_Magnet_Elec);
        
    }

    private void SetMagnetTargetCoin()
    {
        mCoinMovePos = this.transform.position;

        mTargetCoinColliders = new List<GameObject>();

        GameObject[] coins = GameObject.FindGameObjectsWithTag("COIN");
        foreach (GameObject coin in coins)
        {
            if (coin.transform.position.z < 1.15f)
            {
                mTargetCoinColliders.Add(coin);
                iTween.ShakeRotation(coin.gameObject, iTween.Hash("x", 30, "time", 3F));
            }
        }
    }

    private void SetTargetCoinForce()
    {
        for(int i = 0; i < mTargetCoinColliders.Count; i++)
        {
            // Coins destroyed during the one-second wait compare equal to null and are skipped.
            if (mTargetCoinColliders[i] != null)
            {
                Vector3 Vec = mCoinMovePos - mTargetCoinColliders[i].transform.position;
                // Each axis is divided by the length, then scaled by 10 on x and y but 200 on z; a
                // coin offset only along z gets (0, 0, ±200).
                Vector3 force = new Vector3((Vec.x / Vec.magnitude) * 10, (Vec.y / Vec.magnitude) * 10, (Vec.z / Vec.magnitude) * 200);

                if (mTargetCoinColliders[i].collider == null)
                    continue;

                if (mTargetCoinColliders[i].collider.attachedRigidbody != null)
                {
                    mTargetCoinColliders[i].collider.attachedRigidbody.AddForce(force);
                }
            }
        }
    }
}
