/*
 * Animates one slot reel. Two sprites spaced gabY apart scroll at a fixed speed, wrap around and
 * take random images, then the main sprite eases to rest showing the selected slot type.
 * StartRolling sets up a run, and Update steps a state machine through a delay, a fast move, a
 * final move and, when inverted, an upward pass; OnFinished fires when the reel stops. A tick
 * sound plays as the main sprite crosses bands, and static helpers name slot sprites and pick
 * random types, leaving out excluded ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SolreVel;

public class SlotMotionBase : MonoBehaviour
{
	private enum State
	{
		None,
		Deley,
		NormalMoveDown,
		FinalMoveDown,
		NormalMoveUp,
		FinalMoveUp,
	}

	private const float moveSpeed = 1000f;
	private const float gabY = 150f;

	public UISprite MainSlotSprite;
	public UISprite SubSlotSprite;
	private bool IsInvert;
	private SlotType SelectedSlotType = SlotType.SlotBox;
	private float startDelay;

	private float oldSlotPosY;

	public delegate void OnMoveFinished();
	public OnMoveFinished OnFinished;

	private int remainderCountMoveUp;
	private int remainderCountMoveDown;

	private State currentState;

	/// <summary>
	/// Shared by all reels; filled through AddSkipSlotType and consulted when random images are
	/// picked.
	/// </summary>
	private static List<SlotType> skipSlotTypes = new List<SlotType>();

	/// <summary>
	/// Main starts at 0 and sub one gap above it. The down counter of 10 gives nine wraps of the
	/// main sprite before the final move.
	/// </summary>
	public void StartRolling(float delay, SlotType slotType, bool isInvert = false)
	{
		startDelay = delay;
		SelectedSlotType = slotType;
		IsInvert = isInvert;
		remainderCountMoveDown = 10;
		currentState = State.Deley;
		MainSlotSprite.cachedTransform.localPosition = Vector3.zero;
        SubSlotSprite.cachedTransform.localPosition = new Vector3(0, gabY, 0);
	}

	/// <summary>
	/// Pause freezes the reel, including the delay countdown and the tick sound.
	/// </summary>
	private void Update()
	{
		if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
		{
			return;
		}

		if (State.None == currentState)
		{
			return;
		}

		switch (currentState)
		{
		case State.Deley:
			UpdateDelayState();
			break;
		case State.NormalMoveDown:
			UpdateNormalMoveDownState();
			break;
		case State.FinalMoveDown:
			UpdateFinalMoveDownState();
			break;
		case State.NormalMoveUp:
			UpdateNormalMoveUpState();
			break;
		case State.FinalMoveUp:
			UpdateFinalMoveUpState();
			break;
        }
        OnUpdateSlotSound();
}

	private void SetCurrentState(State state)
	{
		currentState = state;
	}

	private void UpdateDelayState()
	{
		startDelay -= Time.deltaTime;
		if (startDelay < 0)
		{
			SetCurrentState(State.NormalMoveDown);
		}
	}

    /// <summary>
    /// Moves down at 1000 units per second; past -gabY the sprite jumps up two gaps and true is
    /// returned so the caller swaps its image. Example: y of -140 with a 0.02 s frame becomes -160,
    /// which wraps to 140. With tictokable false the sprite keeps falling without wrapping.
    /// </summary>
    private bool MoveDown(Transform tran, bool tictokable = true)
    {
        bool changeImage = false;
        Vector3 position = tran.localPosition;
        position.y -= moveSpeed * Time.deltaTime;
        if (position.y < -gabY && tictokable)
        {
            position.y = position.y + (gabY * 2);
            changeImage = true;
        }
        tran.localPosition = position;
        return changeImage;
    }

    /// <summary>
    /// Mirror of MoveDown: past +gabY the sprite drops two gaps and true is returned.
    /// </summary>
    private bool MoveUp(Transform tran, bool tictokable = true)
    {
        bool changeImage = false;
        Vector3 position = tran.localPosition;
        position.y += moveSpeed * Time.deltaTime;
        if (position.y > gabY && tictokable)
        {
            position.y = position.y - (gabY * 2);
            changeImage = true;
        }
        tran.localPosition = position;
        return changeImage;
    }

    /// <summary>
    /// Only wraps of the main sprite count down. A reel that is not inverted gets the selected
    /// image before its final move; an inverted one gets it at the end of the upward pass.
    /// </summary>
    private void UpdateNormalMoveDownState()
	{
		if (MoveDown(SubSlotSprite.cachedTransform))
		{
			SetRandomSpriteImage(SubSlotSprite);
		}

		if (MoveDown(MainSlotSprite.cachedTransform))
		{
			remainderCountMoveDown--;
			SetRandomSpriteImage(MainSlotSprite);
		}

		if (remainderCountMoveDown <= 1)
		{
			if (!IsInvert)
			{
				SetSpriteImage(MainSlotSprite);
			}

			SetCurrentState(State.FinalMoveDown);
		}
	}

	/// <summary>
	/// The main sprite slows to 500 units per second and is clamped at 0 on reaching it, which
	/// takes the counter from 1 to 0 and ends the pass. An inverted reel then starts an upward pass
	/// of five counts, with the sub sprite one gap below.
	/// </summary>
	private void UpdateFinalMoveDownState()
	{
		MoveDown(SubSlotSprite.cachedTransform, false);

		Vector3 position = MainSlotSprite.cachedTransform.localPosition;
		position.y -= 500f * Time.deltaTime;
		if (position.y < 0f)
		{
			remainderCountMoveDown--;
			position.y = 0f;
		}
		MainSlotSprite.cachedTransform.localPosition = position;

		if (remainderCountMoveDown <= 0)
		{
			if (IsInvert)
			{
				remainderCountMoveUp = 5;
				SubSlotSprite.cachedTransform.localPosition = new Vector3(0,- gabY, 0);

				SetCurrentState(State.NormalMoveUp);
			}
			else
			{
				OnCompleteStopMove();
			}
		}
	}

	private void UpdateNormalMoveUpState()
	{
		if (MoveUp(SubSlotSprite.cachedTransform))
		{
			SetRandomSpriteImage(SubSlotSprite);
		}

		if (MoveUp(MainSlotSprite.cachedTransform))
		{
			SetRandomSpriteImage(MainSlotSprite);
			remainderCountMoveUp--;
		}

		if (remainderCountMoveUp <= 1)
		{
			SetSpriteImage(MainSlotSprite);
			SetCurrentState(State.FinalMoveUp);
		}
	}

	/// <summary>
	/// Mirrors the final downward move: the main sprite rises until it passes 0, is clamped there,
	/// and the reel stops.
	/// </summary>
	private void UpdateFinalMoveUpState()
	{
		MoveUp(SubSlotSprite.cachedTransform, false);

		Vector3 position = MainSlotSprite.cachedTransform.localPosition;
		position.y += 500f * Time.deltaTime;
		if (position.y > 0f)
		{
			remainderCountMoveUp--;
			position.y = 0f;
		}
		MainSlotSprite.cachedTransform.localPosition = position;

		if (remainderCountMoveUp <= 0)
		{
			OnCompleteStopMove();
		}
	}

	/// <summary>
	/// Plays the slot sound whenever floor(y / 84) of the main sprite changes, that is once per
	/// 84-unit band. Example: y going from 90 to 80 moves from band 1 to band 0 and plays once.
	/// </summary>
	private void OnUpdateSlotSound()
	{
		float slotNodeY = Mathf.FloorToInt(MainSlotSprite.cachedTransform.localPosition.y / 84f);
		if(Math.Abs(oldSlotPosY - slotNodeY) > (float.Epsilon))
		{
			SoundDefine.Play(SoundDefine.SoundId.UI_Slot);
			oldSlotPosY = slotNodeY;
		}
	}

	private void OnCompleteStopMove()
	{
		SetCurrentState(State.None);

		if (OnFinished != null)
		{
			OnFinished();
		}
	}

	/// <summary>
	/// Sets the clip to loop before playing it; StopPunchAnimation restores the sprite's pixel size
	/// after stopping.
	/// </summary>
	public void PlayPunchAnimation()
	{
		MainSlotSprite.animation.clip.wrapMode = WrapMode.Loop;
		MainSlotSprite.animation.Play();
	}

	public void StopPunchAnimation()
	{
		MainSlotSprite.animation.Stop();
		MainSlotSprite.MakePixelPerfect();
	}

	private void SetSpriteImage(UISprite sprite)
	{
        GameUtility.SetSpriteProperty(sprite, GetSlotSpriteName(SelectedSlotType), true);
	}

	private void SetRandomSpriteImage(UISprite sprite)
	{
        GameUtility.SetSpriteProperty(sprite, GetSlotSpriteName(GetRandomSlotType()), true);
	}

    /// <summary>
    /// The name is the enum name, with the base game id added for SlotChance and SlotEvent and an
    /// event suffix for SlotDetectiveSally. A type outside SlotBox up to SlotEnd only triggers a
    /// debug log, and its name is still returned.
    /// </summary>
    public static String GetSlotSpriteName(SlotType slotType)
    {
        string spriteName = slotType.ToString();
        
        switch (slotType)
        {
            case SlotType.SlotChance:
                spriteName = string.Format("{0}_{1}", slotType, GlobalService.Instance.BaseGameId);
                break;
            case SlotType.SlotEvent:
                spriteName = string.Format("{0}_{1}", slotType, GlobalService.Instance.BaseGameId);
                break;
            case SlotType.SlotDetectiveSally:
                bool isXmasEvent = GlobalService.Instance.DetectiveSally.IsXmasDetectiveSallyEvent();
                
                spriteName = string.Format("{0}_{1}", slotType, isXmasEvent ? "Xmas" : "Default");
                break;
        }

		if ((int)slotType < (int)SlotType.SlotBox || slotType >= SlotType.SlotEnd || string.IsNullOrEmpty(spriteName))
		{
			OcDebug.LogDebug(string.Format("Warning SlotType {0}", slotType));
		}

		return spriteName;
    }

    /// <summary>
    /// Draws again until a type passes IsIgnoreSlotType, so at least one type in the range must
    /// stay allowed for the loop to end.
    /// </summary>
    public static SlotType GetRandomSlotType()
    {
        int min = (int)SlotType.SlotBox;
        int max = (int)SlotType.SlotEnd;

        SlotType type = SlotType.SlotBox;

        do
        {
            type = (SlotType)DzWell512Random.Next(min, max);
        } while (IsIgnoreSlotType(type));

        return type;
    }

    /// <summary>
    /// A type is excluded when it is on the shared skip list or when its own condition fails: its
    /// event is off, the player is below level 5, or the base game is Brown.
    /// </summary>
    private static bool IsIgnoreSlotType(SlotType slotType)
    {
        if (IsSkipSlotType(slotType))
            return true;

        if (slotType == SlotType.SlotDetectiveSally && !GlobalService.Instance.SaleBonusMgr.IsDetectiveSallyEvent())
            return true;

        if (slotType == SlotType.SlotStoryAlbum && GlobalService.Instance.Player.Level < 5)
            return true;

        if (slotType == SlotType.SlotEvent && GlobalService.Instance.BaseGameId == SolreVel.GameID.Brown)
            return true;

        return false;
    }


	public static bool IsSkipSlotType(SlotType type)
	{
		return skipSlotTypes.Contains(type);
	}

	public static void ResetSkipSlotType()
	{
		skipSlotTypes.Clear();
	}

	/// <summary>
	/// Duplicates are ignored, and the entry stays until ResetSkipSlotType clears the list for all
	/// reels.
	/// </summary>
	public static void AddSkipSlotType(SlotType type)
	{
		if (!skipSlotTypes.Contains(type))
		{
			skipSlotTypes.Add(type);
		}
	}
}
