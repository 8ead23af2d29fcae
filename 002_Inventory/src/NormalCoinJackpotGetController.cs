/*
 * Sends jackpot letter requests to the server one at a time and holds the results until their
 * popups close. PushGetJackpot queues a request and sends it only when nothing else is waiting.
 * Each response callback removes the head and sends the next one, so requests go out in order. A
 * successful response first closes any open letter popup and applies all held results, then holds
 * its own result and opens a popup. That popup's close callback applies the held result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NormalCoinJackpotGetController : JackpotLetterGetController {
    /// <summary>
    /// Holds one server response together with its letter until it is applied.
    /// </summary>
    private struct JackpotResponseQueue {
        public SolreVel.JackpotAlphabetType letter;
        public long jackpotAmount;
        public DORTERIOJackpotWinnger winner;
        public DORTERIOJackpotLetterDic jackpotLetter;
    }

    private Queue<JackpotResponseQueue> responseQueue;
	private Queue<JackpotRequestQueue> requestQueue;

    void Awake() {
        responseQueue = new Queue<JackpotResponseQueue>();
		requestQueue = new Queue<JackpotRequestQueue>();
    }
     
    /// <summary>
    /// Applies every held response in arrival order.
    /// </summary>
    private void Clear() {
        while(responseQueue.Count > 0) {
            PopJackpotData();
        }
    }

    /// <summary>
    /// Applies the amount, letters and winner, then marks the letter as obtained by the user and
    /// refreshes the letter display.
    /// </summary>
    private void PopJackpotData() {
        JackpotResponseQueue data = responseQueue.Dequeue();
        JackpotManager.Instance.ApplyJackpotData(data.jackpotAmount, data.jackpotLetter, data.winner, null);
        OcDebug.LogDebug(string.Format("Pop {0}! Letter Count = {1}", data.letter, responseQueue.Count.ToString()));
        NormalStageController.ChildInstance.gamePlay_JackpotManager.gamePlay_JackpotLetterControl.SetUserGetLetter(data.letter);
        NormalStageController.ChildInstance.gamePlay_JackpotManager.gamePlay_JackpotDisplay.RefreshJackpotLetter(true);
    }

    public override void ArrangePopup() {
        base.ArrangePopup();
        LazyPopupManager.Instance.Close(SolreVel.PopupName.JackpotLetterGetPopup, false);
        Clear();
    }

	public override void PushGetJackpot(long key, SolreVel.JackpotAlphabetType letterId) {
		base.PushGetJackpot(key, letterId);

		JackpotRequestQueue queue = new JackpotRequestQueue();
		queue.itemKey = key;
		queue.letter = letterId;
		requestQueue.Enqueue(queue);

		// A count of 1 means the queue was empty, so no request is in flight. Otherwise the
		// running callback chain reaches this entry later.
		if (requestQueue.Count == 1) {
			TryRequestJackpotLetter();
		}
	}

	private void TryRequestJackpotLetter() {
		if (requestQueue.Count == 0) {
			return;
		}

		// Peek keeps the entry queued until its response arrives, which keeps the count test above
		// in step.
		JackpotRequestQueue queueData = requestQueue.Peek();
		DORTERIOGetJackpot.Request(queueData.itemKey, (int)queueData.letter, res => {
			if (GameUtility.IsNullOrInactive(this)) {
				return;
			}

			requestQueue.Dequeue();
			// Any error, including a letter already taken, opens no popup but still calls
			// TryRequestJackpotLetter, so later entries are sent in turn.
			if (res.dozerResult.IsNotFoundJackpotLetter()) {
				// 해당하는 uk가 없다는것은 이전에 다 획득된 데이타라는 의미임.
				// 이런 경우에는 아무런 팝업도 띄우지 않고 있다가 다음 탭의 결과를 기다림.
				TryRequestJackpotLetter();
				return;
			} else if (res.dozerResult.IsError()) {
				TryRequestJackpotLetter();
				return;
			}

            // Earlier results are applied, and their popup closed, before this result is queued
            // and shown.
            ArrangePopup();

			JackpotResponseQueue jackpotResponseQueue = new JackpotResponseQueue();
			jackpotResponseQueue.jackpotAmount = res.jackpotAmount;
			jackpotResponseQueue.jackpotLetter = res.jackpotLetter;
			jackpotResponseQueue.winner = res.winner;
			jackpotResponseQueue.letter = queueData.letter;
		
			responseQueue.Enqueue(jackpotResponseQueue);
			OcDebug.LogDebug(string.Format("Push {0}! Letter Count = {1}", jackpotResponseQueue.letter, responseQueue.Count.ToString()));

			if (GameUtility.IsNotNull(res.sallyGiftDropList)) {
				//sally_gift drop 확률 상승
				NormalStageController.ChildInstance.gamePlay_JackpotManager.sallyGiftList.AddRange(res.sallyGiftDropList);
			}

			// The close callback applies the result queued just above.
			JackpotLetterGetPopup popup = LazyPopupManager.Instance.Open<JackpotLetterGetPopup>(SolreVel.PopupName.JackpotLetterGetPopup, () => {
				PopJackpotData();
			});

			popup.OpenManual(jackpotResponseQueue.letter, NormalStageController.ChildInstance.gamePlay_JackpotManager);

			TryRequestJackpotLetter();
		});

		// The timer is reset each time a request is sent.
		NormalStageController.ChildInstance.gamePlay_JackpotManager.ResetJackpotTimer();
	}
}
