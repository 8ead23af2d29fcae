/// <summary>
/// Holds one shared instance of each game service, created on the first use of Instance and handed
/// out through read-only properties. The private constructor builds all the services together,
/// Clear resets some of them, and the CurrentGameId setter keeps BaseGameId derived from the
/// current id.
/// </summary>
public class GlobalService
{
    private static GlobalService instance;
    /// <summary>
    /// Both ids start as Brown and change only through the CurrentGameId setter.
    /// </summary>
    private SolreVel.GameID _baseGameId = SolreVel.GameID.Brown;
    private SolreVel.GameID _currentGameId = SolreVel.GameID.Brown;

    private LanService lan;
    private Collection collection;

    private GoodsService goods;
    private FunctionStatusService functionStatus;
    private SaleBonusManager saleBonusMgr;

    private GameStateLogService gameStateLog;

    private GameMessageListService gameMessage;

    PlayerService player;

    private PromotionService promotion;

    private InviteFriendService inviteFriend;

    private StoryAlbumService stroyAlbum;

    private ThumbnailFrameService thumbnailFrame;

    private DailyMissionService dailyMission;

    private SallyGiftExchangeService sallyGiftExchange;

    private DetectiveSallyService detectiveSally;

    private PageNavigationService pageNavigation;

    /// <summary>
    /// instance is assigned only after this constructor returns, so a service constructor that read
    /// GlobalService.Instance would start another construction instead of getting this one.
    /// </summary>
    private GlobalService() 
    {
        player = new PlayerService();
        goods = new GoodsService() ;
        functionStatus = new FunctionStatusService();
        saleBonusMgr = new SaleBonusManager();
        gameStateLog = new GameStateLogService();
        gameMessage = new GameMessageListService();
        promotion = new PromotionService();
        inviteFriend = new InviteFriendService();
        stroyAlbum = new StoryAlbumService();
        thumbnailFrame = new ThumbnailFrameService();
        lan = new LanService();
        collection = new Collection();
        dailyMission = new DailyMissionService();
        sallyGiftExchange = new SallyGiftExchangeService();
        detectiveSally = new DetectiveSallyService();
        pageNavigation = new PageNavigationService();
    }

    public static GlobalService Instance 
    { 
        get 
        { 
            // The first access builds every service; later accesses return the same object.
            if (instance == null) 
                instance = new GlobalService();

            return instance;
        } 
    }

    public SolreVel.GameID BaseGameId
    {
        get { return _baseGameId; }
    }

    public SolreVel.GameID CurrentGameId
    {
        get { return _currentGameId; }
        set { 
            _currentGameId = value;
            // BaseGameId is the current id's integer value modulo 10, so 23 gives 3 and any value
            // from 0 to 9 maps to itself. BaseGameId has no setter, so this is the only place it
            // changes.
            _baseGameId = (SolreVel.GameID)( (int)value % 10);
        }
    }

    public LanService Lan
    {
        get { return lan; }
    }

    public Collection Collection
    {
        get { return collection; }
    }
    
    public GoodsService Goods { 
        get { return goods; } 
    }
    
    public FunctionStatusService FunctionStatus
    {
        get { return functionStatus; }
    }

    public SaleBonusManager SaleBonusMgr
    {
        get { return saleBonusMgr; }
    }
      
    public GameStateLogService GameStateLog
    {
        get { return gameStateLog; }
    }

    public GameMessageListService GameMessage
    {
        get { return gameMessage; }
    }

    public PlayerService Player { 
        get { return player; } 
    }

    public PromotionService Promotion
    {
        get { return promotion; }
    }

    public InviteFriendService InviteFriend
    {
        get { return inviteFriend; }
    }

    public StoryAlbumService StoryAlbum
    {
        get { return stroyAlbum; }
    }

    public ThumbnailFrameService ThumbnailFrame
    {
        get { return thumbnailFrame; }
    }

    public DailyMissionService DailyMission
    {
        get { return dailyMission; }
    }

    public SallyGiftExchangeService SallyGiftExchange
    {
        get { return sallyGiftExchange; }
    }

    public DetectiveSallyService DetectiveSally
    {
        get { return detectiveSally; }
    }

    public PageNavigationService PageNavigation
    {
        get { return pageNavigation; }
    }



    /// <summary>
    /// Resets goods, function status, sale bonus, game state log, game messages, player, invite
    /// friend and thumbnail frame; the other services and both game ids keep their state.
    /// GameStateLog.Clear changes only memory, not its saved file.
    /// </summary>
    public void Clear()
    {
        goods.Clear();
        functionStatus.Clear();
        saleBonusMgr.Clear();
        gameStateLog.Clear();
        gameMessage.Clear();
        player.Clear();
        inviteFriend.Clear();
        thumbnailFrame.Clear();
    }
}
