/*
 * Per-promotion display record: its id, skip days, notice end time, last view time and a one-time
 * flag.
 */
using UnityEngine;
using System;

public class PromotionView
{
    public long promotionId;
    public int skipDay;
    public DateTime endNoticeTime;
    public DateTime viewTime;
    public bool oneTimeView;
}
