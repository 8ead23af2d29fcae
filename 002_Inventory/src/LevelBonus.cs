/*
 * Plain holder component for two string-valued bonuses, exposed through properties with no
 * validation or conversion.
 */
using UnityEngine;
using JsonFx.Json;

#pragma warning disable 0219

public class LevelBonus : MonoBehaviour
{

    public string ExpBonus
    {
        get
        {
            return expBonus;
        }
        set
        {
            expBonus = value;
        }
    }

    public string ScoreBonus
    {
        get
        {
            return scoreBonus;
        }
        set
        {
            scoreBonus = value;
        }
    }

    private string scoreBonus;
    private string expBonus;
}
