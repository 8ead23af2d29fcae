/*
 * Holds the current character daily mission and a count of points earned since login, in a lazily
 * created singleton that is not a scene component. AddPoint adds to both and, while the win-sally
 * event runs, forwards the same amount to WinSallyEventManager. GameResetCharacterMission finds
 * and caches the in-game LineMissionController, only in game mode, and calls its SetInit to redraw
 * the gauge. SetRewardImage maps the first reward item's id to an atlas and sprite.
 */
using System;
using UnityEngine;

public class LineMissionManager
{
    const string pauseLockName = "LineMission";

    private static LineMissionManager instance;
    private LineMissionController lineMissionController;
    private LineCharacterDailyMission characterDailyMission;

    private int mGetCoinAfterLogin = 0;

    public static LineMissionManager Instance
    {
        get
        {
            if (instance == null)
                instance = new LineMissionManager();

            return instance;
        }
    }

    /// <summary>
    /// Grows with every AddPoint and drops to zero only through ResetGetCoinAfterLogin.
    /// </summary>
    public int GetCoinAfterLogin
    {
        get
        {
            return mGetCoinAfterLogin;
        }
    }

    public LineCharacterDailyMission CharacterDailyMission
    {
        get
        {
            return characterDailyMission;
        }
    }

    public float SuccessRate
    {
        get
        {
            // Example: PointForMission 30 and goalPoint 50 give 0.6; the float casts avoid integer
            // division, which would give 0. A mission must be set before this is read.
            return (float)CharacterDailyMission.PointForMission / (float)CharacterDailyMission.goalPoint;
        }
    }

    public void ResetGetCoinAfterLogin()
    {
        mGetCoinAfterLogin = 0;
    }

    public void AddPoint(int point = 1)
    {
        // With no mission set, none of the mission, the login counter or the event receives
        // points.
        if (CharacterDailyMission == null) return;

        CharacterDailyMission.point += point;
        mGetCoinAfterLogin += point;

        // 윈세일 이벤트 포인트 적립
        if (GlobalService.Instance.SaleBonusMgr.IsWinSallyEvent())
        {
            WinSallyEventManager.Instance.AddPoint(point);
        }
    }
    public void GameResetCharacterMission()
    {
        // The controller is cached after the first successful lookup; a failed lookup leaves it
        // null, and the lookup is retried on the next call.
        if (null == lineMissionController)
        {
            SetMissionController();
        }

        if (null != lineMissionController)
        {
            lineMissionController.SetInit();
        }
    }

    private void SetMissionController()
    {
        if (!AppEnvironment.Instance.IsGameMode()) return;

        // Tries the fast lookup first, then searches under the UI Root (2D) Anchor/Panel
        // hierarchy.
        GameObject mGameObj = GameUtility.FindFast("U_mainLineMission", "FastFind");
        if (null == mGameObj)
        {
            Transform parent = GameObject.Find("UI Root (2D)").transform.FindChild("Anchor/Panel").transform;
            mGameObj = GameUtility.FindRecursively(parent, "U_mainLineMission");
        }
        if (null == mGameObj)
            return;

        lineMissionController = mGameObj.GetComponent<LineMissionController>();
    }

    public void SetCharacterDailyMission(LineCharacterDailyMission missionInfo)
    {
        characterDailyMission = missionInfo;

        // A null argument is replaced by a new empty mission, so after this call
        // CharacterDailyMission is not null; before the first call it is.
        if (characterDailyMission == null)
        {
            characterDailyMission = new LineCharacterDailyMission();
        }
    }

    public void SetRewardImage(ref UISprite rewardSprite)
    {
        // Nothing changes when the sprite is null or the list is empty, and ids without a case
        // leave the sprite as it was. Only the first reward item is shown.
        if (null == rewardSprite || 1 > CharacterDailyMission.rewardItemList.Count) return;

        switch (CharacterDailyMission.rewardItemList[0].itemId)
        {
            case 10000:
                {
                    GameObject mAtlasObj = GameUtility.LoadResources("Prefabs/Common_UI/Atlas_common_ui");
                    rewardSprite.atlas = mAtlasObj.GetComponent<UIAtlas>() as UIAtlas;
                    rewardSprite.spriteName = "common_ico_ruby";
                    rewardSprite.MakePixelPerfect();
                    // Scale factors are applied after MakePixelPerfect, so the ruby ends at 0.9 of
                    // native size and the Wall and LongPush icons at 0.85.
                    rewardSprite.transform.localScale *= 0.9f;
                }
                break;
            case 10002:
                {
                    GameObject mAtlasObj = GameUtility.LoadResources("Atlas/InGame/M_Atlas_MainGame");
                    rewardSprite.atlas = mAtlasObj.GetComponent<UIAtlas>() as UIAtlas;
                    rewardSprite.spriteName = "under_chip";
                    rewardSprite.MakePixelPerfect();
                }
                break;
            case 10003:
                {
                    GameObject mAtlasObj = GameUtility.LoadResources("Atlas/InGame/M_Atlas_MainGame");
                    rewardSprite.atlas = mAtlasObj.GetComponent<UIAtlas>() as UIAtlas;
                    rewardSprite.spriteName = "under_coin";
                    rewardSprite.MakePixelPerfect();
                }
                break;
            case 10005:
                {
                    GameObject mAtlasObj = GameUtility.LoadResources("AssetBundle/Atlas/M_Atlas_ItemInven");
                    rewardSprite.atlas = mAtlasObj.GetComponent<UIAtlas>() as UIAtlas;
                    rewardSprite.spriteName = "Wall";
                    rewardSprite.MakePixelPerfect();
                    rewardSprite.transform.localScale *= 0.85f;
                }
                break;
            case 10006:
                {
                    GameObject mAtlasObj = GameUtility.LoadResources("AssetBundle/Atlas/M_Atlas_ItemInven");
                    rewardSprite.atlas = mAtlasObj.GetComponent<UIAtlas>() as UIAtlas;
                    rewardSprite.spriteName = "LongPush";
                    rewardSprite.MakePixelPerfect();
                    rewardSprite.transform.localScale *= 0.85f;
                }
                break;
        }
    }
}
