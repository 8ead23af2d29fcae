/*
 * Queues coins that enter the front trigger and handles them in Update. A coin that has not yet
 * dropped and is still active gets PostDropInCenter(false), and every queued coin, whatever its
 * state, is taken off the dozer plate before the list is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinColliderFrontController : MonoBehaviour
{
    private List<CoinBase> collideObjectList = new List<CoinBase>();

    void OnTriggerEnter(Collider other)
    {
        if(other.collider.CompareTag("COIN"))
        {
            CoinBase targetCoin	= other.collider.GetComponent<CoinBase>();
            collideObjectList.Add(targetCoin);
        }
    }

    private void Update()
    {
        if (collideObjectList.Count == 0)
            return;
        
        for (int i = 0; i < collideObjectList.Count; i++)
        {
            CoinBase coin = collideObjectList[i];
            if (coin.isDropped == false)
            {
                if (coin.gameObject.activeSelf == true)
                {
                    coin.PostDropInCenter(false);
                }
            }
			GPBaseMain.Instance.dozerPlate.RemoveCoinOnPlane(coin.gameObject);
        }
        collideObjectList.Clear();
    }
}
