/*
 * Data for one contest: its run dates, id, mode, round count, reward item lists per medal tier,
 * join flag, and a link to the preceding contest's details.
 */
using System;
using System.Collections.Generic;

public class BrownContestDetailInfo
{
	public DateTime startDate; //開催開始日
	public DateTime endDate; //開催終了日
	public long contestId; //大会ID
	public BrownContestType contestType; //モードタイプ
	public int contestCnt; //大会回数
	public RewardInfo rewardInfoGold; 
	public RewardInfo rewardInfoSilver; 
	public RewardInfo rewardInfoBronze; 
	public bool joinYn; //参加可能

	public BrownContestDetailInfo preContestDetailInfo;//リワード処理用

	public class RewardInfo
	{
		public List<ItemData> rewardItems; //報酬アイテム.
	}
}
