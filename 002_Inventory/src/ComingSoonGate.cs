/*
 * Placeholder gate with no game behind it. On awake it sets its game id to Null and overrides
 * SetUILink, UpdateDraw and ChangeOpenState with empty bodies, so none of the base lookups or
 * redraws run. Its only visible state is the background sprite, which the SpecialStage property
 * chooses.
 */
using UnityEngine;

//------------------------------------------------------------------------------------------
/// <summary>
/// Stage遷移ゲートを使用可能にする: ComingSoon
/// </summary>
//------------------------------------------------------------------------------------------
public class ComingSoonGate : BaseStageGate
{
    /*********************************************************************************/
    /*                                  Variable                                     */
    /*********************************************************************************/

    /// <summary>
    /// SpecialStageか
    /// </summary>
    private bool _specialStage;

    /// <summary>
    /// Assigning a value immediately re-picks the background sprite. The getter only reads the
    /// flag.
    /// </summary>
    public bool SpecialStage
    {
        get { return _specialStage; }
        set
        {
            _specialStage = value;

            ChangeSprite();
        }
    }

    /*********************************************************************************/
    /*                                  Method                                       */
    /*********************************************************************************/

    protected override void OnAwake()
    {
        base.OnAwake();

        // ゲームIDだけ
        this.Make(SolreVel.GameID.Null);
    }

    protected override void SetUILink()
    {
        // 親要素は利用しない
    }

    public override void UpdateDraw()
    {
        // 表示情報が無いので何もしない
    }

    protected override void ChangeOpenState()
    {
        // 親要素は利用しない
    }


    /// <summary>
    /// Looks up ScaleUp/Sprite (Background) on every call instead of caching it, because SetUILink
    /// is empty here and no reference is stored.
    /// </summary>
    private void ChangeSprite()
    {
        // 背景
        UISprite sprite = GameUtility.FindRecursively<UISprite>(gameObject, "ScaleUp/Sprite (Background)");

        if (_specialStage)
        {
            GameUtility.SetSpriteProperty(sprite, "Special_ComingSoon");
        }
        else
        {
            GameUtility.SetSpriteProperty(sprite, "Normal_ComingSoon");
        }
    }
}
