/*
 * Shows the popup for a winning spin. OpenManual finds the child objects, loads the outcome's
 * illustration, and starts CrShowPopup. That coroutine plays the shine effects for EffectTerm
 * seconds of unpaused time, then stops them, unloads the texture and closes through
 * LazyPopupManager. Jackpot and event outcomes change the background and effects, and an event
 * also flashes a warning overlay that lives in the scene's UI anchor, outside the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NormalSlotMachineWinPopup : MonoBehaviour
{
    // Objects
    private UITexture _imageTex;
    private GameObject jackpotEffect;
    private MeshRenderer _shineRenderer;
    
    private GameObject _shineStarts;

    private GameObject _particleEffect;
    
    private GameObject _warningEffect;
    
    void Awake()
    {
    	// The warning overlay is found under GamePlayScene/UI Root (2D)/Anchor, not inside the
    	// popup, and starts hidden.
    	GameObject UIAnchor = GameObject.Find("GamePlayScene").transform.Find("UI Root (2D)").Find("Anchor").gameObject;
    	_warningEffect = GameUtility.FindRecursively(UIAnchor.transform, "U_mainWarning");
    	_warningEffect.SetActive(false);
    }

	#region Open / Close
    void OnDestroy()
    {
        ReleaseAssets();
    }

    /// <summary>
    /// Unloads the illustration texture that SetSlotImage loaded and clears the material's
    /// reference. It runs both on close and on destroy.
    /// </summary>
    void ReleaseAssets()
    {
        if (_imageTex != null) 
        {
			Resources.UnloadAsset(_imageTex.material.mainTexture);
			_imageTex.material.mainTexture = null;
        }
    }

    /// <summary>
    /// CreatePopup must run before SetSlotImage, because it resolves the texture, renderer and
    /// effect objects that SetSlotImage uses.
    /// </summary>
    public void OpenManual(SolreVel.SlotType slotType)
    {
        AppEnvironment.Instance.ArrangePopup(SolreVel.PopupName.SlotMachineWinPopup);

        CreatePopup();
        
        SetSlotImage( slotType );
        
        StartCoroutine("CrShowPopup");
    }

    IEnumerator CrShowPopup()
    {        
		_particleEffect.animation.Play();

		GameUtility.PlayParticleSystemRecursively(_shineStarts.transform);
		
		float effectTimer = 0f;
			         
		// Only unpaused 0.1-second steps add to the timer, so a pause lengthens the popup. For
		// example, an EffectTerm of 2 needs about 20 unpaused steps.
		while( effectTimer < GPBaseMain.Instance.gamePlay_SlotControl.EffectTerm )
        {
        	if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == false)
			{
				effectTimer += 0.1f;
			}
			
            yield return new WaitForSeconds(0.1f);
        }

        ClosePopup();

        LazyPopupManager.Instance.Close(SolreVel.PopupName.SlotMachineWinPopup, false);
    }

    void CreatePopup()
    {
    	_imageTex = GameUtility.FindRecursively<UITexture>(gameObject, "Body/Texture (Image)");
    	
    	jackpotEffect = GameUtility.FindRecursively(gameObject, "E_Jackpot");    	
    	
    	_shineRenderer = GameUtility.FindRecursively<MeshRenderer>(gameObject, "O_BGShine/BG_Shine");
    	
    	_shineStarts = GameUtility.FindRecursively(gameObject, "O_BGShine/E_slot hit");
    	
    	_particleEffect = GameUtility.FindRecursively(gameObject, "O_BGShine");
    }

    void ClosePopup()
    {
        _particleEffect.animation.Stop();
        
        GameUtility.StopParticleSystemRecursively(_shineStarts.transform);
        
        _warningEffect.SetActive(false);

        // 팝업을 닫고, 텍스처를 초기화 시킨다.
        ReleaseAssets();
    }
	#endregion
	
	#region Private
    private Texture2D GetTexture(string fileName)
    {
    	return AssetBundlePatchManager.Instance.Load<Texture2D>("Illust", fileName);
    }
    
	private void SetSlotImage( SolreVel.SlotType slotType )
    {
		// The illustration file name is "EffectImg_" followed by the slot's sprite name, loaded
		// from the "Illust" bundle.
		_imageTex.material.mainTexture = GetTexture( "EffectImg_" + SlotMotionBase.GetSlotSpriteName(slotType) );
		_imageTex.MakePixelPerfect();
		_imageTex.gameObject.SetActive(true);

		if(slotType == SolreVel.SlotType.Slot7)
		{
			_shineRenderer.material.mainTexture = GameUtility.LoadResources<Texture2D>("Textures/BG_Shine");
			_shineStarts.SetActive(true);
			jackpotEffect.SetActive(true);
        }
		else if(slotType == SolreVel.SlotType.SlotEvent)
		{
			_shineRenderer.material.mainTexture = GameUtility.LoadResources<Texture2D>("Textures/BG_Shine_warning");
			_shineStarts.SetActive(false);	
			jackpotEffect.SetActive(false);		
			SoundDefine.Play(SoundDefine.SoundId.UI_Warning);
			PlayWarningEffect(2.0f, 5);
		}
		else
		{
			_shineRenderer.material.mainTexture = GameUtility.LoadResources<Texture2D>("Textures/BG_Shine");
			_shineStarts.SetActive(true);
			jackpotEffect.SetActive(false);
		}
    }
	
	private void PlayWarningEffect(float time, int count)
	{
		StartCoroutine(WarningEffectCorutine(time, count));
	}
	
	private IEnumerator WarningEffectCorutine(float time, int count)
	{
		// Each of the count cycles fades in and then out, each half taking effectTime. With time
		// 2.0 and count 5, effectTime is 0.2, so the flashing lasts 5 × 0.4 = 2.0 seconds.
		float effectTime = time * 0.5f / count;
		while(count-- > 0)
		{
			_warningEffect.SetActive(true);
			
			// iTween calls SetAlpha on this object by name on every tween update.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f , "time", effectTime, "onupdate", "SetAlpha"));
			yield return new WaitForSeconds(effectTime);
			
			iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f , "time", effectTime, "onupdate", "SetAlpha"));
			
			yield return new WaitForSeconds(effectTime);
		}
		
		_warningEffect.SetActive(false);
	}
	
	/// <summary>
	/// Looks up the warning sprite again on every call and sets its alpha to the tweened value.
	/// </summary>
	private void SetAlpha(float val)
	{
		UISprite alarmSprite = GameUtility.FindRecursively<UISprite>(_warningEffect.transform, "Sprite (BG_warning)");		
		alarmSprite.alpha = val;
	}
	#endregion
	
}
