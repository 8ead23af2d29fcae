/*
 * Animates one slot reel as a state machine driven from Update. After a start delay the two
 * sprites scroll down, wrapping and showing random symbols, and then the main sprite slides to
 * rest on the selected symbol. With invert set, the reel then scrolls upward for a shorter run and
 * lands on the selected symbol from below. The main and sub sprites sit 150 units apart, so one
 * enters view as the other leaves. onFinished fires once the reel rests; subclasses supply sprite
 * names and random symbols through the two virtual methods.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SlotMachineReel : MonoBehaviour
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

    /// <summary>
    /// Scroll speed in local units per second. The wrap distance is twice gabY, which is 300 units.
    /// </summary>
    private const float moveSpeed = 1000f;
    private const float gabY = 150f;

    private SolreVel.SlotType SelectedSlotType = SolreVel.SlotType.SlotBox;
    private UISprite mainSprite;
    private UISprite subSprite;

    private bool IsInvert = false;

    private float startDelay;
    private float oldSlotPosY = 0f;

    public Action onFinished;

    /// <summary>
    /// Main-sprite wraps left in each direction. Play sets 10 for the downward run and the invert
    /// step sets 5 for the upward run.
    /// </summary>
    private int remainderCountMoveUp = 0;
    private int remainderCountMoveDown = 0;

    private State currentState = State.None;

    /// <summary>
    /// Static, so every reel shares one set of skip types. AddSkipSlotType keeps the set free of
    /// duplicates.
    /// </summary>
    private static List<SolreVel.SlotType> skipSlotTypes = new List<SolreVel.SlotType>();

    void Awake()
    {
        mainSprite = GameUtility.FindRecursively<UISprite>(gameObject, "Sprite (Main)");
        subSprite = GameUtility.FindRecursively<UISprite>(gameObject, "Sprite (Sub)");
    }

    public void Play(float delay, SolreVel.SlotType slotType, bool isInvert = false)
    {
        startDelay = delay;
        SelectedSlotType = slotType;
        IsInvert = isInvert;

        // Counted down on each main-sprite wrap. The final slide starts at 1, so the main sprite
        // wraps 9 times before it.
        remainderCountMoveDown = 10;

        currentState = State.Deley;

        // Main starts at the rest position and sub one step above it, so their wraps alternate.
        mainSprite.cachedTransform.localPosition = Vector3.zero;
        subSprite.cachedTransform.localPosition = new Vector3(0, gabY, 0);
    }

    void Update()
    {
        // While the game is paused nothing advances, so the delay and the motion resume from the
        // same point.
        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) return;
        if (currentState == State.None) return;

        switch (currentState)
        {
            case State.Deley: UpdateDelayState(); break;
            case State.NormalMoveDown: UpdateNormalMoveDownState(); break;
            case State.FinalMoveDown: UpdateFinalMoveDownState(); break;
            case State.NormalMoveUp: UpdateNormalMoveUpState(); break;
            case State.FinalMoveUp: UpdateFinalMoveUpState(); break;
        }

        // Runs on every active frame, but a sound plays only when the main sprite enters a new
        // position bucket.
        OnUpdateSlotSound();
    }

    private void SetCurrentState(State state)
    {
        currentState = state;
    }

    private void UpdateDelayState()
    {
        startDelay -= Time.deltaTime;
        if (startDelay < 0f)
        {
            SetCurrentState(State.NormalMoveDown);
        }
    }

    /// <summary>
    /// Moves down by speed times frame time. Past -gabY, a wrappable sprite jumps up 300 units and
    /// reports a tick, so y -160 becomes 140. With tictokable false it keeps falling past the edge.
    /// </summary>
    private bool MoveDown(Transform tran, bool tictokable = true)
    {
        bool isTick = false;

        var pos = tran.localPosition;
        pos.y -= moveSpeed * Time.deltaTime;
        if (pos.y < -gabY)
        {
            if (tictokable)
            {
                pos.y += (gabY * 2f);
                isTick = true;
            }
        }
        tran.localPosition = pos;

        return isTick;
    }

    /// <summary>
    /// Mirror of MoveDown: past +gabY a wrappable sprite drops 300 units, so y 155 becomes -145.
    /// </summary>
    private bool MoveUp(Transform tran, bool tictokable = true)
    {
        bool isTick = false;

        var pos = tran.localPosition;
        pos.y += moveSpeed * Time.deltaTime;
        if (pos.y > gabY)
        {
            if (tictokable)
            {
                pos.y -= (gabY * 2);
                isTick = true;
            }
        }
        tran.localPosition = pos;

        return isTick;
    }

    private void UpdateNormalMoveDownState()
    {
        if (MoveDown(subSprite.cachedTransform))
        {
            SetRandomSpriteImage(subSprite);
        }
        if (MoveDown(mainSprite.cachedTransform))
        {
            remainderCountMoveDown--;
            SetRandomSpriteImage(mainSprite);
        }

        // This happens on the frame the main sprite has just wrapped to near +150, so
        // FinalMoveDown slides it from there to 0. Without invert the selected symbol is set now;
        // with invert the main sprite keeps a random symbol until the upward run.
        if (remainderCountMoveDown <= 1)
        {
            if (!IsInvert)
            {
                SetSpriteImage(mainSprite);
            }

            SetCurrentState(State.FinalMoveDown);
        }
    }

    private void UpdateFinalMoveDownState()
    {
        // Sub keeps falling without wrapping, moving out of view while main settles.
        MoveDown(subSprite.cachedTransform, false);

        var mainPos = mainSprite.cachedTransform.localPosition;
        // The final slide runs at 500 per second. Crossing 0 clamps main to 0 and takes the
        // counter from 1 to 0, which ends the downward phase.
        mainPos.y -= 500f * Time.deltaTime;
        if (mainPos.y < 0)
        {
            remainderCountMoveDown--;
            mainPos.y = 0f;
        }

        mainSprite.cachedTransform.localPosition = mainPos;

        if (remainderCountMoveDown <= 0)
        {
            if (IsInvert)
            {
                remainderCountMoveUp = 5; // invert 가 되면 5번 움직임
                // Sub is placed one step below main so that the upward wraps alternate like the
                // downward ones. The count of 5 gives 4 wraps before the final slide.
                subSprite.cachedTransform.localPosition = new Vector3(0, -gabY, 0);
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
        if (MoveUp(subSprite.cachedTransform))
        {
            SetRandomSpriteImage(subSprite);
        }
        if (MoveUp(mainSprite.cachedTransform))
        {
            SetRandomSpriteImage(mainSprite);
            remainderCountMoveUp--;
        }

        // Main has just wrapped to near -150. The selected symbol is set before it slides up to 0.
        if (remainderCountMoveUp <= 1)
        {
            SetSpriteImage(mainSprite);
            SetCurrentState(State.FinalMoveUp);
        }
    }

    private void UpdateFinalMoveUpState()
    {
        MoveUp(subSprite.cachedTransform, false);

        var mainPos = mainSprite.cachedTransform.localPosition;
        mainPos.y += 500f * Time.deltaTime;
        if (mainPos.y > 0)
        {
            remainderCountMoveUp--;
            mainPos.y = 0f;
        }

        mainSprite.cachedTransform.localPosition = mainPos;

        if (remainderCountMoveUp <= 0)
        {
            OnCompleteStopMove();
        }
    }

    private void OnUpdateSlotSound()
    {
        // Integer division of the floored y by 84 gives a bucket, truncating toward zero: y 100
        // gives 1, y 50 gives 0 and y -90 gives -1. Each bucket change plays one tick sound.
        var turnedY = Mathf.FloorToInt(mainSprite.cachedTransform.localPosition.y) / 84;
        if (Math.Abs(oldSlotPosY - turnedY) > System.Single.Epsilon)
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_Slot);
            oldSlotPosY = turnedY;
        }
    }

    private void OnCompleteStopMove()
    {
        // The state is cleared before the callback, so a handler can call Play again right away.
        SetCurrentState(State.None);

        if (onFinished != null)
            onFinished();
    }

    public void PlayPunchAnimation()
    {
        // Setting the clip to loop makes the punch repeat until StopPunchAnimation.
        mainSprite.animation.clip.wrapMode = WrapMode.Loop;
        mainSprite.animation.Play();
    }

    public void StopPunchAnimation()
    {
        mainSprite.animation.Stop();
        // MakePixelPerfect resets the sprite to its pixel-perfect size once the animation stops.
        mainSprite.MakePixelPerfect();
    }

    public void SetMainSprite(SolreVel.SlotType slotType)
    {
        // Sets the symbol directly, without scrolling, and keeps it as the selected type until the
        // next Play replaces it.
        SelectedSlotType = slotType;
        SetSpriteImage(mainSprite);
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
    /// The defaults return an empty name and SlotType.Null; subclasses override both to give real
    /// symbols.
    /// </summary>
    public virtual string GetSlotSpriteName(SolreVel.SlotType slotType) { return string.Empty; }
    public virtual SolreVel.SlotType GetRandomSlotType() { return SolreVel.SlotType.Null; }

    public static bool IsSkipSlotType(SolreVel.SlotType type)
    {
        return skipSlotTypes.Contains(type);
    }

    public static void ResetSkipSlotType()
    {
        skipSlotTypes.Clear();
    }

    public static void AddSkipSlotType(SolreVel.SlotType type)
    {
        if (!skipSlotTypes.Contains(type))
        {
            skipSlotTypes.Add(type);
        }
    }
}
