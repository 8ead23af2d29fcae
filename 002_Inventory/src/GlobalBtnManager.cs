/*
 * Runs the shared header bar that shows coin, chip and ruby counts and opens the shop tabs. Awake
 * stores the newest instance as the static Instance and caches the labels by child path. Other
 * classes call ResetNum after purchases so the counts are redrawn from the goods store. Each count
 * keeps its last shown value, starting at -1, so a drop plays a spend sound but the first draw
 * does not. Coin refill time arrives through a callback registered with IncreaseCoinManager, which
 * is found by name. Opening a shop first reloads the item data.
 */
using UnityEngine;

public class GlobalBtnManager :BlockButtonController{

	/// <summary>
	/// -1 marks a count not yet drawn, which suppresses the spend sound on the first update.
	/// </summary>
	private	int              prevCoinNum    = -1;
	private	int              prevRubyNum    = -1;
	private	int              prevChipNum    = -1;
	private static GlobalBtnManager instance;

	private UILabel uLabelChipNum;
	private UILabel uLabelCoinNum;
	private UILabel uLabelRubyNum;
	private UILabel uLabelRemainCoinTime;

	private UISprite uSpriteCoinMask;
	
	/// <summary>
	/// ショップ遷移タブ
	/// </summary>
	public int itemShopPage = 1;

	/// <summary>
	///インスタンス 現在はシーンを切り替えないので
	/// </summary>
	public static GlobalBtnManager Instance{
		get{
			return instance;
		}
	}

	void Awake () {
		// Each Awake overwrites the static reference, so other classes reach the most recently
		// woken bar.
		instance = this;
		SetInit();
	}

	private void SetInit() {
		// FindChild returns null for a missing path and GetComponent on it then throws, so the
		// prefab must contain all these children.
		uLabelChipNum = transform.FindChild("MoveSet/U_ico_Chip/labelBeanNum").GetComponent<UILabel>();
		uLabelCoinNum = transform.FindChild("MoveSet/U_ico_Coin/labelCoinNum").GetComponent<UILabel>();
		uLabelRubyNum = transform.FindChild("MoveSet/U_ico_Ruby/labelOrangeNum").GetComponent<UILabel>();
		uLabelRemainCoinTime = transform.FindChild("MoveSet/U_ico_Coin/remainTime").GetComponent<UILabel>();

		uSpriteCoinMask = transform.FindChild("MoveSet/U_ico_Coin/common_ico_Mask").GetComponent<UISprite>();

		SetSaleBonus (true);
	}

	void Start() {
		// IncreaseCoinManager を探す
		GameObject incManager = GameObject.Find("IncreaseCoinManager");
		// Without a refill manager in the scene the timer callback is never registered.
		if(incManager == null) {
			return;
		}
		
		// IncreaseCoinManager を取得
		IncreaseCoinManager manager = incManager.GetComponent<IncreaseCoinManager>();

		// 通知イベントを登録
		// このスクリプトはインスタンス化されたゲーム用プレハブが破棄されるのと前後して、
		// このスクリプトが紐付いているゲームオブジェクトが破棄されるはずなので問題ない
		// 怖いのでOnDestroyで解除してるけど
		manager.AddNotifyEvent(new IncreaseCoinManager.NotifyTime(this.SetIncreaseCoinRemainTime));
	}

	void OnDestroy() {
		// IncreaseCoinManager を探す
		GameObject incManager = GameObject.Find("IncreaseCoinManager");
		// C# delegates compare equal when their target and method match, so this new delegate
		// equals the one added in Start.
		if(incManager != null) {
			// IncreaseCoinManager を取得
			IncreaseCoinManager manager = incManager.GetComponent<IncreaseCoinManager>();

			// 通知イベントを解除
			manager.RemoveNotifyEvent(new IncreaseCoinManager.NotifyTime(this.SetIncreaseCoinRemainTime));
		}
	}

	void OnEnable() {
		// Counts are redrawn each time the bar is enabled, which also restarts the refill timer.
		ResetNum();
	}

	//--------------------------------------------------------

	/// <summary>
	/// セールボーナスバルーンのセット
	/// </summary>
	public void SetSaleBonus(bool isShow) {

		// Does nothing while the bar is inactive. A balloon is toggled only while its condition
		// holds, so one whose sale has ended is not touched. For coins, sale plus bonus picks
		// EventBalloon, sale alone SaleBalloon and bonus alone BonusBalloon, so at most one coin
		// balloon is set.
		if(GameUtility.IsNullOrInactive(gameObject)) return;

		//Rubyボーナス
		if (GlobalService.Instance.SaleBonusMgr.IsRubyBonus()) {
			GameUtility.SetActive (transform.FindChild ("MoveSet/U_ico_Ruby/BonusBalloon"), isShow);
		}

		//Coinセール
		if (GlobalService.Instance.SaleBonusMgr.IsCoinSale() && GlobalService.Instance.SaleBonusMgr.IsCoinBonus()) {
			//コインイベント
			GameUtility.SetActive (transform.FindChild ("MoveSet/U_ico_Coin/EventBalloon"), isShow);
		} else if (GlobalService.Instance.SaleBonusMgr.IsCoinSale()) { 
			//コインセール
			GameUtility.SetActive (transform.FindChild ("MoveSet/U_ico_Coin/SaleBalloon"), isShow);
		} else if (GlobalService.Instance.SaleBonusMgr.IsCoinBonus()) {
			//コインボーナス
			GameUtility.SetActive (transform.FindChild ("MoveSet/U_ico_Coin/BonusBalloon"), isShow);
		}
	}

	/// <summary>
	/// 回復までの残り時間のセット
	/// </summary>
	/// <param name="remainTime">Remain time.</param>
	private void SetIncreaseCoinRemainTime(int remainTime)
	{		
		// 回復済み
		if(remainTime == -1) {
			// -1 from the refill manager means coins are full; ResetNum redraws everything and
			// hides the timer and mask.
			ResetNum();
			return;
		}
		
		PrintRemainCoin (true);
		int currentCoin = GlobalService.Instance.Goods.GetCoinAmount();
		if( uLabelCoinNum == null )
		{
			return;
		}
		// The coin label is written directly rather than through SetCoinNum, so refills never play
		// the spend sound. prevCoinNum is advanced so the next redraw compares with this value.
		// The timer text is zero-padded, so 5 shows as "05".
		uLabelCoinNum.text = currentCoin.ToString();
		prevCoinNum = currentCoin;
	
		// 残り時間
		uLabelRemainCoinTime.text = string.Format("{0:00}", remainTime);
	}
	private void PrintRemainCoin(bool cnt)
	{
		if( uLabelRemainCoinTime == null )
		{
			return;
		}
		
		uLabelRemainCoinTime.gameObject.SetActive(cnt);
		uSpriteCoinMask.gameObject.SetActive (cnt);
	}

	/// <summary>
	/// Reads the goods totals, redraws all three counts and hides the timer and mask. It then
	/// restarts the refill manager, whose next callback shows the timer again if coins are still
	/// refilling.
	/// </summary>
	public void ResetNum(){
		SetCoinNum( GlobalService.Instance.Goods.GetCoinAmount() );
		SetChipNum( GlobalService.Instance.Goods.GetChipAmount() );
		SetRubyNum( GlobalService.Instance.Goods.GetAllRuby() );
		PrintRemainCoin (false);
		StartIncreaseCoin ();
	}

	/// <summary>
	/// ☆ボタンのPrefabにある+型ボタンの表示不表示を切り替える
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	public void SetShopButton (bool isShow) {
		Transform coinNum = transform.FindChild ("MoveSet/U_ico_Coin/labelCoinNum");
		Transform rubyNum = transform.FindChild ("MoveSet/U_ico_Ruby/labelOrangeNum");
		//☆ボタンのプラスマーク不要ならば、数値のポジションを変え☆ボタンをonにしない
		transform.FindChild ("MoveSet/U_ico_Coin/common_ico_plus").gameObject.SetActive (isShow);
		transform.FindChild ("MoveSet/U_ico_Ruby/common_ico_plus").gameObject.SetActive (isShow);
		transform.FindChild ("MoveSet/U_ico_Chip/common_ico_plus").gameObject.SetActive (isShow);

		// Without the plus icons, the ruby and coin numbers move right by 14 and 14.5 units to
		// close the gap; the chip number does not move.
		if (isShow) {
			rubyNum.localPosition = new Vector3 (52.0f, 4.5f, -5);
			coinNum.localPosition = new Vector3 (62.5f, 4.5f, -5);
		} else {
			rubyNum.localPosition = new Vector3 (66.0f, 4.5f, -5);
			coinNum.localPosition = new Vector3 (77.0f, 4.5f, -5);
		}
	}

	//--------------------------------------------------------
	/// <summary>
	/// インクリーズコインを動かし始める
	/// </summary>
	private void StartIncreaseCoin(){
		
		// IncreaseCoinManagr をさがす
		GameObject incManager = GameObject.Find("IncreaseCoinManager");
		if(incManager == null) {
			return;
		}
		IncreaseCoinManager manager = incManager.GetComponent<IncreaseCoinManager>();
		if( GameUtility.IsNull(manager) )
		{
			return;
		}
		
		manager.TimeStart();
	}
	/// < summary>
	/// 配られたチップ数値を取得してセット
	/// </ summary>
	/// <param name="num">Number.</param>
	private void SetChipNum(int num){

		// Chip and ruby changes also run the stage unlock check with the new total; coin changes
		// do not.
		if (prevChipNum != -1) {
			PlaySpendSound(prevChipNum, num);
		}

		
		
		// If the label is missing, prevChipNum is left unchanged, so the next call compares
		// against the older value.
		if( uLabelChipNum == null )
		{
			return;
		}
		
		uLabelChipNum.text = num.ToString();
		
		StageUnlockCheck(num, StageOpenPopup.OpenCondition.Chip);
	
		prevChipNum = num;
	}

	/// <summary>
	/// ステージアンロック状態の確認
	/// </summary>
	/// <param name="curCount">Cur count.</param>
	/// <param name="openCondition">Open condition.</param>
	void StageUnlockCheck(int curCount, StageOpenPopup.OpenCondition openCondition){
		StageUnlockData.Instance.OpenGamePopupAndCheck (curCount, openCondition);
	}

	/// <summary>
	/// 配られたコイン数値を取得してセット
	/// </summary>
	/// <param name="num">Number.</param>
	private void SetCoinNum(int num){

		if (prevCoinNum != -1) {
			PlaySpendSound(prevCoinNum, num);
		}
		
		
		if( uLabelCoinNum == null )
		{
			return;
		}
		
		uLabelCoinNum.text = num.ToString();


		prevCoinNum = num;
	}

	/// <summary>
	/// コイン使用時にSE
	/// </summary>
	/// <param name="prevNum">Previous number.</param>
	/// <param name="newNum">New number.</param>
	void PlaySpendSound(int prevNum, int newNum){
		// Sound plays only for a decrease and only when an AudioController exists; gains are
		// silent.
		if ((SingletonMonoBehaviour<AudioController>.Instance != null) && (prevNum > newNum)) {
			SoundDefine.Play(SoundDefine.SoundId.UI_Coin_Spend);
		}
	}

	/// <summary>
	/// 配られたルビー数を取得してセット ルビーは今のところカウントダウンしない
	/// </summary>
	/// <param name="num">Number.</param>
	private void SetRubyNum(int num){

		if (prevRubyNum != -1) {
			PlaySpendSound(prevRubyNum, num);
		}
		
		
		if( uLabelRubyNum == null )
		{
			return;
		}
		
		uLabelRubyNum.text = num.ToString();
		
		StageUnlockCheck(num, StageOpenPopup.OpenCondition.Ruby);

		prevRubyNum = num;
	}
	//---------------------------------------------------------
	//ボタン用処理
	/// <summary>
	/// ショップボタンがクリックされたとき(商品リスト等を習得するのでなく、オープン時に取得)
	/// </summary>
	public void ClickBtnItemShop() {
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		TryMoveToItemShop();

	}
	
	/// <summary>
	/// コインショップがクリックされたとき(商品リスト等を習得するのでなく、オープン時に取得)
	/// </summary>
	public void ClickBtnCoinShop() {
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		MoveToCoinShop();
	}
	
	/// <summary>
	/// ルビーショ&Coinがクリックされたとき(商品リスト等を習得するのでなく、オープン時に取得)
	/// </summary>
	public void ClickBtnRubyShop() {
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		MoveToRubyShop();
	}

	//---------------------------------------------------------
	public void MoveToRubyShop(){
		TryMoveToItemShop(ItemShop_Button.EnumShopState.RubyShop);
	}

	public void TryMoveToItemShop() {
		TryMoveToItemShop(ItemShop_Button.EnumShopState.ItemShop);
	}

	/// <summary>
	/// アイテムショップのスペシャルアイテム画面を表示する
	/// </summary>
	public void TryMoveToSpecialItemShop() {
		TryMoveToItemShop(ItemShop_Button.EnumShopState.SpecialItemShop);
	}

	public void MoveToCoinShop() {
		TryMoveToItemShop(ItemShop_Button.EnumShopState.CoinShop);
	}

	private void TryMoveToItemShop (ItemShop_Button.EnumShopState state) {
		// If the shop popup is already open, only its tab changes and nothing is reloaded.
		if (LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.ItemShop)) {
			var itemShop = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.ItemShop).GetComponent<ItemShop_Button>();
			itemShop.SetItemShop (state);
		} else {

			System.Action openItemShopAction = () =>
			{
				// Counts are redrawn just before opening so the header matches the freshly loaded
				// data.
				ResetNum();
				var itemShopButton = LazyPopupManager.Instance.Open<ItemShop_Button>(SolreVel.PopupName.ItemShop, null);
				itemShopButton.SetItemShop (state);
			};

			// The loading overlay is cleared in both callbacks before the result is checked, so a
			// failed load leaves neither overlay nor shop.
			SceneManager.Instance.SetSallyLoading(true, false);

			// HSPの委任度を更新
            LD_HSPController.Instance.RequestHSPAble();

			// In game mode the list comes from GameSave after coins and chips are synced, and the
			// shop opens only for a non-null list. Otherwise the server list is loaded into user
			// data, and an error ends the attempt.
			if (AppEnvironment.Instance.IsGameMode()) {
				GameSave.Instance.SaveAndGetItemList(itemList => {
					SceneManager.Instance.SetSallyLoading(false, false);

					GPBaseMain.Instance.SyncCoinAndChip();

					if (itemList != null) {
						openItemShopAction.Invoke();
					}
				});
			} else {
				DORTERIOGetItemList.Request(res =>
                {
                	SceneManager.Instance.SetSallyLoading(false, false);
                	if (res.dozerResult.IsError())
                	{
                	    return;
                	}
                	
                	UserDataManager.LoadDataWithCMD(res);
                	openItemShopAction.Invoke();
                });
			}
		}
	}
	
	/// <summary>
	/// インベントアイテム遷移用のリセット処理
	/// </summary>
	public static void ResetItemCount() {

		// Outside game mode this does nothing; in game mode it resets the inventory controller's
		// items.
		bool gameMode = AppEnvironment.Instance.IsGameMode();
		if (gameMode) {
			GPBaseMain.Instance.inventoryController.ResetItem();
		}
	}

	/// <summary>
	/// ルビーが足りないメッセージを出す。シリアルのサーバーレスポンスを受けて、足りない場合
	/// </summary>
	/// <param name="moveShop">If set to <c>true</c> move shop.</param>
	public void PopupRubyNeedMore(bool moveShop = true) {

		string localizationText = MessageStr.GetLocalizationText(MessageStr.LocalizationId.RubyNeedMore);
		GameObject popup = PopUpManager.SetPopUpOn(localizationText, null);
		// A null popup ends the method before the server refresh below.
		if (null == popup) {
			return;
		}

		// With moveShop the OK button becomes a go button that plays the click sound and opens the
		// ruby shop tab.
		if (moveShop) {
			popup.GetComponent<PopUp_Text_OK>().SetBtnSpriteGoMode();
			popup.GetComponent<PopUp_Text_OK>().SetEventFunctoion(()=>{
							SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
							Instance.MoveToRubyShop();
			});
		}
		
		// After the message, the item list is fetched again and the counts are redrawn; errors are
		// ignored silently.
		DORTERIOGetItemList.Request(res =>
                {
                    if (res.dozerResult.IsError())
                    {
                        return;
                    }
		
		            UserDataManager.LoadDataWithCMD(res);
		            Instance.ResetNum();
                });
	}

	/// < summary>
	/// チップが足りないメッセージを出す
	/// </ summary>
	public void PopupChipNeedMore() {

		string localizationText = MessageStr.GetLocalizationText(MessageStr.LocalizationId.ChipNeedMore);
		PopUpManager.SetPopUpOn(localizationText, null);

		DORTERIOGetItemList.Request(res =>
                {
                    if (res.dozerResult.IsError())
                    {
                        return;
                    }

		            UserDataManager.LoadDataWithCMD(res);
		            Instance.ResetNum();
                });
	}

	/// <summary>
	/// ☆ボタンの表示非表示を切り替えます
	/// </summary>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	public void ShowButton(bool enable) {

		// Hiding MoveSet hides every counter, icon and balloon, since all the cached paths sit
		// under it.
		var target = GameUtility.FindRecursively(transform, "MoveSet");
		target.SetActive(enable);
	}
}
