/*
 * Drives a three-reel slot machine. Subclasses choose selectedSlotType and call PlayReelAnimation,
 * which starts each reel with a staggered stop time. Each reel then reports back through
 * OnFinishedReelAnimation, and once every reel has reported, the counter resets and the virtual
 * Finish runs. Handlers registered on the before-run event can change the machine type by
 * reference before a run. Save and Load carry the gauge point and slot state, ChangeTheme swaps
 * materials by game id, and WinEffect plays the punch and light effect for a pause-aware duration.
 */
using UnityEngine;
using System;
using System.Collections;

public class BaseSlotMachine : MonoBehaviour
{
    public delegate void BeforeSlotMachineRunDelegate(ref SlotMachineType type);
    /// <summary>
    /// Multicast event whose handlers take the type by ref, so each handler sees and may replace
    /// the value left by earlier ones, and the caller receives the final value.
    /// </summary>
    protected event BeforeSlotMachineRunDelegate onBeforeSlotMachineRunEvent;

    [SerializeField]
    protected SlotMachineReel[] slotReels;
    protected SlotMachineGauge	slotGauge;
    protected SolreVel.SlotType	selectedSlotType;

    /// <summary>
    /// Counts the reels that have reported finishing in the current spin; it goes back to zero when
    /// it reaches the reel count.
    /// </summary>
    protected int finishedCount = 0;

    protected bool _isWorking = false;

    public bool IsSlotWorking
    {
        get { return _isWorking; }
    }

    public int SlotPoint
    {
        get { return slotGauge.Point; }
    }

    /// <summary>
    /// Length of the win effect in unpaused seconds, counted by WinEffect in 0.1-second steps.
    /// </summary>
    private readonly float effectTerm = 2.0f;
    public float EffectTerm
    {
        get { return effectTerm; }
    }

    protected GameObject    lightEffectObj;

    [System.NonSerialized]
    public SaveSlotState    instanceSlotState = new SaveSlotState();

    protected bool mIsSlotDebugMode = false;
    protected SlotMachineResultType mDebugResultType = SlotMachineResultType.LOSE;

    void Awake()
    {
        // Finds the light effect child and hides it before OnAwake, so it is only visible while
        // WinEffect runs.
        lightEffectObj = GameUtility.FindRecursively(gameObject, "Effect (Light)", false);
        lightEffectObj.SetActive(false);

        OnAwake();
    }

    /// <summary>
    /// An override that skips the base call leaves the gauge unset and the reels without a finish
    /// callback.
    /// </summary>
    protected virtual void OnAwake()
    {
        slotGauge = gameObject.GetComponentInChildren<SlotMachineGauge>();

        foreach (SlotMachineReel slotReel in slotReels)
        {
            // Assignment replaces any callback the reel already had, so each reel reports only to
            // this machine.
            slotReel.onFinished = OnFinishedReelAnimation;
        }
    }

    public virtual void Save(SaveGameState state)
    {
        state.slotPoint = SlotPoint;
        state.slotState = instanceSlotState;
    }

    public virtual void Load(int slotPoint, SaveSlotState state)
    {
        slotGauge.Load(slotPoint);
        // Copies the given state into the existing instance instead of swapping the reference.
        instanceSlotState.DeepCopy(state);
    }

    protected virtual void PlayReelAnimation()
    {
        float reelStopTime = 0.5f;
        // A zero result means no extra delay on the right reel and, in a losing spin, a middle
        // reel that also differs from the left. Any other value delays the right reel and keeps
        // the middle matching the left.
        int rightStopCase = (int)DzWell512Random.Next(0, 2);
        bool isRightDelay = rightStopCase == 0 ? false : true;

        SolreVel.SlotType[] slotTypes = null;

        if (selectedSlotType == SolreVel.SlotType.SlotLosing)
        {
            slotTypes = SetLosingValue(rightStopCase);
        }
        else
        {
            // Non-losing results show the selected type on all three reels.
            slotTypes = new SolreVel.SlotType [] { selectedSlotType, selectedSlotType, selectedSlotType };
        }

        int reelCount = slotReels.Length;
        for (int i = 0; i < reelCount; i++)
        {
            // Stop times grow by 0.5 s per reel, giving 0, 0.5 and 1.0 s for three reels; only
            // index 2 can get the right delay.
            slotReels[i].Play(reelStopTime * i, slotTypes[i], (i == 2 && isRightDelay));
        }
    }

    protected virtual void OnFinishedReelAnimation()
    {
        // With three reels, the third callback reaches the count, so Finish runs once per spin.
        if (++finishedCount >= slotReels.Length)
        {
            finishedCount = 0;
            Finish();
        }
    }

    protected SolreVel.SlotType[] SetLosingValue(int randomValue)
    {
        SolreVel.SlotType[] slotTypes = new SolreVel.SlotType[3];
        // All three reels start with one random type drawn from the first reel. The right reel,
        // and for randomValue 0 the middle one too, is then redrawn until it differs from the
        // left, so a losing spin never shows three matching symbols.
        slotTypes[0] = slotTypes[1] = slotTypes[2] = slotReels[0].GetRandomSlotType();

        if(randomValue == 0)
        {
            while(slotTypes[1] == slotTypes[0])
            {
                slotTypes[1] = slotReels[0].GetRandomSlotType();
            }
        }
        while(slotTypes[2] == slotTypes[0])
        {
            slotTypes[2] = slotReels[0].GetRandomSlotType();
        }

        OcDebug.LogVerbose(
            string.Format("Random Slot = {0}, {1}, {2}", slotTypes[0], slotTypes[2], slotTypes[1]));

        return slotTypes;
    }

    public void RegiesterBeforeSlotMachineRun(BeforeSlotMachineRunDelegate slotMachineRunDelegate)
    {
        onBeforeSlotMachineRunEvent += slotMachineRunDelegate;
    }
    public void UnregiesterBeforeSlotMachineRun(BeforeSlotMachineRunDelegate slotMachineRunDelegate)
    {
        onBeforeSlotMachineRunEvent -= slotMachineRunDelegate;
    }
    protected void EventBeforeSlotMachineRun(ref SlotMachineType type)
    {
        // The null check skips the call when no handler is registered.
        if (onBeforeSlotMachineRunEvent != null)
        {
            onBeforeSlotMachineRunEvent(ref type);
        }
    }

    public void SetSpinDebugMode(bool isSlotDebugMode, SlotMachineResultType debugResultType = SlotMachineResultType.LOSE)
    {
        // Calls the virtual AddSlotPoint MaxPoint times; the base version does nothing, so any
        // effect on the gauge comes from a subclass override.
        for (int i = 0; i < slotGauge.MaxPoint; i++)
            AddSlotPoint();

        mIsSlotDebugMode    = isSlotDebugMode;
        mDebugResultType    = debugResultType;
    }

    public virtual void StartSlotMachine()
    {
    }

    protected virtual void StartSpin()
    {
    }

    protected virtual void Finish()
    {
    }

    public virtual void AddSlotPoint()
    {
    }

    // 테마 변경
    public virtual void ChangeTheme()
    {
        // Asset names end with the current game id, so id 3 gives M_Main_Jackpot_3, Jackpot_Gage_3
        // and Jackpot_Slot_3, all loaded from the Machine bundle.
        string gameId = GlobalService.Instance.CurrentGameId.ToString();
        string file = string.Format("M_Main_Jackpot_{0}", gameId);

        Material themeMaterial = AssetBundlePatchManager.Instance.Load<Material>("Machine", file);

        GameObject backgroundObj = GameUtility.FindRecursively(gameObject, "Background", false);
        if (null != backgroundObj)
        {
            backgroundObj.renderer.material = themeMaterial;
        }

        GameObject gaugeObj = GameUtility.FindRecursively(gameObject, "Gauge/Marking", false);

        file = string.Format("Jackpot_Gage_{0}", gameId);
        Texture2D gaugeTexture = AssetBundlePatchManager.Instance.Load<Texture2D>("Machine", file);

        if (null != gaugeObj)
        {
            gaugeObj.renderer.material.mainTexture = gaugeTexture;
        }

        file = string.Format("Jackpot_Slot_{0}", gameId);
        Texture2D slotTexture = AssetBundlePatchManager.Instance.Load<Texture2D>("Machine", file);

        int slotCount = 10;
        for (int i = 1; i <= slotCount; i++)
        {
            // The format pads i to two digits after a literal 0, so i = 1 gives
            // Gauge/Roulette_Slot001 and i = 10 gives Gauge/Roulette_Slot010.
            GameObject stip = GameUtility.FindRecursively(gameObject, string.Format("Gauge/Roulette_Slot0{0:00}", i), false);
            stip.renderer.material.mainTexture = slotTexture;
        }
    }

    //이하 게임 이펙트

    private IEnumerator WinEffect(SolreVel.SlotType slotType)
    {
        for (int i = 0; i < slotReels.Length; i++)
        {
            slotReels[i].PlayPunchAnimation();
        }

        lightEffectObj.SetActive(true);
        float effectTimer = 0;
        while (effectTimer < EffectTerm)
        {
            yield return new WaitForSeconds(0.1f);

            // The timer only advances on waits that end while the game is not paused, so a 2.0 s
            // term takes about 20 unpaused ticks and stretches across any pause.
            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == true)
                continue;

            effectTimer += 0.1f;
        }
        for (int i = 0; i < slotReels.Length; i++)
        {
            slotReels[i].StopPunchAnimation();
        }
        lightEffectObj.SetActive(false);
    }
}
