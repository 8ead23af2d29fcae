/*
 * Gate for a special stage. Make follows the same steps as the normal gate: it stops if the
 * sticker prefab fails to load, then fills the three board sprites from the lowercased game id. It
 * also sets a description sprite named after the game id as written, then attaches the sticker and
 * redraws. SetUILink adds that description sprite to the base lookups.
 */
using UnityEngine;


//------------------------------------------------------------------------------------------
/// <summary>
/// Stage遷移ゲートを使用可能にする: スペシャルステージ
/// </summary>
//------------------------------------------------------------------------------------------
public class SpecialStageGate : BaseStageGate
{
    /*********************************************************************************/
    /*                                  Variable                                     */
    /*********************************************************************************/

    // 説明文
    private UISprite _descSprite;

    /*********************************************************************************/
    /*                                  Method                                       */
    /*********************************************************************************/

    protected override void SetUILink()
    {
        base.SetUILink();

        // 説明文
        _descSprite = GameUtility.FindRecursively<UISprite>(transform, "Board/ScaleUp/Sprite (Desc)");
    }

    /// <summary>
    /// 作る
    /// </summary>
    /// <param name="gameId"> ゲームID </param>
    public override void Make(SolreVel.GameID gameId)
    {
        // ゲームID
        base.Make(gameId);

        // 読み込み失敗
        if (null == LoadStickerPrefab())
        {
            return;
        }

        // Also fills _descSprite, which the description line below needs. Unlike the board names,
        // that sprite name uses Type without ToLower, so its case follows the enum name exactly.
        SetUILink();

        // 看板 背面
        GameUtility.SetSpriteProperty(_backSprite, string.Format("theme_{0}01_TextBg2", Type.ToString().ToLower()));

        // 看板 前面
        GameUtility.SetSpriteProperty(_forwardSprite, string.Format("theme_{0}01_TextBg1", Type.ToString().ToLower()));

        // 看板 タイトル
        GameUtility.SetSpriteProperty(_titleSprite, string.Format("theme_{0}01_title", Type.ToString().ToLower()));

        // 説明
       GameUtility.SetSpriteProperty(_descSprite, string.Format("stage_event_text_{0}", Type));

        ChangeTheme();
        UpdateDraw();
    }
}
