/*
 * When a coin enters the basket trigger, adds one slot point through the slot control and removes
 * the coin from its hole one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoinColliderBasketChecker : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if(other.collider.CompareTag("COIN"))
		{
            GPBaseMain.Instance.gamePlay_SlotControl.AddSlotPoint();
            CoinBase coin = other.collider.gameObject.GetComponent<CoinBase>();
            StartCoroutine(PostTriggerEnter(coin));
        }
	}
    
    private IEnumerator PostTriggerEnter(CoinBase coin)
    {
        // Waiting one frame moves the removal out of the trigger callback.
        yield return null;

        coin.RemoveHoleCoin();
    }
}
