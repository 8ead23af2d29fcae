/*
 * Base component for a stage gate board. Make stores the game id, subclasses resolve child UI
 * parts by hierarchy path, and the board is then redrawn from MachineManager's gate state and
 * ThemeManager's selected theme. Unity's Awake and Start are routed to the virtual OnAwake and
 * OnStart hooks, so subclasses do not define those messages themselves. UpdateDraw toggles the
 * lock object, calls ChangeOpenState to swap child atlases between their open and disabled
 * variants, and passes the game id to the event mark. ChangeOpenState ends by calling SetUILink
 * again, so the cached sprite and object references are looked up afresh after each redraw.
 */
using static OCLocalization;
using UnityEngine;

//------------------------------------------------------------------------------------------
/// <summary>
/// Stage遷移ゲートを使用可能にする
/// </summary>
//------------------------------------------------------------------------------------------
public class BaseStageGate : MonoBehaviour
{
    /*********************************************************************************/
    /*                                  Variable                                     */
    /*********************************************************************************/

    // ステージのゲームID
    private SolreVel.GameID _stageGameId;

    /// <summary>
    /// Found by SetUILink under the child named EventMark. UpdateDraw only hands it the game id
    /// while its game object is active.
    /// </summary>
    protected StageEventMark _eventMark;

    // 看板関連
    protected UISprite _backSprite;
    /// <summary>
    /// Like the back sprite, this sprite gets its atlas set directly in ChangeOpenState, to the
    /// shared main atlas when open or its disabled twin when closed.
    /// </summary>
    protected UISprite _forwardSprite;
    protected UISprite _titleSprite;
    /// <summary>
    /// Active while the gate is locked. ChangeOpenState points its UISprite at the lobby play atlas
    /// in both states, never at the gray one.
    /// </summary>
    protected GameObject _lockObj;
    protected GameObject _stickerObj;

    /// <summary>
    /// ゲームID
    /// </summary>
    public SolreVel.GameID Type
    {
        get { return _stageGameId; }
    }


    /*********************************************************************************/
    /*                                  Method                                       */
    /*********************************************************************************/

    // アタッチ時
    private void Awake()
    {
        // Awake and Start are private Unity messages, so subclasses extend the virtual hooks
        // instead of redefining these.
        OnAwake();
    }

    // 開始時
    private void Start()
    {
        OnStart();
    }

    /// <summary>
    /// Awake 時に召喚
    /// </summary>
    protected virtual void OnAwake()
    {
    }

    /// <summary>
    /// Start 時に召喚
    /// </summary>
    protected virtual void OnStart()
    {
    }

    /// <summary>
    /// GameBoard に必要な参照を取得する
    /// </summary>
    protected virtual void SetUILink()
    {
        // スタンプ
        _stickerObj = GameUtility.FindRecursively(transform, "Sticker");

        // ロック残骸
        _lockObj = GameUtility.FindRecursively(gameObject, "Board/Sprite (Lock)");

        // 看板
        _backSprite = GameUtility.FindRecursively<UISprite>(transform, "Board/Sprite (Back)");
        _forwardSprite = GameUtility.FindRecursively<UISprite>(transform, "Board/Sprite (Forward)");
        _titleSprite = GameUtility.FindRecursively<UISprite>(transform, "Board/Sprite (Title)");

        // マークスプライト
        _eventMark = GameUtility.FindRecursively<StageEventMark>(transform, "EventMark");
    }

    /// <summary>
    /// 表示情報を更新する
    /// </summary>
    public virtual void UpdateDraw()
    {
        // ロック表示
        _lockObj.SetActive(MachineManager.Instance.IsLockedGameGate(Type));

        // 条件揃ってサンドだけ飛ばされる場合の動き
        if (MachineManager.Instance.IsOpenConditionGameGateOnly(Type))
        {
            // When only the open conditions are met, the lock gets a punch-scale of 40 on x and y
            // that ping-pongs over 0.9 seconds and keeps repeating.
            iTween.PunchScale(_lockObj, iTween.Hash("x", 40f, "y", 40f, "time", 0.9f, "looptype", iTween.LoopType.pingPong));
        }

        // アトラス変更
        ChangeOpenState();

        // イベントマーク
        if (GameUtility.IsNotNullAndActive(_eventMark.gameObject))
        {
            // SetEventMark starts a coroutine, and Unity cannot start one on an inactive object,
            // so the call is guarded by the active check.
            _eventMark.SetEventMark(Type);
        }
    }

    /// <summary>
    /// プレハブをロードする
    /// </summary>
    protected virtual GameObject LoadStickerPrefab()
    {
        // The theme id is zero-padded to two digits, so game id X with theme 3 loads
        // GameGate_Sticker_X_th03 from the GameGate bundle. The subclasses' Make treats a null
        // result as a load failure.
        var selectedThemeId = ThemeManager.Instance.GetSelectedThemeId(Type);

        // スタンプ
        return AssetBundlePatchManager.Instance.LoadPrefab("GameGate", string.Format("GameGate_Sticker_{0}_th{1:00}", Type, selectedThemeId));
    }

    /// <summary>
    /// 作る
    /// </summary>
    /// <param name="gameId"> ゲームID </param>
    public virtual void Make(SolreVel.GameID gameId)
    {
        // Only stores the id. Type reads it everywhere, and the subclasses build the board after
        // this call.
        _stageGameId = gameId;
    }

    /// <summary>
    /// アニメーションを有効化する
    /// </summary>
    /// <param name="bAnimated"> 有効にする </param>
    public virtual void SetAnimation(bool bAnimated)
    {
        // Passing true includes inactive children, so animations under hidden objects are switched
        // as well.
        var anims = transform.GetComponentsInChildren<Animation>(true);
        foreach (var anim in anims)
        {
            anim.enabled = bAnimated;
        }
    }

    /// <summary>
    /// テーマを変更する
    /// </summary>
    public virtual void ChangeTheme()
    {
        // Destroy only takes effect at the end of the frame, so the old sticker is detached first.
        // A search for a child named Sticker later in the same frame then cannot return the dying
        // object.
        if (null != _stickerObj)
        {
            _stickerObj.transform.parent = null;
            GameObject.Destroy(_stickerObj);
        }

        // スタンプ
        var prefab = LoadStickerPrefab();
        // The new instance is parented to this gate and renamed Sticker, so SetUILink finds it
        // again. It is placed at z 10 in local space.
        _stickerObj = NGUITools.AddChild(gameObject, prefab);
        _stickerObj.name = "Sticker";
        _stickerObj.transform.localPosition = new Vector3(0f, 0f, 10f);
    }

    /// <summary>
    /// 有効状態を変更する
    /// </summary>
    protected virtual void ChangeOpenState()
    {
        // bOpen decides the direction of every atlas swap and the atlas assignments below.
        bool bOpen = MachineManager.Instance.IsOpenableGameGate(Type);
        var selectedThemeId = ThemeManager.Instance.GetSelectedThemeId(Type);

        // アトラスを変更
        var atlasOpen = AssetBundlePatchManager.Instance.Load<GameObject>("GameGate", "Atlas_GameGateMain01").GetComponent<UIAtlas>();
        var atlasClose = AssetBundlePatchManager.Instance.Load<GameObject>("GameGate", "Atlas_GameGateMain01_Disable").GetComponent<UIAtlas>();


        Object _gameObject_LobbyPlayAtlas;
        Object _gameObject_LobbyPlayAtlasGray;

        // The lobby play atlases come from Resources rather than asset bundles. The gray one is
        // used for the closed state.
        _gameObject_LobbyPlayAtlasGray = GameUtility.LoadResources("Prefabs/GameLobbyPlay/AtlasGameLobbyPlayGray");
        _gameObject_LobbyPlayAtlas = GameUtility.LoadResources("Prefabs/GameLobbyPlay/AtlasGameLobbyPlay");

        UIAtlas playAtlas = (_gameObject_LobbyPlayAtlas as GameObject).GetComponent<UIAtlas>();
        UIAtlas playGrayAtlas = (_gameObject_LobbyPlayAtlasGray as GameObject).GetComponent<UIAtlas>();

        //生成するアトラスを言語に合わせて変更する
        UIAtlas atlasJp=null;
        UIAtlas atlasJpGray=null;

        // Only Japanese selects the Jp title atlases. Every other language gets the Eng pair.
        if ( AppEnvironment.Instance.PlayerPref.Language == Language.Jp)
        {
            //Jp
            atlasJpGray = AssetBundlePatchManager.Instance.Load<GameObject>("Localization", "Atlas_titleGray_Jp").GetComponent<UIAtlas>();
            atlasJp = AssetBundlePatchManager.Instance.Load<GameObject>("Localization", "Atlas_title_Jp").GetComponent<UIAtlas>();
        }else{
            //Eng
            atlasJpGray = AssetBundlePatchManager.Instance.Load<GameObject>("Localization", "Atlas_titleGray_Eng").GetComponent<UIAtlas>();
            atlasJp = AssetBundlePatchManager.Instance.Load<GameObject>("Localization", "Atlas_title_Eng").GetComponent<UIAtlas>();
        }



        // テーマアトラス
        var atlas = AssetBundlePatchManager.Instance.Load<GameObject>("GameGate", string.Format("Atlas_GameGate_{0}_th{1:00}", Type, selectedThemeId)).GetComponent<UIAtlas>();
        // Theme atlas names follow the sticker pattern: game id X with theme 3 gives
        // Atlas_GameGate_X_th03 and its _Disable twin.
        var atlasDisable = AssetBundlePatchManager.Instance.Load<GameObject>("GameGate", string.Format("Atlas_GameGate_{0}_th{1:00}_Disable", Type, selectedThemeId)).GetComponent<UIAtlas>();

        // Each pair is passed in opposite order in the two branches, so opening and closing swap
        // the same atlases in either direction.
        if (bOpen)
        {
            GameUtility.ChangeAtlasInChildren(gameObject, atlasDisable, atlas);
            GameUtility.ChangeAtlasInChildren(gameObject, atlasJpGray, atlasJp);
            GameUtility.ChangeAtlasInChildren(gameObject, playGrayAtlas, playAtlas);
        }
        else
        {
            GameUtility.ChangeAtlasInChildren(gameObject, atlas, atlasDisable);
            GameUtility.ChangeAtlasInChildren(gameObject, atlasJp, atlasJpGray);
            GameUtility.ChangeAtlasInChildren(gameObject, playAtlas, playGrayAtlas);
        }

        // These sprites are assigned directly rather than swapped, so they end up on the right
        // atlas whatever they held before.
        _backSprite.atlas = bOpen ? atlasOpen : atlasClose;
        _forwardSprite.atlas = bOpen ? atlasOpen : atlasClose;
        _lockObj.GetComponent<UISprite>().atlas = playAtlas;

        //  シェーダーを適用する
        GameUtility.ApplyShaderToAssetBundleMaterial(_backSprite.atlas.spriteMaterial);
        GameUtility.ApplyShaderToAssetBundleMaterial(_forwardSprite.atlas.spriteMaterial);


        // アニメを設定する
        this.SetAnimation(MachineManager.Instance.IsUnlockGameGate(Type));

        // アタッチし直す
        this.SetUILink();
    }
}
