/*
 * Shows a currency breakdown: ClickOn refreshes the item list from the server, loads it into user
 * data, then activates the panel and fills the ruby and coin labels.
 */
using UnityEngine;


public class PurchaseInfoManager : MonoBehaviour
{
	public GameObject goPurchaseInfo;
	public UILabel freeRubyLabel;
	public UILabel payRubyLabel;
	public UILabel payCoinLabel;
	public UILabel freeCoinLabel;
	
	//팝업창 띄우기
	public void ClickOn()
	{
		if( goPurchaseInfo != null)
		{
			SceneManager.Instance.SetSallyLoading (true);
			DORTERIOGetItemList.Request( res => {
				// The loading indicator is cleared before the error check, so it also goes away
				// when the request fails and the panel stays hidden.
				SceneManager.Instance.SetSallyLoading (false);
				if(res.dozerResult.IsError()) { return; }
				UserDataManager.LoadDataWithCMD(res);
				this.PopupOn();
			});
		}
	}
	
	private void PopupOn()
	{
		goPurchaseInfo.gameObject.SetActive(true);
		freeRubyLabel.text = GlobalService.Instance.Goods.GetItemAmount( (int)SolreVel.EItemNum.FreeRuby).ToString();	// Free ruby
		payRubyLabel.text = GlobalService.Instance.Goods.GetItemAmount( (int)SolreVel.EItemNum.PaidRuby).ToString();		// Pay ruby
		payCoinLabel.text = GlobalService.Instance.Goods.GetItemAmount( (int)SolreVel.EItemNum.PaidCoin).ToString();		// Pay coin
		int coinAll = GlobalService.Instance.Goods.GetItemAmount( (int)SolreVel.EItemNum.Coin);
		// Free coin is the total coin amount minus the paid coin amount; for example, 500 total
		// and 120 paid shows 380.
		coinAll -= GlobalService.Instance.Goods.GetItemAmount( (int)SolreVel.EItemNum.PaidCoin);
		freeCoinLabel.text = coinAll.ToString();													// Free coin
	}
	

	public void Close()
	{
		if ( goPurchaseInfo != null)
		{
			goPurchaseInfo.gameObject.SetActive(false);
		}
	}

	private void Update() {
	}
}
