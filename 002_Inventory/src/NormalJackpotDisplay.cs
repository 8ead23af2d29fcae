/*
 * Turns changes in the shared jackpot letter board into a queue of animated announcement panels
 * and plays them one at a time. RefreshJackpotLetter copies the last known letter owners into
 * prevJackpotLetterDic and reloads currJackpotLetterDic from JackpotManager. It compares the two
 * and enqueues DisplayInfo entries in a fixed order: the player's gains and steals, friends' gains
 * and the player's losses, every letter held by others, the accumulated score, then the top
 * holder. StartDisplay shows the head of the queue. iTween completion callbacks then chain
 * MoveCenterComp and MoveLeftComp, and MoveLeftComp dequeues. When the queue empties,
 * RefreshJackpotLetter(false) rebuilds it, so the panels keep cycling.
 */
using SolreVel;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Needs a scene object named "JackpotDisplayPanel" with the seven named children looked up in
/// Awake; each state's panel is reused for every entry of that state.
/// </summary>
public class NormalJackpotDisplay : MonoBehaviour
{
    /// <summary>
    /// Root panel; DisplayOn and DisplayOff toggle it without touching the queue.
    /// </summary>
    private GameObject mJackpotDisplayPanel;
    /// <summary>
    /// Indexed by (int)JackpotDisplayState, so it has Max (seven) slots filled in Awake.
    /// </summary>
    private GameObject[] mJackpotDisplaySet;

    /// <summary>
    /// The panel currently tweening, or null; ResetDisplay and MoveLeftComp clear it.
    /// </summary>
    private GameObject currDisplayObj;
    /// <summary>
    /// The head entry stays queued while it animates; StartDisplay and MoveCenterComp Peek it, and
    /// only MoveLeftComp removes it.
    /// </summary>
    private Queue<DisplayInfo> displayQueue;

    /// <summary>
    /// True from StartDisplay until MoveLeftComp or ResetDisplay; DisplayOn uses it to avoid
    /// starting a second animation over a running one.
    /// </summary>
    private bool mIsMoving;
    /// <summary>
    /// Letter to owner member number as of the previous refresh; the baseline for detecting gains,
    /// steals and losses.
    /// </summary>
    private Dictionary<JackpotAlphabetType, long> prevJackpotLetterDic;
    /// <summary>
    /// Letter to owner member number as last read from JackpotManager.jackpotLetterDic.letterMap.
    /// </summary>
    private Dictionary<JackpotAlphabetType, long> currJackpotLetterDic;
    /// <summary>
    /// Distinct owner member numbers, in letterMap order, rebuilt on each refresh and used to find
    /// the top holder.
    /// </summary>
    private List<long> userList;

    /// <summary>
    /// Score already announced; SetNextAccumulatedScore shows currJackpotScore minus this, then
    /// catches it up.
    /// </summary>
    private long prevJackpotScore = 0;
    private long currJackpotScore = 0;

    /// <summary>
    /// Each value indexes both mJackpotDisplaySet and centerWaitTimes, so the order here must match
    /// those arrays; Max is only the count.
    /// </summary>
    private enum JackpotDisplayState
    {
        LetterByTheUser,
        AccumulatedScore,
        FirstUser,
        UserGetLetter,
        FriendGetLetter,
        StealLetter,
        LoseLetter,
        Max
    }

    /// <summary>
    /// One queued announcement; MemberNo is the letter's current owner and PrevMemberNo the owner
    /// it moved from (steal and lose only).
    /// </summary>
    private struct DisplayInfo
    {
        public JackpotDisplayState State;
        public JackpotAlphabetType Letter;
        public long MemberNo;
        public long PrevMemberNo;

        /// <summary>
        /// The -1 defaults and the L letter fill fields a state does not use; AccumulatedScore
        /// entries use all defaults.
        /// </summary>
        public DisplayInfo(JackpotDisplayState state, JackpotAlphabetType letter = JackpotAlphabetType.Coin_JackpotLetter_L, long memberNo = -1, long prevMemberNo = -1)
        {
            State = state;
            Letter = letter;
            MemberNo = memberNo;
            PrevMemberNo = prevMemberNo;
        }
    }

    /// <summary>
    /// Delay in seconds at the centre for each state, in enum order: LetterByTheUser 2,
    /// AccumulatedScore 3, FirstUser 3, UserGetLetter 0, FriendGetLetter 0, StealLetter 4,
    /// LoseLetter 4.
    /// </summary>
    private float[] centerWaitTimes = new float[]
    {
        2.0f,
        3.0f,
        3.0f,
        0.0f,
        0.0f,
        4.0f,
        4.0f,
    };

    private int scaleInOutCount = 0;

    /// <summary>
    /// Creates the collections before anything else runs and caches the panels; every other method
    /// assumes all seven lookups succeeded.
    /// </summary>
    void Awake()
    {
        displayQueue = new Queue<DisplayInfo>();
        userList = new List<long>();
        prevJackpotLetterDic = new Dictionary<JackpotAlphabetType, long>();
        currJackpotLetterDic = new Dictionary<JackpotAlphabetType, long>();
        mJackpotDisplaySet = new GameObject[(int)JackpotDisplayState.Max];
        // Looked up through GameUtility.FindFast with the "FastFind" tag argument, as
        // ApplyJessicaCollectionReward also does.
        mJackpotDisplayPanel = GameUtility.FindFast("JackpotDisplayPanel", "FastFind");
        mJackpotDisplaySet[(int)JackpotDisplayState.LetterByTheUser] = mJackpotDisplayPanel.transform.FindChild("LetterByTheUser").gameObject;
        mJackpotDisplaySet[(int)JackpotDisplayState.AccumulatedScore] = mJackpotDisplayPanel.transform.FindChild("AccumulatedScore").gameObject;
        mJackpotDisplaySet[(int)JackpotDisplayState.FirstUser] = mJackpotDisplayPanel.transform.FindChild("FirstUser").gameObject;
        mJackpotDisplaySet[(int)JackpotDisplayState.UserGetLetter] = mJackpotDisplayPanel.transform.FindChild("UserGetLetter").gameObject;
        mJackpotDisplaySet[(int)JackpotDisplayState.FriendGetLetter] = mJackpotDisplayPanel.transform.FindChild("FriendGetLetter").gameObject;
        mJackpotDisplaySet[(int)JackpotDisplayState.StealLetter] = mJackpotDisplayPanel.transform.FindChild("StealLetter").gameObject;
        mJackpotDisplaySet[(int)JackpotDisplayState.LoseLetter] = mJackpotDisplayPanel.transform.FindChild("LoseLetter").gameObject;
        mJackpotDisplayPanel.SetActive(true);

        // If JackpotManager has no board yet, both dictionaries start empty and scores stay 0, so
        // the first refresh treats every letter as newly taken.
        if (JackpotManager.Instance.jackpotLetterDic != null)
        {
            foreach (KeyValuePair<string, long> tmpKeyValue in JackpotManager.Instance.jackpotLetterDic.letterMap)
            {
                // letterMap keys are numeric strings; int.Parse throws on anything else, and a
                // duplicate parsed key would make Add throw.
                JackpotAlphabetType keyNo = (JackpotAlphabetType)int.Parse(tmpKeyValue.Key);
                currJackpotLetterDic.Add(keyNo, tmpKeyValue.Value);
            }

            // Starting prev and curr equal means the first AccumulatedScore panel shows no
            // increase label.
            prevJackpotScore
                = currJackpotScore
                = JackpotManager.Instance.jackpotScore;
        }
    }

    /// <summary>
    /// Runs after Awake, so the panel lookups are done before the reward sprite is checked.
    /// </summary>
    void Start()
    {
        ApplyJessicaCollectionReward();
    }

    /// <summary>
    /// Hides only the root; the queue and any running tween are left as they are.
    /// </summary>
    public void DisplayOff()
    {
        mJackpotDisplayPanel.SetActive(false);
    }

    /// <summary>
    /// Resumes the queue only when nothing is animating; with an empty queue StartDisplay returns
    /// at once.
    /// </summary>
    public void DisplayOn()
    {
        mJackpotDisplayPanel.SetActive(true);

        if (mIsMoving == false)
        {
            StartDisplay();
        }
    }

    /// <summary>
    /// True only when both maps hold the same letters with the same owners; an owner change on any
    /// letter makes it false.
    /// </summary>
    private bool IsEqualJackpotLetterDic()
    {
        if (currJackpotLetterDic.Count != prevJackpotLetterDic.Count)
        {
            return false;
        }

        foreach (KeyValuePair<JackpotAlphabetType, long> tmpKeyValue in currJackpotLetterDic)
        {
            long currValue;
            if (prevJackpotLetterDic.TryGetValue(tmpKeyValue.Key, out currValue))
            {
                if (tmpKeyValue.Value != currValue)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Reads prevJackpotLetterDic, so after a refresh it reflects the snapshot taken before the
    /// latest reload; it appends to the caller's list without clearing it.
    /// </summary>
    public void GetMyLetterList(ref List<JackpotAlphabetType> list)
    {
        foreach (KeyValuePair<JackpotAlphabetType, long> tmpKeyValue in prevJackpotLetterDic)
        {
            if (tmpKeyValue.Value == GlobalService.Instance.Player.MemberNo)
            {
                list.Add(tmpKeyValue.Key);
            }
        }
    }

    /// <summary>
    /// Closes or reorders open popups first so that popups do not open on top of each other, then
    /// routes to the player's or a friend's jackpot presentation.
    /// </summary>
    public void ShowJackpotCompletePopup(DORTERIOJackpotWinnger winner)
    {
        // 팝업이 여러갱이 여는 것 방지
        GPBaseMain.Instance.ArrangePopup(PopupName.Null);

        // The player won: only the amount is passed; for a friend the whole winner record goes on.
        if (winner.memberNo == GlobalService.Instance.Player.MemberNo)
        {
            NormalStageController.ChildInstance.gamePlay_JackpotManager.ShowJackpot(winner.jackpotAmount, false);
        }
        else
        {
            NormalStageController.ChildInstance.gamePlay_JackpotManager.ShowFriendJackpot(winner);
        }
    }

    /// <summary>
    /// Called from outside with bNew true to react to new server data, and from MoveLeftComp with
    /// false to rebuild the loop even when nothing changed.
    /// </summary>
    public void RefreshJackpotLetter(bool bNew = true)
    {
        // 이전 잭팟
        prevJackpotLetterDic.Clear();
        // The snapshot must be taken before currJackpotLetterDic is cleared below, or every letter
        // would look newly taken.
        foreach (KeyValuePair<JackpotAlphabetType, long> tmpKeyValue in currJackpotLetterDic)
        {
            prevJackpotLetterDic.Add(tmpKeyValue.Key, tmpKeyValue.Value);
        }

        currJackpotLetterDic.Clear();
        if (JackpotManager.Instance.jackpotLetterDic != null)
        {
            foreach (KeyValuePair<string, long> tmpKeyValue in JackpotManager.Instance.jackpotLetterDic.letterMap)
            {
                JackpotAlphabetType keyNo = (JackpotAlphabetType)int.Parse(tmpKeyValue.Key);
                currJackpotLetterDic.Add(keyNo, tmpKeyValue.Value);
            }
        }

        // 잭팟 스코어
        currJackpotScore = JackpotManager.Instance.jackpotScore;

        // Both early returns happen after prev, curr and the score are updated, so a skipped
        // refresh still moves the baseline forward.
        if (NormalJackpotLetterBoard.IsJackpotLetterShowCondition() == false)
        {
            return;
        }

        // 같으면 처리 안함
        if (bNew && IsEqualJackpotLetterDic())
        {
            // Nothing changed since the last refresh, so the current loop keeps running untouched.
            return;
        }

        // A finished jackpot replaces the whole sequence; the winner and gift list are cleared
        // after being handed over so the next refresh does not show them again.
        if (JackpotManager.Instance.jackpotWinner != null)
        {
            // 남은 스냅을 모두 친구한테 넣어줌
            NormalStageController.ChildInstance.gamePlay_JackpotManager.gamePlay_JackpotLetterControl.FillAllEmptyLetterToFriendColor();

            ShowJackpotCompletePopup(JackpotManager.Instance.jackpotWinner);

            if (JackpotManager.Instance.sallyGiftItemList != null)
            {
                NormalStageController.ChildInstance.gamePlay_JackpotManager.sallyGiftList.AddRange(JackpotManager.Instance.sallyGiftItemList);
            }
            JackpotManager.Instance.sallyGiftItemList = null;
            JackpotManager.Instance.jackpotWinner = null;
            return;
        }

        // Board lights are updated before the panel queue is rebuilt.
        NormalStageController.ChildInstance.gamePlay_JackpotManager.gamePlay_JackpotLetterControl.UpdateAllLetter();

        // 삭제 및 초기화
        ResetDisplay();
        // ResetDisplay has stopped any tween in progress, so clearing the queue cannot strand a
        // MoveLeftComp callback on a dequeued entry.
        displayQueue.Clear();
        userList.Clear();

        // Collects each owner once, keeping first-seen order, which later decides ties for the top
        // holder.
        if (JackpotManager.Instance.jackpotLetterDic != null)
        {
            foreach (KeyValuePair<string, long> tmpKeyValue in JackpotManager.Instance.jackpotLetterDic.letterMap)
            {
                if (userList.Contains(tmpKeyValue.Value))
                {
                    continue;
                }

                userList.Add(tmpKeyValue.Value);
            }
        }


        // 0. 내가 먹음
        foreach (KeyValuePair<JackpotAlphabetType, long> tmpKeyValue in currJackpotLetterDic)
        {
            // Step 0 looks only at letters the player now owns.
            if (tmpKeyValue.Value != GlobalService.Instance.Player.MemberNo)
            {
                continue;
            }

            // The player owns a letter someone else held before, so it is a steal; a letter the
            // player already held gives no entry.
            if (prevJackpotLetterDic.ContainsKey(tmpKeyValue.Key) && prevJackpotLetterDic[tmpKeyValue.Key] != tmpKeyValue.Value)
            {
                displayQueue.Enqueue(new DisplayInfo(JackpotDisplayState.StealLetter, tmpKeyValue.Key, tmpKeyValue.Value, prevJackpotLetterDic[tmpKeyValue.Key]));
            }
            else if (prevJackpotLetterDic.ContainsKey(tmpKeyValue.Key) == false)
            {
                displayQueue.Enqueue(new DisplayInfo(JackpotDisplayState.UserGetLetter, tmpKeyValue.Key, tmpKeyValue.Value));
            }
        }

        // 1. 친구가 먹음
        foreach (KeyValuePair<JackpotAlphabetType, long> tmpKeyValue in currJackpotLetterDic)
        {
            // Step 1 looks only at letters others now own.
            if (tmpKeyValue.Value == GlobalService.Instance.Player.MemberNo)
            {
                continue;
            }

            // A newly taken letter is a friend gain; a letter that moved from the player to a
            // friend is a loss, while friend-to-friend moves give no entry here.
            if (prevJackpotLetterDic.ContainsKey(tmpKeyValue.Key) == false)
            {
                displayQueue.Enqueue(new DisplayInfo(JackpotDisplayState.FriendGetLetter, tmpKeyValue.Key, tmpKeyValue.Value));
            }
            else if (prevJackpotLetterDic[tmpKeyValue.Key] == GlobalService.Instance.Player.MemberNo)
            {
                // PrevMemberNo is set to the player so the lose panel can show who held it.
                displayQueue.Enqueue(new DisplayInfo(JackpotDisplayState.LoseLetter, tmpKeyValue.Key, tmpKeyValue.Value, GlobalService.Instance.Player.MemberNo));
            }
        }

        // 2. 유저별 팩 표시
        for (JackpotAlphabetType state = JackpotAlphabetType.Coin_JackpotLetter_L; state <= JackpotAlphabetType.Coin_JackpotLetter_T; ++state)
        {
            // Walks the enum values from L to T in order; values with no owner, and letters the
            // player owns, get no panel.
            if (currJackpotLetterDic.ContainsKey(state) == false)
            {
                continue;
            }

            if (currJackpotLetterDic[state] == GlobalService.Instance.Player.MemberNo)
            {
                continue;
            }

            displayQueue.Enqueue(new DisplayInfo(JackpotDisplayState.LetterByTheUser, state, currJackpotLetterDic[state]));
        }

        // 3. 누적 점수 표시
        displayQueue.Enqueue(new DisplayInfo(JackpotDisplayState.AccumulatedScore));

        // 4. 최고 플레이어 표시
        long maxValue = -1;
        // The top holder must hold at least one letter, since the count starts at 0; ties keep the
        // earlier user, e.g. owners A, B, A, B, C give A and B two letters each and A wins as it
        // comes first.
        int memberNoCount = 0;
        foreach (long userInfo in userList)
        {
            int tmpCount = 0;
            foreach (KeyValuePair<JackpotAlphabetType, long> tmpKeyValue in currJackpotLetterDic)
            {
                if (tmpKeyValue.Value != userInfo)
                {
                    continue;
                }

                tmpCount++;
            }

            if (memberNoCount < tmpCount)
            {
                memberNoCount = tmpCount;
                maxValue = userInfo;
            }
        }

        // maxValue stays -1 only when no one holds a letter, so no FirstUser panel is queued then.
        if (maxValue != -1)
        {
            displayQueue.Enqueue(new DisplayInfo(JackpotDisplayState.FirstUser, JackpotAlphabetType.Coin_JackpotLetter_L, maxValue));
        }

        // With the queue built, this begins the first panel; AccumulatedScore is always queued, so
        // the queue is never empty here.
        StartDisplay();
    }

    /// <summary>
    /// Stops the tween so its oncomplete callback does not fire on a panel that is being discarded.
    /// </summary>
    private void ResetDisplay()
    {
        mIsMoving = false;

        if (null != currDisplayObj)
        {
            iTween.Stop(currDisplayObj);
            currDisplayObj.SetActive(false);
            currDisplayObj = null;
        }
    }

    /// <summary>
    /// Shows the queue head without removing it; the completion callbacks rely on Peek returning
    /// this same entry.
    /// </summary>
    private void StartDisplay()
    {
        if (displayQueue.Count == 0)
        {
            return;
        }

        // The tweens below use "islocal", so y is the panel's local position under the root.
        DisplayInfo jackpotInfo = displayQueue.Peek();

        mIsMoving = true;
        currDisplayObj = mJackpotDisplaySet[(int)jackpotInfo.State];
        currDisplayObj.SetActive(true);

        // UserGetLetter takes a single 3-second rise from 0 to y 5 and skips the centre pause,
        // going straight to MoveLeftComp.
        if (jackpotInfo.State == JackpotDisplayState.UserGetLetter)
        {
            currDisplayObj.transform.localPosition = new Vector3(0, 0, 0);
            iTween.MoveTo(currDisplayObj, iTween.Hash("y", 5, "delay", 0.2f, "time", 3.0f, "islocal", true, "oncomplete", "MoveLeftComp", "oncompletetarget", gameObject));
        }
        else
        {
            // Other states start at y -100, rise to y 5 in 1 second after a 0.2-second delay, then
            // pause in MoveCenterComp.
            currDisplayObj.transform.localPosition = new Vector3(0, -100, 0);
            iTween.MoveTo(currDisplayObj, iTween.Hash("y", 5, "delay", 0.2f, "time", 1.0f, "islocal", true, "oncomplete", "MoveCenterComp", "oncompletetarget", gameObject));
        }

        DisplayContentsSetting(jackpotInfo);
    }

    /// <summary>
    /// Called by iTween when a panel reaches the centre; waits that state's centerWaitTimes delay,
    /// then slides it to y 100.
    /// </summary>
    private void MoveCenterComp()
    {
        JackpotDisplayState state = displayQueue.Peek().State;

        // For example, a StealLetter entry pauses 4 seconds before its 1-second exit.
        iTween.MoveTo(currDisplayObj, iTween.Hash("y", 100, "time", 1.0f, "delay", centerWaitTimes[(int)state], "islocal", true, "oncomplete", "MoveLeftComp", "oncompletetarget", gameObject));

        // Steal and lose play a sound and the "Direction" animation that their SetNext methods
        // stopped and whose children they turned off.
        if (state == JackpotDisplayState.StealLetter)
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_Jackpot_Get);
            // Direction이펙트 재생
            GameUtility.FindRecursively(currDisplayObj.transform, "Direction", false).animation.Play();
        }
        else if (state == JackpotDisplayState.LoseLetter)
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_Jackpot_Lose);
            // Direction이펙트 재생
            GameUtility.FindRecursively(currDisplayObj.transform, "Direction", false).animation.Play();
        }
    }

    /// <summary>
    /// Called by iTween when a panel finishes; this is the only place an entry leaves the queue.
    /// </summary>
    private void MoveLeftComp()
    {
        mIsMoving = false;
        currDisplayObj.SetActive(false);
        currDisplayObj = null;

        displayQueue.Dequeue();

        // An empty queue triggers a rebuild with bNew false, so the sequence repeats while the
        // show condition holds.
        if (displayQueue.Count == 0)
        {
            RefreshJackpotLetter(false);
        }
        else
        {
            StartDisplay();
        }
    }

    /// <summary>
    /// Fills the panel for a letter held by someone other than the player: thumbnail, name and the
    /// letter sprite.
    /// </summary>
    private void SetNextLetterByTheUser(DisplayInfo dpInfo)
    {
        GameObject board = mJackpotDisplaySet[(int)JackpotDisplayState.LetterByTheUser];

        UITexture texture = GameUtility.FindRecursively<UITexture>(board.transform, "Texture (UserThumbnail)", false);
        texture.material = ImageURLManager.Instance.GetUserMaterial(dpInfo.MemberNo.ToString());

        UISysFontLabel3 id = GameUtility.FindRecursively<UISysFontLabel3>(board.transform, "Label (Id)", false);
        id.Text = GetUserName(dpInfo.MemberNo);

        UISprite letter = GameUtility.FindRecursively<UISprite>(board.transform, "Sprite (Letter)", false);
        letter.spriteName = GetLetterSpriteName(dpInfo.MemberNo, dpInfo.Letter);
        letter.MakePixelPerfect();
    }

    /// <summary>
    /// The friend light effect runs as a coroutine for 2.5 seconds alongside the panel.
    /// </summary>
    private void SetNextFriendGetLetter(DisplayInfo dpInfo)
    {
        // Started on this component, so it is tied to this MonoBehaviour's lifetime.
        StartCoroutine(NormalStageController.ChildInstance.gamePlay_JackpotManager.gamePlay_JackpotLightControl.FriendGetLetterLightEffect(2.5f));

        GameObject board = mJackpotDisplaySet[(int)JackpotDisplayState.FriendGetLetter];

        UISysFontLabel3 id = GameUtility.FindRecursively<UISysFontLabel3>(board.transform, "Label (Id)", false);
        id.Text = GetUserName(dpInfo.MemberNo);

        UITexture texture = GameUtility.FindRecursively<UITexture>(board.transform, "Texture (UserThumbnail)", false);
        texture.material = ImageURLManager.Instance.GetUserMaterial(dpInfo.MemberNo.ToString());

        UISprite letter = GameUtility.FindRecursively<UISprite>(board.transform, "Sprite (Letter)", false);
        letter.spriteName = GetLetterSpriteName(dpInfo.MemberNo, dpInfo.Letter);
        letter.MakePixelPerfect();
    }

    /// <summary>
    /// Only the letter sprite is set, since the owner is always the player; the user light effect
    /// is called directly here, not as a coroutine.
    /// </summary>
    private void SetNextUserGetLetter(DisplayInfo dpInfo)
    {
        GameObject board = mJackpotDisplaySet[(int)JackpotDisplayState.UserGetLetter];

        UISprite getLetter = GameUtility.FindRecursively<UISprite>(board.transform, "Sprite (Letter)", false);
        getLetter.spriteName = GetLetterSpriteName(dpInfo.MemberNo, dpInfo.Letter);
        getLetter.MakePixelPerfect();
        NormalStageController.ChildInstance.gamePlay_JackpotManager.gamePlay_JackpotLightControl.UserGetLetterLightEffect(2.5f);
    }

    /// <summary>
    /// Fills the steal panel: CurrUserThumbnail is the new owner and PrevUserThumbnail the previous
    /// one.
    /// </summary>
    private void SetNextStealLetter(DisplayInfo dpInfo)
    {
        long nextMemberNo = dpInfo.MemberNo;
        // Logs a warning when the previous owner stored in the entry differs from the one now in
        // prevJackpotLetterDic.
        long prevMemberNo = dpInfo.PrevMemberNo;

        // CS_10521
        if (prevJackpotLetterDic.ContainsKey(dpInfo.Letter) && prevJackpotLetterDic[dpInfo.Letter] != dpInfo.PrevMemberNo)
        {
            OcDebug.LogWarning(string.Format("Waning! {0} : {1}", prevJackpotLetterDic[dpInfo.Letter], dpInfo.PrevMemberNo));
        }

        GameObject board = mJackpotDisplaySet[(int)JackpotDisplayState.StealLetter];

        UITexture texture = GameUtility.FindRecursively<UITexture>(board.transform, "Texture (CurrUserThumbnail)", false);
        texture.material = ImageURLManager.Instance.GetUserMaterial(nextMemberNo.ToString());

        UITexture texture2 = GameUtility.FindRecursively<UITexture>(board.transform, "Texture (PrevUserThumbnail)", false);
        texture2.material = ImageURLManager.Instance.GetUserMaterial(prevMemberNo.ToString());

        UISprite letter = GameUtility.FindRecursively<UISprite>(board.transform, "Sprite (Letter)", false);
        // With bReverse the sprite takes the previous owner's colour: when the player steals, the
        // prefix is "sign_friend_".
        letter.spriteName = GetLetterSpriteName(nextMemberNo, dpInfo.Letter, true);
        letter.MakePixelPerfect();

        if (nextMemberNo == GlobalService.Instance.Player.MemberNo)
        {
            NormalStageController.ChildInstance.gamePlay_JackpotManager.gamePlay_JackpotLightControl.UserGetLetterLightEffect(2.5f);
        }

        // Turns off the Direction children and stops its animation so MoveCenterComp can replay it
        // from the centre.
        GameObject direction = GameUtility.FindRecursively(board.transform, "Direction", false);
        for (int tmpCount = 0; tmpCount < direction.transform.childCount; ++tmpCount)
        {
            // Direction의 SC들은 컨트롤할 필요가 없으니 전부 꺼준다
            direction.transform.GetChild(tmpCount).gameObject.SetActive(false);
        }

        // Direction 이펙트 스탑
        direction.animation.Stop();
    }

    /// <summary>
    /// Same layout as the steal panel with the thumbnails swapped: CurrUserThumbnail gets
    /// prevMemberNo and PrevUserThumbnail gets nextMemberNo.
    /// </summary>
    private void SetNextLoseLetter(DisplayInfo dpInfo)
    {
        long nextMemberNo = dpInfo.MemberNo;
        long prevMemberNo = dpInfo.PrevMemberNo;

        // CS_10521
        if (prevJackpotLetterDic.ContainsKey(dpInfo.Letter) && prevJackpotLetterDic[dpInfo.Letter] != dpInfo.PrevMemberNo)
        {
            OcDebug.LogWarning(string.Format("Waning! {0} : {1}", prevJackpotLetterDic[dpInfo.Letter], dpInfo.PrevMemberNo));
        }

        GameObject board = mJackpotDisplaySet[(int)JackpotDisplayState.LoseLetter];

        UITexture texture = GameUtility.FindRecursively<UITexture>(board.transform, "Texture (CurrUserThumbnail)", false);
        texture.material = ImageURLManager.Instance.GetUserMaterial(prevMemberNo.ToString());

        UITexture texture2 = GameUtility.FindRecursively<UITexture>(board.transform, "Texture (PrevUserThumbnail)", false);
        texture2.material = ImageURLManager.Instance.GetUserMaterial(nextMemberNo.ToString());

        UISprite letter = GameUtility.FindRecursively<UISprite>(board.transform, "Sprite (Letter)", false);
        // Reversed colour again: the new owner is a friend, so the prefix is "sign_user_".
        letter.spriteName = GetLetterSpriteName(nextMemberNo, dpInfo.Letter, true);
        letter.MakePixelPerfect();

        if (nextMemberNo == GlobalService.Instance.Player.MemberNo)
        {
            NormalStageController.ChildInstance.gamePlay_JackpotManager.gamePlay_JackpotLightControl.UserGetLetterLightEffect(2.5f);
        }

        GameObject direction = GameUtility.FindRecursively(board.transform, "Direction", false);
        for (int tmpCount = 0; tmpCount < direction.transform.childCount; ++tmpCount)
        {
            // Direction의 SC들은 컨트롤할 필요가 없으니 전부 꺼준다
            direction.transform.GetChild(tmpCount).gameObject.SetActive(false);
        }

        // Direction 이펙트 스탑
        direction.animation.Stop();
    }

    /// <summary>
    /// Builds the score row: coin sprite, total score and, only when the score grew, an increase
    /// label; these are then aligned as one group.
    /// </summary>
    private void SetNextAccumulatedScore(DisplayInfo dpInfo)
    {
        List<GameObject> lstChildObject = new List<GameObject>();
        GameObject board = mJackpotDisplaySet[(int)JackpotDisplayState.AccumulatedScore];

        #region 코인 스프라이트
        UISprite sprite = GameUtility.FindRecursively<UISprite>(board.transform, "Sprite (Coin)", false);
        #endregion

        #region 스코어
        UILabel labelScore = GameUtility.FindRecursively<UILabel>(board.transform, "Label (Score)", false);
        UILabel labelUpScore = GameUtility.FindRecursively<UILabel>(board.transform, "Label (UpScore)", false);
        labelUpScore.gameObject.SetActive(false);
        // "N0" adds group separators with no decimals, e.g. 1500 becomes "1,500" under a culture
        // that uses commas.
        labelScore.text = currJackpotScore.ToString("N0");

        lstChildObject.Add(sprite.gameObject);
        lstChildObject.Add(labelScore.gameObject);

        // For example, prev 1000 and curr 1500 shows "A500" and adds a third object to the row.
        if (currJackpotScore > prevJackpotScore)
        {
            labelUpScore.gameObject.SetActive(true);
            // The increase label is built as the literal "A" followed by the difference.
            labelUpScore.text = string.Format("A{0}", currJackpotScore - prevJackpotScore);
            lstChildObject.Add(labelUpScore.gameObject);
        }

        // CS_14393 모바일에서 잭팟 행운 숫자 겹침(이중 간격)
        // 간격 정렬
        if (lstChildObject.Count != 0)
        {
            GameUtility.SetHorizentalAlign(lstChildObject, HorizentalAlign.Center);

            // 숫자 up/down 차이가 있어 간격 별도로 띄워줌 아이스크림이랑 같은 UI라서 같은 수정 방식 사용
            GameUtility.SetOffsetLocalPosition(lstChildObject[0].transform, new Vector3(-5f, 0f, 0f));

            if (lstChildObject.Count == 3)
            {
                GameUtility.SetOffsetLocalPosition(lstChildObject[2].transform, new Vector3(10f, 0f, 0f));
            }
        }
        #endregion

        // Catching up the baseline means the next loop shows no increase unless the score changes
        // again.
        prevJackpotScore = currJackpotScore;
    }

    /// <summary>
    /// Shows the top holder's name and thumbnail; the entry's letter is unused.
    /// </summary>
    private void SetNextFirstUser(DisplayInfo dpInfo)
    {
        GameObject board = mJackpotDisplaySet[(int)JackpotDisplayState.FirstUser];

        UISysFontLabel3 id = GameUtility.FindRecursively<UISysFontLabel3>(board.transform, "Label (Id)", false);
        id.Text = GetUserName(dpInfo.MemberNo);

        UITexture texture = GameUtility.FindRecursively<UITexture>(board.transform, "Texture (UserThumbnail)", false);
        texture.material = ImageURLManager.Instance.GetUserMaterial(dpInfo.MemberNo.ToString());
    }

    /// <summary>
    /// Prefix is "sign_user_" for the player and "sign_friend_" otherwise; bReverse swaps them, and
    /// the letter name from ConvertJackpotLetter is uppercased.
    /// </summary>
    public static string GetLetterSpriteName(long memberNo, JackpotAlphabetType letterType, bool bReverse = false)
    {
        string spriteName;
        if (bReverse)
        {
            spriteName = ((memberNo != GlobalService.Instance.Player.MemberNo) ? "sign_user_" : "sign_friend_") + GameUtility.ConvertJackpotLetter(letterType).ToUpper();
        }
        else
        {
            spriteName = ((memberNo == GlobalService.Instance.Player.MemberNo) ? "sign_user_" : "sign_friend_") + GameUtility.ConvertJackpotLetter(letterType).ToUpper();
        }

        return spriteName;
    }

    /// <summary>
    /// The player's own name comes from the Player record, and everyone else's from
    /// UserDataManager.GetFriendName.
    /// </summary>
    private string GetUserName(long memberNo)
    {
        return ((memberNo != GlobalService.Instance.Player.MemberNo) ? UserDataManager.GetFriendName(memberNo) : GlobalService.Instance.Player.userName);
    }

    /// <summary>
    /// Fills the panel for the entry's state; there is no case for Max, so such an entry would
    /// leave its panel unfilled.
    /// </summary>
    private void DisplayContentsSetting(DisplayInfo dpInfo)
    {
        switch (dpInfo.State)
        {
            case JackpotDisplayState.FriendGetLetter:
                SetNextFriendGetLetter(dpInfo);
                break;
            case JackpotDisplayState.LetterByTheUser:
                SetNextLetterByTheUser(dpInfo);
                break;
            case JackpotDisplayState.UserGetLetter:
                SetNextUserGetLetter(dpInfo);
                break;
            case JackpotDisplayState.AccumulatedScore:
                SetNextAccumulatedScore(dpInfo);
                break;
            case JackpotDisplayState.StealLetter:
                SetNextStealLetter(dpInfo);
                break;
            case JackpotDisplayState.LoseLetter:
                SetNextLoseLetter(dpInfo);
                break;
            case JackpotDisplayState.FirstUser:
                SetNextFirstUser(dpInfo);
                break;
        }
    }

    /// <summary>
    /// Checks the Jessica machine's first stamp card in the player's collection.
    /// </summary>
    public void ApplyJessicaCollectionReward()
    {
        // Until that card is rewarded the reward sprite is left as it is; this method never hides
        // it.
        if (false == GlobalService.Instance.Collection.MachineDic[GameID.Jessica].GetStampCard(0).IsRewarded)
        {
            return;
        }

        var obj = GameUtility.FindFast("U_JackpotCountSet", "FastFind");
        GameUtility.FindRecursively(obj, "Sprite (JessicaReward)", false).SetActive(true);
    }
}
