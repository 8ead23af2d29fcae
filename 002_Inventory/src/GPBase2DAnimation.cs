/*
 * Drives a tk2d 2D character whose clip choice follows a priority table. RefreshCharacterSetting
 * loads the theme's character prefab under the character anchor, and a coroutine then waits for
 * it, shows it and starts the idle clip. PlayAnimation lets a request through only when its
 * priority number is equal to or lower than that of the clip now playing. A finished Good clip
 * hands control back to idle, or to SlotGo while the slot runs with points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GPBase2DAnimation : MonoBehaviour
{	
	/// <summary>
	/// Values 0 to 4 index mCharacterLeftAnimNames, so Idle plays "base1" and SlotGo plays
	/// "slot_go"; Null (-1) and Max have no clip and no priority.
	/// </summary>
	public enum AniType
	{
		// The slot machines' wins: each plays the character's win animation, Good.
		Win_Jackpot = Good, Win = Good, SlotGood = Good, SlotGet = Good, Coupon = Good, WinMiddleTime = Good,
		Null = -1,
		Idle,
		Good,
		Bad,
		Tight,
		SlotGo,
		Max
	}

	GameObject mAnim2DCharacterLeft;

	// Play 중인 상태를 체크한다
	AniType mCurAniType = AniType.Null;
	// 플레이 우선순위
	readonly Dictionary<AniType, int> mAniOrder = new Dictionary<AniType, int>();
	// 캐릭터 애니메이션 아이디들
	readonly string[] mCharacterLeftAnimNames = new string[(int)AniType.Max];

	// 캐릭터 애니매이션
	tk2dSpriteAnimator mAnim2DChLeft;

	GameObject mEffectCharStartLeftNormal;

	protected virtual void Awake()
	{
		// 우선순위 설정
		mAniOrder.Add(AniType.Idle, 5);
		// A lower number wins: Good (1) can interrupt anything, while Idle (5) can only replace
		// another Idle.
		mAniOrder.Add(AniType.Bad, 4);
		mAniOrder.Add(AniType.SlotGo, 3);
		mAniOrder.Add(AniType.Tight, 2);
		mAniOrder.Add(AniType.Good, 1);

		// 캐릭터 2d 애니 이름 설정
		SetCharacterAniName();
		mEffectCharStartLeftNormal = GameObject.Find("E_character star Big");
	}

	void SetCharacterAniName()
	{
		mCharacterLeftAnimNames[0] = "base1";
		mCharacterLeftAnimNames[1] = "good";
		mCharacterLeftAnimNames[2] = "bad";
		mCharacterLeftAnimNames[3] = "tight";
		mCharacterLeftAnimNames[4] = "slot_go";
	}

	void SetupCharacter()
	{
		// 해당 기종의 캐릭터 애니 아이디
		int animCharId = ThemeManager.Instance.GetSelectedThemeId(GlobalService.Instance.BaseGameId);
		// For example, BaseGameId 3 with theme 7 gives "Character_3_th07".
		string rootCharPrefabPath = string.Format("Character_{0}_th{1:00}", GlobalService.Instance.BaseGameId, animCharId);

		// 기존에 등록된 캐릭터 2d가 있었다면? 그것을 지움.
		if(null != mAnim2DCharacterLeft)
		{
			mAnim2DChLeft = null;
			DestroyImmediate(mAnim2DCharacterLeft);
			mAnim2DCharacterLeft = null;
		}

		// 캐릭터 생성
		GameObject parentCharacter = GameUtility.FindFast("Character (Anchor)", "FastFind");
		mAnim2DCharacterLeft = Instantiate(AssetBundlePatchManager.Instance.Load<GameObject>("Character", rootCharPrefabPath)) as GameObject;
		mAnim2DCharacterLeft.transform.parent = parentCharacter.transform;
		mAnim2DCharacterLeft.transform.localPosition = Vector3.zero;
		mAnim2DCharacterLeft.transform.localRotation = Quaternion.identity;
		mAnim2DChLeft = mAnim2DCharacterLeft.GetComponent<tk2dSpriteAnimator>();

		mAnim2DCharacterLeft.SetActive(false);
	}

	public IEnumerator CharcterMoveUp()
	{
		yield return new WaitForSeconds(0.5f);

		// Polls every 0.1 s until SetupCharacter has assigned the character object.
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			if(null != mAnim2DCharacterLeft)
				break;
		}
		
		mAnim2DCharacterLeft.SetActive(true);
		PlayIdle();
		
		if(null != mEffectCharStartLeftNormal)
		{
			mEffectCharStartLeftNormal.SetActive(true);
			yield return new WaitForSeconds(1f);
			mEffectCharStartLeftNormal.SetActive(false);
		}
	}

	public virtual void RefreshCharacterSetting()
	{
		SetCharacterAniName();
		SetupCharacter();
		StartCoroutine(CharcterMoveUp());
	}

	// 애니메이션 플레이
	public void PlayAnimation(AniType aniType)
	{
		// Nothing plays until PlayIdle has set mCurAniType. PlayIdle sets the field first, so its
		// own call passes both this check and the priority check, because the two values are
		// equal.
		if(mCurAniType == AniType.Null)
			return;

		if(mAnim2DChLeft == null)
			return;

		// With Good (1) playing, a Bad (4) request stops here since 1 < 4; with Idle (5) playing,
		// Good (1) goes through. A type with no entry in mAniOrder, such as Null or Max, throws
		// KeyNotFoundException.
		if(mAniOrder[mCurAniType] < mAniOrder[aniType])
			return;

		mCurAniType = aniType;
		mAnim2DChLeft.Play(mCharacterLeftAnimNames[(int)aniType]);

		// After Good the current type stays Good, which blocks every other type until
		// FinishedAnimation calls PlayIdle.
		if(aniType == AniType.Good)
			mAnim2DChLeft.AnimationCompleted = FinishedAnimation;
	}

	public void Pause()
	{
		if(mAnim2DChLeft == null)
			return;
		mAnim2DChLeft.Pause();
	}

	public void Resume()
	{
		if(mAnim2DChLeft == null)
			return;
		mAnim2DChLeft.Resume();
	}

	public void PlayIdle()
	{
		// Assigning the field directly bypasses the priority check, and this is how a
		// higher-priority clip gets cleared.
		mCurAniType = GPBaseMain.Instance.myCoinBox.CurrentCoinCount == 0 ? AniType.Bad : AniType.Idle;
		PlayAnimation(mCurAniType);
	}

	// 1회 플레이시 이벤트
	void FinishedAnimation (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip animClip)
	{
		PlayIdle();
		
		if(GPBaseMain.Instance.gamePlay_SlotControl.IsSlotWorking && 0 < GPBaseMain.Instance.gamePlay_SlotControl.SlotPoint)
			PlayAnimation(AniType.SlotGo);
	}
}
