using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Describes one widget in the row; backDistance is the gap added after this widget and before the
/// next one.
/// </summary>
[System.Serializable]
public class WidgetInfo
{
	[SerializeField]
	public UIWidget widget;
    [SerializeField]
    public int backDistance = 0;

	public WidgetInfo(){}
}

public class UIAlignManager : MonoBehaviour {

	#region Fields/Properties
	
	public enum PivotHol{
		Left,Center,Right
	}
    /// <summary>
    /// Widgets are placed left to right in array order.
    /// </summary>
    [SerializeField]
    public WidgetInfo[] WigetInfos;//children of this ui

    /// <summary>
    /// Sets whether this object's x position is the left edge, the center or the right edge of the
    /// row.
    /// </summary>
    [SerializeField] 
    public PivotHol pivotHol;//pivot location of this panel

    private static Dictionary<string, int> pv;

    protected bool mChanged = true;

	
	#endregion

	#region Methods

	/// <summary>
	/// Set the children's position.
	/// </summary>
	public void SetAlign(){
        Transform trans = transform;
        Vector3 startPos = Vector3.zero;
		//Calculate the entire width 
		float totalWith = 0;
        // With no array, no widget is moved.
        if (WigetInfos == null)
        {
            return;
        }
        // The total counts every entry's width plus its gap, including the last entry's gap.
        for (int i = 0; i < WigetInfos.Length; i++)
        {
			totalWith += GetWidgetWidth(i);
            totalWith += WigetInfos[i].backDistance;
		}
		//depend on pivot location to calculate the start position of the first child
        switch (pivotHol)
        {
            // For example, at x 0 with widths 100 and 50 and gaps of 10 each, the total is 170, so
            // the row starts at -85 and the second widget lands at -85 + 100 + 10 = 25.
            case PivotHol.Center:
			startPos = trans.localPosition;
			startPos = new Vector3 (startPos.x - (totalWith / 2f), startPos.y, startPos.z);
                break;
            case PivotHol.Right:
			startPos = trans.localPosition;
			startPos = new Vector3 (startPos.x - totalWith, startPos.y, startPos.z);
                break;
            case PivotHol.Left:
			startPos = trans.localPosition;
                break;
            default:
                break;
        }
		Vector3 localPos = Vector3.zero;
		float currPos = 0;
        for (int i = 0; i < WigetInfos.Length; i++)
        {
			// A null entry ends the loop, so the widgets after it keep their old positions.
			if(WigetInfos[i] == null || WigetInfos[i].widget == null){
				break;
			}
            localPos = WigetInfos[i].widget.transform.localPosition;
			// Only x changes; each widget keeps its own y and z.
			currPos = startPos.x;
			if (i > 0) {

				currPos += GetWidgetWidth(i - 1);

                currPos += WigetInfos[i - 1].backDistance;
			}
            WigetInfos[i].widget.transform.localPosition = new Vector3 (currPos, localPos.y, localPos.z);
			// startPos now holds this widget's position, so the next widget is placed relative to
			// it.
			startPos = WigetInfos[i].widget.transform.localPosition;
		}
    }
	#region private method
	//Return the width of i-th widget in WigetInfos
	private float GetWidgetWidth(int i){
		float width = 0;
		if (WigetInfos [i] == null || WigetInfos [i].widget == null) {
				return 0;
		}
		// This matches the exact runtime type name, so subclasses and other widget types measure
		// 0.
		switch (WigetInfos [i].widget.GetType().ToString()) {
			case "UISprite":
			width = WigetInfos[i].widget.cachedTransform.localScale.x;
			return width;
			case "UILabel":
				UILabel lbl = (UILabel)WigetInfos [i].widget;
			width = lbl.relativeSize.x * lbl.cachedTransform.localScale.x;
			return width;
			case "UISysFontLabel3":
				UISysFontLabel3 lbl2 = (UISysFontLabel3)WigetInfos [i].widget;
			width = lbl2.relativeSize.x * lbl2.FontSize;
			return width;
			default: 
			return 0;
		}
	}
	#endregion

	/// <summary>
	/// Adjusts the widget.
	/// </summary>
	public void AdjustWidget()
    {
		// The true argument includes inactive children. The array is rebuilt in hierarchy order,
		// and every gap is reset to 0.
		UIWidget[] widgets = transform.GetComponentsInChildren<UIWidget> (true);
		WigetInfos = new WidgetInfo[widgets.Length];
		for (int i=0;i<widgets.Length;i++)
        {
            WigetInfos[i] = new WidgetInfo();
            WigetInfos[i].widget = widgets[i];
        }
	}
	#endregion
	// Use this for initialization
	void Start () {
        // Alignment runs once here, so any later change needs another call to SetAlign.
        SetAlign();
	}
}
