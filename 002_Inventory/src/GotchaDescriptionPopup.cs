/*
 * Shows a scrolling description of the selected gacha machine. Awake reads the machine and its
 * type; Start then resolves the UI children, sets band sprites named after the type and builds the
 * list. Each GotchaDescription row whose PayType matches the type clones a template, gets its
 * number and text, and is stacked below the previous one by that item's text height.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// ガチャ説明
/// </summary>
public class GotchaDescriptionPopup : MonoBehaviour
{
	/// <summary>
	/// ガチャ説明のデータテーブル名
	/// </summary>
	private const string mDataTabelName = "GotchaDescription";

	private const int DescriptionCount = 7;

	/// <summary>
	/// 背景
	/// </summary>
	private UISprite mSpriteBandBG;

	/// <summary>
	/// 背景タイトル
	/// </summary>
	private UISprite mSpriteBandTitle;

	/// <summary>
	/// キャンセルボタン
	/// </summary>
	private UIButtonMessage mButtonMessageCancle;

	/// <summary>
	/// ドラッグパネル
	/// </summary>
	private UIDraggablePanel mDraggablePanel;

	/// <summary>
	/// グリット
	/// </summary>
	private GameObject mGoGrid;

	/// <summary>
	/// ドラッグパネルの「pnaleContent」
	/// </summary>
	private GameObject mGoDragPanelContents;

	/// <summary>
	/// 「ExplainSet_First」
	/// </summary>
	private GameObject mGoExplainSet_First;

	/// <summary>
	/// 「ExplainSet」
	/// </summary>
	private GameObject mGoExplainSet;

	/// <summary>
	/// gotchaIDList
	/// </summary>
	private List<int> mIDLsit;

	/// <summary>
	/// ガチャの種類
	/// </summary>
	private GachaType gotchaType;

	/// <summary>
	/// Set in Awake from GotchaManager's selected machine; only its gachaType is used afterwards.
	/// </summary>
	private GachaMachineInfo mGachaMachineInfo;

	/// <summary>
	/// Awake runs before Start, so gotchaType is ready when SetUIInfo and SetDraggabblePanel read
	/// it.
	/// </summary>
	void Awake ()
	{		
		this.SetInfo();
	}
	
	void Start ()
	{
		this.SetUILink ();
		this.SetUIInfo ();
		this.SetDraggabblePanel ();
	}
	
	#region SetUI

	void SetUILink ()
	{
		// 背景
		this.mSpriteBandBG = GameUtility.FindRecursively<UISprite>(this.transform,"Sprite (gotcha_band_bg)");
		
		// 背景タイトル
		this.mSpriteBandTitle = GameUtility.FindRecursively<UISprite>(this.transform,"Sprite (gotcha_band_title)");
		
		// キャンセルボタン
		this.mButtonMessageCancle = GameUtility.FindRecursively<UIButtonMessage>(this.transform,"Button (Cancle)");
		
		// ドラッグパネル
		this.mDraggablePanel = GameUtility.FindRecursively<UIDraggablePanel>(this.transform,"DragPanel");

		// ドラッグパネルの「pnaleContent」
		this.mGoDragPanelContents = GameUtility.FindRecursively(this.transform,"PanelContent");

		// 「ExplainSet_First」
		this.mGoExplainSet_First = GameUtility.FindRecursively(this.transform,"ExplainSet_First");
		
		// 「ExplainSet」
		this.mGoExplainSet = GameUtility.FindRecursively(this.transform,"ExplainSet");


	}
	
	void SetInfo ()
	{
		this.mGachaMachineInfo = GotchaManager.Instance.GetSelectedGotchaMachine();
		this.gotchaType = mGachaMachineInfo.gachaType;
	}
	
	void SetUIInfo ()
	{
		// キャンセルボタン
		mButtonMessageCancle.target = gameObject;
		// UIButtonMessage calls the target by this name, so it must match OnPressCancleButton.
		mButtonMessageCancle.functionName = "OnPressCancleButton";
		
		// 背景
		this.mSpriteBandBG.spriteName = 
									string.Format(
									"gotcha_band_{0}",
									gotchaType.ToString());

		
		// 背景タイトル
		this.mSpriteBandTitle.spriteName = 
												string.Format(
												"gotcha_band_title_{0}",
												gotchaType.ToString());
		
		#endregion


	}


	private void SetDraggabblePanel()
	{
		// Rows are laid out in the order this id list is returned; no sort is applied.
		mIDLsit = DataMap.GetInstance().GetIDListByCondition(mDataTabelName, "PayType", gotchaType.ToString());
		GameObject addObject = null;
		UISysFontLabel3 mInfoIndexLabel;
		UISysFontLabel3 mInfoDescriptionLabel;
		int index;

		float NextPositionValue = 0;
		float offsetPanelY = 0;
		float fontOffset = 30;
		float fontTextSize = 0;
		String textNo0;
		foreach (int dataID in mIDLsit)
		{
			//パネル追加移動分
			index = DataMap.GetInstance().GetIntData(mDataTabelName,"Index",dataID);
			// Only a row whose Index is 1 uses the "First" template; all others, including
			// repeated Index values, use the normal one.
			if (index == 1)
			{
				addObject = NGUITools.AddChild(mGoDragPanelContents, mGoExplainSet_First);
			}
			else
			{ 
				addObject = NGUITools.AddChild(mGoDragPanelContents, mGoExplainSet);
			}
			mInfoIndexLabel = GameUtility.FindRecursively<UISysFontLabel3>(addObject,"Label (InfoNum)");
			mInfoDescriptionLabel = GameUtility.FindRecursively<UISysFontLabel3>(addObject,"Label (InfoExplain)"); 
			mInfoIndexLabel.Text = index.ToString();
			textNo0 = DataMap.GetInstance().GetStrData(mDataTabelName,"text_0",dataID);
			// The row's "Text_" string is used as a format with text_0 as {0}.
			mInfoDescriptionLabel.Text = String.Format (MessageStr.GetSqLiteText(mDataTabelName,"Text_",dataID),textNo0);
			addObject.name = "ListItem_" + index.ToString();
			addObject.transform.localPosition = new Vector3(0, NextPositionValue,0);
			
			//前回サイズ分の移動
			fontTextSize = mInfoDescriptionLabel.FontSize * mInfoDescriptionLabel.relativeSize.y;
			// Each step is 30 plus the current label's font size times relativeSize.y. A 24-size
			// label at scale 1 puts the next item 54 units lower, e.g. 0, -54, -108.
			offsetPanelY = NextPositionValue - (fontOffset + fontTextSize);
			NextPositionValue = offsetPanelY;

		}
		// Runs after all items are added so the panel fits the full list. The templates are hidden
		// only after cloning, so the clones stay active.
		mDraggablePanel.ResetPosition();
		mGoExplainSet.SetActive(false);
		mGoExplainSet_First.SetActive(false);
	}


	#region クリックイベント

	/// <summary>
	/// Closes only this description popup, with the cancel sound.
	/// </summary>
	private void OnPressCancleButton()
	{
		SoundDefine.Play (SoundDefine.SoundId.UI_BT_Cancel, 1.0f);
		LazyPopupManager.Instance.Close(SolreVel.PopupName.GotchaDescription, false);
	}
	
	#endregion

}
