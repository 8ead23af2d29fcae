/*
 * Applies slot-machine outcomes during the stage: each buff or debuff opens the center popup with
 * a matching image and then changes coins, the push bar, the shaker, the rail or the spawned
 * monsters. Buffs are chosen by coin type and debuffs by DebuffType; every debuff shares the same
 * angry popup image and sound. The rail double-speed debuff runs as a timed coroutine that turns
 * its UI, particles and material animation on and later restores them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SallySpecialBuffController : MonoBehaviour
{
	public enum DebuffType
	{
		Null,
		Guard,
		RailX2,
		Healing,
		Jump
	}

	private GameObject _railX2UIObject;
	private GameObject _railX2ParticleObject;

	private void Awake()
	{
		// The double-speed indicators start hidden and the rail's material animation is turned off
		// until RailSpeedUpCoroutine enables them.
		_railX2UIObject = GameUtility.FindFast("RailX2");
		_railX2UIObject.SetActive(false);

		_railX2ParticleObject = GameUtility.FindRecursively(SallySpecialStageController.Instance.railController.gameObject, "E_Railx2");
		_railX2ParticleObject.SetActive(false);
		SallySpecialStageController.Instance.railController.SetMaterialAnimation(false);
	}

	public void ActiveBuff(SolreVel.CoinType coinType)
	{
		// The popup is opened before the switch, so a coin type with no case still opens it but
		// never calls OpenManual or applies an effect.
		var slotPopup = LazyPopupManager.Instance.Open<SallySpecialCenterPopup>(SolreVel.PopupName.SlotMachineWinPopup);
		
		switch (coinType)
		{
			case SolreVel.CoinType.O_Coin_LongCoin:
				slotPopup.OpenManual (SallySpecialCenterPopup.ImageType.SlotLong);
				GPBaseMain.Instance.dozerPlate.ChangeCoinsState (SolreVel.CoinState.Long, 5);
				break;

			case SolreVel.CoinType.O_Coin_BigCoin:
				slotPopup.OpenManual (SallySpecialCenterPopup.ImageType.SlotBig);
				GPBaseMain.Instance.dozerPlate.ChangeCoinsState (SolreVel.CoinState.Big, 7);
				break;

			case SolreVel.CoinType.O_Coin_CoinShower25:
				slotPopup.OpenManual (SallySpecialCenterPopup.ImageType.Slot25);
				GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.SlotMachineCoin, 25, 0);
				break;

			case SolreVel.CoinType.O_Coin_CoinShower50:
				slotPopup.OpenManual (SallySpecialCenterPopup.ImageType.Slot50);
				GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.SlotMachineCoin, 50, 0);
				break;

			case SolreVel.CoinType.O_Coin_SpeedPush:
				slotPopup.OpenManual (SallySpecialCenterPopup.ImageType.SlotSpeedPush);
				GPBaseMain.Instance.gamePlay_PushBar.SetLongPushSallySpecial (0.7f, 0f);
				break;

			case SolreVel.CoinType.O_Coin_Shake:
				slotPopup.OpenManual (SallySpecialCenterPopup.ImageType.SlotShake);
				GPBaseMain.Instance.gamePlay_Shaker.Shake (98f);
				break;

			case SolreVel.CoinType.O_Coin_Burst:
				SoundDefine.Play (SoundDefine.SoundId.UI_Buff_Burst);
				slotPopup.OpenManual (SallySpecialCenterPopup.ImageType.SlotBurst);
				SetBurst ();
				break;
		}
	}

	private void SetBurst()
	{
		var regenedMonsterList = SallySpecialStageController.Instance.railController.RegenController.RegenedMonsterList;
		var burstTargetList = new List<GameObject>();
		// Visible targets are gathered into a separate list first, so the damage pass doesn't walk
		// the regen list itself.
		for (var i = 0; i < regenedMonsterList.Count; ++i)
		{
			var monster = regenedMonsterList[i].GetComponent<SallySpecialMonsterBehaviour>();
			if (monster != null && monster.TestFrustum())
			{
				burstTargetList.Add(regenedMonsterList[i]);
			}
		}

		for (var i = 0; i < burstTargetList.Count; ++i)
		{
			// Deals one point of damage (passed as -1) to every monster that was on screen.
			burstTargetList[i].GetComponent<SallySpecialMonsterBehaviour>().SetDamage(-1, burstTargetList[i].transform.position);
		}
	}

	public void ActiveDebuff(DebuffType debuffType)
	{
		// The angry-popup image and debuff sound play for every debuff type, including Null, which
		// changes nothing else.
		var slotPopup = LazyPopupManager.Instance.Open<SallySpecialCenterPopup>(SolreVel.PopupName.SlotMachineWinPopup);
		slotPopup.OpenManual (SallySpecialCenterPopup.ImageType.SlotAnglySally);
		SoundDefine.Play (SoundDefine.SoundId.UI_Debuff_Base);
		
		switch (debuffType)
		{
			case DebuffType.Guard:
				ShowGuard();
				break;
			
			case DebuffType.Healing:
				ShowHeal();
				break;

			case DebuffType.RailX2:
				ShowSpeedUpRail();
				break;

			case DebuffType.Jump:
				ShowJump();
				break;
		}
	}

	public void ShowGuard()
	{
		var regenedMonsterList = SallySpecialStageController.Instance.railController.RegenController.RegenedMonsterList;
		for (var i = 0; i < regenedMonsterList.Count; ++i)
		{
			// Only objects with a SallySpecialMonster component are affected; any others in the
			// list are skipped.
			var monster = regenedMonsterList[i].GetComponent<SallySpecialMonster>();
			if (monster != null)
			{
				monster.SetGuard();
			}
		}
	}

	public void ShowSpeedUpRail()
	{
		StartCoroutine(RailSpeedUpCoroutine());
	}

	private IEnumerator RailSpeedUpCoroutine()
	{
		_railX2UIObject.SetActive(true);
		_railX2ParticleObject.SetActive(true);
		SallySpecialStageController.Instance.railController.SetMaterialAnimation(true);
		// Doubles rail speed for 8 scaled seconds, then sets the rate back to 1 and hides the
		// indicators.
		SallySpecialStageController.Instance.railController.SetRailSpeedRate(2f);

		yield return new WaitForSeconds(8);

		SallySpecialStageController.Instance.railController.SetMaterialAnimation(false);
		SallySpecialStageController.Instance.railController.SetRailSpeedRate(1f);
		_railX2UIObject.SetActive(false);
		_railX2ParticleObject.SetActive(false);
	}

	public void ShowHeal()
	{
		var regenedMonsterList = SallySpecialStageController.Instance.railController.RegenController.RegenedMonsterList;
		for (var i = 0; i < regenedMonsterList.Count; ++i)
		{
			var monster = regenedMonsterList[i].GetComponent<SallySpecialMonsterBehaviour>();
			// Heals one point only on monsters that pass the frustum test.
			if (monster != null && monster.TestFrustum())
			{
				monster.IncreaseHp(1);
			}
		}
	}

	public void ShowJump()
	{
		var regenedMonsterList = SallySpecialStageController.Instance.railController.RegenController.RegenedMonsterList;
		for (var i = 0; i < regenedMonsterList.Count; ++i)
		{
			var monster = regenedMonsterList[i].GetComponent<SallySpecialMonster>();
			if (monster != null)
			{
				// Every SallySpecialMonster in the list gets SetContinuousJump(5), whether or not
				// it is on screen.
				monster.SetContinuousJump(5);
			}
		}
	}
}
