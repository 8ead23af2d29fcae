/*
 * Static front for audio playback: every play, stop and query path first checks that an
 * AudioController singleton exists and returns quietly (false for IsPlaying) when it does not.
 * Sound ids reach AudioController as enum names, so each SoundId name and each voice name built by
 * GetCharacterVoice must match an audio entry there. Initialize stores the AudioRoot object, and
 * Play, PlayVoice and PlayMusic reparent the audio objects they start under it when it was found.
 */
using System;
using UnityEngine;

public static class SoundDefine
{
    /// <summary>
    /// Only the member names matter to playback, since they are passed on through ToString;
    /// renaming a member changes which sound it plays.
    /// </summary>
    public enum SoundId {
		
		// -------------------
		// BGM
		// -------------------
		
		BGM_Lobby,
		BGM_Collection,
	    BGM_Brown,
	    BGM_Moon,
	    BGM_Cony,
	    BGM_James,
	    BGM_Jessica,
	    BGM_Sky,
	    BGM_Spin_1,
	    BGM_Spin_2,
	    BGM_Gamble,
	    BGM_Jackpot,
	    BGM_FeverWall,
	    BGM_Tutorial,
		BGM_StoryAlbum01,
	    BGM_Leonard,
        BGM_BrownSpecial,
        BGM_BrownSpecial_JackpotWin,
        BGM_BrownSpecial_Drop_Jackpot_Coin,
		BGM_SallySpecial,
		BGM_SallySpecial_Boss,
		BGM_SallySpecial_SkillCancel,
	    
		
		// -------------------
		// SE
		// -------------------
		
		UI_100Coin,
		UI_100_CoinShower,
		UI_BCoin_Drop,
		UI_Box_Drop,
		UI_BT_Normal,
		UI_BT_Cancel,
		UI_BT_Play,
		UI_BT_Collect,
		UI_BT_Tap,
		UI_BT_Sell,
		UI_BT_RareItem,
		UI_Gacha_Shake,
		UI_Gacha_Parts,
		UI_Capsule_Drop,
		UI_Capsule_Open,
		UI_Carrot_Slide,
		UI_Carrot,
		UI_Chain,
		UI_Chance_Choice,
		UI_Chance_Result,
		UI_Coin_Drop,
		UI_Coin_Get,
		UI_Coin_Long,
		UI_Coin_Nothing,
		UI_Coin_Shower,
		UI_Coin_Spend,
		UI_Coll_Get,
		UI_Countdown_1,
		UI_Countdown_2,
		UI_Dozer_Open,
		UI_Event,
		UI_Fade_In,
		UI_Flowerpot,
		UI_Fly_Item,
		UI_Gamble_Chioce,
		UI_Gamble_Result,
		UI_HoleIn,
		UI_Item_Choice,
		UI_Item_BigBasket,
		UI_Item_SmallBasket,
		UI_Jackpot_Fanfare,
		UI_Jackpot_Friend,
		UI_Jackpot_Get,
		UI_Jackpot_Lose,
		UI_Jewel_Drop,
		UI_Jewel_Turn,
		UI_Jewel_Wing,
		UI_Jewel,
		UI_Jewel2,
		UI_LevelUp,
		UI_Long_Push,
		UI_Magnet_Drop,
		UI_Magnet_Elec,
		UI_Mbomb_Bad,
		UI_Obstacle,
		UI_OneTime,
		UI_PlateUp,
		UI_Popup,
		UI_Push,
		UI_SCoin_Drop,
		UI_Slot_Coin_Increase,
		UI_Slot_Get,
		UI_Slot_Perfect,
		UI_Slot_Tight,
		UI_Slot,
		UI_Spin_Result,
		UI_Spin_Turn,
		UI_Stamp,
		UI_Slot_Gauge_Fever,
		UI_Ticket_Drop,
		UI_Thunder_Shake,
		UI_Tutorial_Reward,
		UI_Up_1,
		UI_Up_2,
		UI_Warning,
		UI_Water,
        UI_Boss_Appear,
        UI_Boss_Coin,
        UI_Boss_Jump,
        UI_Boss_Skill,
        UI_Buff_Burst,
        UI_Debuff_Base,
        UI_Freezing,
        UI_Guard,
        UI_Gun_Shoot,
        UI_Monster_Hit,
        UI_Monster_Jump,
        UI_PowerUp,
        UI_Sally_Play,
        UI_LazerGun,
		
		// -------------------
		// VO
		// -------------------
		
		VO_SallySpecial_Boss_Attack,
		VO_SallySpecial_Boss_Kill,
		VO_SallySpecial_Mob_Giggling,
		VO_SallySpecial_Mob_Scream,
		VO_SallySpecial_Sally_Alive,
		VO_SallySpecial_Sally_Bad,
		VO_SallySpecial_Play,
	}

    /// <summary>
    /// For games other than Brown these names are appended to VO_{game}_, so they must match the
    /// voice entry names.
    /// </summary>
    public enum VoiceType {

        Bad = 0,
        Combo1,
        Combo2,
        Combo3,
        Combo4,
        Good,
        Jackpot,
        Play,
        Spin,
        Wow,
        Chance
    };

	/// <summary>
	/// Null until Initialize finds DontDestroy_Set/AudioRoot; while it is null, sounds still play
	/// but are not reparented.
	/// </summary>
	static GameObject rootObject = null;
	
	
	/// <summary>
	/// 현재 캐릭터의 음성 이름을 받음
	/// </summary>
	/// <returns>The character voice.</returns>
	/// <param name="type">Type.</param>
	public static string GetCharacterVoice(VoiceType type) {
        
		string voiceFile = string.Empty;
		
		// 드라우니 인 경우
		if(GlobalService.Instance.BaseGameId == SolreVel.GameID.Brown) {
	
			switch(type) {
				
				case VoiceType.Combo1:
				case VoiceType.Combo2:
				case VoiceType.Combo3:
				case VoiceType.Combo4:
				case VoiceType.Play:			// Good 로
				case VoiceType.Good:
				case VoiceType.Jackpot:
				case VoiceType.Spin:			// Good 로
				case VoiceType.Wow:
					
					voiceFile = string.Format("VO_{0}_Good", GlobalService.Instance.BaseGameId.ToString());
					break;
					
				case VoiceType.Chance:
					
					voiceFile = string.Format("VO_{0}_Chance", GlobalService.Instance.BaseGameId.ToString());
					break;
					
				case VoiceType.Bad:
					
					voiceFile = string.Format("VO_{0}_Bad", GlobalService.Instance.BaseGameId.ToString());
					break;
			}
		}
		else {
			
			voiceFile = string.Format("VO_{0}_{1}", GlobalService.Instance.BaseGameId.ToString(), type.ToString());
		}
		
		// voiceFile is used as a format string; since it is built only from enum names it holds no
		// braces, so this returns it unchanged.
		return string.Format(voiceFile, GlobalService.Instance.BaseGameId.ToString());
	}


    /// <summary>
    /// 사운드 컴퍼넌트 생성 기능
    /// </summary>
    public static void Initialize()
    {
		// GameObject.Find returns null when the path is missing, which only turns off reparenting
		// and the volume setting in Play.
		rootObject = GameObject.Find("DontDestroy_Set/AudioRoot");
    }

    /// <summary>
    /// SE 재생 함수
    /// </summary>
    /// <param name="audioId">Audio identifier.</param>
    /// <param name="volume">Volume.</param>
    public static void Play(SoundId audioId, float volume = 1.0f) {
		
        if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == false) {
            return;
        }
		
        AudioObject audioObject = AudioController.Play(audioId.ToString()); 

        // Volume is applied only together with reparenting, so until Initialize finds the root the
        // volume argument is ignored.
        if ((audioObject != null) && (rootObject != null)) {
			
			audioObject.volume = volume;
            audioObject.transform.parent = rootObject.transform;			
        }
    }

    public static void PlayVoice(VoiceType type) {
        // Voices are skipped for SallySpecial only in this overload; calling the overload with a
        // delay directly bypasses the check.
        if (GlobalService.Instance.CurrentGameId == SolreVel.GameID.SallySpecial) {
            return;
        }
        
		PlayVoice(type, 0.0f);
	}

    public static void PlayVoice(VoiceType type, float delay) {
		
        if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == false) {
            return;
        }
		
        string voiceFile = GetCharacterVoice(type);
		
        // A voice that is already playing is not started again, so rapid calls do not overlap the
        // same line.
        if (! AudioController.IsPlaying(voiceFile)) {

            AudioObject audioObject = AudioController.Play(voiceFile, 1.0f, delay, 0.0f);

            if ((audioObject != null) && (rootObject != null)) {
                audioObject.transform.parent = rootObject.transform;
            }
        }
    }

    public static void PlayGameBGM() {
		
        if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == false) {
            return;
        }
		
        // Game BGM is chosen only in game mode; game ids without a case below do not call
        // PlayMusic.
        if (AppEnvironment.Instance.IsGameMode() == false) {
            return;
        }
		
        switch (GlobalService.Instance.CurrentGameId) {
            case SolreVel.GameID.Brown:
                PlayMusic(SoundId.BGM_Brown);
                break;
            case SolreVel.GameID.Moon:
                PlayMusic(SoundId.BGM_Moon);
                break;
            case SolreVel.GameID.Cony:
                PlayMusic(SoundId.BGM_Cony);
                break;
            case SolreVel.GameID.James:
                PlayMusic(SoundId.BGM_James);
                break;
            case SolreVel.GameID.Jessica:
                PlayMusic(SoundId.BGM_Jessica);
                break;
            case SolreVel.GameID.Leonard:
                PlayMusic(SoundId.BGM_Leonard);
                break;
            case SolreVel.GameID.BrownSpecial:
                PlayMusic(SoundId.BGM_BrownSpecial);
                break;
        }
    }

    /// <summary>
    /// BGM 재생 함수
    /// </summary>
    /// <param name="audioId">Audio identifier.</param>
    public static void PlayMusic(SoundId audioId) {
		
		// null
        if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == false) {
            return;
        }
		
		// 이미 재생중이면 쿨
        if (IsPlaying(audioId)) {
            return;
        }

        AudioObject audioObject = AudioController.PlayMusic(audioId.ToString()); 

        if ((audioObject != null) && (rootObject != null)) {
            audioObject.transform.parent = rootObject.transform;
        }
    }

    /// <summary>
    /// SoundId 로 사운드 재생 유무 확인
    /// </summary>
    /// <returns><c>true</c> if this instance is playing the specified audio identifier; otherwise, <c>false</c>.</returns>
    /// <param name="audioId">Audio identifier.</param>
    public static bool IsPlaying(SoundId audioId) {
		
        if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == false) {
            return false;
        }

        return AudioController.IsPlaying(audioId.ToString());
    }

    /// <summary>
    /// 사운드파일 이름으로 재생 유무 확인
    /// </summary>
    /// <returns><c>true</c> if the specified audioId is playing; otherwise, <c>false</c>.</returns>
    /// <param name="audioId">Audio identifier.</param>
    public static bool IsPlaying(string audioId) {
		
        if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == false) {
            return false;
        }

        return AudioController.IsPlaying(audioId);
    }

	/// <summary>
	/// 선택한 사운드 스톱
	/// </summary>
	/// <param name="audioId">Audio identifier.</param>
    public static void Stop(SoundId audioId) {
		
        if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == false) {
            return;
        }
		
        AudioController.Stop(audioId.ToString());
    }	

    /// <summary>
    /// 뮤직재생중이면 스톱
    /// </summary>
    public static void StopMusic() {
		
        if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == false) {
            return;
        }
		
        AudioController.StopMusic();
    } 

	/// <summary>
	/// 재생중인 사운드 스톱
	/// </summary>
	public static void AllStop() {
		
        if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == false) {
            return;
        }
		
		AudioController.StopAll();
	}
}
