using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 유저정보 담당
/// </summary>
public class PlayerService
{
    //서버와 연동 변수
    public int Level;
    public EncryptInt Exp;
    public int MaxCombo;
    public string imageUrl;
    public string msg;
    public string userName;
    public List<ItemData> stageItem;

    /// <summary>
    /// 유저 고유 번호
    /// </summary>
    public long MemberNo = 123123123;
    /// <summary>
    /// 유저 휴면 상태
    /// 1 : 휴면
    /// 2 : 신규 복귀 추천인
    /// 4 : 신규 복귀 추천 유저
    /// 그외 : 정상 유저
    /// </summary>
    public long DormancyStatus;
    /// <summary>
    /// 상설 이벤트 1.6 - 기존 유저 친구 소환 던전 오픈여부
    /// </summary>
    public bool NewInviteComeBackReward;
    /// <summary>
    /// 상설 이벤트 1.6 - 새로운 멤버 참여 여부
    /// </summary>
    public bool JoinNewMember;

    /// <summary>
    /// Exp and stageItem are created here so Clear can call into them without a null check.
    /// </summary>
    public PlayerService()
    {
        Exp = new EncryptInt();
        stageItem = new List<ItemData>();
    }

    /// <summary>
    /// Resets to a fresh-player state. Level goes back to 1, not 0, and MemberNo and DormancyStatus
    /// are left untouched.
    /// </summary>
    public void Clear()
    {
        JoinNewMember = false;
        NewInviteComeBackReward = false;
        stageItem.Clear();

        msg = string.Empty;
        imageUrl = string.Empty;
        userName = string.Empty;

        Level = 1;
        MaxCombo = 0;
        Exp.Value = 0;
    }

    /// <summary>
    /// Copies the server record into this object. stageItem is replaced by the response list, so a
    /// null res.stageItem makes a later Clear throw.
    /// </summary>
    public void Load(ResGetUserRecord res)
    {
        Exp.Value = res.exp;
        // A negative server level is clamped to 0. Clear uses 1 as its starting level, so the two
        // floors differ.
        Level = Mathf.Max(0, res.level);
        MaxCombo = res.maxCombo;
        imageUrl = res.imageUrl;
        msg = res.msg;
        userName = res.name;
        JackpotManager.Instance.WinJackpotCount = res.winJackpotCount;
        stageItem = res.stageItem;

        // 경험치가 존재하지 않으면 GameState 에 저장되어 있는 데이터를 지워준다.
        if (res.exp == 0) {
            GlobalService.Instance.GameStateLog.Delete();
        }
        else {
            GlobalService.Instance.GameStateLog.Load();
        }
    }
}
