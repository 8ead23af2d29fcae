/*
 * When a collider tagged COIN enters this trigger, removes that coin from the dozer plate, returns
 * it to the coin pool, then calls onEventCoin if one is set.
 */
using UnityEngine;
using System;

public class SallySpecialCoinDeathZoneController : MonoBehaviour {
	public System.Action onEventCoin;

	void OnTriggerEnter(Collider other){ //트리거 콜리더와 부딪힌다면

		if (other.CompareTag("COIN")){
			GPBaseMain.Instance.dozerPlate.RemoveCoinOnPlane(other.collider.gameObject);
			GPBaseMain.Instance.gamePlay_CoinQueue.PushInCoinPool(other.collider.gameObject);

			//동전 이벤트 발생 시 처리
			if(onEventCoin != null)
				onEventCoin();
		}
	}	
}
