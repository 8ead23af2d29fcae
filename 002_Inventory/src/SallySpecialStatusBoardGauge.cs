/*
 * Draws the stage gauge as one light per stage, maxStage lights in all, which are looked up by
 * name in Awake and hidden at first.
 */
using UnityEngine;

/// <summary>
/// サリースペシャルステータスボードのゲージ
/// </summary>
public class SallySpecialStatusBoardGauge : MonoBehaviour
{
    private GameObject[] _lightObjects;
    private int _gaugePoint;

    public int Point
    {
        get
        {
            return _gaugePoint;
        }
    }

    private void Awake()
    {
        _lightObjects = new GameObject[SallySpecialStageService.maxStage];
        for (int i = 0; i < SallySpecialStageService.maxStage; i++)
        {
            // Names are one-based and two digits, so index 0 finds Sprite (Light01).
            _lightObjects[i] = GameUtility.FindRecursively(this.gameObject, string.Format("Sprite (Light{0:00})", i + 1), false);
            _lightObjects[i].SetActive(false);
        }
    }

    /// <summary>
    /// ゲージの更新
    /// </summary>
    public void SetGauge(int point)
    {
        // Clamped to maxStage. For example, point 3 turns lights 1 to 3 on, animates only light 3,
        // resets the color of lights 1 and 2 and turns lights 4 to 8 off; point 0 turns every
        // light off.
        _gaugePoint = Mathf.Min(point, SallySpecialStageService.maxStage);

        // ライトを更新
        for (int i = 0; i < _gaugePoint; i++)
        {
            _lightObjects[i].SetActive(true);

            WidgetColorAnimation colorAnimation = _lightObjects[i].GetComponent<WidgetColorAnimation>();

            if (i == _gaugePoint - 1)
            {
                colorAnimation.playing = true;
            }
            else
            {
                colorAnimation.playing = false;
                colorAnimation.SetDefault();
            }
        }

        // ライトを消灯
        for (int i = _gaugePoint; i < _lightObjects.Length; i++)
        {
            _lightObjects[i].SetActive(false);
        }
    }
}
