/*
 * Requests stamp data from the server for each gacha capsule and queues each successful result. It
 * then plays a sequence for one queued stamp at a time: the capsule opens, and the stamp flies to
 * the collection button. OpenManual enqueues a result and opens the popup only when that entry is
 * the only one queued. The coroutine dequeues the head when its animation ends, then either opens
 * a completion popup or calls TryNextStampProcess for the next entry. SetUILink reopens StampPopup
 * and rebinds every sprite field, so those fields are only valid after OpenPopup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SolreVel;

/// <summary>
/// ガシャカプセルを処理する処理
/// </summary>
public class GPBaseCapsuleCollect : MonoBehaviour
{
	private GameObject mCapsuleEffectSet;
	private UISprite mCapsuleCloseImg;
	private UISprite mCapsuleOpenImg;
	private GameObject mStampIconSet;
	private UISprite mStampIcon;
	private UISysFontLabel3 mExplainMent;

	private UISprite mContentsBG;
	private UISprite mTitle;
	private UISprite mTitleBG;
	private UISprite mCharacterImg;
	private GameObject mMovingEffect;

	/// <summary>
	/// Local position of the collection button read once in Awake; it stays Vector3.zero if the
	/// button is not found, and the stamp then flies to the origin.
	/// </summary>
	private Vector3 targetPosition;
	private UISprite mCollectionSetTag;

	/// <summary>
	/// ガシャを同時に引いたときのキューイング用の構造体
	/// </summary>
	private struct QueueInfo
	{
		public int stampId;
		public long stampKey;
	}
	/// <summary>
	/// The head entry is the stamp currently being animated; it is removed only at the end of the
	/// coroutine, so a count of one after enqueueing means nothing is playing yet.
	/// </summary>
	private Queue<QueueInfo> capsuleResponseQueue;
	
	void Awake()
	{
		capsuleResponseQueue = new Queue<QueueInfo>();
		GameObject go = GameUtility.FindFast("Button (Collection)", "FastFind");
		if (null != go)
		{
			targetPosition = go.transform.localPosition;
		}
	}

	/// <summary>
	/// UIリンクを貼る
	/// </summary>
	void SetUILink()
	{
		// The popup is opened again for every stamp, so all child references below are looked up
		// afresh from its root each time.
		GameObject mUIRoot = LazyPopupManager.Instance.Open(PopupName.StampPopup);
		
		mCapsuleEffectSet = GameUtility.FindRecursively(mUIRoot.transform, "CapsuleOpen");
		mCapsuleCloseImg = GameUtility.FindRecursively<UISprite>(mCapsuleEffectSet.transform, "Sprite (CapsuleClose)");
		mCapsuleOpenImg = GameUtility.FindRecursively<UISprite>(mCapsuleEffectSet.transform, "Sprite (CapsuleOpen)");

		mStampIconSet = GameUtility.FindRecursively(mUIRoot.transform, "StampSet");
		mStampIcon = GameUtility.FindRecursively<UISprite>(mStampIconSet.transform, "Sprite (StampItem)");

		mContentsBG = GameUtility.FindRecursively<UISprite>(mUIRoot.transform, "Sprite (contents_bg)");
		mTitle = GameUtility.FindRecursively<UISprite>(mUIRoot.transform, "Sprite (title)");
		mTitleBG = GameUtility.FindRecursively<UISprite>(mUIRoot.transform, "Sprite (title_bg)");
		mCharacterImg = GameUtility.FindRecursively<UISprite>(mUIRoot.transform, "Sprite (character_img)");
		mCollectionSetTag = GameUtility.FindRecursively<UISprite>(mUIRoot.transform, "Sprite (collection_tag_text_set1)");

		mExplainMent = GameUtility.FindRecursively<UISysFontLabel3>(mUIRoot.transform, "Label (explainMent)");
	}

	/// <summary>
	/// カプセルポップアップを表示する前に、スタンプ情報を取る
	/// </summary>
	public void OpenManual(int stampId, long stampKey)
	{
		DORTERIOGetStamp.Request(stampId, stampKey, (res) =>
		{
			if (res.dozerResult.IsError()) {
				return;
			}

			// リストに貯める
			QueueInfo info = new QueueInfo();
			info.stampId = stampId;
			info.stampKey = stampKey;
			// Enqueueing happens before the tutorial check, so a stamp received during the
			// tutorial stays queued and is shown only when TryNextStampProcess is called later.
			capsuleResponseQueue.Enqueue(info);

			if (GPBaseMain.Instance.tutorialManager != null && GPBaseMain.Instance.tutorialManager.IsTutorialPlaying(QuestTypeTutorialRewardId.Q_106)) {
				// チュートリアル中はポップアップを抑制する
				return;
			}

			// Only the first arrival starts the popup; later arrivals wait until the running
			// coroutine dequeues its entry and calls TryNextStampProcess.
			if (capsuleResponseQueue.Count == 1)
			{
				QueueInfo frontInfo = capsuleResponseQueue.Peek();
				OpenPopup(frontInfo.stampId);
			}
		});
	}

	/// <summary>
	/// Shows the head of the queue without removing it and does nothing on an empty queue; it does
	/// not check whether a popup is already playing.
	/// </summary>
	public void TryNextStampProcess()
	{
		if (capsuleResponseQueue.Count == 0)
		{
			return;
		}
		OpenPopup(capsuleResponseQueue.Peek().stampId);
	}

	/// <summary>
	/// ポップアップを表示する
	/// </summary>
	private void OpenPopup(int prizeId)
	{
		SetUILink();

		GameID bGameID = GlobalService.Instance.BaseGameId;
		//スタンプ情報を取る
		int cardIndex = CollectionInfo.ConvertPrizeIdToCardIndex(prizeId);
		int stampId = CollectionInfo.ConvertPrizeIdToStampId(prizeId);
		
		//カプセルの形
		string bundleCapsuleName = string.Format("Atlas_Capsule_{0}", bGameID);
		GameObject capsule = AssetBundlePatchManager.Instance.Load<GameObject>("Capsule", bundleCapsuleName);
		
		//カプセルのAtlas
		mCapsuleOpenImg.atlas = capsule.GetComponent<UIAtlas>();
		// The capsule sprite names are lowercased after formatting the game id, while the popup
		// and in-game atlas sprite names below keep the id's case.
		mCapsuleOpenImg.spriteName = string.Format("capsule_{0}_open", bGameID).ToLower();
		mCapsuleCloseImg.atlas = capsule.GetComponent<UIAtlas>();
		mCapsuleCloseImg.spriteName = string.Format("capsule_{0}_closed", bGameID).ToLower();
		
		//スタンプアイコンの設定
		CollectionStampCard card = GlobalService.Instance.Collection.MachineDic[bGameID].GetStampCard(cardIndex);
		mStampIcon.atlas = card.Atlas;
		mStampIcon.spriteName = card.GetStampSpriteName(stampId);
		mStampIcon.MakePixelPerfect();
		// The fixed 1.6875 scale is applied after MakePixelPerfect, so it scales the sprite's
		// native size.
		mStampIcon.transform.SetLocalScaleXY(1.6875f);
		
		//エクスプレインメント（文章）の色を変える
		mExplainMent.color = GPBasePopupRoot.GetCharacterColor(bGameID);
		mExplainMent.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.CapsuleOpen),"\n", bGameID);
		OCLocalization.SetLocal(ref mExplainMent, 26, 23);

		//ポップアップ背景画像のアトラスを抜き替える
		string bundlePopupName = string.Format("Atlas_{0}Popup", bGameID);
		GameObject popup =  AssetBundlePatchManager.Instance.Load<GameObject>("Popup", bundlePopupName);
		//Popup内の背景アトラスを貼る
		mContentsBG.atlas = popup.GetComponent<UIAtlas>();
		mContentsBG.spriteName = "contents_bg_" + bGameID;
		mContentsBG.MakePixelPerfect();
		
		//キャラポップで使うAtlasを差し替える
		string bundleInGameName = string.Format("Atlas_InGame_{0}", bGameID);
		GameObject asset = AssetBundlePatchManager.Instance.LoadPrefab("Character", bundleInGameName);

		//タイトル画像 --------------------------------------------
		mTitle.atlas = asset.GetComponent<UIAtlas>();
		mTitle.spriteName = string.Format("collection_title_{0}", bGameID);
		mTitle.MakePixelPerfect();
		
		//タイトル背景とキャラクター画像 --------------------------------------------
		mTitleBG.atlas = asset.GetComponent<UIAtlas>();
		mTitleBG.spriteName = string.Format("title_bg_{0}", bGameID);
		mTitleBG.MakePixelPerfect();
		
		mCharacterImg.atlas = asset.GetComponent<UIAtlas>();
		mCharacterImg.spriteName = "SlotChance_" + bGameID;
		mCharacterImg.MakePixelPerfect();

		//コレクションゲット-- ----------------------------------------
		mCollectionSetTag.spriteName = "collection_tag_text_set" + (cardIndex + 1).ToString();//indexは0から始まっているため1を足している
		mCollectionSetTag.MakePixelPerfect();
		// カプセルを空けるエフェクトを出す
		mStampIconSet.SetActive(false);
		mCapsuleEffectSet.SetActive(true);	//カプセルのエフェクト表示
		
		SoundDefine.Play(SoundDefine.SoundId.UI_Jewel2);					//SE再生
		
		//必要な全てのデータの読み込みが終わったら、初めて時間を計り始める
		StartCoroutine(StartStampGetEffectCoroutine(2.0f, prizeId,bGameID));
	}
	
	/// <summary>
	/// ガシャのコルーチン
	/// </summary>
	private IEnumerator StartStampGetEffectCoroutine(float time,int prizeId,GameID gameId)
	{
		yield return new WaitForSeconds(0.5f);
		SoundDefine.Play(SoundDefine.SoundId.UI_Capsule_Open);
		
		//カプセルを開けた
		yield return new WaitForSeconds(1.0f);
		//スタンプを表示
		mStampIconSet.SetActive(true);
		//カプセルの残像を消す
		mCapsuleEffectSet.transform.Find("Capsule").gameObject.SetActive(false);
		
		//カプセル演出がfadeOutするタイミング
		yield return new WaitForSeconds(time-1.0f);
		mCapsuleEffectSet.SetActive(false);
		
		yield return new WaitForSeconds(0.5f);

		// The popup is closed here, but LazyPopupManager.Finish is called only after the flight,
		// once the stamp has arrived.
		LazyPopupManager.Instance.Close(PopupName.StampPopup, true);
		
		//スタンプ移動演出の所要時間
		float eventTime = 0.6f;
		//スタンプ移動演出の開始(だんだんスタンプのサイズを小さくしていくように見せる)
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0.2f, "time", eventTime, "easetype", "Linear", "onupdate", "SetImageSize"));
		//手前に持ってきたいので深度を最前面にする
		iTween.ValueTo(gameObject, iTween.Hash("from", -20f, "to", 50f, "time", eventTime, "easetype", "Linear", "onupdate", "SetImageLayer"));

		//スタンプ動きのエフェクト
		mMovingEffect = GameUtility.InstantiateResources("Prefabs/E_Effects/E_sticker_get") as GameObject;
		mMovingEffect.transform.parent = mStampIconSet.transform;
		mMovingEffect.transform.localPosition = Vector3.zero;
		
		//スタンプ移動演出の開始(スタンプを放物線運動させる)
		TweenBezier bezier = TweenBezier.Begin(mStampIconSet, eventTime, targetPosition);//あたましを取る
		bezier.control1 = mStampIconSet.transform.localPosition;//まず始点を取る
		bezier.control2 = targetPosition;
		
		mMovingEffect.SetActive(true);
		SoundDefine.Play(SoundDefine.SoundId.UI_Coll_Get);		//SE再生
		
		yield return new WaitForSeconds(eventTime);
		
		// Stops every iTween on this gameObject, which ends the size and depth drivers once the
		// flight time has passed.
		iTween.Stop(gameObject);
		
		NormalButtonMessageHandler stageBtnMsgHandler = GPBaseMain.Instance.gamePlay_GamePopUp as NormalButtonMessageHandler;
		//指定されたペンギンに２秒間パタパタする
		stageBtnMsgHandler.PlayAnimationGetCollectionStamp(prizeId);
		// The prize is added to the collection only after the flight animation, not when the
		// server response arrives.
		GlobalService.Instance.Collection.AddPrize(prizeId);
		
		// Detaching the effect keeps it alive and in place for the one-second linger after the
		// stamp set is no longer used.
		mMovingEffect.transform.parent = null;//前景移動
		yield return new WaitForSeconds(1.0f);
		mMovingEffect.SetActive(false);
		Destroy(mMovingEffect);
		
		LazyPopupManager.Instance.Finish(PopupName.StampPopup);

		// Removing the finished entry has to happen before TryNextStampProcess, or Peek would
		// return the same stamp again.
		capsuleResponseQueue.Dequeue();
		
		// 収集完成ポップアップ差込処理
		int newCardIndex = CollectionInfo.ConvertPrizeIdToCardIndex(prizeId);
		// When this card is completed for the first time, the completion popup is opened instead,
		// and the remaining queue is not advanced from here.
		if (GlobalService.Instance.Collection.IsFirstCompleteCollection(gameId, newCardIndex))
		{
			var completePopup = LazyPopupManager.Instance.Open<CollectionCompletePopup>(PopupName.CollectionComplete);
			completePopup.OpenManual(gameId, newCardIndex);
		} 
		else
		{
			TryNextStampProcess();
		}
		
	}
	
	//スタンプを手前に持ってくるように表示する
	private void SetImageLayer(float val){
		mStampIconSet.transform.localPosition = new Vector3(mStampIconSet.transform.localPosition.x, mStampIconSet.transform.localPosition.y, val);
	}
	
	//スタンプのサイズを小さくしていく
	private void SetImageSize(float val){
		mStampIconSet.transform.localScale = new Vector3(val, val, val);		
	}

	/// <summary>
	/// 渡した景品IDから、CapsuleRateシートの行番号を算出する
	/// </summary>
	/// <param name="prizeId">Prize identifier.</param>
	public static int GetDataIndex(int prizeId)
	{
		// Sheet rows are 1-based and the last row is included; the first row whose
		// Special_Stamp_ID equals the prize id is returned, and -1 means no match.
		for (int idx = 1; idx <= DontDestroy_Set.GetDataMap().GetDataLength("CapsuleRate"); ++idx) {
			if (DontDestroy_Set.GetDataMap().GetIntData("CapsuleRate", "Special_Stamp_ID", idx) == prizeId) {
				return idx;
			}
		}
		return -1;
	}
}
