/*
 * Collects coins that hit the bottom collider during physics callbacks and removes them in the
 * next Update, then clears the list. A coin that collides twice before that Update is listed twice
 * and removed twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinColliderBottomController : MonoBehaviour
{
    private List<CoinBase> collideObjectList = new List<CoinBase>();

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("COIN"))
        {
            CoinBase targetCoin	= collision.collider.GetComponent<CoinBase>();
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
            if (coin != null)		// 가끔 생기는 Null 방지.
                coin.RemoveCoin();
        }
        collideObjectList.Clear();
    }
}
