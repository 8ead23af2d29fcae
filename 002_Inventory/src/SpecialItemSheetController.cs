/*
 * Fills the special item shop list for one character tab. SetCharacterTabActivate records a game
 * id and checks the matching character checkbox. OnCharacterTabActivate frames the checked tab and
 * rebuilds the list for its position through SetSpecialItemList. That method picks four item
 * types, clears the grid down to its ListItem template and clones one row per item from the
 * ItemPrice and ItemFunction tables. seletedGameId is passed to each row's buy manager and to the
 * sale checks, and ResetAllItemCount later finds the rows by the names given while building.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialItemSheetController : MonoBehaviour {

	GameObject gridObj = null;
    GameObject buyButton = null;
	List<SolreVel.ItemType> itemList = null;
	SolreVel.GameID seletedGameId = SolreVel.GameID.Null;

	// Use this for initialization
	void Awake () {
		itemList = new List<SolreVel.ItemType>();
	}
	
	void Start () {

	}
	
	// 動的に最初に表示するキャラクターのタブを決める
	public void SetCharacterTabActivate( SolreVel.GameID gameId )
	{
		seletedGameId = gameId;
		// The checkbox is found by name, so BrownSpecial gives "Checkbox (BrownSpecial)". If none
		// matches, only seletedGameId changes.
		string path = string.Format( "Panel (SpecialItemShop)/CharacterTab/Checkbox ({0})", gameId );
		UICheckbox checkbox = GameUtility.FindRecursively<UICheckbox>( gameObject, path );
		if ( checkbox != null )
		{
			checkbox.isChecked = true;
		}
	}
	
	// CharacterTabの切り替え
	void OnCharacterTabActivate( bool checke )
	{
		// The bool argument is not read, and every checkbox's state is read again instead. i
		// counts every child under CharacterTab, including non-checkbox ones, and that position
		// chooses the item set.
		GameObject obj = GameUtility.FindRecursively( gameObject, "Panel (SpecialItemShop)/CharacterTab" );

		for ( int i = 0; i < obj.transform.childCount; ++i )
		{
			UICheckbox checkbox = obj.transform.GetChild(i).GetComponent<UICheckbox>();
			if ( checkbox != null )
			{
				GameObject frameObj = GameUtility.FindRecursively( checkbox.gameObject, "Sprite (Frame)" );
				frameObj.SetActive( checkbox.isChecked );
				
				if ( checkbox.isChecked )
				{
					SetSpecialItemList(i);
				}
			}
		}
	}

	// ゲームスペシャルアイテムをマスタから取得してリストに入れる
	void SetSpecialItemList(int index)
	{
		// Position 0 gives the BrownSpecial set and position 1 the SallySpecial set, and each
		// overrides seletedGameId. Any other position leaves the list empty, so the grid is only
		// cleared.
		itemList.Clear();
		switch(index)
		{
		case 0:
			itemList.Add( SolreVel.ItemType.SlotGaugeFever );
			itemList.Add( SolreVel.ItemType.MagnetBigBasket );
			itemList.Add( SolreVel.ItemType.WallPush );
			itemList.Add( SolreVel.ItemType.MagnetChoice );
			seletedGameId = SolreVel.GameID.BrownSpecial;
			break;
		case 1:
			itemList.Add( SolreVel.ItemType.LazerGun );
			itemList.Add( SolreVel.ItemType.CancelSkill );
			itemList.Add( SolreVel.ItemType.WallPush );
			itemList.Add( SolreVel.ItemType.MagnetChoice );
			seletedGameId = SolreVel.GameID.SallySpecial;
			break;
		}
		
		GameObject obj = GameUtility.FindRecursively( gameObject, "Panel (SpecialItemShop)" );
        gridObj = GameUtility.FindRecursively( obj.transform, "Panel (ItemList)/Grid" );
		GameObject copyObj = GameUtility.FindRecursively( gridObj.transform, "ListItem" );

		// Every grid child except the ListItem template is removed. Destroy takes effect at the
		// end of the frame, so each child is detached first to keep it out of the new layout.
		List<GameObject> destroyListObject = new List<GameObject>();
		for (int i = 0; i < gridObj.transform.childCount; ++i)
		{
			GameObject childObj = gridObj.transform.GetChild(i).gameObject;
			if (childObj == copyObj)
				continue;
			
			destroyListObject.Add(childObj);
		}
		for (int i = 0; i < destroyListObject.Count; ++i)
		{
			destroyListObject[i].transform.parent = null;
			Destroy(destroyListObject[i]);
		}

		for ( int i = 0; i < itemList.Count; ++i )
		{
			GameObject item = NGUITools.AddChild( gridObj, copyObj );
			item.SetActive( true );
			// ResetAllItemCount looks up the names Item00, Item01 and so on, so they must match
			// the itemList order.
			item.name = string.Format("Item{0:00}", i);
			
			// アイテムタイトル
			int rowId = DataMap.GetInstance().GetRowId("ItemPrice", "Item", itemList[i].ToString());
			// rowId is the ItemPrice row whose Item column equals the enum name, and it also keys
			// the price, product and sale lookups below.
			int titleLocalizeId  = DataMap.GetInstance().GetIntData("ItemPrice", "TitleLocalizeId", rowId);
			UISysFontLabel3 titleLabel = GameUtility.FindRecursively<UISysFontLabel3>(item, "Label (Title)");
			titleLabel.Text = MessageStr.GetLocalizationText(titleLocalizeId);

			// アイテム説明文
			int functionRowId = DataMap.GetInstance().GetRowId("ItemFunction", "Item", itemList[i].ToString());
			int function = DataMap.GetInstance().GetIntData("ItemFunction", "Function", functionRowId);
			// The localized description is used as a format string, and any {0} in it receives the
			// Function value from the ItemFunction row.
			int descLocalizeId = DataMap.GetInstance().GetIntData("ItemPrice", "DescLocalizeId", rowId);
			UISysFontLabel3 descLabel = GameUtility.FindRecursively<UISysFontLabel3>(item, "Label (Desc)");
			descLabel.Text = string.Format( MessageStr.GetLocalizationText(descLocalizeId), function );

			// アイテムアイコン
			string itemIcon = string.Format( "Item_{0}", itemList[i] );
			UISprite itemIconSprite = GameUtility.FindRecursively<UISprite>(item.transform, "Sprite (Icon)");
			GameUtility.SetSpriteProperty(itemIconSprite, itemIcon, true);

            // コインのラベルとコインのアイコンを取得
            string priceType = DataMap.GetInstance().GetStrData("ItemPrice", "PriceType", rowId);
            // buyButton is a field, and SetSaleEvent, reached through EventProcess below, edits
            // it. Both calls must therefore stay in this order inside the loop.
            buyButton = GameUtility.FindRecursively(item.transform, "Button (Buy)");
            SetButtonInfo(buyButton, priceType, rowId, itemList[i]);

            EventProcess(item, rowId, itemList[i]);
		}

		// Lays out the rebuilt rows now instead of at the grid's next update.
		gridObj.GetComponent<UIGrid>().Reposition();
		GameUtility.RepositionList( gridObj, 0f );
	}

    /// <summary>
    /// SetSpecialItemList must have run first, because gridObj is assigned only there.
    /// </summary>
    public void ResetAllItemCount()
    {
		for ( int i = 0; i < itemList.Count; ++i )
		{
		
			Transform item = gridObj.transform.FindChild( string.Format( "Item{0:00}", i ) );
			
			ItemBuyManager buyManager = item.FindChild("Button (Buy)").GetComponent<ItemBuyManager>();
			buyManager.ResetItemCount();
		
			
		}
    }

    // ボタン背景スプライトの設定
    void SetButtonInfo(GameObject buyButton, string priceType, int rowId, SolreVel.ItemType itemType)
    {
        UISprite englishSprite = GameUtility.FindRecursively<UISprite>(buyButton.transform, "eng_request");
        UISprite priceSprite = GameUtility.FindRecursively<UISprite>(buyButton.transform, "spritePrice");
        UILabel priceLabel = GameUtility.FindRecursively<UILabel>(buyButton.transform, "labelMoney");

        // 英語であるかどうかの判断
        SpriteLocalizationManager.Instance.SetLocalizationAtlas(englishSprite);

        // The icon follows the table's PriceType, so "Coin" gives "bt_coin_icon".
        string spriteType = string.Format("bt_{0}_icon", priceType.ToLower());
        priceSprite.spriteName = spriteType;
        priceSprite.MakePixelPerfect();

        int priceNumber = DontDestroy_Set.GetDataMap().GetIntData("ItemPrice", "Price", rowId);

		string productId = DontDestroy_Set.GetDataMap().GetStrData("ItemPrice", "ProductId", rowId);
		
        priceLabel.text = priceNumber.ToString();
        int paidItemId = DontDestroy_Set.GetDataMap().GetIntData("ItemPrice", "PaidItemId", rowId);
        // Receives the table price here. SetSaleEvent may later replace it with a ruby sale price.
        buyButton.GetComponent<ItemBuyManager>().SetItem(itemType, productId, priceNumber, priceType, paidItemId, seletedGameId);
    }

    void EventProcess(GameObject itemObj, int rowId, SolreVel.ItemType itemType)
    {
        GameObject saleBalloonObject = null;

        // The balloon appears for any sale on this item in the selected game, but only a sale that
        // also covers ruby payment changes the price.
        if (GlobalService.Instance.SaleBonusMgr.IsItemSale(itemType, seletedGameId))
        {
            saleBalloonObject = GameUtility.FindRecursively(itemObj.transform, "BalloonSale");
            saleBalloonObject.SetActive(true);

            if (GlobalService.Instance.SaleBonusMgr.IsItemSale(itemType, PayType.RUBY, seletedGameId))
            {
                SetSaleEvent(saleBalloonObject, rowId, itemType);
            }
        }
    }

    /// <summary>
    /// Puts the ruby sale price on the label and in the buy manager, and keeps the table price as
    /// the origin price. A table price of 500 with a ruby price of 30 shows 30 and records 500.
    /// </summary>
    void SetSaleEvent(GameObject eventObject, int rowId, SolreVel.ItemType itemType)
    {
        int paidItemId = DontDestroy_Set.GetDataMap().GetIntData("ItemPrice", "PaidItemId", rowId);
        int priceNumber = DontDestroy_Set.GetDataMap().GetIntData("ItemPrice", "Price", rowId);

        // ルビー表記に切り替えたら、ルビーでの支払い価格に切り替える
        int rubyPriceNumber = GlobalService.Instance.SaleBonusMgr.GetItemSaleRubyPrice(itemType);

        UILabel priceLabel = GameUtility.FindRecursively<UILabel>(buyButton.transform, "labelMoney");
        priceLabel.text = rubyPriceNumber.ToString();

        string priceType = DataMap.GetInstance().GetStrData("ItemPrice", "PriceType", rowId);

		string productId = DataMap.GetInstance().GetStrData("ItemPrice", "ProductId", rowId);
        buyButton.GetComponent<ItemBuyManager>().SetItem(itemType, productId, rubyPriceNumber, priceType, paidItemId, seletedGameId);
        buyButton.GetComponent<ItemBuyManager>().SetItemOriginPrice(priceNumber);
    }
}
