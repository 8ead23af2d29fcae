// Stand-in for NGUI's UIDragPanelContents: marks an item whose drags move its draggable panel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}
