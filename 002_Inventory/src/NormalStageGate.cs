/*
 * Gate for a regular stage. Make stores the game id and stops if the sticker prefab cannot be
 * loaded. Otherwise it names the board sprites after the lowercased game id, lays out the jackpot
 * letters from the user's game info, attaches the theme sticker and redraws. SetUILink adds the
 * Jackpot letter root to the base lookups, and ChangeOpenState adds an atlas swap for every sprite
 * under that root. Gate state affects the letters both in layout, since shadows are drawn only
 * when the gate is openable, and in atlas.
 */
using UnityEngine;
using SolreVel;

//------------------------------------------------------------------------------------------
/// <summary>
/// Stage遷移ゲートを使用可能にする: 通常ステージ
/// </summary>
//------------------------------------------------------------------------------------------
public class NormalStageGate : BaseStageGate
{
    /*********************************************************************************/
    /*                                  Variable                                     */
    /*********************************************************************************/

    // ジャックポット文字
    private Transform _jackpotLetterTm;


    /*********************************************************************************/
    /*                                  Method                                       */
    /*********************************************************************************/

    protected override void SetUILink()
    {
        // Base references are resolved first, then the Jackpot root is added.
        base.SetUILink();

        // ジャックポット文字のルート
        _jackpotLetterTm = GameUtility.FindRecursively(gameObject, "Jackpot").transform;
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
            // Without the prefab nothing else is set up, and the gate keeps only its id.
            return;
        }

        // Must run before the sprite-name calls below, which use the references it fills. For game
        // id Foo, the back sprite becomes theme_foo01_TextBg2.
        SetUILink();

        // 看板 背面
        GameUtility.SetSpriteProperty(_backSprite, string.Format("theme_{0}01_TextBg2", Type.ToString().ToLower()));

        // 看板 前面
        GameUtility.SetSpriteProperty(_forwardSprite, string.Format("theme_{0}01_TextBg1", Type.ToString().ToLower()));

        // 看板 タイトル
        GameUtility.SetSpriteProperty(_titleSprite, string.Format("theme_{0}01_title", Type.ToString().ToLower()));

        var gameInfo = UserDataManager.GetGameInfo(Type);
        // Letters are laid out only when both the user's game info and its letter list exist.
        // Otherwise the Jackpot children keep the state the prefab gave them.
        if (null != gameInfo && null!=gameInfo.letters)
        {
            SetGameJackpotLetter(gameInfo,Type);
        }

        // The sticker is attached before UpdateDraw, so the redraw's atlas swap across all
        // children includes it.
        ChangeTheme();
        UpdateDraw();
    }

    /// <summary>ゲーム用ジャックポット文字を更新</summary>
    private void SetGameJackpotLetter(GameInfo gameInfo,SolreVel.GameID gameId)
    {
        var maxLetter = 5;
        // At most five letters are shown, so 7 letters display the first 5. The lower bound of 1
        // never takes effect, because an empty list returns below before the loop.
        int letterCount = Mathf.Clamp(gameInfo.letters.Count, 1, maxLetter);

        string letterSpriteNameFormat = "jackpotspin_type_{0:00}";

        // 全てを表示OFF
        for (int i = 0; i < _jackpotLetterTm.childCount; ++i)
        {
            // Hides every child first, including commas and shadows from an earlier call, so only
            // the letters placed by this call end up visible.
            _jackpotLetterTm.GetChild(i).gameObject.SetActive(false);
        }

        if (0 >= gameInfo.letters.Count)
        {
            return;
        }

        UISprite letterSprite;
        UISprite commaSprite;

        int id;
        var all = new System.Collections.Generic.List<GameObject>();
        var letters = new System.Collections.Generic.List<GameObject>();

        // ジャックポットワード（ジャンル記号）
        for (int i = 0; i < letterCount; ++i)
        {
            // Only the last two decimal digits choose the sprite: letter id 1203 gives 3, which
            // becomes sprite jackpotspin_type_03.
            id = gameInfo.letters[i].letterId % 100;

            letterSprite = _jackpotLetterTm.FindChild(string.Format("Letter{0:00}", i)).GetComponent<UISprite>();
            commaSprite = _jackpotLetterTm.FindChild(string.Format("Comma{0:00}", i)).GetComponent<UISprite>();

            // Commas go only between letters, so n letters produce n-1 visible commas. Comma00
            // stays hidden, but its sprite name is still set below.
            if (0 != i)
            {
                all.Add(commaSprite.gameObject);
                commaSprite.gameObject.SetActive(true);
            }

            all.Add(letterSprite.gameObject);
            letters.Add(letterSprite.gameObject);

            letterSprite.gameObject.SetActive(true);

            letterSprite.spriteName = string.Format(letterSpriteNameFormat, id);
            commaSprite.spriteName = "jackpotspin_comma";

            letterSprite.MakePixelPerfect();
            commaSprite.MakePixelPerfect();
        }

        UISprite shadow;
        string shadowTag = "_Shadow";
        // commaWidth is the spacing passed to the centered layout of letters and commas.
        // margineWidth then shifts only the letters 2 units to the right.
        float commaWidth = 2f;
        float margineWidth = 2f;


        // 整間隔で並べる
        GameUtility.SetHorizentalAlign(all, SolreVel.HorizentalAlign.Center, commaWidth);

        // 影を作る
        foreach (var letter in letters)
        {
            // ずらす
            GameUtility.SetOffsetLocalPosition(letter.transform, new Vector3(margineWidth, 0f, 0f));

            //  お知らせなら作らない
            if (MachineManager.Instance.IsOpenableGameGate(gameId) == false)
            {
                // Gates that cannot be opened skip the shadow, but their letter has already been
                // shifted.
                continue;
            }

            // 影
            shadow = GameUtility.FindRecursivelyAndAddObj<UISprite>(letter.transform.parent, string.Format("{0}{1}", letter.name, shadowTag), letter);
            // The shadow is named after its letter, e.g. Letter00_Shadow, under the same parent,
            // so later calls look up that same name. It sits 3 units lower and 5 further in z, is
            // black at 10% alpha, and is one depth below the letter.
            shadow.name = string.Format("{0}{1}", letter.name, shadowTag);
            shadow.gameObject.SetActive(true);
            shadow.transform.localPosition = new Vector3(letter.transform.localPosition.x, letter.transform.localPosition.y - 3f, letter.transform.localPosition.z + 5f);
            shadow.color = new Color(0f, 0f, 0f, 0.1f);
            shadow.depth = letter.GetComponent<UISprite>().depth - 1;
            shadow.transform.localScale = letter.transform.localScale;
        }
    }

    /// <summary>
    /// 有効状態を変更する
    /// </summary>
    protected override void ChangeOpenState()
    {
        // The base runs first and ends with SetUILink, which also refreshes _jackpotLetterTm.
        base.ChangeOpenState();

        // アトラスを変更 文字列
        if (null != _jackpotLetterTm)
        {
            var atlasOpen = AssetBundlePatchManager.Instance.Load<GameObject>("GameGate", "Atlas_GameGateMain01").GetComponent<UIAtlas>();
            var atlasClose = AssetBundlePatchManager.Instance.Load<GameObject>("GameGate", "Atlas_GameGateMain01_Disable").GetComponent<UIAtlas>();
            var bOpen = MachineManager.Instance.IsOpenableGameGate(Type);
            // Inactive letters, commas and shadows are included, so hidden ones already carry the
            // right atlas when they are shown later.
            var letters = _jackpotLetterTm.GetComponentsInChildren<UISprite>(true);
            foreach (var letter in letters)
            {
                letter.atlas = bOpen ? atlasOpen : atlasClose;
                //  シェーダーを適用する
                GameUtility.ApplyShaderToAssetBundleMaterial(letter.atlas.spriteMaterial);
            }
        }
        // アタッチし直す
        this.SetUILink();
    }
}
