/*
 * Keeps a per-game table of gate flags and answers lock and open queries for stage gates.
 * Initialize rebuilds the table from user data, so queries before it, or for games it did not add,
 * return false. Special-stage IDs ignore the stored flags and instead require the player level and
 * an active event.
 */
using UnityEngine;
using JsonFx.Json;
using System.Collections.Generic;

#pragma warning disable 0219

public class MachineManager
{

    /// <summary>
    /// A player level at or above this lets a special stage open, provided its event is active.
    /// </summary>
    public const int shortcutStageButtonOpenLevel = 8;

    private static MachineManager instance;

    /// <summary>
    /// Filled only by Initialize; its keys also make up the list GetUsableStageGameIDs returns.
    /// </summary>
    Dictionary<SolreVel.GameID, MachineInfo> machineDic = new Dictionary<SolreVel.GameID, MachineInfo>();
    Dictionary<SolreVel.GameID, UserEventType> specialStageEventMap = new Dictionary<SolreVel.GameID, UserEventType>();

    public static MachineManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MachineManager();
            }
            return instance;
        }
    }

    public MachineManager()
    {

    }

    public void Initialize()
    {
        // Returns without clearing, so an earlier table stays in effect when no game info is
        // loaded.
        if (UserDataManager.gameInfoList == null)
        {
            return;
        }

        specialStageEventMap.Clear();
        // Maps each special stage to the event that must be open for it.
        specialStageEventMap.Add(SolreVel.GameID.BrownSpecial, UserEventType.BROWN_SPECIAL_STAGE_ACT);
        specialStageEventMap.Add(SolreVel.GameID.SallySpecial, UserEventType.SALLY_SPECIAL_STAGE_ACT);

        machineDic.Clear();
        machineDic.Add(SolreVel.GameID.SallySpecial, new MachineInfo(true, true));
        machineDic.Add(SolreVel.GameID.BrownSpecial, new MachineInfo(true, true));

        // The two special stages and Brown are always added, with both flags true.
        machineDic.Add(SolreVel.GameID.Brown, new MachineInfo(true, true));

        // Walks enum values from Moon while their integer value is below 7 and adds only games
        // open in user data. OpenYn means at least one of the game's unlock item is owned;
        // ConditionYn means its unlock conditions are met.
        for (SolreVel.GameID gameID = SolreVel.GameID.Moon; (int)gameID < 7; ++gameID)
        {
            if (UserDataManager.GetCharGameOpenInfo(gameID))
            {
                var machineItem = new MachineInfo(GlobalService.Instance.Goods.GetItemAmount(StageUnlockDataBase.GetOpenStageItemIdForGameId(gameID)) > 0,
                                                  StageUnlockData.Instance.OpenConditionCheck(gameID));

                machineDic.Add(gameID, machineItem);
            }
        }
    }

    public SolreVel.GameID[] GetUsableStageGameIDs()
    {
        List<SolreVel.GameID> ids = new List<SolreVel.GameID>(machineDic.Keys);
        return ids.ToArray();
    }

    public bool IsOpenConditionGameGate(SolreVel.GameID gameId)
    {
        if (!machineDic.ContainsKey(gameId))
        {
            return false;
        }

        if (GameUtility.IsSpecialStageGameId(gameId))
        {
            return IsOpenSpecialGameGate(gameId);
        }

        return machineDic[gameId].ConditionYn;
    }

    public bool IsOpenableGameGate(SolreVel.GameID gameId)
    {
        if (!machineDic.ContainsKey(gameId))
        {
            return false;
        }

        if (GameUtility.IsSpecialStageGameId(gameId))
        {
            return IsOpenSpecialGameGate(gameId);
        }

        // Openable when already unlocked or when the conditions are met, e.g. OpenYn false and
        // ConditionYn true gives true.
        return machineDic[gameId].OpenYn || machineDic[gameId].ConditionYn;
    }

    public bool IsOpenConditionGameGateOnly(SolreVel.GameID gameId)
    {
        if (!machineDic.ContainsKey(gameId))
        {
            return false;
        }

        if (GameUtility.IsSpecialStageGameId(gameId))
        {
            return IsOpenSpecialGameGate(gameId);
        }

        // True only for a gate not yet unlocked whose conditions are met.
        return !machineDic[gameId].OpenYn && machineDic[gameId].ConditionYn;
    }

    public bool IsLockedGameGate(SolreVel.GameID gameId)
    {
        // Unknown IDs count as locked, because IsUnlockGameGate returns false for them.
        return !IsUnlockGameGate(gameId);
    }

    public bool IsUnlockGameGate(SolreVel.GameID gameId)
    {
        if (!machineDic.ContainsKey(gameId))
        {
            return false;
        }

        if (GameUtility.IsSpecialStageGameId(gameId))
        {
            return IsOpenSpecialGameGate(gameId);
        }

        return machineDic[gameId].OpenYn;
    }

    /// <summary>
    /// All three checks must pass; the map is checked for the key before it is indexed.
    /// </summary>
    bool IsOpenSpecialGameGate(SolreVel.GameID gameId)
    {

        if (GlobalService.Instance.Player.Level >= shortcutStageButtonOpenLevel && specialStageEventMap.ContainsKey(gameId)
            && GlobalService.Instance.SaleBonusMgr.IsOpenEvent(specialStageEventMap[gameId]))
        {
            return true;
        }

        return false;
    }

    class MachineInfo
    {
        public bool OpenYn;
        public bool ConditionYn;
        public MachineInfo(bool open, bool condition)
        {
            OpenYn = open;
            ConditionYn = condition;
        }
    }
}
