/*
 * Runs a chip-spending gacha popup. OpenManual fills six item icons and the character art, then
 * UpdateButtons chooses between free, normal and sale pricing. The free-try state comes from a
 * reserved-item key, which is checked locally first and otherwise requested from the server.
 * OnClickBuy checks the chip balance, blocks input, starts the machine animation and sends the
 * gacha request in parallel. The animation coroutine waits until the response has set the reward
 * sprite, then swaps in the reward panel; OnClickAgain returns to the machine and recomputes the
 * buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialGachaPopup : MonoBehaviour {

    /// <summary>
    /// Base draw cost in chips; SetEventButton also shows it as the original price beside the sale
    /// price.
    /// </summary>
    private const int defaultItemPrice = 300;

    /// <summary>
    /// The atlas taken from the reward sprite in Awake is used for ruby and coin icons; every other
    /// item uses the inventory atlas.
    /// </summary>
    UIAtlas _defaultItemAtlas;
    UIAtlas _invenItemAtlas;
    UISprite _rewardSprite;
    /// <summary>
    /// Cost of the next draw, checked by OnClickBuy and used as the divisor in UpdateTimeLeft; it
    /// is 0 for a free draw.
    /// </summary>
    int itemPrice;
    /// <summary>
    /// Set to true only when the reserved-key response reports rewardYn as false.
    /// </summary>
    bool isFreeItem;

    GameObject _noTouchObject;

    #region MonoBehaviours

    /// <summary>
    /// The reward panel starts hidden, and the atlases and the no-touch blocker are cached once for
    /// all later draws.
    /// </summary>
    void Awake()
    {
        GameObject rewardPanel = GameUtility.FindRecursively(transform, "MoveSet/Panel (Reward)");
        rewardPanel.SetActive(false);
        _rewardSprite = GameUtility.FindRecursively<UISprite>(rewardPanel.transform, "MoveSet/Sprite (Reward)");
        _defaultItemAtlas = _rewardSprite.atlas;
        _invenItemAtlas = GameUtility.LoadResources<UIAtlas>("AssetBundle/Atlas/M_Atlas_ItemInven");
        _noTouchObject = GameUtility.FindRecursively(transform, "MoveSet/Panel (Gacha)/MoveSet/NoTouch");
        _noTouchObject.SetActive(false);
    }

    #endregion

    #region Commands
    
    public void OpenManual(SolreVel.GameID gameId, List<SolreVel.EItemNum> itemList)
    {
        // Icons are filled only when exactly six items are given; any other count leaves the
        // existing icons unchanged.
        if (itemList.Count == 6)
        {
            GameObject itemPanel = GameUtility.FindRecursively(transform, "MoveSet/Panel (Gacha)/MoveSet/ItemPanel/ItemList");
            for (int i = 0; i < 6; i++)
            {
                UISprite itemSprite = GameUtility.FindRecursively<UISprite>(itemPanel.transform, string.Format("Sprite (Item{0:00})", i+1));
                SetItemIconSprite(itemSprite, itemList[i]);
            }
        }
        
        UISprite CharSprite = GameUtility.FindRecursively<UISprite>(transform, "MoveSet/Panel (Gacha)/MoveSet/Machine/Sprite (Character)");
        // Both panels use the sprite "Gacha_Popup_" followed by the game id.
        GameUtility.SetSpriteProperty(CharSprite, string.Format("Gacha_Popup_{0}", gameId.ToString()), true, null);

        CharSprite = GameUtility.FindRecursively<UISprite>(transform, "MoveSet/Panel (Reward)/MoveSet/ItemPanel/Sprite (Character)");
        GameUtility.SetSpriteProperty(CharSprite, string.Format("Gacha_Popup_{0}", gameId.ToString()), true, null);
        
        UpdateButtons();
    }

    private void UpdateButtons()
    {
        GameObject normalButtonObj = GameUtility.FindRecursively(gameObject, "MoveSet/Panel (Gacha)/MoveSet/Normal Buttons");
        GameObject eventButtonObj = GameUtility.FindRecursively(gameObject, "MoveSet/Panel (Gacha)/MoveSet/Event Buttons");
        normalButtonObj.SetActive(false);
        eventButtonObj.SetActive(false);

        // The price and free flag are reset before the branch, so nothing from the previous draw
        // carries over.
        itemPrice = defaultItemPrice;
        isFreeItem = false;
        ReqGetReservedItemKey.ItemReservationType reservedItemType = ReqGetReservedItemKey.ItemReservationType.CHIP_GACHA_FREE;
        // A key already marked as used locally skips the server request and decides between sale
        // and normal buttons at once.
        if (AppEnvironment.Instance.PlayerPref.IsUsedReservedItem(reservedItemType))
        {
            if (GlobalService.Instance.SaleBonusMgr.IsSpecialGachaSale(GlobalService.Instance.CurrentGameId))
            {
                SetEventButton();
            }
            else
            {
                SetNormalButton();
            }
        }
        else
        {
            SceneManager.Instance.SetSallyLoading(true);
            DORTERIOGetReservedItemKey.Request(reservedItemType, (res) =>
            {
                SceneManager.Instance.SetSallyLoading(false);
                if (res.dozerResult.IsError())
                {
                    return;
                }

                isFreeItem = !res.rewardYn;
                if (!isFreeItem)
                    AppEnvironment.Instance.PlayerPref.UseReservedItem(reservedItemType);
                if (!isFreeItem &&
                    GlobalService.Instance.SaleBonusMgr.IsSpecialGachaSale(GlobalService.Instance.CurrentGameId))
                    {
                        SetEventButton();
                    }
                    else
                    {
                        SetNormalButton();
                    }

            });
        }

        _noTouchObject.SetActive(false);

        UpdateTimeLeft();
    }

    /// <summary>
    /// Integer division: 1000 chips at a price of 300 gives 3 draws.
    /// </summary>
    private void UpdateTimeLeft()
    {
        int timeLeft = GlobalService.Instance.Goods.GetChipAmount() / itemPrice;
        UISysFontLabel3 label = GameUtility.FindRecursively<UISysFontLabel3>(transform, "MoveSet/Panel (Gacha)/MoveSet/ItemPanel/Label (TimeLeft)");
        label.Text = string.Format(MessageStr.GetLocalizationText(538), timeLeft);
    }

    private void SetNormalButton()
    {
        GameObject normalButtonObj = GameUtility.FindRecursively(gameObject, "MoveSet/Panel (Gacha)/MoveSet/Normal Buttons");
        GameObject eventButtonObj = GameUtility.FindRecursively(gameObject, "MoveSet/Panel (Gacha)/MoveSet/Event Buttons");
        normalButtonObj.SetActive(true);
        eventButtonObj.SetActive(false);

        // A free draw shows price 0 and the free icon.
        itemPrice = isFreeItem? 0 : defaultItemPrice;
        UILabel priceLabel = GameUtility.FindRecursively<UILabel>(normalButtonObj, "Button (Buy)/Label (Amount)");
        priceLabel.text = itemPrice.ToString();

        GameObject freeIconObj = GameUtility.FindRecursively(normalButtonObj, "Button (Buy)/Sprite (FreeIcon)");
        freeIconObj.SetActive(isFreeItem);
    }

    private void SetEventButton()
    {
        GameObject normalButtonObj = GameUtility.FindRecursively(gameObject, "MoveSet/Panel (Gacha)/MoveSet/Normal Buttons");
        GameObject eventButtonObj = GameUtility.FindRecursively(gameObject, "MoveSet/Panel (Gacha)/MoveSet/Event Buttons");

        itemPrice = defaultItemPrice;

        normalButtonObj.SetActive(false);
        eventButtonObj.SetActive(true);

        UILabel priceLabel = GameUtility.FindRecursively<UILabel>(eventButtonObj, "Button (Buy)/Label (Amount)");
        priceLabel.text = defaultItemPrice.ToString();

        // The sale price for the CHIP_GACHA_GAME_MONEY product replaces itemPrice, so OnClickBuy
        // checks the balance against the sale price.
        itemPrice = GlobalService.Instance.SaleBonusMgr.GetSpecialGachaSalePrice(DORTERIOSpecialGachaRun.ProductId.CHIP_GACHA_GAME_MONEY.ToString());

        UILabel priceSaleLabel = GameUtility.FindRecursively<UILabel>(eventButtonObj, "Button (Buy)/Label (AmountSale)");
        priceSaleLabel.text = string.Format("{0}", itemPrice);
    }

    /// <summary>
    /// After two seconds the loop polls every frame until the response sets the sprite name; a
    /// failed request ends it through StopAllCoroutines. Once released, it shows the reward panel,
    /// hides the machine and refreshes coins, chips and inventory.
    /// </summary>
    private IEnumerator OpenRewardPopupCoroutine()
    {
        Animation gachaAnim = GameUtility.FindRecursively<Animation>(transform, "MoveSet/Panel (Gacha)/MoveSet/Machine");
        gachaAnim.Play();

        yield return new WaitForSeconds(2.0f);

        while (string.IsNullOrEmpty(_rewardSprite.spriteName))
            yield return null;

        GameObject rewardPanel = GameUtility.FindRecursively(transform, "MoveSet/Panel (Reward)");
        rewardPanel.SetActive(true);
        _rewardSprite.transform.SetLocalScaleXY(1.5f);
        rewardPanel.GetComponent<PopupTransition>().Open();

        GameObject gachaPanel = GameUtility.FindRecursively(transform, "MoveSet/Panel (Gacha)");
        gachaPanel.SetActive(false);

        GPBaseMain.Instance.SyncCoinAndChip();
        GPBaseMain.Instance.inventoryController.ResetItem();
    }

    #endregion
    #region Delegates

    private void OnClickClose()
    {
        LazyPopupManager.Instance.Close(SolreVel.PopupName.SpecialGacha);
    }

    private void OnClickAccept()
    {
        LazyPopupManager.Instance.Close(SolreVel.PopupName.SpecialGacha);
    }

    private void OnClickBuy()
    {
        // Free draws skip the balance check; the shortage panel disables itself after closing.
        if (!isFreeItem && GlobalService.Instance.Goods.GetChipAmount() < itemPrice)
        {
            PopupTransition popupTransition = GameUtility.FindRecursively<PopupTransition>(transform, "MoveSet/Panel (Gacha)/MoveSet/NotEnoughChip");
            popupTransition.gameObject.SetActive(true);
            popupTransition.OpenAndDisableWhenClosed();
            return;
        }
        // Blocks touches until the reward panel is closed by OnClickAgain, or until the request
        // fails, so a second purchase cannot start during the animation.
        _noTouchObject.SetActive(true);
        // Cleared so the coroutine waits for this response and not for the sprite of the previous
        // draw.
        _rewardSprite.spriteName = string.Empty;
        StartCoroutine(OpenRewardPopupCoroutine());
        SceneManager.Instance.SetSallyLoading(true);

        DORTERIOSpecialGachaRun.Request(GlobalService.Instance.CurrentGameId, isFreeItem, (res) =>
        {
            SceneManager.Instance.SetSallyLoading(false);
            // Both failure paths stop the animation coroutine and release the input block, so the
            // player can try again.
            if (res.dozerResult.IsInsufficientGameMoney())
            {
                string errorMessage = MessageStr.GetLocalizationText(MessageStr.LocalizationId.ChipNeedMore);
                PopUpManager.SetPopUpOn(errorMessage);
                StopAllCoroutines();
                _noTouchObject.SetActive(false);
                return;
            }

            if (res.dozerResult.IsError())
            {
                PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
                StopAllCoroutines();
                _noTouchObject.SetActive(false);
                return;
            }

            GlobalService.Instance.Goods.SetItemList(res.itemList);

            // Setting the sprite name here releases the coroutine's wait; the message combines the
            // item name with the amount won.
            SetItemIconSprite(_rewardSprite, (SolreVel.EItemNum)res.itemId);
            UISysFontLabel3 descLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "MoveSet/Panel (Reward)/MoveSet/ItemPanel/Label (Message)");
            string itemName = MessageStr.GetGoodsName((SolreVel.EItemNum)res.itemId);
            descLabel.Text = string.Format(MessageStr.GetLocalizationText(539), itemName, res.amount);            
        });
    }

    private void OnClickAgain()
    {
        GameObject gachaPanel = GameUtility.FindRecursively(transform, "MoveSet/Panel (Gacha)");
        gachaPanel.SetActive(true);

        GameObject rewardPanel = GameUtility.FindRecursively(transform, "MoveSet/Panel (Reward)");
        // The blocker is hidden when the reward panel's close transition finishes; UpdateButtons
        // then recomputes the price and the free state.
        rewardPanel.GetComponent<PopupTransition>().OnCloseFinished = () => 
        {
            _noTouchObject.SetActive(false);
        };
        rewardPanel.GetComponent<PopupTransition>().Close();

        UpdateButtons();
    }

    #endregion

    /// <summary>
    /// FreeRuby and Coin map to fixed sprite names in the default atlas; any other item uses its
    /// enum name as the sprite name in the inventory atlas.
    /// </summary>
    private void SetItemIconSprite(UISprite itemSprite, SolreVel.EItemNum itemId)
    {
        if (itemId == SolreVel.EItemNum.FreeRuby)
        {
            GameUtility.SetSpriteProperty(itemSprite, "Item_Ruby", true, _defaultItemAtlas);
        }
        else if (itemId == SolreVel.EItemNum.Coin)
        {
            GameUtility.SetSpriteProperty(itemSprite, "Item_Coin", true, _defaultItemAtlas);
        }
        else
        {
            GameUtility.SetSpriteProperty(itemSprite, itemId.ToString(), true, _invenItemAtlas);
        }
    }
}
