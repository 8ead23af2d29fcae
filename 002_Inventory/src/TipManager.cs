/*
 * Shows a loading tip panel. Show activates this object, destroys any earlier tip panel and
 * children, instantiates the panel prefab under it, hides every mode package except the current
 * one, then fills the title, text and camera colour. In NormalTip mode a random tip number picks
 * one big item sprite and a row of four small ones. EventTip skips the sprites and always uses the
 * last tip number. The steps in Show must keep their order, because each later step reads fields
 * set by an earlier one.
 */
using UnityEngine;

public class TipManager : MonoBehaviour
{
	public enum LoadingMode
	{
		NormalTip,
		EventTip,
		Max,
	}
	
	/// <summary>
	/// Values 0 to 12 go into small sprite names through itemNameSmall; for example, Juwel (4)
	/// becomes "04small".
	/// </summary>
	private enum eTipItem
	{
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
		ChipChange,
	}
	
	/// <summary>
	/// Must equal the column count of smallItemTypeArray, which is also the number of
	/// item00..item03 objects SetSmallItemSprite looks up.
	/// </summary>
	private const int		showingSmallItemCount = 4;
	private const int		maxItemCount = 13;
	
	private string			prefabPath = "Prefabs/Panel (TipPopup)";
	private GameObject		tipPanelInstance;

	/// <summary>
	/// The tip number minus one is zero-padded to two digits: tip 1 becomes "00big" and tip 12
	/// becomes "11big".
	/// </summary>
	private readonly string	itemNameBig = "{0:00}big";
	private readonly string	itemNameSmall = "{0:00}small";
	
	private UISprite		itemSprite;
	private UISprite		titleSprite;
	private UISysFontLabel3	label;
	private UISprite[]		smallItemSprite;
	private GameObject[]	uiPackage;
	private Camera			tipCamera;
	
	/// <summary>
	/// Indexed by (int)loadingMode, so it needs one entry for each mode before Max.
	/// </summary>
	private static readonly Color32[] bgColors =
	{
		new Color32( 241, 110, 33, 255 ),
		new Color32( 121, 178, 6, 255 ),
	};
	
	/// <summary>
	/// Static, so the mode from the latest Show stays readable after the tip is hidden.
	/// </summary>
	public static LoadingMode		loadingMode = LoadingMode.EventTip;

	/// <summary>
	/// Row randNum-1 lists the four small item types for tip randNum. With 13 rows, NormalTip needs
	/// randNum between 1 and 13.
	/// </summary>
	private int[,] smallItemTypeArray = new int[,]
	{
		{ (int)eTipItem.LongCoin, (int)eTipItem.ChipBox, (int)eTipItem.Juwel, (int)eTipItem.Magnet },
		{ (int)eTipItem.LongCoin, (int)eTipItem.Magnet, (int)eTipItem.Juwel, (int)eTipItem.ChipBox },
		{ (int)eTipItem.ChipBox, (int)eTipItem.Juwel, (int)eTipItem.Magnet, (int)eTipItem.BigCoin },
		{ (int)eTipItem.ChipBox, (int)eTipItem.Magnet, (int)eTipItem.Juwel, (int)eTipItem.BigCoin },
		{ (int)eTipItem.ChipBox, (int)eTipItem.Magnet, (int)eTipItem.BigCoin, (int)eTipItem.Juwel },
		{ (int)eTipItem.Magnet, (int)eTipItem.ChipBox, (int)eTipItem.Juwel, (int)eTipItem.LongCoin },
		{ (int)eTipItem.Juwel, (int)eTipItem.ChipBox, (int)eTipItem.Magnet, (int)eTipItem.LongCoin },
		{ (int)eTipItem.Magnet, (int)eTipItem.Juwel, (int)eTipItem.ChipBox, (int)eTipItem.LongCoin },
		{ (int)eTipItem.Juwel, (int)eTipItem.ChipBox, (int)eTipItem.BigCoin, (int)eTipItem.LongCoin },
		{ (int)eTipItem.Juwel, (int)eTipItem.ChipBox, (int)eTipItem.BigCoin, (int)eTipItem.Magnet },
		{ (int)eTipItem.Juwel, (int)eTipItem.ChipBox, (int)eTipItem.Magnet, (int)eTipItem.BigCoin },
		{ (int)eTipItem.Magnet, (int)eTipItem.ChipBox, (int)eTipItem.LongCoin, (int)eTipItem.BigCoin },
		{ (int)eTipItem.LongCoin, (int)eTipItem.Magnet, (int)eTipItem.Juwel, (int)eTipItem.BigCoin },
	};
	
	public void Show( LoadingMode mode )
	{
		loadingMode = mode;
		
		this.gameObject.SetActive( true );

		// 初期化
		SetInit();

		// Itemの設置
		SetTipPanelInstance();

		// UIパッケージの設置
		SetUIPackage();
		
		// UIにリンク
		SetUILink();

		// 表示モード
		SetNormalMode();

		// ティップ情報の設定
		SetTipInfo();
	}

	private void SetUIPackage()
	{
		int	idx;
		// Each package child must be named exactly like its enum value (NormalTip, EventTip). All
		// of them start hidden so SetNormalMode can enable just one.
		uiPackage = new GameObject[ (int)LoadingMode.Max ];
		for( idx = 0; idx < (int)LoadingMode.Max; idx++ )
		{
			uiPackage[idx] = GameUtility.FindRecursively( this.gameObject, ((LoadingMode)idx).ToString(), false );
			uiPackage[idx].SetActive( false );
		}
	}

	private void	SetUILink()
	{
		// Reads the package for the current mode, so SetUIPackage must already have run.
		itemSprite = GameUtility.FindRecursively( uiPackage[(int)loadingMode].transform, "itemCenter", false ).GetComponent<UISprite>();
		label = GameUtility.FindRecursively( uiPackage[(int)loadingMode].transform, "explain", false ).GetComponent<UISysFontLabel3>();

		// The title lives in the freshly instantiated panel, so SetTipPanelInstance must run
		// before this.
		titleSprite = GameUtility.FindRecursively( tipPanelInstance.transform, "Title", false ).GetComponent<UISprite>();
		
		tipCamera = this.gameObject.GetComponent<Camera>();
	}
	
	private void SetTipPanelInstance()
	{
		tipPanelInstance = GameUtility.InstantiateResources( prefabPath );
		tipPanelInstance.transform.parent = this.transform;
		tipPanelInstance.transform.localPosition = Vector3.zero;
	}
	
	private void SetNormalMode()
	{
		uiPackage[(int)loadingMode].SetActive( true );
		// The scale is multiplied rather than set. The panel is re-created on each Show, so the
		// 0.8 shrink is applied once per instance.
		titleSprite.transform.localScale = new Vector3( titleSprite.transform.localScale.x * 0.8f, titleSprite.transform.localScale.y * 0.8f, titleSprite.transform.localScale.z );
		OCLocalization.SetLocal( ref label, 21, 20 );
		
		// カメラの色を選択
		tipCamera.backgroundColor = bgColors[(int)loadingMode];
	}
	
	private void SetTipInfo()
	{
		int maxTipCount = DontDestroy_Set.GetDataMap().GetTipTextFiledCount();
		int randNum;
		if( loadingMode == LoadingMode.EventTip )
		{
			// EventTip always shows the last tip, with no item sprites.
			randNum = maxTipCount; // Eventには一般的なティップスは使わない
		}
		else
		{
			// 選ぶ数字
			randNum = (int)DzWell512Random.Next( 1, maxTipCount );
			// The clamp keeps the value within 1..maxTipCount whatever bounds Next uses.
			randNum = Mathf.Clamp( randNum, 1, maxTipCount );
			SetSmallItemSprite( randNum );
			SetBigItemSprite( randNum );
		}
		
		SetTipExplain( randNum );
	}

	private void	SetSmallItemSprite( int randNum )
	{
		smallItemSprite = new UISprite[showingSmallItemCount];
		for( int idx = 0; idx < showingSmallItemCount; idx++ )
		{
			string	objName = string.Format( "item{0:00}", idx );
			smallItemSprite[idx] = GameUtility.FindRecursively( tipPanelInstance.transform, objName, false ).GetComponent<UISprite>();
			smallItemSprite[idx].MakePixelPerfect();
			// For tip 3, slot 3 reads BigCoin (6) and becomes "06small". The second
			// MakePixelPerfect resizes the sprite to the newly named one.
			smallItemSprite[idx].spriteName = string.Format( itemNameSmall, smallItemTypeArray[ randNum - 1, idx ] );
			smallItemSprite[idx].MakePixelPerfect();
		}
	}
	
	private void SetBigItemSprite( int randNum )
	{
		itemSprite.spriteName = string.Format( itemNameBig, randNum - 1 );
		itemSprite.MakePixelPerfect();
	}

	private void	SetTipExplain( int randNum )
	{
		// The tip text's {0} placeholder is replaced by a newline, which is how tips mark line
		// breaks.
		label.Text = string.Format( MessageStr.GetTipStr( randNum ), "\n" );
		if( AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp )
		{
			label.MaxWidthPixels = 500;
		}
	}
	
	/// <summary>
	/// 隠す
	/// </summary>
	public void Hide()
	{
		// メモリ解放
		itemSprite = null;
		
		// 途中でぶっ壊されたりするときのために一応初期化しておく
		SetInit();
		
		// 非表示
		this.gameObject.SetActive( false );
	}
	//-------------------------------------------
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void SetInit()
	{
		// Removes the panel from any earlier Show, then every remaining child. Children are
		// destroyed from last to first so the indices stay valid as they go.
		if( null != tipPanelInstance )
		{
			NGUITools.Destroy( tipPanelInstance );
			Resources.UnloadUnusedAssets();
		}
		
		if( 0 < this.transform.childCount )
		{
			for( int i=this.transform.childCount - 1; i >= 0; i-- )
			{
				NGUITools.Destroy( this.transform.GetChild(i) );
			}
		}
	}
}
