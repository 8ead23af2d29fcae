/*
 * Shows a centered slot-result popup for about two seconds of unpaused play time, using an image
 * chosen by ImageType. OpenManual looks up the child objects, loads the texture "EffectImg_" plus
 * the enum name (for example "EffectImg_SlotBurst") from the "Illust" bundle, and then restarts
 * the display coroutine. When that time is up, the effects stop, the texture is unloaded and the
 * popup is closed; destroying the popup also unloads the texture.
 */
using UnityEngine;
using System.Collections;

public class SallySpecialCenterPopup : MonoBehaviour
{	
	public enum ImageType
	{
		SlotBig,
		SlotLong,
		Slot25,
		Slot50,
		SlotSpeedPush,
		SlotShake,
		SlotBurst,
		SlotAnglySally,
		SlotBossAppear
	}
	
	private UITexture _imageTex;
	
	private GameObject _shineStarts;
	private GameObject _particleEffect;

	private void Awake()
	{
	}

	private void OnDestroy()
	{
		ReleaseAssets();
	}
	
	private void ReleaseAssets()
	{
		// Unloads the current texture and clears the material slot, so each opening loads its
		// image fresh.
		if (_imageTex != null)
		{
			Resources.UnloadAsset (_imageTex.material.mainTexture);
			_imageTex.material.mainTexture = null;
		}
	}

	public void OpenManual(ImageType slotType)
	{
		AppEnvironment.Instance.ArrangePopup(SolreVel.PopupName.SlotMachineWinPopup);
		CreatePopup();
		SetSlotImage(slotType);
		// Stopping by name first means opening the popup again resets the two-second timer instead
		// of running two timers.
		StopCoroutine("CrShowPopup");
		StartCoroutine("CrShowPopup", slotType);	
	}

	private IEnumerator CrShowPopup(ImageType slotType)
	{
		_particleEffect.animation.Play();
		GameUtility.PlayParticleSystemRecursively(_shineStarts.transform);
		float effectTimer = 0f;
		while(effectTimer < 2f)
		{
			yield return null;
			// Paused frames still yield but add no time, so the popup stays up for the whole
			// pause.
			if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
			{
				continue;
			}

			effectTimer += Time.deltaTime;
		}

		ClosePopup();
		LazyPopupManager.Instance.Close(SolreVel.PopupName.SlotMachineWinPopup, false);
	}
	
	private void CreatePopup()
	{
		// The children are looked up again on every opening, and SetSlotImage depends on these
		// references.
		_imageTex = GameUtility.FindRecursively<UITexture>(gameObject, "Body/Texture (Image)");
		_shineStarts = GameUtility.FindRecursively(gameObject, "O_BGShine/E_slot hit");
		_particleEffect = GameUtility.FindRecursively(gameObject, "O_BGShine");
	}

	private void ClosePopup()
	{
		_particleEffect.animation.Stop();
		GameUtility.StopParticleSystemRecursively(_shineStarts.transform);
		ReleaseAssets();	
	}

	private Texture2D GetTexture(string fileName)
	{
		return AssetBundlePatchManager.Instance.Load<Texture2D>("Illust", fileName);
	}

	private void SetSlotImage(ImageType slotType)
	{
		_imageTex.material.mainTexture = GetTexture("EffectImg_" + slotType.ToString());
		_imageTex.MakePixelPerfect();
		_imageTex.gameObject.SetActive(true);
		_shineStarts.SetActive(true);
	}
}
