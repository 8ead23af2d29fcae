/*
 * Shows one daily quest on a panel as a text label, a progress slider and a present icon, and
 * opens a reward popup on click. Awake caches the child widgets by hierarchy path. SetInit gets
 * the quest from the scene's MissionManager, builds either a progress text or a countdown to the
 * quest's end date, picks the present sprite, stores rewardState and sets the slider fill.
 * ScrollUpAnimation animates the slider between two values. ClickReward routes by the rewardState
 * that SetInit last stored, and before any SetInit call the default EMPTY leads to the info view.
 */
using UnityEngine;
using System.Collections;

public class DailyMissionMain : BlockButtonController
{
	/// <summary>
	/// EMPTY is used while the quest is not complete, PRESENT_ON once it is complete with the
	/// reward not yet received, and PRESENT_OFF after the reward is received.
	/// </summary>
	enum REWARD_STATE
	{
		EMPTY = 0,
		PRESENT_ON = 1,
		PRESENT_OFF = 2,
	}

	UILabel			uLabelMission;
	UISlider		uSliderProgressBar;
	ParticleSystem	particleStar;
	
	GameObject goScrollEffect;
	
	GameObject goPresent;
    UISprite	uSpritePresent;
    REWARD_STATE rewardState;
	
	
	MissionManager	dailyMissionManager;
	
	#region MonoBehavior
	void Awake ()
	{
		uLabelMission			= transform.FindChild("TimeLabel").GetComponent<UILabel>();
		uSliderProgressBar		= transform.FindChild("mission_bar").FindChild("Progress_Bar").GetComponent<UISlider>();
		
		goScrollEffect	= transform.FindChild("mission_bar").FindChild("Progress_Bar").FindChild("fx_gaugebar star").gameObject;
		// The star effect stays hidden until ScrollUpAnimation turns it on.
		goScrollEffect.SetActive(false);
		
		particleStar	= goScrollEffect.transform.GetChild(0).GetComponent<ParticleSystem>();
	
		goPresent		= transform.FindChild("U_present").gameObject;
		
		uSpritePresent	= goPresent.transform.FindChild("present").GetComponent<UISprite>();
		
		
	}
	#endregion
	
	
	
	//남은시간 관련
	string SetHourMinutesWaitTime(double remainTotalMinutes)
    {
        string text = "";
        // Both parts are truncated by the int casts, so 135.5 minutes gives "2h 15m".
        int remainMinutes = (int)(remainTotalMinutes % 60);
        int remainsHours = (int)(remainTotalMinutes / 60);
        
        text = string.Format("Next MISSION start in {0}h {1}m", remainsHours, remainMinutes);
        
        return text;
    }
	
	//시간 흐르는 애니메이션 처리
	IEnumerator WaitTimeMissionAni(double remainTotalMinutes)
	{
		while(true)
		{
			// Takes one minute off the count every 60 seconds; at zero or below, SetInit rebuilds
			// the panel and the loop ends.
			yield return new WaitForSeconds(60);
			remainTotalMinutes -= 1;
				
			uLabelMission.text = SetHourMinutesWaitTime(remainTotalMinutes);
			
			if(remainTotalMinutes <= 0)
			{
				SetInit();
				break;
			}
				
		}
					 
	}
	
	
	public void SetInit()
	{
		if((dailyMissionManager == null))
		{
			// The manager is looked up by object name once and then reused.
			GameObject missionManager = GameObject.Find("MissionManager");
			dailyMissionManager = missionManager.GetComponent<MissionManager>();
		}
		
		Quest userQuest = dailyMissionManager.GetDailyQuest();
		if(GameUtility.IsNull(userQuest)) return;
		
		//config 이로 아이디로 찾기
        string config = userQuest.config;
		int maxCount = userQuest.point;
        UserQuest uQuest = userQuest.userQuest;

		string description = string.Empty;
		if(config.Length > 0)
		{
			int missionId = 0;
			if(int.TryParse(config, out missionId))
			{
				int fieldCount = DontDestroy_Set.GetDataMap().GetMissionFieldCount();
				
				// Maps the quest's numeric config to a MissionText row; 0 means no row matched, so
				// the description stays empty.
				int missionNumber = DontDestroy_Set.GetDataMap().GetID("MissionText", "Config", fieldCount, missionId);
				if(missionNumber != 0)
				{
					description = DontDestroy_Set.GetDataMap().GetStrData("MissionText", "CommentEng", missionNumber);
				}
			}
		}
		
		// For a quest in progress the table text is a format string, where {0} takes the current
		// point and {1} the target, for example 3 and 10.
		if(uQuest.completeYn == false && maxCount > uQuest.point)
		{
			description = string.Format(description, uQuest.point, maxCount);
		}
		else
		{
			// For a complete quest, or one whose point already reached the target, a countdown to
			// endDate is shown instead: 50 hours left gives "2d 2h", while 23.5 hours falls
			// through to "23h 30m".
			System.TimeSpan remainDuration = userQuest.endDate - System.DateTime.Now;
			double remainTotalHour = remainDuration.TotalHours;
			
			int remainDays = (int)(remainTotalHour / 24);
			int remainHours = (int)(remainTotalHour % 24);
			
			if(remainDays > 0)
			{
				description = string.Format("Next MISSION start in {0}d {1}h", remainDays, remainHours);
			}
			else
			{
				double totalRemainMinutes = remainDuration.TotalMinutes;
				description = SetHourMinutesWaitTime(totalRemainMinutes);
			}
		}
		
		// The widgets are resolved again here in case SetInit runs before Awake has cached them.
		if(GameUtility.IsNull(uLabelMission))
		{
			uLabelMission = transform.FindChild("TimeLabel").GetComponent<UILabel>();
		}
		
		
		uLabelMission.text = description;
		
		
		if(GameUtility.IsNull(uSpritePresent))
		{
			GameObject goPresentTemp		= transform.FindChild("U_present").gameObject;
			uSpritePresent	= goPresentTemp.transform.FindChild("present").GetComponent<UISprite>();

		}
		
		//임시 스프라이트
		string spriteName = "ranking_mission_icon_01";
        rewardState= REWARD_STATE.EMPTY;
     
        
       //성공적으로 수행했으면
       if(uQuest.completeYn)
       {
		    //보상을 받았는지 여부
		    if(uQuest.receiveRewardYn == false)
		    {
		     uSpritePresent.transform.parent.gameObject.SetActive(true);
		     rewardState = REWARD_STATE.PRESENT_ON;
		     spriteName = "ranking_mission_icon_02";
		    }
		    else
		    {
		     uSpritePresent.transform.parent.gameObject.SetActive(false);
		        rewardState = REWARD_STATE.PRESENT_OFF;
		         spriteName = "ranking_mission_icon_03";
		    }
       }
       else 
       {
         uSpritePresent.transform.parent.gameObject.SetActive(false);
       }

       uSpritePresent.spriteName = spriteName;
		uSpritePresent.MakePixelPerfect();
		// The button's base scale is copied after MakePixelPerfect, so the click effect scales
		// from the new sprite size.
		uSpritePresent.transform.parent.GetComponent<UIButtonScale>().Scale= uSpritePresent.transform.localScale;
		if(GameUtility.IsNull(uSliderProgressBar))
		{
			uSliderProgressBar = transform.FindChild("mission_bar").FindChild("Progress_Bar").GetComponent<UISlider>();
		}
		
		// The bar starts full and takes the ratio only while point does not exceed the target, so
		// 3 of 10 gives 0.3 and any overshoot stays at 1.
		uSliderProgressBar.sliderValue = 1f;
		
		if(maxCount >= uQuest.point)
		{
			uSliderProgressBar.sliderValue = (float)uQuest.point / (float)maxCount;
		}
		
		
		
		
	}
	
	
	
	public void ScrollUpAnimation(float startValue, float endValue)
	{
		goScrollEffect.SetActive(true);
		uSliderProgressBar.sliderValue = startValue;
	
		StartCoroutine(ScrollAni(0.01f, endValue));
		
	}
									   
	/// <summary>
	/// Each step adds 0.001 and then restarts itself after the wait, so going from 0.2 to 0.5 takes
	/// 300 steps. The final step snaps the bar to endValue and stops the star particles from
	/// looping.
	/// </summary>
	IEnumerator ScrollAni(float time, float endValue)
	{
	 	uSliderProgressBar.sliderValue += 0.001f;
		yield return new WaitForSeconds(time);
		
		if(uSliderProgressBar.sliderValue < endValue)
		{
		   StartCoroutine(ScrollAni(time, endValue));
		}
		else
		{
		   particleStar.loop = false;
		   uSliderProgressBar.sliderValue = endValue;
		}
	}
	
	public void ClickReward()
	{
		// A blocked button state stops the whole click.
		if(!BlockCheck(null)) return;	
		
		if(null != SingletonMonoBehaviour<AudioController>.Instance) SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1.0f);

		 
		RewardPopupManager rewardPopManager = null;
		
		GameObject rewardPop = transform.FindChild("Panel_Reward_popup").gameObject;
		if(rewardPop == null)
			return;
		rewardPop.SetActive(true);
		
		rewardPopManager = rewardPop.GetComponent<RewardPopupManager>();
		if(rewardPopManager != null)
		{
			switch(rewardState)
			{
			  case REWARD_STATE.PRESENT_OFF:	
			                             rewardPopManager.ClickRewardBoxOff();
			         break;
			         
			  case REWARD_STATE.PRESENT_ON:
			                              rewardPopManager.ClickRewardBoxOn();
			          break;
			          
		    default:       //미션이나 dailylogin비활성일때
			                rewardPopManager.ClickRewardInfo();   
			          break;     
			}
			
		}
		
	}
	
}
