/*
 * Holds Sally special stage progress as a lazily created singleton: current stage level, monsters
 * killed, the kill target for that level and boss life. Server start data seeds it, kills advance
 * it, and NextStage cycles through the maxStage stages.
 */
using UnityEngine;


public class SallySpecialStageService
{
    public const int maxStage = 8;

    private static SallySpecialStageService instance = null;
    public static SallySpecialStageService Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SallySpecialStageService();
            }
            return instance;
        }
    }

    public int maxKillCount;
    public int stageLevel;
    public int monsterKillCount;
    public int bossLife;

    public SallySpecialStageService()
    {

    }

    public void SetResponseGameStart(ResGameStart res)
    {
        stageLevel = res.sallyDifficulty;
        monsterKillCount = res.sallyMobCnt;
        bossLife = res.bossLifeCnt;
        // A difficulty of 0 from the server is read as stage 1.
        if (stageLevel == 0) stageLevel = 1;
        maxKillCount = DataMap.GetInstance().Get_SallySpecialLevelInfo_Stage(stageLevel, 14);
    }

    public void NextStage()
    {
        // Wraps after the last stage, so 3 becomes 4 and 8 becomes 1; kills and boss life reset.
        stageLevel = (stageLevel % maxStage) + 1;
        monsterKillCount = 0;
        bossLife = 0;
        maxKillCount = DataMap.GetInstance().Get_SallySpecialLevelInfo_Stage(stageLevel, 14);
    }

    public void Save()
    {
        GameSave.Instance.SetSallySpecialStageInfo(stageLevel, monsterKillCount, bossLife);
    }

    public void IncreaseMonsterKill()
    {
        // Clamped so the count never passes the target; IsOverMonsterKill turns true once it
        // reaches it.
        monsterKillCount = Mathf.Min(monsterKillCount + 1, maxKillCount);
    }

    public bool IsOverMonsterKill()
    {
        return monsterKillCount >= maxKillCount;
    }
}
