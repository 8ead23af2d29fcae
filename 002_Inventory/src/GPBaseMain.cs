/*
 * Runs a gameplay scene for the coin pusher: it finds or adds the scene's controllers, keeps them
 * as shared public fields, and exposes itself through a static Instance. Awake sets up the
 * instance, the gimmick registry and an object pool, then calls OnAwake to wire components; Start
 * registers popups and calls OnStart. LoadGameState rebuilds the board from a per-game save file,
 * or generates a fresh board when no usable file exists. SaveGameState writes the live board back,
 * but only after a load has finished. Subclasses extend the class through the virtual On* hooks,
 * reward, pause and popup methods.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GamePlayScene Base Class
/// </summary>
public class GPBaseMain : MonoBehaviour
{
	/// <summary>
	/// Current save format. Files stamped 1 are converted in PreProcessingLoadFile; every save, and
	/// the rewrite at the end of a load, is stamped with this value.
	/// </summary>
	private const int gamestateVersion = 2;

	/// <summary>
	/// Gate for SaveGameState. It is cleared when a load starts and set only when a load path
	/// finishes, so a save can't overwrite the file with a board that isn't filled yet. If a load
	/// throws part way, it stays false and every save is skipped until a later load completes.
	/// </summary>
	private bool loadGameStateCompleted = false;

	/// <summary>
	/// Set in Awake, so it is null before any instance wakes, and the most recent instance to wake
	/// replaces any earlier one.
	/// </summary>
	private static GPBaseMain _instance;
	public static GPBaseMain Instance
	{
		get
		{
			return _instance;
		}
	}

	#region trans

	/// <summary>
	/// These fields are filled at runtime, mostly in OnAwake, and are kept out of Unity
	/// serialization so scene data can't override them.
	/// </summary>
	[System.NonSerialized]
	public GameObject Root2DUI = null;

	[System.NonSerialized]
	public GPBaseCoinQueue gamePlay_CoinQueue = null;

	[System.NonSerialized]
	public CoinShower gamePlay_CoinShower = null;

	[System.NonSerialized]
	public GPBaseGameCoinManager gamePlay_GameCoinManager = null;

	[System.NonSerialized]
	public GPBaseGamePause gamePlay_GamePause = null;

	[System.NonSerialized]
	public GPBaseTrafficLight gamePlay_TrafficLight = null;

	[System.NonSerialized]
	public Inventory.InventoryController inventoryController = null;

	[System.NonSerialized]
	public GPBase2DAnimation gamePlay_2DAnimation = null;

	[System.NonSerialized]
	public GPBaseFullPopup gamePlay_FullPopup = null;

	[System.NonSerialized]
	public GPBaseParcialPopup gamePlay_ParcialPopup = null;

	[System.NonSerialized]
	public GPBaseLevelManager gamePlay_LevelManager = null;

	[System.NonSerialized]
	public GPBaseGamePopup gamePlay_GamePopUp = null;

	[System.NonSerialized]
	public BaseSlotMachine gamePlay_SlotControl = null;

	[System.NonSerialized]
	public QuestTypeTutorialManager tutorialManager = null;

	[System.NonSerialized]
	public MyCoinBoxController myCoinBox = null;

	[System.NonSerialized]
	public DozerPlateController dozerPlate = null;

	// Gimmick

	[System.NonSerialized]
	public GimmickBasket gamePlayMovingBasket = null;

	[System.NonSerialized]
	public GimmickPushBar gamePlay_PushBar = null;

	[System.NonSerialized]
	public GimmickShaker gamePlay_Shaker = null;

	[System.NonSerialized]
	public GimmickWall gamePlay_Wall = null;

	#endregion

	// camepra
	protected Camera main3DCamera = null; 
	/// <summary>
	/// Used with main3DCamera by Convert3Dto2D.
	/// </summary>
	protected Camera main2DCamera = null;

	/// <summary>
	/// Parent for effects moved by AttachEffectPanel; its layer is copied onto each attached
	/// effect.
	/// </summary>
	protected GameObject effectPanelObj = null;

	/// <summary>
	/// Created in Awake on its own GameObject; SetupObjectPool registers the prefabs in it.
	/// </summary>
	protected ObjectPool2 objectPool = null;

	/// <summary>
	/// Created in Awake before OnAwake runs, because OnAwake registers gimmicks into it. Holds at
	/// most one component per gimmick type.
	/// </summary>
	private Dictionary<SolreVel.GimmickType, MonoBehaviour> gimmickMap = null;

	public delegate void LoadingEndEvent();
	/// <summary>
	/// Handlers added through AddLoadingEventFunctoion; RunLoadingEvent calls them all.
	/// </summary>
	private event LoadingEndEvent loadingEndEvent;

	#region

	/// <summary>
	/// Realtime stamps of the last load and save attempts, with -1 meaning none yet. They are only
	/// used in the warning reports.
	/// </summary>
	private float lastLoadTime = -1;
	private float lastSaveTime = -1;

	/// <summary>
	/// One save file per game id, for example "gamestate_3" when CurrentGameId is 3.
	/// </summary>
	private static string GetGameStatePath()
	{
		return string.Format("gamestate_{0}", GlobalService.Instance.CurrentGameId);
	}

	/// <summary>
	/// A cake coin whose stamp id equals 50019 is dropped while loading instead of being recreated.
	/// Every other coin is kept.
	/// </summary>
	private bool IsLoadIgnoreCoin(SerializeCoin coin, SolreVel.CoinType coinType)
	{
		if (coinType == SolreVel.CoinType.O_Coin_Cake && coin.stampId == 50019)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Renames coin type names found in the file to current CoinType names, in both the push bar
	/// list and the plate list. Names not in the map are left alone; if they don't parse later,
	/// ConvertCoinType skips them. This runs for every loaded file, whatever its version.
	/// </summary>
	private void ConvertOldToNew(SaveGameState gameState)
	{
		Dictionary<string, string> conMap = new Dictionary<string, string>();
		conMap.Add("O_Coin_Jewely", SolreVel.CoinType.O_Coin_SpinJewely.ToString());
		conMap.Add("O_Coin_Box", SolreVel.CoinType.O_Coin_ChipBox.ToString());
		conMap.Add("O_Coin_StoryCapsule", SolreVel.CoinType.O_Coin_StoryAlbum.ToString());
		conMap.Add("O_Coin_Box100", SolreVel.CoinType.O_Coin_ChipBox100.ToString());
		conMap.Add("O_Coin_Jackpot", SolreVel.CoinType.O_Coin_JackpotLetter.ToString());
		conMap.Add("MoonObstacle", SolreVel.CoinType.O_Coin_Obstacle_Moon.ToString());
		conMap.Add("ConyObstacle", SolreVel.CoinType.O_Coin_Obstacle_Cony.ToString());
		conMap.Add("JamesObstacle", SolreVel.CoinType.O_Coin_Obstacle_James.ToString());
		conMap.Add("JessicaObstacle", SolreVel.CoinType.O_Coin_Obstacle_Jessica.ToString());
		foreach(var coin in gameState.coinListInDozerbar)
		{
			if (conMap.ContainsKey(coin.type))
			{
				coin.type = conMap[coin.type];
			}
		}
		foreach(var coin in gameState.coinListInPlate)
		{
			if (conMap.ContainsKey(coin.type))
			{
				coin.type = conMap[coin.type];
			}
		}
	}

	/// <summary>
	/// Turns a saved name into a CoinType. A name that is not a member, or a null or empty one,
	/// makes Enum.Parse throw; the exception is caught and logged and CoinType.Null is returned,
	/// which the load loops treat as "skip this coin".
	/// </summary>
	private SolreVel.CoinType ConvertCoinType(string name)
	{
		SolreVel.CoinType coinType = SolreVel.CoinType.Null;
		try
		{
			coinType = (SolreVel.CoinType)System.Enum.Parse(typeof(SolreVel.CoinType), name);
		}
		catch
		{
			OcDebug.LogWarning("CoinType Parse Exception " + name);
		}
		return coinType;
	}

	/// <summary>
	/// Brings a loaded state up to the current format in place, before anything reads it. The name
	/// conversion always runs; the geometry and slot conversion runs only for version 1.
	/// </summary>
	private void PreProcessingLoadFile(SaveGameState gameState)
	{
		ConvertOldToNew(gameState);

		if (gameState.version == 1)
		{
			// version 2에서 코인들의 위치도 중앙정렬로 변경되었음.( 버젼 1 -> 2 : 5를빼줌 )
			foreach (var coin in gameState.coinListInDozerbar)
			{
				coin.position.x = coin.position.x - 5.0f;
			}
			foreach (var coin in gameState.coinListInPlate)
			{
				coin.position.x = coin.position.x - 5.0f;
			}
			// The push bar is reset to x = 0 instead of shifted, which matches the centred layout.
			gameState.dozerbarPosition.x = 0;

			// Any inventory slot with no type gets the type whose enum value is its index plus
			// one, so slot 0 becomes value 1 and slot 2 becomes value 3.
			for (int i = 0; i < gameState.InventSlots.Count; i++)
			{
				Inventory.InventSlotState state = gameState.InventSlots[i];
				if (state.slotType == SolreVel.ItemType.Null)
				{
					state.slotType = (SolreVel.ItemType)(i + 1);
				}
			}
			// The converted state is written back, so it is marked as the current version.
			gameState.version = gamestateVersion;
		}
	}

	/// <summary>
	/// Diagnostics only: it sends warning reports and never changes the state. It checks two cases:
	/// a file with no coins at all, and a file whose push bar coins mostly lie away from the push
	/// bar's current x.
	/// </summary>
	private void CheckLoadGameState(SaveGameState gameState)
	{
		if (gameState.coinListInDozerbar.Count == 0 && gameState.coinListInPlate.Count == 0)
		{
			string s = string.Format("LoadCheck! Coin 0 in Plate, LastSaveTime = {0}, LastLoadGameTime = {1}, GameID = {2}" ,lastSaveTime ,lastLoadTime, GlobalService.Instance.CurrentGameId);
			ErrorReporter.Instance.SendReport(s, StackTraceUtility.ExtractStackTrace(), LogType.Warning);
		}
		else
		{
			int num = 0;
			// Reference x is the live push bar position. A coin counts as out of place when its
			// saved x is more than 1.5 units to either side.
			Vector3 pushbarWorldPosZero = gamePlay_PushBar.gameObject.transform.position;
			for (int i = 0; i < gameState.coinListInDozerbar.Count; ++i)
			{
				float xpos = gameState.coinListInDozerbar[i].position.x;
				if (xpos < pushbarWorldPosZero.x - 1.5f || pushbarWorldPosZero.x + 1.5f < xpos)
				{
					++num;
				}
			}

			// Guards the division. The plate-only case, with push bar coins empty but plate coins
			// present, reaches here with a count of zero.
			if (gameState.coinListInDozerbar.Count > 0)
			{
				float ratio = (float)num / gameState.coinListInDozerbar.Count;
				// Strictly more than 90 percent: with 20 push bar coins, 19 out of place (0.95) is
				// reported but 18 (0.9) is not.
				if (ratio > 0.9f)
				{
					string s = string.Format("LoadCheck! The location of the loaded coin is elsewhere. {0:0.000}, GameID = {1}", gameState.coinListInDozerbar[0].position.x, GlobalService.Instance.CurrentGameId);
					ErrorReporter.Instance.SendReport(s, StackTraceUtility.ExtractStackTrace(), LogType.Warning);
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the board from the saved file. The order is: convert the file, check it, restore
	/// the push bar and slot machine, call the subclass hook, recreate push bar coins and then
	/// plate coins, ensure a chain coin exists, restore the coin shower and inventory, and finally
	/// rewrite the file. The rewrite persists the conversions and the cleared slot state.
	/// </summary>
	protected void LoadGameState()
	{
		loadGameStateCompleted = false;
		lastLoadTime = Time.realtimeSinceStartup;
		// 화면 상단 세이브파일
		SaveGameState gameState = null;
		// No readable file: start a fresh board. The flag is set before generation, and no file is
		// written on this path.
		if (GameUtility.LoadFile<SaveGameState>(ref gameState, GetGameStatePath(), false) == false)
		{
			loadGameStateCompleted = true;
			GenerateCoinsInPlate();
			return; // 초기화 : Loaded coin is zero.
		}

		// A file left by a different game is deleted and the board is generated fresh, as in the
		// case above.
		if (gameState.gameId != GlobalService.Instance.CurrentGameId)
		{
			loadGameStateCompleted = true;
			GameUtility.DeleteFile(GetGameStatePath());
			GenerateCoinsInPlate();
			// 플레이 하던 갭겜아이디와 세이브파일의 게임아이디가 틀리다. 세이브파일 지우고 초기화.
			return; // 초기화 : 세이브파일의 게임아이디가 틀리다. 세이브파일을 삭제하고 초기화
		}

		OcDebug.LogDebug(string.Format("Loaded {0} coins in Dozerbar, {1} coins in Plane", gameState.coinListInDozerbar.Count, gameState.coinListInPlate.Count));

		// 구 세이브파일 변환
		PreProcessingLoadFile(gameState);
		// Runs after conversion, so the version 1 x shift is already applied when positions are
		// compared with the push bar.
		CheckLoadGameState(gameState);

		if (gamePlay_PushBar != null)
		{
			gamePlay_PushBar.Load(gameState);
		}
		if (gamePlay_SlotControl != null)
		{
			gamePlay_SlotControl.Load(gameState.slotPoint, gameState.slotState);
		}
		// The slot machine has already read the slot state. Clearing it here means OnLoadGameState
		// sees it empty and the file rewritten at the end stores it empty.
		gameState.slotState.Clear();

		OnLoadGameState(gameState);

		// 코인불러오기
		bool isChainCombo = false;
		foreach (var coin in gameState.coinListInDozerbar)
		{
			SolreVel.CoinType coinType = ConvertCoinType(coin.type);
			if (coinType == SolreVel.CoinType.Null)
				continue;
			if (coinType == SolreVel.CoinType.O_Coin_Chain && isChainCombo)
				continue;
			if (IsLoadIgnoreCoin(coin, coinType))
				continue;

			// Coins are fetched at the origin, and the saved data is applied through Loaded. A
			// null from the queue skips the coin without failing the load.
			GameObject coinObject = gamePlay_CoinQueue.GetCoin(coinType, Vector3.zero);
			if (coinObject == null)
				continue;

			CoinBase coinComponent = coinObject.GetComponent<CoinBase>();
			coinComponent.Loaded(coin);

			dozerPlate.AddCoinOnDozer(coinObject);
			isChainCombo |= coinType == SolreVel.CoinType.O_Coin_Chain;
		}

		// Plate coins get the same icy material that GenerateCoinToPlate gives fresh plate coins;
		// push bar coins keep whatever material the queue gave them.
		PhysicMaterial physicMaterial = GamePhysics.Instance.GetPhysic().IceCoin;

		foreach (var coin in gameState.coinListInPlate)
		{
			SolreVel.CoinType coinType = ConvertCoinType(coin.type);
			if (coinType == SolreVel.CoinType.Null)
				continue;
			if (coinType == SolreVel.CoinType.O_Coin_Chain && isChainCombo)
				continue;
			if (IsLoadIgnoreCoin(coin, coinType))
				continue;

			GameObject coinObject = gamePlay_CoinQueue.GetCoin(coinType, Vector3.zero);
			if (coinObject == null)
				continue;

			coinObject.collider.material = physicMaterial;
			dozerPlate.AddCoinOnPlane(coinObject);

			CoinBase coinComponent = coinObject.GetComponent<CoinBase>();
			coinComponent.Loaded(coin);
			isChainCombo |= coinType == SolreVel.CoinType.O_Coin_Chain;
		}

		// A file with no loadable chain coin still ends up with exactly one, made here.
		if (!isChainCombo)
		{
			OcDebug.LogWarning("Not Find ChainCombo Coin! So were created!");
			GPBaseChainCombo.MakeChainCoin();
		}

		gamePlay_CoinShower.Load(gameState);

		inventoryController.Load(gameState);

		// The flag is raised only after this rewrite, so no SaveGameState can interleave with the
		// load.
		GameUtility.SaveFile(gameState, GetGameStatePath(), false);
		loadGameStateCompleted = true;
	}

	/// <summary>
	/// Reports a save that contained no coins. Time stamps are included to relate it to the last
	/// load.
	/// </summary>
	private void CheckSaveGameState()
	{
		string s = string.Format("SaveCheck! Coin 0 in Plate, LastSaveTime = {0}, LastLoadGameTime = {1}", lastSaveTime, lastLoadTime);
		ErrorReporter.Instance.SendReport(s, StackTraceUtility.ExtractStackTrace(), LogType.Warning);
	}

	/// <summary>
	/// Builds a new state from the live scene rather than editing the loaded one, so anything not
	/// written by a Save call or OnSaveGameState is dropped. Coins that report IsNotSave are left
	/// out. The file and the global state log are written even when no coins were saved; that case
	/// is reported afterwards.
	/// </summary>
	public void SaveGameState()
	{
		if (loadGameStateCompleted == false)
		{
			return;
		}

		lastSaveTime = Time.realtimeSinceStartup;
		SaveGameState saveState = new SaveGameState();
		saveState.version = gamestateVersion;
		saveState.gameId = GlobalService.Instance.CurrentGameId;

		// push bar
		if(gamePlay_PushBar != null)
		{
			gamePlay_PushBar.Save(saveState);
		}

		// slot
		if(gamePlay_SlotControl != null)
		{
			gamePlay_SlotControl.Save(saveState);
		}

		// coinshower
		gamePlay_CoinShower.Save(saveState);

		List<GameObject> dozerCoinList = dozerPlate.CoinListOnDozerbar;
		List<GameObject> planeCoinList = dozerPlate.CoinListOnPlate;

		// Plate coins are written before push bar coins. Each list keeps the order the dozer plate
		// holds.
		for (int i = 0; i < planeCoinList.Count; ++i)
		{
			CoinBase coin = planeCoinList[i].GetComponent<CoinBase>();
			if(coin.IsNotSave())
				continue;
			SerializeCoin serialCoin = new SerializeCoin();
			coin.Save(serialCoin);
			saveState.coinListInPlate.Add(serialCoin);
		}

		for (int i = 0; i < dozerCoinList.Count; ++i)
		{
			CoinBase coin = dozerCoinList[i].GetComponent<CoinBase>();
			if(coin.IsNotSave())
				continue;
			SerializeCoin serialCoin = new SerializeCoin();
			coin.Save(serialCoin);
			saveState.coinListInDozerbar.Add(serialCoin);
		}

		// Inventory
		inventoryController.Save(saveState);

		// Subclasses add their own data after the base data and before the file is written.
		OnSaveGameState(saveState);

		OcDebug.LogDebug(string.Format("Save {0} coins in Dozerbar, {1} coins in Plane", saveState.coinListInDozerbar.Count, saveState.coinListInPlate.Count));

		GameUtility.SaveFile(saveState, GetGameStatePath(), false);
		GlobalService.Instance.GameStateLog.Save();

		if (saveState.coinListInDozerbar.Count == 0 && saveState.coinListInPlate.Count == 0)
		{
			CheckSaveGameState();
		}
	}

	/// <summary>
	/// Called once per successful file load, after the push bar and slot machine are restored and
	/// before any coin is created.
	/// </summary>
	protected virtual void OnLoadGameState(SaveGameState gameState)
	{
	}

	protected virtual void OnSaveGameState(SaveGameState saveState)
	{
	}

	#endregion

	#region

	// stage1 생성하는 코인들(코인푸셔 위)
	protected void GenerateCoinToPushbar()
	{
		// Coin budget of 11 spread over 2 rows of up to 6. Row 0 takes 6 (budget 11 to 5) and row
		// 1 takes 5, then the 12th decrement goes negative and breaks. A null coin from the queue
		// still uses up one unit.
		int make_coinNumber = 11;
		GamePhysics.Physic thisGamePhysics = GamePhysics.Instance.GetPhysic();
		Vector3 tempOrgPos = new Vector3(0, -0.4989f, 2.27f);
		for (int j = 0; j < 2; j++)
		{
			// Row 0 starts at x = -0.40 and row 1 at x = -0.32. Coins in a row are 0.16 apart, and
			// row 1 sits 0.02 higher.
			tempOrgPos.x = -0.48f + 0.08f * (j+1);
			for (int i = 0; i < 6; i++)
			{
				if (--make_coinNumber < 0) break;

				GameObject obj = gamePlay_CoinQueue.GetCoin(SolreVel.CoinType.O_Coin_1, Vector3.zero);
				if (null == obj) continue;

				obj.transform.parent = dozerPlate.CoinParentTrans;
				obj.rigidbody.transform.position = tempOrgPos + new Vector3(i * 0.08f * 2, j * 0.02f, 0);
				obj.rigidbody.transform.eulerAngles = new Vector3(90, 180, 180);
				obj.collider.material = thisGamePhysics.NormalCoin;
				dozerPlate.AddCoinOnDozer(obj);
			}
		}
	}
	// stage1 플레이트 위에 생성하는 코인 50개
	protected void GenerateCoinToPlate()
	{
		// Coin budget of 50, placed in up to 5 stacked layers on the plate. Layer 0 is 6 by 5 (30
		// coins) and layer 1 is 5 by 4 (20 coins), which uses the budget exactly. The later layers
		// only run through decrements and breaks, and add no coins.
		int make_coinNumber = 50;
		Vector3 tempOrgPos = new Vector3(-0.49f, -0.667289f, 2.1f);
		GamePhysics.Physic thisGamePhysics = GamePhysics.Instance.GetPhysic();

		// 생성 갯수 정하기
		int row = 6;
		int stages = 5;
		int col = 5;
		for (int stage = 0; stage < stages; stage++)
		{
			// Computed before the shrink below, so layer 1 still uses row = 6: layer 0 starts at x
			// = -0.40 and layer 1 at x = -0.32. The z of 1.8 minus 0.08 per layer replaces the
			// initial 2.1 before any coin uses it.
			tempOrgPos.x = row * -0.5f * 0.16f + 0.08f * (stage + 1);
			tempOrgPos.z = 1.8f - 0.08f * stage;
			// From layer 1 on, each layer is one row and one column smaller.
			if(stage == 1) { row--; col--; }

			for (int i = 0; i < row; i++)
			{
				for (int j = 0; j < col; j++)
				{
					// This break leaves only the innermost loop. Once the budget runs out, the
					// remaining loops keep decrementing and break at once.
					if (--make_coinNumber < 0) break;

					GameObject obj = gamePlay_CoinQueue.GetCoin(SolreVel.CoinType.O_Coin_1, Vector3.zero);
					if (null == obj) continue;

					float planepos_x, planepos_y, planepos_z;
					planepos_x = i * 0.16f;
					planepos_z = -j * 0.16f;
					// Each layer is raised 0.03 above the one below, and coins within a layer are
					// 0.16 apart in x and z.
					planepos_y = stage * 0.03f;

					obj.transform.parent = dozerPlate.CoinParentTrans;
					obj.rigidbody.transform.position = new Vector3(planepos_x, planepos_y, planepos_z) + tempOrgPos;
					obj.rigidbody.transform.eulerAngles = new Vector3(90, 180, 180);
					obj.collider.material = thisGamePhysics.IceCoin;
					dozerPlate.AddCoinOnPlane(obj);
				}
			}
		}
	}

	/// <summary>
	/// Fresh-board generation, used by LoadGameState when there is no usable file. Subclasses may
	/// override it; the base version lays push bar coins, then plate coins, then one chain coin.
	/// </summary>
	public virtual void GenerateCoinsInPlate()
	{
		// 푸셔 앞에 코인 생성하기
		GenerateCoinToPushbar();

		// 보드에 배치할 코인 생성.
		GenerateCoinToPlate();

		// 체인 코인 생성
		GPBaseChainCombo.MakeChainCoin();
	}
	#endregion

	#region

	/// <summary>
	/// The handler is added through its Invoke method. Removal also passes ef.Invoke, and delegates
	/// built from the same target and method compare equal, so the pair matches.
	/// </summary>
	public void AddLoadingEventFunctoion(LoadingEndEvent ef) {
		loadingEndEvent += ef.Invoke;
	}
	public void RemoveLoadingEventFunctoion(LoadingEndEvent ef) {
		loadingEndEvent -= ef.Invoke;
	}
	/// <summary>
	/// Calls every registered handler once. With no handler, the event is null and nothing happens.
	/// </summary>
	protected void RunLoadingEvent() {
		if (loadingEndEvent != null) {
			loadingEndEvent.Invoke();
		}
	}

	#endregion

	#region registeGimmick
	/// <summary>
	/// Only the first component registered for a type is kept; later ones for that type are ignored
	/// without notice.
	/// </summary>
	protected void RegisteGimmick(SolreVel.GimmickType gimmickType, MonoBehaviour gimmick)
	{
		if (gimmickMap.ContainsKey(gimmickType))
		{
			return;
		}
		gimmickMap.Add(gimmickType, gimmick);
	}

	/// <summary>
	/// Returns null when the type was never registered, or when the stored component is not a T.
	/// </summary>
	public T GetGimmick<T>(SolreVel.GimmickType gimmickType) where T : MonoBehaviour
	{
		if (!gimmickMap.ContainsKey(gimmickType))
		{
			return null;
		}
		return gimmickMap[gimmickType] as T;
	}
	#endregion

	/// <summary>
	/// Order matters here: Instance and the gimmick map must exist before OnAwake, which registers
	/// gimmicks and may be overridden.
	/// </summary>
	private void Awake()
	{
		_instance = this;
		gimmickMap = new Dictionary<SolreVel.GimmickType, MonoBehaviour>();

		GameObject objectPoolObj = new GameObject ("ObjectPool");
		objectPool = objectPoolObj.AddComponent<ObjectPool2> ();

		OnAwake();
	}


	/// <summary>
	/// Popups are registered before OnStart, so subclass start code can open them.
	/// </summary>
	private void Start()
	{
		SetupPopups();

		GlobalBtnManager.Instance.SetShopButton(false);
		GlobalBtnManager.Instance.ShowButton(false);

		OnStart();
	}


	/// <summary>
	/// Wires the scene. Objects looked up without a null check (the cameras, coin box, inventory,
	/// shaker and wall) must exist, or this throws. The traffic light, tutorial and basket are
	/// optional. The coin queue, coin shower, coin manager, animation, popups, level manager, pause
	/// and dozer plate are added as components on this same GameObject.
	/// </summary>
	protected virtual void OnAwake()
	{
		Root2DUI = GameObject.Find("UI Root (2D)");
		main3DCamera = GameObject.FindGameObjectWithTag("Main3DCamera").GetComponent<Camera>();
		main2DCamera = GameObject.FindGameObjectWithTag("Main2DCamera").GetComponent<Camera>();
		effectPanelObj = GameUtility.FindFast("Panel (OnlyEffect)", "FastFind");
		myCoinBox = GameUtility.FindFast("CoinBox", "FastFind").GetComponent<MyCoinBoxController>();

		gamePlay_CoinQueue = gameObject.AddComponent<GPBaseCoinQueue>();
		gamePlay_CoinShower = gameObject.AddComponent<CoinShower>();

		GameObject labelTrafficLightObj = GameUtility.FindFast("Label (TrafficLight)", "FastFind");
		if (labelTrafficLightObj != null)
		{
			gamePlay_TrafficLight = labelTrafficLightObj.GetComponent<GPBaseTrafficLight>();
		}

		gamePlay_GameCoinManager = gameObject.AddComponent<GPBaseGameCoinManager>();

		inventoryController = GameUtility.FindFast("Inventory", "FastFind").GetComponent<Inventory.InventoryController>();

		GameObject tutorialObj = GameUtility.FindFast("Anchor (QuestTypeTutorial)", "FastFind");
		if (tutorialObj != null)
		{
			tutorialManager = tutorialObj.GetComponent<QuestTypeTutorialManager>();
		}

		GameObject basketObj = GameUtility.FindFast ("Basket", "FastFind");
		if (basketObj != null)
		{
			gamePlayMovingBasket = basketObj.GetComponent<GimmickBasket>();
			// The basket is registered only when found; the shaker and wall are always registered.
			RegisteGimmick(SolreVel.GimmickType.Basket, gamePlayMovingBasket);
		}
		gamePlay_Shaker = GameUtility.FindFast("Shaker", "FastFind").GetComponent<GimmickShaker>();
		RegisteGimmick(SolreVel.GimmickType.Shaker, gamePlay_Shaker);
		gamePlay_Wall = GameUtility.FindFast("Wall", "FastFind").GetComponent<GimmickWall>();
		RegisteGimmick(SolreVel.GimmickType.Wall, gamePlay_Wall);

		gamePlay_2DAnimation = gameObject.AddComponent<GPBase2DAnimation>();

		gamePlay_ParcialPopup = gameObject.AddComponent<GPBaseParcialPopup>();
		gamePlay_FullPopup = gameObject.AddComponent<GPBaseFullPopup>();
		gamePlay_LevelManager = gameObject.AddComponent<GPBaseLevelManager>();

		gamePlay_GamePause = gameObject.AddComponent<GPBaseGamePause>();

		dozerPlate = gameObject.AddComponent<DozerPlateController>();
	}

	/// <summary>
	/// Hook called at the end of Start, after the base popups are registered.
	/// </summary>
	protected virtual void OnStart(){}

	// 스테이지를 시작하고 나서 게임 주제를 DB에 등록된 정보를 반영한다.
	public virtual void ChangeTheme() {}

	public virtual void SetStageAsset() {}

	public virtual void AfterSave() {}

	//---------------------------------------------------------------

	#region 시작 팝업
	public void StartOpenGamePopup()
	{
		// Passes null to OpenNotAlreadyGamePopup.
		StageUnlockData.Instance.OpenNotAlreadyGamePopup(null);
	}

	#endregion

	#region

	// 물리 조정
	protected void ApplyToPhysics()
	{
		GamePhysics.Physic thisGamePhysics = GamePhysics.Instance.GetPhysic();
		Time.fixedDeltaTime = thisGamePhysics.FixedTimestep;

		// 고철 플레이트
		GameObject tempObject = GameObject.Find("BottomPlateCenter");
		if(tempObject != null)	tempObject.collider.material = thisGamePhysics.PlateCenter;

		// 차가운 플레이트
		tempObject = GameObject.Find("BottomPlateFront");
		if(tempObject != null)	tempObject.collider.material = thisGamePhysics.PlateFront;

		// 청동 플레이트
		tempObject = GameObject.Find("BottomPlateFrontSide");
		if(tempObject != null)	tempObject.collider.material = thisGamePhysics.PlateSide;

		tempObject = GameObject.Find("BottomPlateSideLeft");
		if(tempObject != null)	tempObject.collider.material = thisGamePhysics.PlateSide;

		tempObject = GameObject.Find("BottomPlateSideRight");
		if(tempObject != null)	tempObject.collider.material = thisGamePhysics.PlateSide;
	}
	#endregion

	/// <summary>
	/// Only the two reward types below do anything in the base class, and any other type is
	/// ignored. LevelUpNewbie adds coins directly; OhMyCoin adds them through the coin box
	/// animation.
	/// </summary>
	public virtual void ProcessReward(SolreVel.RewardType rewardType, int amount, int secondAmount = 0)
	{
		// 이벤트 보상 처리
		switch (rewardType)
		{
		case SolreVel.RewardType.LevelUpNewbie:
			myCoinBox.AddCoin(amount);
			break;
		case SolreVel.RewardType.OhMyCoin:
			myCoinBox.StartCoinAddAni(amount);
			break;
		}
	}

	public void OpenPausePopup()
	{
		LazyPopupManager.Instance.Open(SolreVel.PopupName.Pause, null);
	}

	/// <summary>
	/// Reads the reward from the "StageInterrupt" table row whose Stage equals rewardGameId, then
	/// sends the slot event request with slot id 10002. The callback runs when the response
	/// arrives. On an error result it does nothing; otherwise it credits the daily mission and
	/// shows a bonus label.
	/// </summary>
	public void PlayBonusEffect(Vector3 position, SolreVel.CoinType coinType, SolreVel.CoinState coinState, GetPoint_Label.BonusType bonusType, int rewardGameId, long rewardKey)
	{
		int slotId = 10002;
		int rowId = DataMap.GetInstance().GetRowId("StageInterrupt", "Stage", rewardGameId);
		int reward = DataMap.GetInstance().GetIntData("StageInterrupt", "Reward", rowId);
		DORTERIOSlotEvent.Request(rewardKey, rewardGameId, slotId, reward, delegate(ResSlotEvent res)
		                     {
			if (res.dozerResult.IsError() == true)
			{
				return;
			}
			GlobalService.Instance.DailyMission.GetItem(coinState, coinType, res.rewardItem.GetAmount());
			GetPoint_Label getPointLabel = GPBaseMain.Instance.gamePlay_CoinQueue.GetPointLabel();
			if (getPointLabel != null)
			{
				SolreVel.CoinType effectCoinType = SolreVel.CoinType.Null;
				int rewardItemId = res.rewardItem.itemId;
				// Maps the returned item id to the coin type shown in the label: 10002 shows
				// O_Coin_Chip, 10003 shows O_Coin_1, and any other id shows CoinType.Null.
				if (rewardItemId == 10002) {
					effectCoinType = SolreVel.CoinType.O_Coin_Chip;
				} else if (rewardItemId == 10003) {
					effectCoinType = SolreVel.CoinType.O_Coin_1;
				}
				getPointLabel.SetBonusType(position, bonusType, effectCoinType, res.rewardItem.GetAmount());
			}
		});
	}

	/// <summary>
	/// Resyncs the coin box and then the chips, and resets the inventory items, in that order.
	/// </summary>
	public void SyncCoinAndChip()
	{
		Debug.Log("Step 2");
		myCoinBox.SyncCoin();
		gamePlay_GameCoinManager.SyncChip();
		inventoryController.ResetItem();
	}

	/// <summary>
	/// Maps a 3D world point to the 2D camera's world space through screen space. The screen
	/// point's z, its distance from the 3D camera, is passed on unchanged to ScreenToWorldPoint.
	/// </summary>
	public Vector3 Convert3Dto2D(Vector3 position)
	{
		return main2DCamera.ScreenToWorldPoint(main3DCamera.WorldToScreenPoint(position));
	}

	/// <summary>
	/// Reparents the effect under the effect panel and copies the panel's layer onto the effect and
	/// its children. Scale is then reset to one, because reparenting keeps the world scale.
	/// </summary>
	public void AttachEffectPanel(GameObject effect)
	{
		effect.transform.parent = effectPanelObj.transform;
		NGUITools.SetLayer(effect, effectPanelObj.layer);
		effect.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Registers each popup's name, prefab path and storage: Inner for prefabs under Prefabs/,
	/// AssetBundlePackage for the Popup folders. Subclasses can override this to add or change
	/// entries, and Start calls it before OnStart.
	/// </summary>
	protected virtual void SetupPopups()
	{
		LazyPopupManager popupMgr = LazyPopupManager.Instance;
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.GateOpenBonusPopup, "Prefabs/Popup/Popup (BonusEvent)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.ItemShop, "Popup04/Popup (ItemShop)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.Collection, "Popup04/Popup (Collection)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.CoinRequestList, "Prefabs/Popup/Panel (CoinRequest)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.JackpotDisplayRank, "Prefabs/Popup/Popup (JackpotDisplayRanking)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.Pause, "Prefabs/Popup/Popup (Pause)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.CoinGetInfo, "Prefabs/Popup/Popup (CoinGetInfo)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.GotchaInHookingPopup, "Prefabs/Popup/Panel (GotchaInHookingPopup)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.CollectionComplete, "Popup04/Popup (CollectionComplete)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.OutOfCoinPopup, "Prefabs/Popup/Popup (OutOfCoin)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.Inner, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.JackpotWinFriend, "Popup/Panel (JackpotFriend)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.Chance, "Popup/Popup (Chance)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.SelectTheme, "Popup02/Popup (SelectTheme)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.StampPopup, "Popup/Popup (StampCapsule)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.Tutorial, "Popup02/Panel (TutorialPopup)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.LevelUp, "Popup/Panel (LevelUpPopup)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.StageOpen, "Popup/Popup (StageOpen)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.FirstRefill, "Popup/Popup (FirstRefill)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.HowToGetCoinPopup, "Popup02/Panel (HowToGetCoins)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.DailyMissionRewardPopup, "Popup02/Panel (DailyMissionReward)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.DailyMissionPopup, "Popup02/Panel (DailyMission)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.DetectiveSallyPopup, "Popup03/Popup (DetectiveSally)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.SurpriseSaleChance, "Popup03/Popup (SurpriseSaleChance)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.StoryAlbumGotoWarningPopup, "Popup03/Popup (StoryAlbumGotoWarning)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
		popupMgr.AddPopup(new LazyPopupManager.PopupDescription(SolreVel.PopupName.SallyGiftExchangePopup, "Popup03/Popup (SallyGiftExchange)", true, LazyPopupManager.LazyMode.Always, LazyPopupManager.AssetStorage.AssetBundlePackage, false));
	}

	/// <summary>
	/// The number passed with each prefab is its pool count. O_Coin_1 has the largest at 150, and
	/// the three obstacle effects pass 0.
	/// </summary>
	protected virtual void SetupObjectPool()
	{
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Coin_Get"), 10);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Coin_GetSide"), 5);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_FeverCoin_Get"), 5);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_FeverCoin_GetSide"), 5);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Coin_Drop"), 5);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Coin_Change"), 5);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Coin_Fever"), 1);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Coin_Ghost"), 5);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Coin_GetPoint"), 1);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Capsule_Drop"), 5);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Jewel_Drop"), 5);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Capsule_GetStar"), 5);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Basket_Drop"), 5);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_ChangeBigLong"), 5);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Jackpot_Drop"), 5);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Obstacle_Flower"), 0);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Obstacle_Explosion"), 0);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Obstacle_RingHole"), 0);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_PostGet"), 10);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_CoinGet_Tutorial"), 1);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_GetLabel_Tutorial"), 1);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Basket_02"), 1);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_Fly_Goods"), 2);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_SallyGift_Drop"), 2);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_SallyGift_Fly"), 2);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Effect/E_ItemCoin"), 10);

		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_1"), 150);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_2"), 10);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_3"), 10);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_4"), 10);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_5"), 10);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_6"), 10);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_7"), 10);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_8"), 10);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_9"), 10);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_10"), 10);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_LevelupBig"), 1);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_JackpotLetter"), 1);
		objectPool.AddEntity(GameUtility.LoadResources("AssetBundle/Coin/O_Coin_Chip"), 1);
	}

	//---------------------------------------------------------------

	public virtual void Pause()
	{
		gamePlay_2DAnimation.Pause();
		if (gamePlay_TrafficLight != null)
		{
			gamePlay_TrafficLight.Pause();
		}

		dozerPlate.Pause();

		// 코인 푸셔
		gamePlay_PushBar.Pause();
		gamePlay_CoinShower.Pause();
		if(gamePlayMovingBasket != null) gamePlayMovingBasket.Pause();

		// 이펙트 팝업
		gamePlay_ParcialPopup.Pause();

		EffectRecycleController.Pause();
		PointLabelBase.PauseAll();
		LazyPopupManager.Instance.Pause();
	}

	/// <summary>
	/// Mirror of Pause, with the same components, order and null checks.
	/// </summary>
	public virtual void Resume()
	{
		gamePlay_2DAnimation.Resume();

		if (gamePlay_TrafficLight != null)
		{
			gamePlay_TrafficLight.Resume();
		}

		dozerPlate.Resume();

		// 코인 푸셔
		gamePlay_PushBar.Resume();
		gamePlay_CoinShower.Resume();
		if(gamePlayMovingBasket != null) gamePlayMovingBasket.Resume();

		// 이펙트 팝업
		gamePlay_ParcialPopup.Resume();

		EffectRecycleController.Resume();
		PointLabelBase.ResumeAll();
		LazyPopupManager.Instance.Resume();
	}

	/// <summary>
	/// Closes the slot machine win popup unless it is the name to keep. The default of Null means
	/// it is always closed.
	/// </summary>
	public virtual void ArrangePopup(SolreVel.PopupName ignorePopupName = SolreVel.PopupName.Null)
	{
		// 스핀 관련 팝업닫고
		if (ignorePopupName != SolreVel.PopupName.SlotMachineWinPopup)
		{
			LazyPopupManager.Instance.Close(SolreVel.PopupName.SlotMachineWinPopup, false);
		}
	}
}
