/*
 * Keeps a paused flag and a static list of named pause locks that any code can add to or remove
 * from. LockPause records a name and pauses at once, while UnlockPause removes the name and then
 * resumes only if no locks remain, the app is in game mode and no pausing popup is open. The
 * static helpers act on the instance at GPBaseMain.Instance.gamePlay_GamePause, so that instance
 * must exist. Until an Awake runs, the list is null and lock and unlock calls do nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 게임 포즈 상태 펜딩처리
/// </summary>
public class GPBaseGamePause : MonoBehaviour
{
    private bool mIsGamePaused;

    /// <summary>
    /// Shared by every instance, and each Awake replaces it with an empty list, dropping all held
    /// locks.
    /// </summary>
    static List<string> lockList;

    public bool isGamePaused
    {
        get
        {
            return this.mIsGamePaused;
        }
    }

    private void Awake()
    {
        this.mIsGamePaused = false;
        lockList = new List<string>();
    }

    /// <summary>
    /// check message : gamePause -> gameResume
    /// </summary>
    private void GamePause()
    {
        this.mIsGamePaused = true;

        GPBaseMain.Instance.Pause();
        OcDebug.LogDebug("GamePause Call \n" + StackTraceUtility.ExtractStackTrace());
    }

    /// <summary>
    /// check message : gamePause -> gameResume
    /// </summary>
    private void GameResume()
    {
        this.mIsGamePaused = false;

        GPBaseMain.Instance.Resume();

        SoundDefine.PlayGameBGM();

        OcDebug.LogDebug("Full Popup Resume \n" + StackTraceUtility.ExtractStackTrace());
    }

    public static void LockPause(string name)
    {
        if (lockList == null)
        {
            return;
        }

        OcDebug.LogVerbose("LockPause : " + name);

        // A name is stored once, so a single UnlockPause clears it however many times it was
        // locked.
        if (lockList.Contains(name) == false)
        {
            lockList.Add(name);
        }

        // Pause is attempted even when the name was already held.
        TryGamePause();
    }

    public static void UnlockPause(string name)
    {
        if (lockList == null)
        {
            return;
        }

        OcDebug.LogVerbose("UnlockPause : " + name);

        if (lockList.Contains(name) == true) 
        {
            lockList.Remove(name);
        }

        TryGameResume(); 
    }

    private static bool IsLocked()
    {
        if (lockList == null)
        {
            return false;
        }

        return lockList.Count > 0;
    }

    public static void TryGamePause()
    {
        if (AppEnvironment.Instance.IsGameMode() == false)
        {
            return;
        }

        GPBaseMain.Instance.gamePlay_GamePause.GamePause();
    }

    public static void TryGameResume()
    {
        // Any remaining lock name keeps the game paused.
        if (IsLocked())
        {
            return;
        }

        if (AppEnvironment.Instance.IsGameMode() == false)
        {
            return;
        }

        if (LazyPopupManager.Instance.IsGamePauseByAnyOpened())
        {
            return;
        }

        GPBaseMain.Instance.gamePlay_GamePause.GameResume();
    }
}
