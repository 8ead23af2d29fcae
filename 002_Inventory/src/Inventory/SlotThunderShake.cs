/*
 * Runs a slot item whose action calls the shared shaker with 100, waits one second in a coroutine,
 * and then ends the cool-time gauge.
 */
namespace Inventory {
	using System.Collections;
	using UnityEngine;

	public class SlotThunderShake : SlotBaseItem {
		public SlotThunderShake() {

		}

	    public override void StartAction()
	    {
            StartCoroutine(EndCoroutine());
		}

		public override void Load(float loadRatio) {
			base.Load(loadRatio);
		}

		private IEnumerator EndCoroutine() {
			GPBaseMain.Instance.gamePlay_Shaker.Shake(100);
			yield return new WaitForSeconds(1f);
			EndCooltimeGauge();
		}
	}
}
