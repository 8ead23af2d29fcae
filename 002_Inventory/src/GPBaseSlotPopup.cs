/*
 * Shows the slot result popup. Its prefab is created under the UI anchor on first use and reused
 * after that. SetSlotImage picks the result image and the background for the outcome. CrShowPopup
 * keeps the popup up for EffectTerm seconds of unpaused time, then hides it and unloads its
 * texture. An event result also blinks a warning overlay by tweening its alpha.
 */
using UnityEngine;
using System.Linq;
using System.Collections;

/// <summary>
/// スロット結果ポップアップ用の処理
/// </summary>
public class GPBaseSlotPopup : MonoBehaviour
{
	private GameObject mSlotResultPopup;				// スロットポップアップ
	private UITexture imageTex;
	private GameObject rootObject;
	private GameObject mJackpotEffect;					// ジャックポットエフェクト
	private MeshRenderer mBGShineRenderer;				// 星屑　パン画像
	private GameObject mBGShineStarts;					// 星屑 小画像
	private GameObject mParticleEffect;					// 星屑　コード
	private GameObject mWarningEffect;					// ラストコイン警告
	private string mPrefabPath = "Popup (SlotCenterPopup)";	// PRefabパス

	/// <summary> 初期化 </summary>
	void Awake ()
	{
		// Root that the popup is parented to, and the place where the warning overlay is found.
		rootObject = GameObject.Find("GamePlayScene").transform.Find("UI Root (2D)").Find("Anchor").gameObject;
		mWarningEffect = GameUtility.FindRecursively( rootObject.transform, "U_mainWarning", false );
		// The warning overlay stays hidden until an event result blinks it.
		mWarningEffect.SetActive( false );

	}

	/// <summary>
	/// 終了処理
	/// </summary>
	void OnDestroy()
	{
		ReleaseAssets();
	}

	/// <summary>
	/// 画像の切り替え前にアセットを解放する処理
	/// </summary>	
	void ReleaseAssets ()
	{
		// 表示されていたコインの画像を削除する
		if( imageTex != null )
		{
			// Unloads the result image loaded by SetSlotImage and drops the reference, so a second
			// call does nothing.
			Resources.UnloadAsset( imageTex.material.mainTexture );
			imageTex.material.mainTexture = null;
		}
	}

	/// <summary>
	/// スロット結果の適用
	/// </summary>	
	public void StartSlotResultPopup(SolreVel.SlotType slotType)
	{
		// Other popups are arranged before this one is shown.
		AppEnvironment.Instance.ArrangePopup(SolreVel.PopupName.Null);

		CreatePopup();
		SetSlotImage(slotType);

		// Started by name so ArrangePopup can stop it with StopCoroutine.
		StartCoroutine("CrShowPopup");
	}

	/// <summary>
	/// ポップアップの整理
	/// </summary>	
	public void ArrangePopup()
	{
		// Nothing has been created yet, so there is nothing to hide.
		if(mSlotResultPopup == null)
			return;

		StopCoroutine("CrShowPopup");
		HidePopup();
	}

	/// <summary>
	/// ポップアップの表示
	/// </summary>	
	private IEnumerator CrShowPopup()
	{
		mSlotResultPopup.SetActive(true);

		mParticleEffect.animation.Play();
		GameUtility.PlayParticleSystemRecursively(mBGShineStarts.transform);

		float effectTimer = 0.0f;
		
		// The timer moves only while the game is unpaused, so a pause keeps the popup up longer.
		while (effectTimer < GPBaseMain.Instance.gamePlay_SlotControl.EffectTerm){
			if ( !GPBaseMain.Instance.gamePlay_GamePause.isGamePaused ) {
				effectTimer += 0.1f;
			}
			yield return new WaitForSeconds(0.1f);
		}
		
		HidePopup();
	}

	/// <summary> Popupの作成 </summary>
	private void CreatePopup()
	{
		// The popup is created once and reused by later results.
		if (mSlotResultPopup != null) 
			return;

		mSlotResultPopup = Instantiate(AssetBundlePatchManager.Instance.Load<GameObject>("Popup", mPrefabPath)) as GameObject;

		// 自分を親に設定する
		mSlotResultPopup.transform.parent        = rootObject.transform; 
		
		mSlotResultPopup.transform.localPosition = Vector3.zero;
		mSlotResultPopup.transform.localScale    = Vector3.one;

		imageTex = GameUtility.FindRecursively<UITexture>(mSlotResultPopup.transform, "Body/Texture (Image)", false );
		mJackpotEffect = mSlotResultPopup.transform.FindChild("E_Jackpot").gameObject;
		mBGShineRenderer = mSlotResultPopup.transform.Find("O_BGShine/BG_Shine").gameObject.GetComponent<MeshRenderer>();
		mBGShineStarts = mSlotResultPopup.transform.Find("O_BGShine/E_slot hit").gameObject;
		mParticleEffect = mSlotResultPopup.transform.Find("O_BGShine").gameObject;
	}

	/// <summary>
	/// ポップアップの削除
	/// </summary>	
	private void HidePopup()
	{
		mParticleEffect.animation.Stop();
		GameUtility.StopParticleSystemRecursively(mBGShineStarts.transform);
		mSlotResultPopup.SetActive(false);
		mWarningEffect.SetActive(false);
		
		ReleaseAssets();
	}

	/// <summary>
	/// テクスチャの取得
	/// </summary>	
	private Texture2D GetTexture(string fileName)
	{
		return AssetBundlePatchManager.Instance.Load<Texture2D>("Illust", fileName);
	}

	/// <summary>
	/// スロットイメージ設定
	/// </summary>
	private void SetSlotImage(SolreVel.SlotType slotType)
	{
		// The texture name is "EffectImg_" followed by the symbol's sprite name.
		imageTex.material.mainTexture = GetTexture("EffectImg_" + SlotMotionBase.GetSlotSpriteName(slotType));
		imageTex.MakePixelPerfect();
		imageTex.gameObject.SetActive( true ) ;

		// Jackpot results show the star particles and the jackpot effect. Event results use the
		// warning background. All other results use the plain shine.
		if (slotType == SolreVel.SlotType.Slot7) {
			mBGShineRenderer.material.mainTexture = GameUtility.LoadResources<Texture2D>("Textures/BG_Shine");

			mBGShineStarts.SetActive(true);
			mJackpotEffect.SetActive(true);
		}
		else if (slotType == SolreVel.SlotType.SlotEvent) {
			mBGShineRenderer.material.mainTexture = GameUtility.LoadResources<Texture2D>("Textures/BG_Shine_warning");
			mBGShineStarts.SetActive(false);
			mJackpotEffect.SetActive(false);
			SoundDefine.Play(SoundDefine.SoundId.UI_Warning);
			PlayWarningEffect( 2.0f , 5 );
		}
		else {
			mBGShineRenderer.material.mainTexture = GameUtility.LoadResources<Texture2D>("Textures/BG_Shine");
			mBGShineStarts.SetActive(true);
			mJackpotEffect.SetActive(false);
		}
	}

	/// <summary>
	/// 警告中を点滅させる
	/// </summary>	
	private void PlayWarningEffect(float time, int count){
		StartCoroutine( WarningEffectCorutine( time , count ));
	}

	/// <summary>
	/// 警告中を点滅させるのループ
	/// </summary>
	private IEnumerator WarningEffectCorutine( float time , int count)
	{
		// Each fade lasts time * 0.5 / count seconds. Example: 2.0 s and 5 blinks give 0.2 s in
		// and 0.2 s out per blink, 2.0 s in total.
		float effectTime = time * 0.5f / count;
		while( count-- > 0 ){
			mWarningEffect.SetActive( true );
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", effectTime , "onupdate", "SetAlpha"));
			yield return new WaitForSeconds( effectTime );
			iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", effectTime , "onupdate", "SetAlpha"));
			yield return new WaitForSeconds( effectTime );
		}
		mWarningEffect.SetActive( false );

	}

	/// <summary>
	/// 警告表示のアルファ値設定
	/// </summary>
	private void SetAlpha( float val )
	{
		// The sprite is looked up again on every tween update.
		UISprite sprite = GameUtility.FindRecursively<UISprite>(mWarningEffect.transform , "Sprite (BG_warning)" , false );
		sprite.alpha = val;
	}

}
