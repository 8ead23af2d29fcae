/*
 * Toggles the lobby chat button between two states. In the write state a click focuses the chat
 * input; in the lock state the input's collider is off. Submitting locks it and saves the lock in
 * PlayerPrefs under a key holding the player's member number. Awake restores that state on load.
 */
using UnityEngine;

public class GameLobby_ChatButton : MonoBehaviour
{

    public UIInput Target;    

    UISprite BtnSprite = null;

    BTN_STATE btn_state = BTN_STATE.E_WRITE;
    private string writeSpriteName = "ranking_button_write";
    private string lockSpriteName = "ranking_button_lock";

    /// <summary>
    /// Formatted with the member number, so each account on the device keeps its own state.
    /// </summary>
    const string strSaveBtnState = "RankingBtnState menberNum : {0}";

    enum BTN_STATE
    {
        E_WRITE,
        E_LOCK,
    }

    // Use this for initialization
    void Awake()
    {
        BtnSprite = transform.FindChild("Background").GetComponent<UISprite>();

        // A missing key yields 0, which casts to E_WRITE.
        btn_state = (BTN_STATE)PlayerPrefs.GetInt( string.Format( strSaveBtnState, GlobalService.Instance.Player.MemberNo ), 0 );

        switch( btn_state )
        {
            case BTN_STATE.E_WRITE:
                {
                    btn_state = BTN_STATE.E_WRITE;
                    BtnSprite.spriteName = writeSpriteName;
                }
                break;
            case BTN_STATE.E_LOCK:
                {
                    btn_state = BTN_STATE.E_LOCK;
                    BtnSprite.spriteName = lockSpriteName;
                    Target.GetComponent<BoxCollider>().enabled = false;
                }
                break;
        }
    }

    public void OnChatClick( GameObject go )
    {        
        
        if (null == Target )
        {
            return;
        }

        switch (btn_state)
        {
            case BTN_STATE.E_WRITE:
                {
                    ScrollMyPosition();
                    Target.selected = true;
                }
                break;
            // Clicking while locked only unlocks, and the input is not focused until the next
            // click. The pref is not rewritten here, so the saved lock remains.
            case BTN_STATE.E_LOCK:
                {
                    btn_state = BTN_STATE.E_WRITE;
                    BtnSprite.spriteName = writeSpriteName;
                    Target.GetComponent<BoxCollider>().enabled = true;
                }
                break;
        }

        BtnSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Locks the button and persists E_LOCK as its int value 1.
    /// </summary>
    public void OnSubmit()
    {
        if( null == BtnSprite )
        {
            return;
        }

        btn_state = BTN_STATE.E_LOCK;
        BtnSprite.spriteName = lockSpriteName;
        Target.GetComponent<BoxCollider>().enabled = false;

        PlayerPrefs.SetInt( string.Format( strSaveBtnState,
                                            GlobalService.Instance.Player.MemberNo ),
                            (int)BTN_STATE.E_LOCK );
    }

    public void OnSelected()
    {
        // 채팅중일때 키패드로 인해 가려지는 문제때문에 스크롤
        ScrollMyPosition();
    }

    private void ScrollMyPosition()
    {
    }
}
