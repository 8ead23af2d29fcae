/*
 * Runs a slot item that drives the magnet-choice gimmick held by GPBaseMain. OnStart subscribes
 * UpdateChoice to the gimmick's progress events and OnDestroy unsubscribes it. StartAction plays
 * the gimmick and Load restores it, both using the cool time for itemType. Each lookup skips its
 * call when the gimmick is missing.
 */
namespace Inventory {
	using UnityEngine;

	public class SlotMagnetChoice : SlotBaseItem {
		public SlotMagnetChoice() {

		}

		protected override void OnStart() {
			base.OnStart();

			GimmickMagnetChoice gimmick = GPBaseMain.Instance.GetGimmick<GimmickMagnetChoice>(SolreVel.GimmickType.MagnetChoice);
			if (gimmick != null) {
				gimmick.AddEventItem(UpdateChoice);
			}
		}

		void OnDestroy() {
			GimmickMagnetChoice gimmick = GPBaseMain.Instance.GetGimmick<GimmickMagnetChoice>(SolreVel.GimmickType.MagnetChoice);
			if (gimmick != null) {
				gimmick.RemoveEventItem(UpdateChoice);
			}
		}

		/// <summary>
		/// Only a ratio of 1 or more has any effect. Such a ratio ends the blink, marks the slot as
		/// used and started, and then forwards the ratio to SetState_UsingUpdate.
		/// </summary>
		void UpdateChoice(float ratio) {
			if (ratio >= 1) {
				SetState_BlinkExit();
				slotState.used = true;
				slotState.started = true;

				SetState_UsingUpdate(ratio);
			}
		}

		public override bool Use() {
			// Blinking starts here, and the SetState_BlinkExit override below turns it off again.
			SetBlink(true);
			return base.Use();
		}

		public override void StartAction() {
			GimmickMagnetChoice gimmick = GPBaseMain.Instance.GetGimmick<GimmickMagnetChoice>(SolreVel.GimmickType.MagnetChoice);
			if (gimmick != null) {
				gimmick.Play(GetCoolTime(itemType));
			}
		}

		public override void Load(float loadRatio) {
			base.Load(loadRatio);

			GimmickMagnetChoice gimmick = GPBaseMain.Instance.GetGimmick<GimmickMagnetChoice>(SolreVel.GimmickType.MagnetChoice);
			if (gimmick != null) {
				gimmick.Load(GetCoolTime(itemType), loadRatio);
			}
		}

		protected override void SetState_BlinkExit() {
			SetBlink(false);

			base.SetState_BlinkExit();
		}
	}
}
