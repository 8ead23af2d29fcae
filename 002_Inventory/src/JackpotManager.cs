/*
 * Holds jackpot state in a lazily created singleton: amount, letter dictionary, last winner, gift
 * item list, and a count of wins by the local player. Two request methods call the server. A
 * server-checking status shows a network error popup whose callback disconnects; other errors
 * return without invoking finish. On success, RequestJackpotStatus updates only the amount and
 * letters, while RequestGetJackpot replaces every field through ApplyJackpotData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JackpotManager
{
    private static JackpotManager instance = null;
    public long jackpotScore = 0;
    public DORTERIOJackpotWinnger jackpotWinner ;
    public DORTERIOJackpotLetterDic jackpotLetterDic = null;
    public int WinJackpotCount = 0;
    public List<ItemData> sallyGiftItemList;

    private JackpotManager()
    {

    }

    public static JackpotManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new JackpotManager();
            }
            return instance;
        }
    }

    public void ApplyJackpotData(long score, DORTERIOJackpotLetterDic dic, DORTERIOJackpotWinnger winner, List<ItemData> sallyGiftList = null)
    {
        jackpotScore = score;
        jackpotLetterDic = dic;
        jackpotWinner = winner;
        // sallyGiftList defaults to null, so a caller that omits it clears the previous gift list.
        sallyGiftItemList = sallyGiftList;

        // Counts across calls and is never reset here; for example, two applied results naming the
        // local member give 2.
        if (GameUtility.IsNotNull(jackpotWinner) && jackpotWinner.memberNo == GlobalService.Instance.Player.MemberNo)
        {
            ++WinJackpotCount;
        }
    }

    public void RequestJackpotStatus(Action finish)
    {
        DORTERIOJackpotStatus.Request((ResJackpotStatus res) =>
        {
            if (res.dozerResult.IsEqual(ServerStatus.Code.CheckingServerStatus))
            {
                PopUpManager.ShowNetworkErrorPopup(() =>
                {
                    AppEnvironment.Instance.Disconnected(false, ServerStatus.Domain.NetworkError);

                }, ServerStatus.Domain.NetworkError);

                return;
            }

            if (res.dozerResult.IsError())
            {
                return;
            }

            jackpotScore = res.jackpotAmount;
            jackpotLetterDic = res.jackpotLetter;
            GameUtility.CallSafeDelegate(finish);
        });
    }

    public void RequestGetJackpot(Action finish)
    {
        DORTERIOGetJackpot.Request((ResGetJackpot res) =>
        {
            // This result is checked before the server-status code, so a missing jackpot letter
            // returns quietly with no popup and without invoking finish.
            if (res.dozerResult.IsNotFoundJackpotLetter())
            {
                return;
            }

            if (res.dozerResult.IsEqual(ServerStatus.Code.CheckingServerStatus))
            {
                PopUpManager.ShowNetworkErrorPopup(() =>
                {
                    AppEnvironment.Instance.Disconnected(false, ServerStatus.Domain.NetworkError);

                }, ServerStatus.Domain.NetworkError);

                return;
            }

            if (res.dozerResult.IsError())
            {
                return;
            }

            ApplyJackpotData(res.jackpotAmount, res.jackpotLetter, res.winner, res.sallyGiftDropList);
            
            GameUtility.CallSafeDelegate(finish);
        });
    }


}
