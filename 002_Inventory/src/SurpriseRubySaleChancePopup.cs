/*
 * Shows a one-time ruby sale offer. It reads the sale price, ruby count and product id for row
 * rewardId from the RubySalePrice table, formats the price by player language, loads the matching
 * illustration and passes it all to the buy button's RubyBuyManager. Close opens a confirmation,
 * where confirming marks the FIRST_RUBY_DISCOUNT item as used and closes the popup, and Back only
 * closes the confirmation.
 */
using UnityEngine;

public class SurpriseRubySaleChancePopup : MonoBehaviour
{
    private const string illustNameFormat = "SurpriseSaleChance_{0}";

    private void Start()
    {
        float salePrice = 0;
        // Row key shared by all three table lookups and by SetItem.
        int rewardId = 2;
        string illustName = string.Empty;

        UILabel detailPriceLabel = GameUtility.FindRecursively<UILabel>(transform, "MoveSet/Button (Buy)/Label (Price)");
        OCLocalization.Language language = AppEnvironment.Instance.PlayerPref.Language;
        switch (language)
        {
            case OCLocalization.Language.Jp:
                salePrice = DontDestroy_Set.GetDataMap().GetIntData("RubySalePrice", GameUtility.SuffixPlaform("JPY"), rewardId);
                char c = System.Convert.ToChar(165);
                // The integer price is formatted with group separators and no decimals, so 1200
                // shows as "1,200" after the prefix character.
                detailPriceLabel.text = string.Format("{0}{1:N0}", c, (int)salePrice);

                illustName = string.Format(illustNameFormat, OCLocalization.Language.Jp);
                break;
            default: 
                // The stored integer is scaled by 0.01, so 499 becomes 4.99 in the current
                // culture's currency format; every non-Japanese language uses the Eng
                // illustration.
                salePrice = DontDestroy_Set.GetDataMap().GetIntData("RubySalePrice", GameUtility.SuffixPlaform("USD"), rewardId) * 0.01f;
                detailPriceLabel.text = string.Format("{0:C}", salePrice);

                illustName = string.Format(illustNameFormat, OCLocalization.Language.Eng);
                break;
        }

        UITexture texIllust = GameUtility.FindRecursively<UITexture>(transform, "MoveSet/Texture (Illust)");
        texIllust.mainTexture = AssetBundlePatchManager.Instance.Load<Texture2D>("Illust", illustName);
        texIllust.MakePixelPerfect();

        int rubyNum = DontDestroy_Set.GetDataMap().GetIntData("RubySalePrice", "Ruby", rewardId);
        string productId = string.Empty;
        productId = DontDestroy_Set.GetDataMap().GetStrData("RubySalePrice", GameUtility.SuffixPlaform("ProductId"), rewardId);

        RubyBuyManager buyManager = GameUtility.FindRecursively<RubyBuyManager>(transform, "MoveSet/Button (Buy)");
        // OnClickOk_Confirm is also given to the buy manager as its callback, so the same
        // mark-as-used-and-close path can run from there.
        buyManager.SetItem(rewardId, rubyNum, salePrice, productId, OnClickOk_Confirm);
    }

    private void OnDestroy()
    {
        UITexture texIllust = GameUtility.FindRecursively<UITexture>(transform, "MoveSet/Texture (Illust)");
        // The texture is released through the widget's material and then detached, only when one
        // was loaded.
        if(texIllust.mainTexture != null)
        {
            Resources.UnloadAsset(texIllust.material.mainTexture);
            texIllust.mainTexture = null;
        }
    }

    void OpenConfirmPopup()
    {
        GameObject confirmPopupGO = GameUtility.FindRecursively(transform, "MoveSet/ConfirmPopup");
        confirmPopupGO.SetActive(true);

        // OpenAndDisableWhenClosed lets CloseConfirmPopup only play the transition; the object
        // deactivates itself afterwards.
        confirmPopupGO.GetComponent<PopupTransition>().OpenAndDisableWhenClosed();

        UISysFontLabel3 message = GameUtility.FindRecursively<UISysFontLabel3>(confirmPopupGO.transform, "MoveSet/Label (Description)");
        message.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.OnlyOneRubySaleEvent);
    }

    void CloseConfirmPopup()
    {
        GameObject confirmPopupGO = GameUtility.FindRecursively(transform, "MoveSet/ConfirmPopup");
        confirmPopupGO.GetComponent<PopupTransition>().Close();
    }

    void OnClickClose()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
        OpenConfirmPopup();
    }

    void OnClickOk_Confirm()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
        AppEnvironment.Instance.PlayerPref.UseReservedItem(ReqGetReservedItemKey.ItemReservationType.FIRST_RUBY_DISCOUNT);
        LazyPopupManager.Instance.Close(SolreVel.PopupName.SurpriseSaleChance);
    }

    void OnClickBack_Confirm()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
        CloseConfirmPopup();
    }
}
