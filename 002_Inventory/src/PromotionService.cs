using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Holds the server promotion list and decides which notice popups may show on this device.
/// </summary>
public class PromotionService
{
	private List<Promotion> promotionList;

	public PromotionService()
	{
		promotionList = new List<Promotion>();
	}

	// C0 모바일 프로모션 공지 시스템 1.1 수정
	public List<Promotion> Items
	{
		get { return promotionList; }
	}

	/// <summary>
	/// 공지사항 프로모션 Local 정보 초기화, 프로모션 요청 이전에 실행 필요
	/// </summary>
	public void InitPromotion()
	{
		// Must run before promotions are requested, because CheckSaveable reads the list this
		// method prunes.
		var now = AppEnvironment.Instance.GetNowTime();
		List<PromotionView> pViewList = AppEnvironment.Instance.PromotionPref.List;

		// Walks the list backwards so RemoveAt does not shift entries that have not been visited
		// yet.
		for (int i = pViewList.Count - 1; i >= 0; --i)
		{
			var remainNoticeDay = (pViewList[i].endNoticeTime - now).TotalDays;
			// Entries past their end-notice time are always dropped. For example, an end time 0.5
			// days ago gives -0.5, and the entry is removed.
			if (remainNoticeDay < 0d)
			{
				pViewList.RemoveAt(i);
				continue;
			}

			// skipDay 이후이고 한번만 팝업으로 나오고 다시 나오지 않는 공지팝업 제거
			var readNoticeDay = (now - pViewList[i].viewTime).TotalDays;
			// Removed only once more than skipDay days have passed since viewTime, and only if
			// oneTimeView is false. With skipDay 1 and a view 2 days ago, the entry goes. One-time
			// entries stay until their end time, so they keep blocking the popup.
			if (readNoticeDay > pViewList[i].skipDay && !pViewList[i].oneTimeView)
			{
				pViewList.RemoveAt(i);
			}
		}
		// local 저장
		AppEnvironment.Instance.SavePromotionPerference();
	}

	/// <summary>
	/// 게임 실행시 호출 시켜줘야 한다.
	/// </summary>
	public bool CheckPromotionNotice()
	{
		// An empty or missing list shows nothing. This stops before the once-per-run flag is
		// checked.
		if(null == promotionList || promotionList.Count == 0)
		{
			return false;
		}

		if (UserDataManager.noticePopupViewOnce)
		{
			return false;
		}

		bool isExistView = false;
		// Scroll notices are skipped here. The first other item that passes CheckPromotion is
		// enough to return true.
		foreach (var Item in promotionList)
		{
			if(Item.promotionType == Promotion.PromotionType.SCROLL_NOTICE)
			{
				continue;
			}

			if (CheckPromotion(Item) == true)
			{
				isExistView = true;
				break;
			}
		}
		return isExistView;
	}

	/// <summary>
	/// All four checks must pass. A promotion whose id is still stored locally is never shown again
	/// until InitPromotion removes that entry.
	/// </summary>
	public bool CheckPromotion(Promotion promotion)
	{
		bool isView = false;
		if (CheckContent(promotion) == true &&
			CheckDevice(promotion) == true &&
			CheckSaveable(promotion.promotionId) == true &&
			CheckCGP(promotion) == true)
		{
			isView = true;
		}
		return isView;
	}

	/// <summary>
	/// CGP 팝업인지를 검색하여 리턴하여 준다.
	/// </summary>
	static bool CheckCGP(Promotion promotion)
	{
		//================================
		// CGP 삭제 던전
		//================================
		if (promotion.promotionType == Promotion.PromotionType.CROSS_GAME_PROMOTION)
		{
			return false;
		}

		//================================
		// CGP 메시지,배너
		//================================
		if (promotion.promotionType == Promotion.PromotionType.CROSS_GAME_PROMOTION_MSG)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 기기 내에 promotionId가 저장되어 있는지 url로 요청해 봤는지 검색 한다.
	/// </summary>
	static bool CheckSaveable(long promotionId)
	{
		if (AppEnvironment.Instance.PromotionPref == null || AppEnvironment.Instance.PromotionPref.List == null)
		{
			return true;
		}
		return !AppEnvironment.Instance.PromotionPref.List.Exists(item => item.promotionId == promotionId);
	}

	/// <summary>
	/// 컨텐츠 검증 useYn, title, content등을 검색
	/// </summary>
	static bool CheckContent(Promotion promotion)
	{
		bool bReturn = true;
		string currentLanguage = AppEnvironment.Instance.PlayerPref.GetLanguageOnlyPromotion();
		if(!promotion.content.ContainsKey(currentLanguage))
		{
			return false;
		}

		if (!promotion.content[currentLanguage].useYn)
		{
			bReturn = false;
		}
		// 크로스 게임 프로모션은 타이틀과 메시지 없이 사용
		if (promotion.promotionType != Promotion.PromotionType.CROSS_GAME_PROMOTION &&
			promotion.promotionType != Promotion.PromotionType.REVIEW_REWARD)
		{
			// A null title or content here throws rather than failing the check; only empty
			// strings are treated as missing.
			if (promotion.content[currentLanguage].title.Equals(string.Empty) || promotion.content[currentLanguage].content.Equals(string.Empty))
			{
				bReturn = false;
			}
		}

		return bReturn;
	}

	/// <summary>
	/// 기기 체크
	/// </summary>
	static bool CheckDevice(Promotion promotion)
	{
		switch (promotion.deviceType)
		{
			case Promotion.EnumDeviceType.IPHONE:
				break;
			case Promotion.EnumDeviceType.ANDROID:
			case Promotion.EnumDeviceType.ALL:
				return true;
		}
		return false;
	}

	/// <summary>
	/// 공지사항을 저장 하였는지 체크 
	/// </summary>
	static bool CheckSkipNotice(Promotion promotion)
	{
		foreach (var item in AppEnvironment.Instance.PromotionPref.List)
		{
			if (item.promotionId == promotion.promotionId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A null response keeps the previous list. A response with a null list clears it.
	/// </summary>
	public void Load(ResGetPromotionList res)
	{
		if (res == null)
		{
			OcDebug.LogWarning("ResGetPromotionList is Null");
			return;
		}

		promotionList.Clear();
		if (res.promotionList == null)
		{
			return;
		}

		// 프로모션 페이지가 비어있는후 저장하는 예외 처리
		foreach (var item in res.promotionList)
		{
			// Items with no content for any language are dropped, so CheckContent never sees an
			// empty content map.
			if(item.content.Count == 0) continue;

			promotionList.Add(item);
		}
	}
}
