/*
 * Runs a slot item backed by the shared wall gimmick. Its progress events feed
 * SetState_UsingUpdate from OnStart until OnDestroy, and StartAction and Load pass the item's cool
 * time to the wall.
 */
namespace Inventory {
	using UnityEngine;

	public class SlotWall : SlotBaseItem {
		public SlotWall() {

		}

		protected override void OnStart() {
			base.OnStart();

			GPBaseMain.Instance.gamePlay_Wall.AddEventItem(SetState_UsingUpdate);
		}

		void OnDestroy() {
			GPBaseMain.Instance.gamePlay_Wall.RemoveEventItem(SetState_UsingUpdate);
		}

		public override void StartAction() {
			GPBaseMain.Instance.gamePlay_Wall.Play(GetCoolTime(itemType));
		}

		public override void Load(float loadRatio) {
			base.Load(loadRatio);

			GPBaseMain.Instance.gamePlay_Wall.Load(GetCoolTime(itemType), loadRatio);
		}

		protected override void SetState_BlinkExit() {
			SetBlink(false);

			base.SetState_BlinkExit();
		}

		/// <summary>
		/// Enters the using state and turns blinking on; SetState_BlinkExit turns it off later.
		/// </summary>
		public void SetWallItemReady() {
			SetState_UsingEnter();
			SetBlink(true);
		}
	}
}
