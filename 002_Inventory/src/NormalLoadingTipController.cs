/*
 * Fills a loading-screen tip from one random tip number. That number picks three things: four
 * small icons from a row of smallItemTypeArray, the big centre icon and the explanation text from
 * MessageStr. Show runs base.Show first, then SetUILink, whose sprites and label the later steps
 * use.
 */
using UnityEngine;

public class NormalLoadingTipController : BaseLoadingTipController {
    #region Enum eTipItem
    /// <summary>
    /// These values go into sprite names with two digits, so LongCoin, which is 3, becomes 03small.
    /// </summary>
    enum eTipItem {
        Magnet = 0,
        ChipBox,
        Chance,
        LongCoin,
        Juwel,
        Jackpot,
        BigCoin,
        Shake,
        Chip15,
        Coin25,
        Capsule,
        JackpotSpin,
        ChipChange
    }

    /// <summary>
    /// Thirteen rows of four icons each; row r holds the small icons for tip r+1.
    /// </summary>
    int[,] smallItemTypeArray =
    {
        {(int)eTipItem.LongCoin, (int)eTipItem.ChipBox, (int)eTipItem.Juwel, (int)eTipItem.Magnet},
        {(int)eTipItem.LongCoin, (int)eTipItem.Magnet, (int)eTipItem.Juwel, (int)eTipItem.ChipBox},
        {(int)eTipItem.ChipBox, (int)eTipItem.Juwel, (int)eTipItem.Magnet, (int)eTipItem.BigCoin},
        {(int)eTipItem.ChipBox, (int)eTipItem.Magnet, (int)eTipItem.Juwel, (int)eTipItem.BigCoin},
        {(int)eTipItem.ChipBox, (int)eTipItem.Magnet, (int)eTipItem.BigCoin, (int)eTipItem.Juwel},
        {(int)eTipItem.Magnet, (int)eTipItem.ChipBox, (int)eTipItem.Juwel, (int)eTipItem.LongCoin},
        {(int)eTipItem.Juwel, (int)eTipItem.ChipBox, (int)eTipItem.Magnet, (int)eTipItem.LongCoin},
        {(int)eTipItem.Magnet, (int)eTipItem.Juwel, (int)eTipItem.ChipBox, (int)eTipItem.LongCoin},
        {(int)eTipItem.Juwel, (int)eTipItem.ChipBox, (int)eTipItem.BigCoin, (int)eTipItem.LongCoin},
        {(int)eTipItem.Juwel, (int)eTipItem.ChipBox, (int)eTipItem.BigCoin, (int)eTipItem.Magnet},
        {(int)eTipItem.Juwel, (int)eTipItem.ChipBox, (int)eTipItem.Magnet, (int)eTipItem.BigCoin},
        {(int)eTipItem.Magnet, (int)eTipItem.ChipBox, (int)eTipItem.LongCoin, (int)eTipItem.BigCoin},
        {(int)eTipItem.LongCoin, (int)eTipItem.Magnet, (int)eTipItem.Juwel, (int)eTipItem.BigCoin}
    };
    #endregion

    const int showingSmallItemCount = 4;
    const int maxItemCount = 13;

	/// <summary>
	/// {0:00} pads to two digits, so 5 becomes 05big.
	/// </summary>
	readonly string itemNameBig = "{0:00}big";
	readonly string itemNameSmall = "{0:00}small";

	UISprite itemSprite;
	UISprite titleSprite;
    UISysFontLabel3 label;
    UISprite[] smallItemSprite;

    public override void Show(Camera camera) {
		base.Show(camera);
        SetUILink();
		SetNormalMode();
		SetTipInfo();
    }

    private void SetUILink() {
		itemSprite = GameUtility.FindRecursively<UISprite>(transform, "itemCenter");
        label = GameUtility.FindRecursively<UISysFontLabel3>(transform, "explain");
		titleSprite = GameUtility.FindRecursively<UISprite>(transform, "Title");
    }

	/// <summary>
	/// Shrinks the title to 80 percent of its width and height and applies OCLocalization settings
	/// to the explain label before SetTipExplain sets its text.
	/// </summary>
	private void SetNormalMode() {
		titleSprite.transform.localScale = new Vector3(titleSprite.transform.localScale.x * 0.8f, titleSprite.transform.localScale.y * 0.8f, titleSprite.transform.localScale.z);
		OCLocalization.SetLocal(ref label, 21, 20);
	}
	
    private void SetTipInfo() {
        int tipTextFieldNum = DontDestroy_Set.GetDataMap().GetTipTextFiledCount();
        int randNum = (int)DzWell512Random.Next(1, tipTextFieldNum);
		// The clamp keeps the tip number within 1 to tipTextFieldNum whatever Next returns; that
		// one number then picks the icon row, the big icon and the text.
		randNum = Mathf.Clamp(randNum, 1, tipTextFieldNum);
        SetSmallItemSprite(randNum);
        SetBigItemSprite(randNum);
        SetTipExplain(randNum);
    }

    private void SetSmallItemSprite(int randNum) {
        smallItemSprite = new UISprite[showingSmallItemCount];
        for (int i = 0; i < showingSmallItemCount; i++) {
			string objectName = string.Format("item{0:00}", i);
            smallItemSprite[i] = GameUtility.FindRecursively(transform, objectName).GetComponent<UISprite>();
			smallItemSprite[i].MakePixelPerfect();
			// For tip 1, row 0 gives LongCoin, ChipBox, Juwel and Magnet, which are the sprites
			// 03small, 01small, 04small and 00small; the second MakePixelPerfect sizes each icon
			// to its new sprite.
			smallItemSprite[i].spriteName = string.Format(itemNameSmall, smallItemTypeArray[randNum - 1, i]);
			smallItemSprite[i].MakePixelPerfect();
        }
    }

    private void SetBigItemSprite(int randNum) {
		// Tip 1 shows 00big and tip 13 shows 12big.
		itemSprite.spriteName = string.Format(itemNameBig, (randNum - 1));
		itemSprite.MakePixelPerfect();
    }

    private void SetTipExplain(int randNum) {
        // Any {0} in the tip string becomes a line break; Japanese text is also limited to a width
        // of 500 pixels.
        label.Text = string.Format(MessageStr.GetTipStr(randNum), "\n");
		if (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp) {
			label.MaxWidthPixels = 500;
		}
    }

	#region Hide
	/// <summary>
	/// Only itemSprite is cleared; the other references are found again on the next Show.
	/// </summary>
	public override void Hide () {
		base.Hide();
		itemSprite = null;
	}
    #endregion
}
