/*
 * Draws a draggable debug window, shown or hidden through Toggle, Show and Hide, that turns on a
 * bot simulation and reports coin and chip drop statistics. Other code writes the public drop
 * counters. The window turns each counter into a share of its coin or chip total and also shows
 * the on-board coin count. Switching the bot checkbox on or off subscribes or unsubscribes
 * UpdateDozerbarPull from the push bar's pull event. That handler starts a bot drop once a pull
 * completes.
 */
using UnityEngine;

public class DozerBot : MonoBehaviour {

    // singleton
    private static DozerBot instance;
    public static DozerBot Instance { get { if( instance == null ) { instance = new DozerBot(); } return instance; } }

    private bool isShowWindow;
    private bool isBotSimulation;
    private bool isZigzagBot;
    private Rect windowRect;

    public int sideDropCoinCount;
    public int sideDropChipCount;
    public int frontDropCoinCount;
    public int frontDropChipCount;
    public int holeDropCoinCount;
    public int holeDropChipCount;
    private Vector2 scrollPos;

    void Awake() {
        instance = this;
    }

	// Use this for initialization
	void Start () {
        // Puts the window 300 pixels in from the right and bottom screen edges, with a size of 250
        // by 280.
        windowRect = new Rect( Screen.width - 300, Screen.height - 300, 250, 280 );
	}
	
	void OnGUI() {
        if( isShowWindow ) {
            windowRect = GUI.Window( 0, windowRect, BotCommandWindow, "Bot Window" );
        }
	}

    public void Toggle() {
        isShowWindow = !isShowWindow;
    }

    public void Show() {
        isShowWindow = true;
    }

    public void Hide() {
        isShowWindow = false;
    }

    private void BotCommandWindow( int windowId ) {
        GUI.skin.label.fontSize = 15;
        GUI.color = Color.white;

        // The value from before the toggle is drawn is kept so that only an actual change adds or
        // removes the pull handler further down.
        bool oldIsBotSimulation = isBotSimulation;
        isBotSimulation = GUILayout.Toggle( isBotSimulation, "Bot Simulation" );
        isZigzagBot = GUILayout.Toggle( isZigzagBot, "Zig Zag" );
        // A zero total is replaced by 1 so the percentage divisions below never divide by zero; in
        // that case the Total label shows 1 even when nothing has dropped.
        int coinCount = frontDropCoinCount + holeDropCoinCount + sideDropCoinCount;
        if( coinCount == 0 )
        {
            coinCount = 1;
        }
        int chipCount = frontDropChipCount + holeDropChipCount + sideDropChipCount;
        if( chipCount == 0 )
        {
            chipCount = 1;
        }
        
        scrollPos = GUILayout.BeginScrollView( scrollPos );
        GUILayout.Label( string.Format( "Drop  Coin      Chip" ) );
        // Each share is count over total times 100. With front 3, hole 1 and side 0 coins,
        // coinCount is 4 and Front shows 75%(3).
        GUILayout.Label( string.Format( "Front = {0:00}%({1}), {2:00}%({3})",  (float)frontDropCoinCount / coinCount * 100,  frontDropCoinCount, (float)frontDropChipCount / chipCount * 100, frontDropChipCount ) );
        GUILayout.Label( string.Format( "Hole  = {0:00}%({1}), {2:00}%({3})", (float)holeDropCoinCount / coinCount * 100,   holeDropCoinCount, (float)holeDropChipCount / chipCount * 100, holeDropChipCount ) );
        GUILayout.Label( string.Format( "Side  = {0:00}%({1}), {2:00}%({3})",  (float)sideDropCoinCount / coinCount * 100,  sideDropCoinCount, (float)sideDropChipCount / chipCount * 100, sideDropChipCount ) );
        GUILayout.Label( string.Format( "Total = {0}, {1}", coinCount, chipCount ) );
        GUILayout.Label( string.Format( "On Board = {0}", GPBaseMain.Instance.dozerPlate.GetTotalCoinCount() ) );
        
        if( GlobalService.Instance.GameStateLog.StateInfo.previousChainComboCoinId != -1 ) {
            GUILayout.Label( string.Format( "Chain {0} used Coin {1}", GlobalService.Instance.GameStateLog.StateInfo.previousChainComboCoinId, GlobalService.Instance.GameStateLog.StateInfo.previousUsedCoinCountForChangeChainCombo ) );
        }
        
        GUILayout.EndScrollView();
        if( GUILayout.Button( "Clear" ) )
        {
            frontDropCoinCount = 0;
            frontDropChipCount = 0;
            holeDropCoinCount = 0;
            holeDropChipCount = 0;
            sideDropCoinCount = 0;
            sideDropChipCount = 0;
        }
        
        // The handler is added only on the frame the checkbox goes from off to on and removed only
        // on the frame it goes from on to off, so one switch-on subscribes it once. Closing the
        // window leaves isBotSimulation unchanged, so the subscription stays active.
        if( oldIsBotSimulation == false && isBotSimulation == true ) {
            GPBaseMain.Instance.gamePlay_PushBar.AddEventPullUpdate( UpdateDozerbarPull );
        }
        else if( oldIsBotSimulation == true && isBotSimulation == false ) {
            GPBaseMain.Instance.gamePlay_PushBar.RemoveEventPullUpdate( UpdateDozerbarPull );
        }

        if( GUILayout.Button( "Close" ) )
        {
            isShowWindow = false;
        }

        // A drag area far larger than the window lets the window be dragged from any point inside
        // it.
        GUI.DragWindow( new Rect( 0, 0, 10000, 10000 ) );
    }

    /// <summary>
    /// Receives the push bar's pull ratio. A drop is played only when the ratio reaches 1 or more,
    /// and the zigzag setting is read at that moment.
    /// </summary>
    private void UpdateDozerbarPull(float ratio)
    {
        if (1f <= ratio)
        {
            GPBaseMain.Instance.myCoinBox.PlayDropBot(isZigzagBot);
        }
    }
}
