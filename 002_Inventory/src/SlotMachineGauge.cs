/*
 * Shows a point count from 0 to 10 as a row of slot objects and a marker. The first Point slots
 * are active and the rest hidden, and the marker shifts right by a fixed step per point. OnAwake
 * looks up the marker and the ten slots; Load, Increase and Decrease change the count and redraw
 * it through SetGauge.
 */
using UnityEngine;

public class SlotMachineGauge : MonoBehaviour
{
    /// <summary>
    /// Marker step on x per point, in world units. For example, 4 points place it 0.24 right of its
    /// start.
    /// </summary>
    private float mSlotCountPosXGab = 0.06f;
    private GameObject[] slotCount;
    private Vector3 markingBeginPosition;

    protected GameObject markingObj;
    protected int gaugePoint;
    protected int maxPoint;

    public int Point
    {
        get { return gaugePoint; }
    }
    public int MaxPoint
    {
        get { return maxPoint; }
    }

    void Awake()
    {
        OnAwake();
    }

    protected virtual void OnAwake()
    {
        markingObj = GameUtility.FindRecursively(gameObject, "Marking", false);
        markingBeginPosition = markingObj.transform.position;

        // The ten slot names are built from a two-digit number after Roulette_Slot0, so i 0 finds
        // Roulette_Slot001 and i 9 finds Roulette_Slot010.
        this.maxPoint = 10;
        slotCount = new GameObject[this.maxPoint];

        for (int i = 0; i < this.maxPoint; i++)
            slotCount[i] = GameUtility.FindRecursively(gameObject, string.Format("Roulette_Slot0{0:00}", i + 1), false);
    }

    public void Load(int point)
    {
        // Takes the value as given, while Increase and Decrease clamp it to 0 through maxPoint.
        this.gaugePoint = point;
        SetGauge();
    }

    public virtual void Increase()
    {
        gaugePoint = Mathf.Min(gaugePoint + 1, this.maxPoint);
        SetGauge();
    }

    public virtual void Decrease()
    {
        gaugePoint = Mathf.Max(gaugePoint - 1, 0);
        SetGauge();
    }

    public void SetGauge()
    {
        for (int i = 0; i < gaugePoint; i++)
        {
            slotCount[i].SetActive(true);
        }

        for (int i = gaugePoint; i < slotCount.Length; i++)
        {
            slotCount[i].SetActive(false);
        }

        MoveToRightSlotPointerPos();
    }

    private void MoveToRightSlotPointerPos()
    {
        var pos = markingBeginPosition;
        pos.x += mSlotCountPosXGab * gaugePoint;
        markingObj.transform.position = pos;
    }

    public virtual bool IsEmpty()
    {
        return gaugePoint <= 0;
    }
}
