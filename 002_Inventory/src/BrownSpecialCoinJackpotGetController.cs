/*
 * Turns crown letters caught in the centre into server-confirmed letters, one request at a time.
 * PushGetJackpot adds to requestQueue and starts a request only when the queue was empty. Each
 * reply removes the head and sends the next, so requests go out strictly in order. A successful
 * reply closes any open letter popup, flushes older results and queues the new one. It then opens
 * a popup whose close applies that result to BrownSpecialStageService and the letter board.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BrownSpecialCoinJackpotGetController : JackpotLetterGetController
{
    /// <summary>
    /// Confirmed replies waiting for their popup to close; PopJackpotData consumes them in arrival
    /// order.
    /// </summary>
    Queue<ResGetJackpotLetterByBrownSpecial> responseQueue;
    /// <summary>
    /// Letters waiting for, or currently in, a server request; the head stays queued until its
    /// reply arrives, which the Count == 1 check relies on.
    /// </summary>
    Queue<JackpotRequestQueue> requestQueue;

    void Awake()
    {
        responseQueue = new Queue<ResGetJackpotLetterByBrownSpecial>();
        requestQueue = new Queue<JackpotRequestQueue>();
    }

    /// <summary>
    /// 드롭으로 인해 잭팩 문자를 득하였을 경우 호출
    /// 서버로 부터 받아와 고유키를 통해 서버에서 해당 문자를 갖고 있나 체크한후 처리함 
    /// </summary>
    public override void PushGetJackpot(long key, SolreVel.JackpotAlphabetType letterId)
    {
        base.PushGetJackpot(key, letterId);
        JackpotRequestQueue request = new JackpotRequestQueue();
        request.itemKey = key;
        request.letter = letterId;
        requestQueue.Enqueue(request);

        //중복 요청 방지
        if (requestQueue.Count == 1)
        {
            // Count is 1 only when no request was in flight; otherwise the pending reply's
            // callback will reach this entry in turn.
            TryRequestJackpotLetter();
        }
    }

    void TryRequestJackpotLetter()
    {
        if (requestQueue.Count == 0)
        {
            return;
        }

        // Peek instead of Dequeue keeps the entry at the head while its request is outstanding.
        JackpotRequestQueue queueData = requestQueue.Peek();

        DORTERIOGetJackpotLetterByBrownSpecial.Request(queueData.itemKey, (int)queueData.letter, delegate (ResGetJackpotLetterByBrownSpecial res)
        {
            // If this component is destroyed or inactive, the reply is dropped before Dequeue and
            // the chain stops.
            if (GameUtility.IsNullOrInactive(this))
            {
                return;
            }

            //요청한게 들어왔기 때문에 요청 큐에서 제거
            requestQueue.Dequeue();

            // Not-found and error replies are skipped: no popup is shown and the next queued
            // request is sent.
            if (res.dozerResult.IsNotFoundJackpotLetter())
            {
                TryRequestJackpotLetter();
                return;
            }

            //문자 획득 에러처리
            if (res.dozerResult.IsError())
            {
                TryRequestJackpotLetter();
                return;
            }

            // Closing the previous popup and draining responseQueue first means earlier results
            // are applied before the new one is queued.
            ArrangePopup();
            // Tags the reply with the letter that was requested, which PopJackpotData later hands
            // to the board.
            res.getLetterId = queueData.letter;
            responseQueue.Enqueue(res);
            OcDebug.LogDebug(string.Format("Push {0}! Letter Count = {1}", queueData.letter, responseQueue.Count.ToString()));

			JackpotLetterGetPopup popup = LazyPopupManager.Instance.Open<JackpotLetterGetPopup>(SolreVel.PopupName.JackpotLetterGetPopup, () => {
                PopJackpotData();
            });
            popup.OpenManual(res.getLetterId, BrownSpecialStageController.Instance.jackpotLetterBoard);

            // The next request goes out while this popup is still open.
            TryRequestJackpotLetter();
        });
    }

    void PopJackpotData()
    {
        // Applies the oldest reply; Queue.Dequeue throws InvalidOperationException on an empty
        // queue, so each call must match an enqueued reply.
        ResGetJackpotLetterByBrownSpecial res = responseQueue.Dequeue();
        OcDebug.LogDebug(string.Format("Pop {0}! Letter Count = {1}", res.getLetterId, responseQueue.Count.ToString()));

        BrownSpecialStageService.Instance.SetResponseJackpotLetter(res);

        //획득한 잭팩 문자 수집
        BrownSpecialJackpotLetterBoard letterBoard = GameUtility.FindFast("JackpotLetterBoard", "FastFind").GetComponent<BrownSpecialJackpotLetterBoard>();
        letterBoard.PushGetLetter(res.getLetterId);
    }

    public override void ArrangePopup()
    {
        LazyPopupManager.Instance.Close(SolreVel.PopupName.JackpotLetterGetPopup);
        Clear();
    }

    private void Clear()
    {
        // Applies every remaining reply in order until responseQueue is empty.
        while (responseQueue.Count > 0)
        {
            PopJackpotData();
        }
    }
}
