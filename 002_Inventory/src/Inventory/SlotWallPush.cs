/*
 * Runs a slot item that uses the wall gimmick and the push bar together. StartAction sets two
 * flags, plays the wall with the item's cool time and applies the push bar special. Gimmick events
 * that arrive while a flag is set show spark effects. The effect objects are found by name under
 * GamePlayScene in OnStart.
 */
namespace Inventory {
	using System.Collections;
	using UnityEngine;

	public class SlotWallPush : SlotBaseItem {
		private GameObject dozerBarEffect;
		private GameObject wallEffect;
		/// <summary>
		/// Set by StartAction and cleared by the wall's use-end event. Every wall arrival in
		/// between blinks the wall effect.
		/// </summary>
		private bool isWallUsing = false;
		/// <summary>
		/// Set by StartAction and cleared on the first pull, so the dozer bar blinks at most once
		/// per action.
		/// </summary>
		private bool isPushUsing = false;

		public SlotWallPush() {

		}

		protected override void OnStart() {
			base.OnStart();

			// The lookups assume GamePlayScene and both effect objects exist when the slot starts.
			GameObject gamePlayScene = GameObject.Find("GamePlayScene");
			dozerBarEffect = GameUtility.FindRecursively(gamePlayScene.transform, "RareItemDozerbar");
			wallEffect = GameUtility.FindRecursively(gamePlayScene.transform, "RareItemThreeSetWall");

			GPBaseMain.Instance.gamePlay_PushBar.AddEventPull(new GimmickPushBar.EventFunction(PullUseStartEvent));
			GPBaseMain.Instance.gamePlay_Wall.AddEventItemUseEnd(new GimmickWall.EventFunction(WallEndEvent));
			GPBaseMain.Instance.gamePlay_Wall.AddEventWallArrive(new GimmickWall.EventFunction(WallArriveEvent));
			GPBaseMain.Instance.gamePlay_Wall.AddEventItem(SetState_UsingUpdate);
		}

		void OnDestroy() {
			GPBaseMain.Instance.gamePlay_PushBar.RemoveEventPull(new GimmickPushBar.EventFunction(PullUseStartEvent));
			GPBaseMain.Instance.gamePlay_Wall.RemoveEventItemUseEnd(new GimmickWall.EventFunction(WallEndEvent));
			GPBaseMain.Instance.gamePlay_Wall.RemoveEventWallArrive(new GimmickWall.EventFunction(WallArriveEvent));
			GPBaseMain.Instance.gamePlay_Wall.RemoveEventItem(SetState_UsingUpdate);
		}

		public override void StartAction() {
			isWallUsing = true;
			isPushUsing = true;
			GPBaseMain.Instance.gamePlay_Wall.Play(GetCoolTime(itemType));
			GPBaseMain.Instance.gamePlay_PushBar.SetRareLongPushBrownSpecial(1f);
		}

		public override void Load(float loadRatio) {
			base.Load(loadRatio);

			GPBaseMain.Instance.gamePlay_Wall.Load(GetCoolTime(itemType), loadRatio);
		}

		/// <summary>
		/// One cycle: the effect is on for 1 s, then off for 1 s.
		/// </summary>
		private IEnumerator WallSparkBlink() {
			float blinkTime = 1f;
			int blinkCount = 1;
			for (int i = 0; i < blinkCount; i++) {
				wallEffect.SetActive(true);
				yield return new WaitForSeconds(blinkTime);

				wallEffect.SetActive(false);
				yield return new WaitForSeconds(blinkTime);
			}
		}

		private IEnumerator DozerBarSparkBlink() {
			float blinkTime = 0.1f;
			int blinkCount = 2;
			// The loop uses <= with blinkCount 2, so i takes the values 0, 1 and 2. That gives
			// three on/off cycles of 0.1 s each, 0.6 s in all.
			for (int i = 0; i <= blinkCount; i++) {
				dozerBarEffect.SetActive(true);
				yield return new WaitForSeconds(blinkTime);

				dozerBarEffect.SetActive(false);
				yield return new WaitForSeconds(blinkTime);
			}
		}

		private void WallEndEvent() {
			isWallUsing = false;
		}

		private void WallArriveEvent() {
			if (isWallUsing == false) {
				return;
			}

			// The coroutines are started by name, so they can be stopped by that name too.
			StartCoroutine("WallSparkBlink");
		}

		private void PullUseStartEvent() {
			if (isPushUsing == false) {
				return;
			}

			StartCoroutine("DozerBarSparkBlink");
			isPushUsing = false;
		}
	}
}
