/*
 * Shows an animated event badge for a stage. Awake builds a table mapping each EventStageMark to
 * four sprite names and hides both sprites. SetEventMark asks the sale bonus manager for the
 * game's mark: NONE hides the sprites and stops the animation, while any other mark shows them and
 * restarts a coroutine that switches between tic and toc sprite names every second. The coroutine
 * is started and stopped by its string name, because only a coroutine started that way can be
 * stopped by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------------------------------------------------------
/// <summary>
/// ステージイベントにまつわるスプライト
/// </summary>
//------------------------------------------------------------------------------------------
public class StageEventMark : MonoBehaviour
{
    /********************************************************************************/
    /*                                  Variavle                                    */
    /********************************************************************************/

    /// <summary>
    /// 左のスプライト
    /// </summary>
    private UISprite _bgSprite;

    /// <summary>
    /// 右のスプライト
    /// </summary>
    private UISprite _titleSprite;

    /*******************************************************************************/
    /*                                  Method                                     */
    /*******************************************************************************/

    /// <summary>
    /// EventStateMarkとスプライト名の辞書
    /// </summary>
    private Dictionary<EventStageMark, EventSpriteName> spriteNameTable;


    // アタッチ時
    private void Awake()
    {
        // Both steps must be done before SetEventMark, which shows the sprites and starts the
        // coroutine that reads the table.
        MakeSpriteNameTable();
        SetUILink();
    }


    /// <summary>
    /// EventStageMarkとスプライト名の辞書を創る
    /// </summary>
    private void MakeSpriteNameTable()
    {
        // Nine marks are registered. NONE is absent because SetEventMark handles it before any
        // lookup; any other mark not listed here would throw KeyNotFoundException in
        // Idle_StateEnter.
        spriteNameTable = new Dictionary<EventStageMark, EventSpriteName>();

        // EventStageMark, (bg_Tic, bg_Toc, title_Tic, title_Toc )
        spriteNameTable.Add(EventStageMark.NEW, new EventSpriteName("stage_event_bg01", "stage_event_bg02", "stage_event_text_new1", "stage_event_text_new2"));
        spriteNameTable.Add(EventStageMark.NOW, new EventSpriteName("stage_event_bg01", "stage_event_bg04", "stage_event_text_now1", "stage_event_text_now2"));
        spriteNameTable.Add(EventStageMark.EXP, new EventSpriteName("stage_event_bg01", "stage_event_bg04", "stage_event_text_bonus1", "stage_event_text_bonus2"));
        spriteNameTable.Add(EventStageMark.UP, new EventSpriteName("stage_event_bg01", "stage_event_bg04", "stage_event_text_up1", "stage_event_text_up2"));
        spriteNameTable.Add(EventStageMark.FEVER, new EventSpriteName("stage_event_bg01", "stage_event_bg03", "stage_event_text_fever1", "stage_event_text_fever2"));
        spriteNameTable.Add(EventStageMark.DOUBLE, new EventSpriteName("stage_event_bg01", "stage_event_bg03", "stage_event_text_double1", "stage_event_text_double2"));
        // ETC reuses the NOW text sprites.
        spriteNameTable.Add(EventStageMark.ETC, new EventSpriteName("stage_event_bg01", "stage_event_bg04", "stage_event_text_now1", "stage_event_text_now2"));
        spriteNameTable.Add(EventStageMark.CHANCE, new EventSpriteName("stage_event_bg01", "stage_event_bg03", "stage_event_text_chance1", "stage_event_text_chance2"));
        spriteNameTable.Add(EventStageMark.OPEN, new EventSpriteName("stage_event_bg01", "stage_event_bg02", "stage_event_text_open1", "stage_event_text_open2"));
    }

    /// <summary>
    /// Prefab の参照を取得する
    /// </summary>
    private void SetUILink()
    {
        _bgSprite = GameUtility.FindRecursively<UISprite>(transform, "Sprite (EventBg)");
        _titleSprite = GameUtility.FindRecursively<UISprite>(transform, "Sprite (EventTitle)");

        // Both sprites start hidden, so nothing shows until SetEventMark finds an active event.
        _bgSprite.gameObject.SetActive(false);
        _titleSprite.gameObject.SetActive(false);
    }


    //--------------------------------------------------------------------------------
    #region Stage用

    /// <summary>
    /// イベント情報をセットする
    /// </summary>
    /// <param name="gameId"> ゲームID </param>
    public void SetEventMark(SolreVel.GameID gameId)
    {
        // The mark is queried again on each call, so the badge follows the sale bonus state at the
        // time UpdateDraw runs.
        var eventMark = GlobalService.Instance.SaleBonusMgr.GetMachineEventMark(gameId);

        // イベント終了
        if (eventMark == EventStageMark.NONE)
        {
            SetEventOff();
        }
        else
        {
            SetEventOn(eventMark);
        }
    }

    /// <summary>
    /// イベントマークを表示
    /// </summary>
    private void SetEventOn(EventStageMark eventMark)
    {
        _bgSprite.gameObject.SetActive(true);
        _titleSprite.gameObject.SetActive(true);

        // 待機状態を開始
        this.StopCoroutine("Idle_StateEnter");
        // Stopping first means repeated calls never stack two blinking loops. The string form is
        // needed so the stop above can find this coroutine.
        this.StartCoroutine("Idle_StateEnter", eventMark);
    }

    /// <summary>
    /// イベントマークを非表示
    /// </summary>
    private void SetEventOff()
    {
        _bgSprite.gameObject.SetActive(false);
        _titleSprite.gameObject.SetActive(false);

        // 待機状態を終了
        this.StopCoroutine("Idle_StateEnter");
    }

    /// <summary>
    /// 待機 : Stage 終了イベント
    /// </summary>
    /// <param name="eventMark"> イベントマーク </param>
    private IEnumerator Idle_StateEnter(EventStageMark eventMark)
    {
        // イベントスプライトの名前
        var tictokName = spriteNameTable[eventMark];

        // Endless two-second cycle: tic names for one second, then toc names for one second. It
        // ends only through StopCoroutine or when the object is disabled or destroyed.
        while (true)
        {
            GameUtility.SetSpriteProperty(_bgSprite, tictokName.bgTic);
            GameUtility.SetSpriteProperty(_titleSprite, tictokName.titleTic);
            yield return new WaitForSeconds(1f);

            GameUtility.SetSpriteProperty(_bgSprite, tictokName.bgToc);
            GameUtility.SetSpriteProperty(_titleSprite, tictokName.titleToc);
            yield return new WaitForSeconds(1f);
        }
    }

    #endregion


    #region クラス
    /// <summary>
    /// Holds the background and title sprite names for the two alternating frames of one mark.
    /// </summary>
    private class EventSpriteName
    {
        public string bgTic;
        public string bgToc;
        public string titleTic;
        public string titleToc;

        public EventSpriteName(string bgTic, string bgToc, string titleTic, string titleToc)
        {
            this.bgTic = bgTic;
            this.bgToc = bgToc;
            this.titleTic = titleTic;
            this.titleToc = titleToc;
        }
    }
    #endregion
}
