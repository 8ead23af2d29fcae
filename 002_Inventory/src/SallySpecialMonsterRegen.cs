/*
 * Spawns, tracks and replaces the monsters on the rail. Awake computes the main 3D camera's
 * frustum planes once and fills the boss reward and buff sprite tables. InitializeMonster then
 * builds weighted buff and debuff tables from the stage's level data and spawns eleven normal
 * monsters spaced along x. When a normal monster dies, a freshly spawned one takes the same list
 * slot and position and the dead one is pooled, while the boss's death empties the list. The rail
 * controller moves everything through RegenedMonsterList, and freeze and skill-cancel calls go out
 * over the same list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SallySpecialMonsterRegen : MonoBehaviour
{
    public Vector3 regenPosition;
    // 몬스터 리젠 간격
    public float monsterRegenTime = 0.7f;
    public float regenSpacing = 0.5f;
    // 몬스터, Boss Action
    public Action onDieMonster;
    public Action onDieBoss;

    private Camera _main3DCamera;
    private Plane[] _cameraPlanes;

    /// <summary>
    /// List order matters: a replacement takes its predecessor's index, and the rail's leave phase
    /// watches the last entry.
    /// </summary>
    private List<GameObject> monsterList = new List<GameObject>();
    
    /// <summary>
    /// This is the percent chance that a normal monster carries a buff coin, and
    /// sallyMonsterRegenRate is the percent chance that it is a Sally monster.
    /// </summary>
    private int buffMonsterRegenRate;
    private int sallyMonsterRegenRate;
    /// <summary>
    /// Keys are running totals of the level weights, so each entry covers the range above the
    /// previous key up to its own.
    /// </summary>
    private Dictionary<int, SolreVel.CoinType> buffMonsterRateMap;
    private Dictionary<int, SallySpecialBuffController.DebuffType> debuffRateMap;

    private Dictionary<string, Sprite> buffSpriteMap;
    private Dictionary<int, SolreVel.CoinType> bossRewardMap = new Dictionary<int, SolreVel.CoinType>();

    public Color hitColor;
    public Color jumpColor;
    public Color skillCancelColor;

    private int _buffMaxValue;
    private int _debuffMaxValue;

    public List<GameObject> RegenedMonsterList
    {
        get
        {
            return monsterList;
        }
    }

    private void Awake()
    {
        _main3DCamera = GameUtility.FindFast("Camera", "Main3DCamera").GetComponent<Camera>();
        // The planes are computed once and handed to every spawned monster for its frustum test.
        _cameraPlanes = GeometryUtility.CalculateFrustumPlanes(_main3DCamera);

        // Maps an item id to a reward coin type; ids not listed give Null in
        // GetBossRewardCoinType.
        bossRewardMap.Add(10000, SolreVel.CoinType.O_Coin_SallySpecial_BossReward_Ruby);
        bossRewardMap.Add(10002, SolreVel.CoinType.O_Coin_ChipBox100);
        bossRewardMap.Add(10003, SolreVel.CoinType.O_Coin_GoldBar100);
        bossRewardMap.Add(13005, SolreVel.CoinType.O_Coin_SallySpecial_BossReward);
        bossRewardMap.Add(13006, SolreVel.CoinType.O_Coin_SallySpecial_BossReward);
        bossRewardMap.Add(13003, SolreVel.CoinType.O_Coin_SallySpecial_BossReward);
        bossRewardMap.Add(13004, SolreVel.CoinType.O_Coin_SallySpecial_BossReward);

        buffMonsterRateMap = new Dictionary<int, SolreVel.CoinType>();
        debuffRateMap = new Dictionary<int, SallySpecialBuffController.DebuffType>();
        buffSpriteMap = new Dictionary<string, Sprite>();
        SetupBuffSpriteMap();
    }

    private void SetupBuffSpriteMap()
    {
        // Keyed by the coin type's name, which matches the ToString lookup in RegenNormalMonster.
        buffSpriteMap.Add(SolreVel.CoinType.O_Coin_BigCoin.ToString(), AssetBundlePatchManager.Instance.Load<Sprite>("Monster", "Buff_BigCoin"));
        buffSpriteMap.Add(SolreVel.CoinType.O_Coin_LongCoin.ToString(), AssetBundlePatchManager.Instance.Load<Sprite>("Monster", "Buff_LongCoin"));
        buffSpriteMap.Add(SolreVel.CoinType.O_Coin_CoinShower25.ToString(), AssetBundlePatchManager.Instance.Load<Sprite>("Monster", "Buff_CoinShower25"));
        buffSpriteMap.Add(SolreVel.CoinType.O_Coin_CoinShower50.ToString(), AssetBundlePatchManager.Instance.Load<Sprite>("Monster", "Buff_CoinShower50"));
        buffSpriteMap.Add(SolreVel.CoinType.O_Coin_SpeedPush.ToString(), AssetBundlePatchManager.Instance.Load<Sprite>("Monster", "Buff_SpeedPush"));
        buffSpriteMap.Add(SolreVel.CoinType.O_Coin_Shake.ToString(), AssetBundlePatchManager.Instance.Load<Sprite>("Monster", "Buff_Shake"));
        buffSpriteMap.Add(SolreVel.CoinType.O_Coin_Burst.ToString(), AssetBundlePatchManager.Instance.Load<Sprite>("Monster", "Buff_Burst"));
    }

    /// <summary>
    /// Column 1 of the stage's level info is the buff chance, and columns 2 to 8 are weights for
    /// each buff coin. Weights of zero or less are skipped, so weights 30, 0 and 20 in columns 2 to
    /// 4 give keys 30 and 50. Each column's type name must parse to a CoinType, or Enum.Parse
    /// throws.
    /// </summary>
    private void SetupBuffMap()
    {
        // Cleared first because Add throws on a key left over from an earlier wave.
        buffMonsterRateMap.Clear();
        _buffMaxValue = 0;

        var stageLevel = SallySpecialStageService.Instance.stageLevel;
        buffMonsterRegenRate = DataMap.GetInstance().Get_SallySpecialLevelInfo_Stage(stageLevel, 1);
        for (int i = 2; i <= 8; ++i)
        {
            int monsterRate = DataMap.GetInstance().Get_SallySpecialLevelInfo_Stage(stageLevel, i);
            if (monsterRate <= 0)
            {
                continue;
            }
            _buffMaxValue += monsterRate;
            var coinName = DataMap.GetInstance().Get_SallySpecialLevelInfo_Type(i);
            buffMonsterRateMap.Add(_buffMaxValue, (SolreVel.CoinType)Enum.Parse(typeof(SolreVel.CoinType), coinName));
        }
    }

    /// <summary>
    /// Debuffs use the same scheme: column 9 is the Sally monster chance and columns 10 to 13 are
    /// debuff weights.
    /// </summary>
    private void SetupDebuffMap()
    {
        debuffRateMap.Clear();
        _debuffMaxValue = 0;

        var stageLevel = SallySpecialStageService.Instance.stageLevel;
        sallyMonsterRegenRate = DataMap.GetInstance().Get_SallySpecialLevelInfo_Stage(stageLevel, 9);
        for (int i = 10; i <= 13; ++i)
        {
            int debuffRate = DataMap.GetInstance().Get_SallySpecialLevelInfo_Stage(stageLevel, i);
            if (debuffRate <= 0)
            {
                continue;
            }
            _debuffMaxValue += debuffRate;
            var coinName = DataMap.GetInstance().Get_SallySpecialLevelInfo_Type(i);
            debuffRateMap.Add(_debuffMaxValue, (SallySpecialBuffController.DebuffType)Enum.Parse(typeof(SallySpecialBuffController.DebuffType), coinName));
        }
    }

    public void InitializeMonster()
    {
        // The tables must exist before spawning, since each spawn reads the rates.
        SetupBuffMap();
        SetupDebuffMap();

        var newPos = this.regenPosition;
        // The inclusive bound spawns eleven monsters, and with regenSpacing 0.5 they sit at 0.5
        // through 5.5 past regenPosition.x.
        for (int i = 0; i <= 10; ++i)
        {
            var monster = RegenNormalMonster();
            newPos.x += regenSpacing;
            monster.transform.localPosition = newPos;

            monsterList.Add(monster);
        }
    }

    public void ClearMonsters()
    {
        for (int i = 0; i < monsterList.Count; ++i)
        {
            ObjectPool2.Instance.PoolObject(monsterList[i]);
        }
        monsterList.Clear();
    }

    /// <summary>
    /// The boss joins the list so that rail movement, freezing and skill cancel reach it. Its hp
    /// comes from column 16.
    /// </summary>
    public GameObject InitializeBoss()
    {
        var monsterObject = RegenBossMonster();
        monsterList.Add(monsterObject);

        var stageLevel = SallySpecialStageService.Instance.stageLevel;
        var hpPoint = DataMap.GetInstance().Get_SallySpecialLevelInfo_Stage(stageLevel, 16);
        monsterObject.GetComponent<SallySpecialBossMonster>().Regened(hpPoint);

        return monsterObject;
    }

    public GameObject RegenBaseMonster(SolreVel.SallySpecialMonsterType monsterType)
    {
        // The pool key is the monster type's name. The object is then parented here, put on this
        // layer and reset to the local origin.
        var monsterObject = ObjectPool2.Instance.GetObjectForType(monsterType.ToString(), false);

        monsterObject.transform.parent = this.transform;
        monsterObject.layer = this.gameObject.layer;

        monsterObject.transform.localPosition = Vector3.zero;
        monsterObject.transform.localRotation = Quaternion.identity;

        monsterObject.GetComponent<SallySpecialMonsterBehaviour>().SetCameraPlanes(_cameraPlanes);

        return monsterObject;
    }

    private GameObject RegenNormalMonster()
    {
        var monsterType = GetRandomMonsterType();
        var monsterObject = RegenBaseMonster(monsterType);
        
        // Sally monsters carry no buff coin. Others get a coin type that may be Null, with a null
        // sprite when the map has no entry.
        if (monsterType != SolreVel.SallySpecialMonsterType.MonsterSally)
        {
            var coinType = GetRandomBuffCoinType();

            Sprite coinSprite = null;
            var coinName = coinType.ToString();
            if (buffSpriteMap.ContainsKey(coinName) == true)
            {
                coinSprite = buffSpriteMap[coinName];
            }
            monsterObject.GetComponent<SallySpecialMonster>().SetBuffCoin(coinType, coinSprite);
        }
        monsterObject.GetComponent<SallySpecialMonsterBehaviour>().onDie = this.OnDieMonster;

        var stageLevel = SallySpecialStageService.Instance.stageLevel;
        // Normal monster hp comes from column 15.
        var hpPoint = DataMap.GetInstance().Get_SallySpecialLevelInfo_Stage(stageLevel, 15);
        monsterObject.GetComponent<SallySpecialMonsterBehaviour>().Regened(hpPoint);
        return monsterObject;
    }

    private GameObject RegenBossMonster()
    {
        var stageLevel = SallySpecialStageService.Instance.stageLevel;
        // The boss type is named from the stage with two digits, so stage 3 needs BossMonster03,
        // and Enum.Parse throws if it is missing.
        var monsterType = (SolreVel.SallySpecialMonsterType)Enum.Parse(typeof(SolreVel.SallySpecialMonsterType), string.Format("BossMonster{0:00}", stageLevel));
        var monsterObject = RegenBaseMonster(monsterType);
        monsterObject.transform.localPosition = this.regenPosition;
        monsterObject.GetComponent<SallySpecialBossMonster>().onDie = this.OnDieBoss;

        return monsterObject;
    }

    private SolreVel.SallySpecialMonsterType GetRandomMonsterType()
    {
        var stageLevel = SallySpecialStageService.Instance.stageLevel;
        var monsterType = (SolreVel.SallySpecialMonsterType)Enum.Parse(typeof(SolreVel.SallySpecialMonsterType), string.Format("Monster{0:00}", stageLevel));
        // The Sally rate is a percentage tested against a draw from Next(100), so a rate of 20
        // picks Sally when the draw is under 20.
        if (sallyMonsterRegenRate > DzWell512Random.Next(100))
        {
            monsterType = SolreVel.SallySpecialMonsterType.MonsterSally;
        }
        return monsterType;
    }

    private SolreVel.CoinType GetRandomBuffCoinType()
    {
        var coinType = SolreVel.CoinType.Null;
        if (buffMonsterRegenRate > DzWell512Random.Next(100))
        {
            // Walks the cumulative keys and takes the first one at or above the draw, so with keys
            // 30 and 50 a draw of 42 picks the second type. If the chance test fails or nothing
            // matches, Null is returned.
            var monsterTypePosition = DzWell512Random.Next(1, _buffMaxValue);
            foreach (var pair in buffMonsterRateMap)
            {
                if (monsterTypePosition <= pair.Key)
                {
                    coinType = pair.Value;
                    break;
                }
            }
        }
        return coinType;
    }

    public SallySpecialBuffController.DebuffType GetRandomDebuffType()
    {
        // 디버프는 몬스터 등장 확률이 100% 이므로 체크하지 않는다.
        var debuffType = SallySpecialBuffController.DebuffType.Null;
        // Null comes back if no cumulative key is at or above the draw, as with an empty table.
        var monsterTypePosition = DzWell512Random.Next(1, _debuffMaxValue);
        foreach (var pair in debuffRateMap)
        {
            if (monsterTypePosition <= pair.Key)
            {
                debuffType = pair.Value;
                break;
            }
        }
        return debuffType;
    }

    /// <summary>
    /// The replacement takes the dead monster's list slot and world position, which keeps the row's
    /// spacing. The dead object is pooled even if it was not in the list.
    /// </summary>
    private void OnDieMonster(GameObject diedMonster)
    {
        for (int i = 0; i < monsterList.Count; ++i)
        {
            if (monsterList[i] == diedMonster)
            {
                monsterList[i] = RegenNormalMonster();
                monsterList[i].transform.position = diedMonster.transform.position;
                break;
            }
        }
        ObjectPool2.Instance.PoolObject(diedMonster);

        if (onDieMonster != null)
        {
            onDieMonster();
        }
    }

    /// <summary>
    /// During the boss phase the list holds only the boss, so clearing it leaves nothing for the
    /// rail to move.
    /// </summary>
    private void OnDieBoss(GameObject diedMonster)
    {
        ObjectPool2.Instance.PoolObject(diedMonster);
        monsterList.Clear();

        if (onDieBoss != null)
        {
            onDieBoss();
        }
    }

    public void SetFreezing(float duration)
    {
        // The freeze sound plays once, then each listed monster receives the duration.
        SoundDefine.Play(SoundDefine.SoundId.UI_Freezing, 1.0f);
        for (int i = 0; i < monsterList.Count; ++i)
        {
            monsterList[i].GetComponent<SallySpecialMonsterBehaviour>().SetFreezing(duration);
        }
    }

    public void SetCancelSkill(bool active)
    {
        if (active)
        {
            SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_SallySpecial_SkillCancel);
        }
        else
        {
            SallySpecialStageController.Instance.ChangeBGM();
        }

        // Only entries with a boss component get the skill-cancel flag.
        for (int i = 0; i < monsterList.Count; ++i)
        {
            var bossMonster = monsterList[i].GetComponent<SallySpecialBossMonster>();
            if (bossMonster != null)
            {
                bossMonster.SetCancelSkill(active);
            }
        }
    }

    public SolreVel.CoinType GetBossRewardCoinType(int itemId)
    {
        if (bossRewardMap.ContainsKey(itemId) == true)
        {
            return bossRewardMap[itemId];
        }
        return SolreVel.CoinType.Null;
    }
}
