using System;
using UnityEngine;


public class GPBaseCoinQueue : MonoBehaviour
{
    public delegate void AfterGetCoinDelegate(CoinBase coin);
	public delegate void BeforeRegenBoundDelegate(SolreVel.CoinType coinType, ref RegenBoundType boundType);

	/// <summary>
	/// These values index regenBounds directly, so Default to Front must remain 0 to 3. Max is the
	/// count.
	/// </summary>
	public enum RegenBoundType
	{
		Default = 0,
		Near = 1,
		Center = 2,
		Front = 3,
		Max = 4,
	}

	private GameObject coin3dRoot;
	private GameObject effect3dRoot;

	private GameObject[] regenBounds = new GameObject[4];
	private Texture2D capsuleBottomTexture = null;

	public GameObject[] RegenBounds { get { return this.regenBounds; } }
	public Texture2D CapsuleBottomTexture { get { return this.capsuleBottomTexture; } }

	private event AfterGetCoinDelegate onAfterGetCoinEvent;
	private event BeforeRegenBoundDelegate onBeforeRegenBoundEvent;
    
	private void Awake()
	{
		// Each of these scene objects must exist by name. GetRegenBound and GetRandomRegenPosition
		// use them without null checks.
		regenBounds[(int)RegenBoundType.Default] = GameObject.Find("Coin_MakerBox");
        regenBounds[(int)RegenBoundType.Near] = GameObject.Find("Coin_MakerBox_Near");
        regenBounds[(int)RegenBoundType.Center] = GameObject.Find("Coin_MakerBox_Center");
        regenBounds[(int)RegenBoundType.Front] = GameObject.Find("Coin_MakerBox_Front");

		// 코인 풀링 배치할 곳 지정
		this.coin3dRoot = GameObject.Find("Coin_RootSet");

		// 이펙트 루트 생성
		this.effect3dRoot = new GameObject("Effect_RootSet");
		// The effect root shares the coin root's parent and layer, so 3D effects render with the
		// coins.
		this.effect3dRoot.transform.parent = this.coin3dRoot.transform.parent;
		this.effect3dRoot.layer = this.coin3dRoot.layer;

		// 캡슐용 텍스쳐 로딩
		if( AppEnvironment.Instance.IsNormalGameMode() )
		{
			// The capsule texture is loaded only in normal game mode. Otherwise
			// CapsuleBottomTexture stays null.
			this.capsuleBottomTexture = AssetBundlePatchManager.Instance.Load<Texture2D>("Capsule", string.Format("M_capsule_{0}", GlobalService.Instance.BaseGameId));
		}
	}

	private void OnDestroy()
	{
		this.capsuleBottomTexture = null;
	}

	public GameObject GetRegenBound(RegenBoundType type)
	{
		return this.regenBounds[(int)type];
	}

	private void InitRotation(GameObject coinObject, SolreVel.CoinType coinType)
	{
		switch (coinType)
		{
			case SolreVel.CoinType.O_Coin_1:
			case SolreVel.CoinType.O_Coin_Chip:
			case SolreVel.CoinType.O_Coin_Chain:
				coinObject.transform.eulerAngles = new Vector3(105, 180, 180);
				break;
			case SolreVel.CoinType.O_Coin_2:
			case SolreVel.CoinType.O_Coin_3:
			case SolreVel.CoinType.O_Coin_4:
			case SolreVel.CoinType.O_Coin_5:
			case SolreVel.CoinType.O_Coin_6:
			case SolreVel.CoinType.O_Coin_7:
			case SolreVel.CoinType.O_Coin_8:
			case SolreVel.CoinType.O_Coin_9:
			case SolreVel.CoinType.O_Coin_10:
				coinObject.transform.eulerAngles = new Vector3(105, 180, 180);
				break;

			// Capsules keep whatever rotation the pooled object already has.
			case SolreVel.CoinType.O_Coin_Capsule:
				break;


			case SolreVel.CoinType.O_Coin_LevelupBig:
				coinObject.transform.eulerAngles = new Vector3(0, 0, 0);
				break;
			case SolreVel.CoinType.O_Coin_SallyWanted:
				coinObject.transform.eulerAngles = new Vector3(-110, 180, 0);
				break;

			case SolreVel.CoinType.O_Coin_StoryAlbum:
				coinObject.transform.eulerAngles = new Vector3(45, 0, 0); // -180 -> 0 으로 수정 뒤집어짐
				break;
				
			case SolreVel.CoinType.O_Coin_BrownSpecialCrown:
				// The quaternion is built from raw components, not Euler degrees. Rotation goes
				// through the Rigidbody instead of the transform.
				coinObject.GetComponent<Rigidbody>().MoveRotation(new Quaternion(45, 0, 0, 1));
				break;
				
			case SolreVel.CoinType.O_Coin_SallyGiftExchangeItem:
				coinObject.transform.eulerAngles = new Vector3(-90, 0, 0);
				break;

			default:
				coinObject.transform.localRotation = new Quaternion(-45, 180, 45, 1);
				break;
		}
	}

	private bool IsObstacleType(SolreVel.CoinType type)
	{
		// Relies on O_Coin_Obstacle_Moon through O_Coin_Obstacle_Leonard being contiguous enum values.
		return (int) SolreVel.CoinType.O_Coin_Obstacle_Moon <= (int)type && (int)type <= (int) SolreVel.CoinType.O_Coin_Obstacle_Leonard;
    }

	/// <summary>
	/// 이펙트를 풀에서 불러옵니다.
	/// </summary>
	/// <param name="effectType">이펙트 타입</param>
	/// <param name="effectParent">이펙트 루트</param>
	public GameObject GetEffect(SolreVel.EffectType effectType, SolreVel.EffectParent effectParent = SolreVel.EffectParent.Parent3D)
	{
		// Effects are pooled under the name of their enum value, so pool entries must be named to
		// match exactly.
		GameObject effectObject = ObjectPool2.Instance.GetObjectForType(effectType.ToString(), false);
		if (null == effectObject)
		{
			return null;
		}

		switch(effectParent)
		{
			case SolreVel.EffectParent.Parent3D:
				effectObject.transform.parent = this.effect3dRoot.transform;
				GameUtility.SetLayer(effectObject, this.effect3dRoot.layer);
				break;

			case SolreVel.EffectParent.Parent2D:
				GPBaseMain.Instance.AttachEffectPanel(effectObject);
				break;
		}

		return effectObject;
	}

	/// <summary>
	/// 포인트 라벨을 풀에서 불러옵니다.
	/// </summary>
	public GetPoint_Label GetPointLabel()
	{
		GameObject getPointLabelObject = this.GetEffect(SolreVel.EffectType.E_Coin_GetPoint, SolreVel.EffectParent.Parent2D);
		if (getPointLabelObject == null)
		{
			return null;
		}

		return getPointLabelObject.GetComponent<GetPoint_Label>();
	}

	/// <summary>
	/// 포인트 라벨을 풀에서 불러옵니다.
	/// </summary>
	public T GetPointLabel<T>(SolreVel.EffectType effectType) where T : PointLabelBase
	{
		GameObject getPointLabelObject = this.GetEffect(effectType, SolreVel.EffectParent.Parent2D);
		if (getPointLabelObject == null)
		{
			return null;
		}

		return getPointLabelObject.GetComponent<T>();
	}

	/// <summary>
	/// 코인을 풀에서 불러옵니다.
	/// </summary>
	/// <param name="coinType">코인 타입</param>
	/// <param name="position">위치</param>
	public GameObject GetCoin(SolreVel.CoinType coinType, Vector3 position)
	{
		string coinTypeString = coinType.ToString();
		
		// During the Christmas event, the Sally coin is taken from the "_Xmas" pool entry. The
		// coinType passed to InitRotation stays the same.
		if (coinType == SolreVel.CoinType.O_Coin_SallyWanted)
		{
			// 크리스마스용 써데형사 감지 이벤트 타입.
			bool isXmasDetectiveSally = GlobalService.Instance.DetectiveSally.IsXmasDetectiveSallyEvent();
			if (isXmasDetectiveSally)
				coinTypeString += "_Xmas";
		}

		GameObject coinObject = ObjectPool2.Instance.GetObjectForType(coinTypeString, false);
		if (null == coinObject)
		{
			return null;
		}

		coinObject.transform.parent = this.coin3dRoot.transform;
		// Order matters: reparent first, then rotate, then place. A position passed as zero leaves
		// the coin at the world origin until the caller moves it.
		this.InitRotation(coinObject, coinType);
		coinObject.transform.position = position;

		CoinBase coinComponent = coinObject.GetComponent<CoinBase>();
		coinComponent.OnInitialize();

		// 현재 게임이 정지 상태라면 코인도 정지
		if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
		{
			coinComponent.Pause();
		}

		if (this.onAfterGetCoinEvent != null)
		{
			this.onAfterGetCoinEvent(coinObject.GetComponent<CoinBase>());
		}

		return coinObject;
	}
    
	public T MakeSpecialCoinObject<T>(SolreVel.CoinType coinType, int itemId = -1, long itemKey = 0) where T : Component
	{
		// This throws if the pool has no object of that type, because the null result is
		// dereferenced.
		return this.MakeSpecialCoinObject(coinType, itemId, itemKey).GetComponent<T>();
	}

	/// <summary>
	/// 스페셜 코인 하나를 만든다
	/// </summary>
	/// <param name="coinType">코인 타입</param>
	/// <param name="itemId">상점 아이템 타입(사용시)</param>
	/// <param name="itemKey">idx(서버에서 받아온 경우)</param>
	public GameObject MakeSpecialCoinObject(SolreVel.CoinType coinType, int itemId = -1, long itemKey = 0)
	{
		Vector3 startPosition = Vector3.zero;

		// 코인이 생성되는 위치를 지정하자
		RegenBoundType boundType = (coinType == SolreVel.CoinType.O_Coin_Chain) ? RegenBoundType.Near : RegenBoundType.Default;

		if (coinType == SolreVel.CoinType.O_Coin_LevelupBig) // 레벨업 코인용 위치는 고정
		{
			startPosition = this.GetRegenBound(boundType).transform.position + (Vector3.up * 0.3f);
		}
		else
		{
			// 식인식물이나 가시에겐 위치를 부여하지 않는다
			if (!this.IsObstacleType(coinType))
			{
				// 코인이 생성될 수 있는 위치 범위에서 랜덤하게 선정한다
				startPosition = this.GetRandomRegenPosition(coinType, boundType);
			}
		}

		GameObject specialCoin = this.GetCoin(coinType, startPosition);

		if (null == specialCoin) return null;

		GPBaseMain.Instance.dozerPlate.AddCoinOnDozer(specialCoin);

		specialCoin.GetComponent<CoinBase>().SetItem(itemId, itemKey);

		return specialCoin;
	}

	/// <summary>
	/// 외부에서 생성 가능한 범위를 받아온다
	/// </summary>
	public Vector3 GetRandomRegenPosition(SolreVel.CoinType coinType, RegenBoundType regenBoundType)
	{
		// A new unseeded System.Random is created on each call, separate from DzWell512Random.
		System.Random randomValue = new System.Random();

		// 리젠 지역을 이벤트로 받아, 애드온을 통해 수정할 수 있다
		// - 기획에 의해 이벤트 리젠을 추가할 경우, 각 이벤트마다 회수, 리젠 지역이 다를 수 있기 때문에
		// - 범위가 다른 경우에 대한 확장성 문제 해결을 위해
		if (this.onBeforeRegenBoundEvent != null)
		{
			this.onBeforeRegenBoundEvent(coinType, ref regenBoundType);
		}        

		GameObject coinBound = this.GetRegenBound(regenBoundType);
		// The bound is enabled only while it is measured, because a disabled collider reports
		// empty bounds. Afterwards it is turned off again.
		coinBound.SetActive(true);

		Vector3 startPosition = coinBound.transform.position;
		// Converts the bound size into hundredths of its half-size, approximately. For example, a
		// width of 1.0 gives 40, so X shifts by -0.40 to 0.39.
		int xOffset = (int) (coinBound.GetComponent<Collider>().bounds.size.x * 40f);
		int zOffset = (int) (coinBound.GetComponent<Collider>().bounds.size.z * 40f);

		coinBound.SetActive(false);

		startPosition.x += (randomValue.Next(-xOffset, xOffset) * 0.01f);
		// Coins spawn 0.15 above the centre of the bound so they drop onto the plate.
		startPosition.y += 0.15f;
		startPosition.z += (randomValue.Next(-zOffset, zOffset) * 0.01f);

		return startPosition;
	}

	/// <summary>
	/// 식인식물이나 가시를 생성한다
	/// </summary>
	/// <param name="obstacleType">장애물 종류</param>
	public GameObject GetObstacle(SolreVel.CoinType obstacleType)
	{
		GameObject obstacleObject = ObjectPool2.Instance.GetObjectForType(obstacleType.ToString(), false);
		if (null == obstacleObject)
		{
			OcDebug.LogWarning("Not Enough Obstacle (" + obstacleType.ToString() + ")");
			return null;
		}

		// Obstacles are registered on the plane rather than the dozer and receive no position or
		// rotation here.
		GPBaseMain.Instance.dozerPlate.AddCoinOnPlane(obstacleObject);
		obstacleObject.transform.parent = this.coin3dRoot.transform;

		CoinBaseObstacle obstacleComponent = obstacleObject.GetComponent<CoinBaseObstacle>();
		obstacleComponent.OnInitialize();

		if (this.onAfterGetCoinEvent != null)
		{
			this.onAfterGetCoinEvent(obstacleComponent);
		}

		return obstacleObject;
	}

	/// <summary>
	/// 생성된 코인을 코인 풀에 반환합니다.
	/// </summary>
	/// <param name="coinObject">코인</param>
	public void PushInCoinPool(GameObject coinObject)
	{
		// The body is put to sleep and OnRelease runs before pooling, so a reused coin does not
		// carry over motion or state.
		coinObject.GetComponent<Rigidbody>().Sleep();
		coinObject.GetComponent<CoinBase>().OnRelease();
		ObjectPool2.Instance.PoolObject(coinObject);
	}

	/// <summary>
	/// 생성된 이펙트를 이펙트 풀에 반환합니다.
	/// </summary>
	/// <param name="effectObject">이펙트</param>
	public void PushInEffectPool(GameObject effectObject)
	{
		ObjectPool2.Instance.PoolObject(effectObject);
	}

	/// <summary>
	/// 코인을 획득하고 나서 호출되는 이벤트를 등록합니다.
	/// </summary>
	/// <param name="postGetCoinDelegate">등록할 이벤트</param>
	public void RegiesterAfterGetCoin(AfterGetCoinDelegate postGetCoinDelegate)
	{
		this.onAfterGetCoinEvent += postGetCoinDelegate;
	}

	/// <summary>
	/// 코인을 획득하고 나서 호출되는 이벤트를 해제합니다.
	/// </summary>
	/// <param name="postGetCoinDelegate">해제할 이벤트</param>
	public void UnregiesterAfterGetCoin(AfterGetCoinDelegate postGetCoinDelegate)
	{
		this.onAfterGetCoinEvent -= postGetCoinDelegate;
	}

	/// <summary>
	/// 코인 리젠 범위 지역을 정하기 전에 호출되는 이벤트를 등록합니다.
	/// </summary>
	public void RegiesterBeforeRegenBound(BeforeRegenBoundDelegate beforeRegenBuondDelegate)
	{
		this.onBeforeRegenBoundEvent += beforeRegenBuondDelegate;
	}

	/// <summary>
	/// 코인 리젠 범위 지역을 정하기 전에 호출되는 이벤트를 해제합니다.
	/// </summary>
	public void UnregiesterBeforeRegenBound(BeforeRegenBoundDelegate beforeRegenBuondDelegate)
	{
		this.onBeforeRegenBoundEvent -= beforeRegenBuondDelegate;
	}
}
