using UnityEngine;

/// <summary>
/// 수집품 메인 컨트롤러
/// 스탬프 카드와 리워드 2개 팝업을 컨트롤한다.
/// </summary>
public class CollectionMainController : MonoBehaviour
{
	private UIPanel stampPanel;
	private UIPanel rewardPanel;

	private SolreVel.GameID selectedGameId;

	private int mCardIndex;

	// 초반 셋업
	private void Awake()
	{
		this.stampPanel = (GameUtility.FindRecursively(this.transform, "Panel (StampCard)")).GetComponent<UIPanel>();
		this.rewardPanel = (GameUtility.FindRecursively(this.transform, "Panel (Reward)")).GetComponent<UIPanel>();
	}

	public void OpenManual(SolreVel.GameID gameId, int forceCardIndex = -1)
	{
		this.selectedGameId = gameId;
		// -1 means choose the first incomplete card once the stamp data arrives.
		this.mCardIndex = forceCardIndex;

		SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_Collection);

		this.stampPanel.gameObject.SetActive(false);
		this.rewardPanel.gameObject.SetActive(false);

		
		// 리워드 보상 UI 처리 KR/EN
		Transform retTrans = this.rewardPanel.transform.FindChild("Button (Sell Dim)/Sprite (Text Sell)");
		UISprite retSprite = retTrans.GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(retSprite);

		retTrans = this.rewardPanel.transform.FindChild("Button (Buy Dim)/Sprite (Text Buy)");
		retSprite = retTrans.GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(retSprite);

		retTrans = this.rewardPanel.transform.FindChild("Button (Sell)/Sprite (Sell Icon)");
		retSprite = retTrans.GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(retSprite);

		retTrans = this.rewardPanel.transform.FindChild("Button (Buy)/Sprite (Buy Icon)");
		retSprite = retTrans.GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(retSprite);

		// 설명칸 텍스트 KR/EN 처리
		UISprite descBoradSprite4 = this.rewardPanel.transform.FindChild("DescBoard/GetRule/Sprite (CapsuleText)").
			GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(descBoradSprite4);
		descBoradSprite4.MakePixelPerfect();

		UISprite descBoradSprite3 = this.rewardPanel.transform.FindChild("DescBoard/GetRule/Sprite (ChanceText)").
			GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(descBoradSprite3);
		descBoradSprite3.MakePixelPerfect();

		UISprite descBoradSprite2 = this.rewardPanel.transform.FindChild("DescBoard/GetRule/Sprite (ChipText)").
			GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(descBoradSprite2);
		descBoradSprite2.MakePixelPerfect();

		UISprite descBoradSprite1 = this.rewardPanel.transform.FindChild("DescBoard/Sprite (Text01)").
			GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(descBoradSprite1);

		UISysFontLabel3 retLabel = this.rewardPanel.transform.FindChild("Label (SellExplain)").
			GetComponent<UISysFontLabel3>();
		retLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.SellStampExplain);

		// 캐릭터 스탬프 설명

		retLabel = this.stampPanel.transform.FindChild("BackBoard/Label (SetExplain)").GetComponent<UISysFontLabel3>();
		retLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.CollectionMachineExplain);

		// 캐릭터별 설명 번역 끝
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1.0f);

		// The stamp panel is shown before the server reply, so the head image appears while
		// loading.
		this.stampPanel.gameObject.SetActive(true);

		// Stamp Header 돌기머리 이미지 처리
		this.gameObject.GetComponent<CollectionStampCardController>().SetHead(this.selectedGameId, this.mCardIndex);

		// 현재 수집품에 대한 정보 획득(서버에서 API 통신 처리)
		SceneManager.Instance.SetSallyLoading(true, false);
		DORTERIOGetUserStampList.Request(GlobalService.Instance.Player.MemberNo,
			delegate(ResGetUserStampList stampRes) {
			// The loading indicator is cleared before the error check, so it also goes away on
			// failure.
			SceneManager.Instance.SetSallyLoading(false, false);

			if (stampRes.dozerResult.IsError())
			{
				// 에러 팝업 보여주기
				PopUpManager.ShowNetworkErrorPopup();
				return;
			}

			// 여기서 1) 전체 수집품 스탬프에 대한 정보를 UserDataManager에 '수정'하기만 한 뒤에
			// 2) CollectionStampCardController의 OpenStamp한테 자신의 캐릭터에 해당하는 카드를 넘긴다.
			UserDataManager.LoadDataWithCMD(stampRes);

			// 해당 기계에 대한 수집품 객체에 대한 정보를 획득한다.
			CollectionMachine collectionMachine = GlobalService.Instance.Collection.MachineDic[this.selectedGameId];

			if (collectionMachine == null)
			{
				return;
			}

			if (this.mCardIndex == -1)
			{
				// 컬렉션 스탬프 획득 작업이 아직 수행이 안된 첫 카드 인덱스를 획득한다.
				this.mCardIndex = collectionMachine.GetCurrentCardIndex();
			}

			// 카드 인덱스 별로 정보
			CollectionStampCard getStampCard = collectionMachine.GetStampCard(this.mCardIndex);

			if (getStampCard == null)
			{
				return;
			}

			// 사실 상 여기서 스탬프 장수 계산 또한 서버에서 별도의 값을 획득할 수도 있으나
			// 룩업 테이블에 가깝기 때문에 클라이언트에서도 처리할 수 있을 것으로 보인다.
			this.gameObject.GetComponent<CollectionStampCardController>().OpenStamp(getStampCard);
			GlobalBtnManager.Instance.ShowButton(true);
		});
	}

	/// <summary>
	/// 가장 기본이 되는 Close 컨트롤(CollectionStampCard의 팝업 메세지 메서드들은 이 함수를 호출)
	/// </summary>
	private void OnCloseCollection()
	{
		// 혹시 모를 2차 보상 보상 팁 봉투 열기 버블 켜진 것은 끈다.
		this.gameObject.GetComponent<CollectionStampCardController>().TryClose2ndRewardBubbleTip();

		// 게임 모드: 게임 팝업의 콜백 함수로서 버튼이 클릭된다.
		if (AppEnvironment.Instance.IsGameMode())
		{
			GlobalBtnManager.Instance.ShowButton(false);

			// 일딴 수집품 팝업 닫혔다는 이벤트 발생시키기
			NormalStageController.ChildInstance.gamePlay_CapsuleCollect.TryNextStampProcess();
		}

		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel, 1.0f);
		LazyPopupManager.Instance.Close(SolreVel.PopupName.Collection, false);
	}

	public void OnCloseStampCard()
	{
		OnCloseCollection();
	}

	/// <summary>
	/// 수집품 스탬프 보상 클릭시 처리
	/// </summary>
	public void OnOpenReward(GameObject go)
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1.0f);
		this.stampPanel.gameObject.SetActive(false);
		this.rewardPanel.gameObject.SetActive(true);


		CollectionStampButtonValue stampValue = go.GetComponent<CollectionStampButtonValue>();

		// 시트 캐릭터 얼굴 헤더 텍스트 등의 설정, 
		this.gameObject.GetComponent<CollectionRewardController>().OpenReward(stampValue.StampCard, stampValue.StampId);
	}

	public void OnCloseReward()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel, 1.0f);

		this.stampPanel.gameObject.SetActive(true);
		this.rewardPanel.gameObject.SetActive(false);

		// 버튼이 빈공간을 차지하고 있는데, 그래서 오류가 난다.
		this.gameObject.GetComponent<CollectionRewardController>().CloseButton();
		this.gameObject.GetComponent<CollectionStampCardController>().RefreshStampCard(true);
	}

	/// <summary>
	/// 스탬프 한 장씩 넘어가는
	/// </summary>
	public void OnLeftStampCard()
	{
		CollectionMachine collectionMachine = GlobalService.Instance.Collection.MachineDic[this.selectedGameId];

		if (collectionMachine == null)
		{
			return;
		}

		CollectionStampCard getStampCard = collectionMachine.GetStampCard(this.mCardIndex);

		if (getStampCard == null)
		{
			return;
		}

		// Paging stops at the first and last card, and mCardIndex never leaves the card range.
		if (getStampCard.IsFirst == true)
		{
			return;
		}

		this.mCardIndex--;

		getStampCard = collectionMachine.GetStampCard(this.mCardIndex);

		if (getStampCard == null)
		{
			return;
		}

		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1.0f);
		this.rewardPanel.gameObject.SetActive(false);
		this.stampPanel.gameObject.SetActive(true);

		this.gameObject.GetComponent<CollectionStampCardController>().OpenStamp(getStampCard);
	}

	public void OnRightStampCard()
	{
		CollectionMachine collectionMachine = GlobalService.Instance.Collection.MachineDic[this.selectedGameId];

		if (collectionMachine == null)
		{
			return;
		}

		CollectionStampCard getStampCard = collectionMachine.GetStampCard(this.mCardIndex);

		if (getStampCard == null)
		{
			return;
		}

		if (getStampCard.IsLast == true)
		{
			return;
		}

		this.mCardIndex++;

		getStampCard = collectionMachine.GetStampCard(this.mCardIndex);

		if (getStampCard == null)
		{
			return;
		}

		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1.0f);
		this.rewardPanel.gameObject.SetActive(false);
		this.stampPanel.gameObject.SetActive(true);

		this.gameObject.GetComponent<CollectionStampCardController>().OpenStamp(getStampCard);
	}

	// 컬렉션 2차 보상 처리하고 팝업 닫을 때 수행되는 함수
	public void OnNewSetPopupClose()
	{
		// 혹시, 리워드 팝업이 살아 있으면, 혼란스러울 수 있으니 닫아준다.
		if (this.rewardPanel.gameObject.activeSelf)
		{
			this.rewardPanel.gameObject.SetActive(false);
			this.gameObject.GetComponent<CollectionRewardController>().CloseButton();
		}

		// 원복 시켜주고
		if (!this.stampPanel.gameObject.activeSelf)
		{
			this.stampPanel.gameObject.SetActive(true);

			// 새로 채우기하고
			CollectionMachine collectionMachine = GlobalService.Instance.Collection.MachineDic[this.selectedGameId];

			if (collectionMachine == null)
			{
				return;
			}

			CollectionStampCard getStampCard = collectionMachine.GetStampCard(this.mCardIndex);

			if (getStampCard == null)
			{
				return;
			}

			if (getStampCard.IsLast == true)
			{
				return;
			}

			this.mCardIndex++;

			getStampCard = collectionMachine.GetStampCard(this.mCardIndex);

			if (getStampCard == null)
			{
				return;
			}

			this.gameObject.GetComponent<CollectionStampCardController>().OpenStamp(getStampCard);
		}
	}
}
