/*
 * Cooltime-driven magnet: Begin starts a coroutine that shakes the coins inside a thin box near z
 * = 1, shows the lightning effect, and after one second pushes those coins every 0.1 seconds until
 * the cooltime's elapsed time reaches its duration. The box is tested again on each pass, so coins
 * moving in or out are picked up or dropped. End stops the sound, hides the effect and stops the
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GimmickMagnet2 : GimmickCooltime
{
    private GameObject magnetEffect;
    
    [SerializeField] private float range = 0.1f;
    /// <summary>
    /// Power is negative, so force along coin-minus-basket points from the coin toward the basket.
    /// </summary>
    [SerializeField] private float power = -100f;

    private void Awake()
    {
        magnetEffect = GameObject.Find("E_magnet lighting");
        magnetEffect.SetActive(false);
    }

    protected override void Begin(bool direction = true)
    {
        base.Begin(direction);
		
		SoundDefine.Play(SoundDefine.SoundId.UI_Magnet_Elec, 1.0f);
		StartCoroutine("MagnetCoinEffect_Coroutine");
    }

    protected override void End()
    {
        base.End();
        SoundDefine.Stop(SoundDefine.SoundId.UI_Magnet_Elec);

		magnetEffect.SetActive (false);
		StopCoroutine("MagnetCoinEffect_Coroutine");
    }

    private IEnumerator MagnetCoinEffect_Coroutine()
    {		
		SetMagnetTargetCoin();
		magnetEffect.SetActive(true);
		
		yield return new WaitForSeconds(1f);
		
		List<GameObject> coinList = GPBaseMain.Instance.dozerPlate.CoinListOnPlate;
		// The centre is at z = 1 + range/2 with depth range, so with range 0.1 the box spans z 1.0
		// to 1.1, x -1 to 1 and y -0.75 to -0.25.
		Bounds rangeBounds = new Bounds(new Vector3(0f, -0.5f, 1f + range * 0.5f), new Vector3(2f, 0.5f, range));
		while(_elapsedTime < _duration)
		{
			Vector3 targetPos = GPBaseMain.Instance.gamePlayMovingBasket.GetBasketPosition();
			foreach(GameObject coin in coinList)
			{
				if(rangeBounds.Intersects(coin.rigidbody.collider.bounds))
				{
					Vector3 dir = coin.transform.position - targetPos;
					// The height difference is dropped so the pull is only horizontal.
					dir.y = 0;
					dir.Normalize();
					
					coin.rigidbody.AddForce(dir * power);
				}
			}
			yield return new WaitForSeconds(0.1f);			
		}
		magnetEffect.SetActive(false);
    }
    
    private void SetMagnetTargetCoin()
    {
		List<GameObject> coinList = GPBaseMain.Instance.dozerPlate.CoinListOnPlate;
		Bounds rangeBounds = new Bounds(new Vector3(0f, -0.5f, 1f + range * 0.5f), new Vector3(2f, 0.5f, range));
		foreach(GameObject coin in coinList)
		{
			if(rangeBounds.Intersects(coin.rigidbody.collider.bounds))
			{
				iTween.ShakeRotation(coin.gameObject, iTween.Hash("x", 30, "time", 3F));
			}
		}
    }
}
