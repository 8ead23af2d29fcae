/*
 * Scrolls a long list through a small, fixed set of cell objects on an NGUI draggable panel.
 * RefreshItem sizes that set to the cells that fit the clip area plus ExtraItemCount plus one,
 * parks them inactive in reusedCellQueue, and lays them out. After that, whenever the panel moves,
 * RepositionFast sends cells that have left the widened clip area back to the queue. It then
 * reuses them for the indices next to the first and last active cells. Active cells stay in
 * tableViewCellList sorted by index, and onUpdateItem fills each cell with its index's data
 * whenever the cell is placed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OCSpeedDraggablePanel : UIDraggablePanel
{
	/// <summary>
	/// Receives a reused cell together with the list index it now shows, so the handler has to
	/// rebind the whole cell, which may still hold another index's content.
	/// </summary>
	public delegate void OnUpdateListItem(GameObject item, int index);
	public delegate void OnUpdateVisibleIndexRange(int beginIndex, int endIndex);

	// callback
	public OnUpdateListItem onUpdateItem;
	public OnUpdateVisibleIndexRange onUpateVisibleIndexRange;

	// ui component
	public GameObject ItemPrefab;
	public int ItemCount;
	/// <summary>
	/// Each RepositionFast call adds at most one cell at each end, so these spare cells and the
	/// wider clip area they produce keep a fast drag from showing gaps.
	/// </summary>
	public int ExtraItemCount;	// Be used when dragging( EX :Fast Speed )

	private int visibleItemCount;
	/// <summary>
	/// Active cells ordered by index; RepositionFast reads the first and last entries to find the
	/// neighbouring indices to fill next.
	/// </summary>
	private List<Transform> tableViewCellList = new List<Transform>();

	[SerializeField] UIGrid grid;

	private float cellWidth;
	private float cellHeight;
	
	// 미리 등록해둔 list
	private Queue<Transform> reusedCellQueue = new Queue<Transform>();
	
	// 재활용된 list
	private int reusedItemCount = 0;

	// table view clip size
	private Vector2 clipSize;
	/// <summary>
	/// Clip size widened along the scroll axis by ExtraItemCount cells; InClippingSize tests
	/// against this instead of the real clip size.
	/// </summary>
	private Vector2 extraClipSize;

	enum DequePushType
	{
		Front,
		Back
	}

	// draggable bounds 
	public override Bounds bounds
	{
		// Covers all ItemCount cells rather than only the instantiated ones, so the panel can be
		// dragged over the whole list. Cell 0 is centred on the grid origin, so the box centre is
		// shifted by half a cell: 10 cells 100 wide give a 1000-wide box centred at x 450,
		// spanning -50 to 950. Vertical lists mirror this downward. The result is cached until
		// mCalculatedBounds is cleared.
		get
		{
			if (!mCalculatedBounds && grid != null)
			{
				mCalculatedBounds = true;

				if (grid.arrangement == UIGrid.Arrangement.Horizontal)
				{
					float gridFullWidth = ItemCount * grid.cellWidth;
					Vector3 minCenter = new Vector3((gridFullWidth - grid.cellWidth) * 0.5f, 0, 0) + grid.transform.localPosition; 

					mBounds = new Bounds(minCenter, new Vector3(gridFullWidth, grid.cellHeight, 0f));
				}
				else if (grid.arrangement == UIGrid.Arrangement.Vertical)
				{
					float gridFullHeight = ItemCount * grid.cellHeight;
					Vector3 minCenter = new Vector3(0, (grid.cellHeight - gridFullHeight) * 0.5f, 0) + grid.transform.localPosition;

					mBounds = new Bounds(minCenter, new Vector3(grid.cellWidth, gridFullHeight, 0f));
				}
			}
			return mBounds;
		}
	}

	public override void Start()
	{
		if (grid == null)
		{
			grid = this.gameObject.GetComponentInChildren<UIGrid>();
		}			
		// Cells are placed by index through ConvertIndexToPosition, so the grid's own
		// repositioning is switched off.
		grid.repositionEnable = false;

		base.Start();

		// Outside play mode no cells are built.
		if (Application.isPlaying == false)
		{
			return;
		}

		RefreshItem();
	}

	public void RefreshItem()
	{
		cellWidth = grid.cellWidth;
		cellHeight = grid.cellHeight;

		// calculate table view cell size
		if (mPanel == null)
		{
			mPanel = this.GetComponent<UIPanel>();
		}

		Vector4 clipRange = mPanel.clipRange;
		clipSize = new Vector2(clipRange.z, clipRange.w);

		if (grid.arrangement == UIGrid.Arrangement.Horizontal)
		{
			// Half of the extra length goes on each side: a 400-high clip with 100-high cells and
			// ExtraItemCount 2 gives 600, one spare cell above and one below.
			extraClipSize = new Vector2(clipSize.x + ExtraItemCount * cellWidth, clipSize.y);
		}
		else if (grid.arrangement == UIGrid.Arrangement.Vertical)
		{
			extraClipSize = new Vector2(clipSize.x, clipSize.y + ExtraItemCount * cellHeight);
		}

		reusedItemCount = 0;
		if (grid.arrangement == UIGrid.Arrangement.Vertical)
		{
			visibleItemCount = Mathf.CeilToInt(clipSize.y / cellHeight);
		}
		else
		{
			visibleItemCount = Mathf.CeilToInt(clipSize.x / cellWidth);
		}			

		// With the numbers above, ceil(400 / 100) = 4 visible, so 4 + 2 + 1 = 7 cells, but never
		// more than ItemCount.
		reusedItemCount = Mathf.Min(visibleItemCount + this.ExtraItemCount + 1, ItemCount);
		
		// 리스트에 남아있던 item들을 재활용 list에 전부 넣는다
		foreach (Transform item in tableViewCellList)
		{
			item.gameObject.SetActive(false);				
			reusedCellQueue.Enqueue(item);
		}
		tableViewCellList.Clear();

		// Only the shortfall is instantiated; cells from an earlier refresh are reused, and a
		// queue already larger than needed is left as is.
		for (int index = this.reusedCellQueue.Count; index < this.reusedItemCount; ++index)
		{
			GameObject item = (GameObject)NGUITools.AddChild(this.grid.gameObject, ItemPrefab);
			
			UIDragPanelContents uidragPanelContents = item.GetComponent<UIDragPanelContents>();
			if (null != uidragPanelContents)
			{
				// Lets a drag that starts on a cell scroll this panel.
				uidragPanelContents.draggablePanel = this;
			}
			item.SetActive(false);
			reusedCellQueue.Enqueue(item.transform);
		}

		// add items
		RepositionFast();
	}

	void Update()
	{
        // mShouldMove comes from the base panel; while it is set, cells are recycled every frame.
        if (mShouldMove)
		{
			RepositionFast();
		}
	}

	/// remove all table view cell from draggable panel
	public void RemoveAllList()
	{
		// Only forgets the cells; the objects are neither deactivated nor destroyed, so the next
		// RefreshItem instantiates a full new set.
		reusedCellQueue.Clear();
		tableViewCellList.Clear();
	}

	void RepositionFast()
	{
		bool forceReposition = false;
		
		// 클리핑 되서 보이지 않는거는 queue로 이동
		foreach (Transform item in tableViewCellList)
		{
			// Cells whose rectangle no longer touches the widened clip area are parked; the list
			// itself is pruned after the loop instead of while iterating it.
			if (!InClippingSize(item.localPosition))
			{
				reusedCellQueue.Enqueue(item);
				item.gameObject.SetActive(false);
				forceReposition = true;
			}
		}

		// reusedCellQueue에 있는 것은 리스트에서 제거
		// remove queue item from cell list
		tableViewCellList.RemoveAll(go => reusedCellQueue.Contains(go));


		// 지금 보이는 대부분 영역 앞뒤로 앞으로
		if (reusedCellQueue.Count > 0 && tableViewCellList.Count > 0)
		{
			// Tries one index before the first active cell and one after the last. Because of ||,
			// the back end is tried only when nothing was pushed at the front in this call.
			int tailIndex = ConvertPositionToIndex(tableViewCellList[0].localPosition) - 1;
			int headIndex = ConvertPositionToIndex(tableViewCellList [tableViewCellList.Count - 1].localPosition) + 1;

			forceReposition = PushCellInTableView(DequePushType.Front, tailIndex) ||
				PushCellInTableView(DequePushType.Back, headIndex);
		}
		else
		{
            // 최초 생성시에는 무조건 생성해서 보여줌
			// refresh and push index item
			Vector3 contentPanelCenter = -(mTrans.localPosition + grid.transform.localPosition);
			// Used on first layout, or whenever no cell is active or none is free.
			// contentPanelCenter is the content coordinate at the panel origin, and filling starts
			// one index before it without a clip test. Pushes stop having any effect once the
			// queue is empty, so at most the pooled count is placed. Example: vertical, origin at
			// y -350, cells 100 high, floor(3.5) = 3, so filling starts at index 2.
			for (var index = Mathf.Max(0, ConvertPositionToIndex(contentPanelCenter) - 1); index < this.ItemCount; ++index)
			{
				PushCellInTableView(DequePushType.Back, index, false);
			}
			// 모든 아이템 갱신
			forceReposition = true;
		}

		if (onUpateVisibleIndexRange != null)
		{
			// Panel 중앙 값
			Vector3 contentPanelCenter = -(mTrans.localPosition + grid.transform.localPosition);
			// Panel 가운데의 인덱스( grid 포지션 )
			int centerIndex = Mathf.Max(0, ConvertPositionToIndex(contentPanelCenter) - 1);			

			int beginIndex = centerIndex;
			// Example: begin 2 with 4 visible and 5 items gives end min(6, 4) = 4.
			int endIndex = Mathf.Min(beginIndex + this.visibleItemCount, this.ItemCount - 1);

			onUpateVisibleIndexRange(beginIndex, endIndex);
		}

		if (forceReposition)
		{
			// reposition panel and clipping items
			mPanel.SetCulled();
		}
	}

	/// <summary>
	/// Takes a cell from the queue, places it at index, and appends it for Back or prepends it for
	/// Front, so tableViewCellList stays sorted. Returns false without side effects in three cases:
	/// the index is past the end for Back or negative for Front; inClip is set and the cell would
	/// lie outside the widened clip area; or no cell is free.
	/// </summary>
	private bool PushCellInTableView(DequePushType type, int index, bool inClip = true)
	{
		// 음수 방지
		if (type == DequePushType.Back && index >= this.ItemCount)
		{
			return false;
		}
		else if (type == DequePushType.Front && index < 0)
		{
			return false;
		}

		// 클리핑 범위 안에 있는지 체크하자
		Vector3 cellPosition = ConvertIndexToPosition(index);

		if (inClip && InClippingSize(cellPosition) == false)
		{
			return false;
		}
        
		// 재활용 리스트가 비었으면?
		if (reusedCellQueue.Count == 0)
		{
			return false;
		}

		// 재활용 리스트에 있는 아이템을 꺼낸다.
		Transform cell = reusedCellQueue.Dequeue();

		// activate
		cell.gameObject.SetActive(true);

		// insert
		if (type == DequePushType.Back)
		{
			tableViewCellList.Add(cell);
		}
		if (type == DequePushType.Front)
		{
			tableViewCellList.Insert(0, cell);
		}

		// update item position
		cell.localPosition = cellPosition;

		// update cell
		if (GameUtility.IsNullOrInactive(cell.gameObject) == false)
		{
			// Runs after the cell is moved, so the handler sees the final position, and only when
			// GameUtility.IsNullOrInactive reports false.
			onUpdateItem(cell.gameObject, index);
		}

		return true;
	}

	/// <summary>
	/// Moves a grid-space cell position into the panel's parent space and checks whether the cell's
	/// rectangle overlaps the widened clip rectangle centred on the clip offset; touching counts as
	/// inside. Example: with half height 300, a 100-high cell centred 350 below the clip centre has
	/// its top edge at -300, which is not below -300, so it is still inside.
	/// </summary>
	bool InClippingSize(Vector3 pos)
	{
		Vector4 clipRange = mPanel.clipRange;

		Vector2 clipCenter = new Vector2(mTrans.localPosition.x + clipRange.x, 
			mTrans.localPosition.y + clipRange.y);

		Vector3 clipPos = pos + ( mTrans.localPosition + grid.transform.localPosition);

		Vector2 leftBottom = new Vector2(clipPos.x - this.cellWidth * 0.5f, clipPos.y - this.cellHeight * 0.5f) - clipCenter;
		Vector2 rightTop = new Vector2(clipPos.x + this.cellWidth * 0.5f, clipPos.y + this.cellHeight * 0.5f) - clipCenter;

		float halfClipX = this.extraClipSize.x * 0.5f;
		float halfClipY = this.extraClipSize.y * 0.5f;

		bool result = (rightTop.x < -halfClipX || leftBottom.x > halfClipX || rightTop.y < -halfClipY
			|| leftBottom.y > halfClipY) == false;

		return result;
	}

	/// <summary>
	/// Index 0 sits at the grid origin; columns go right by cellWidth and rows go down by
	/// cellHeight. Any other arrangement maps every index to zero.
	/// </summary>
	private Vector3 ConvertIndexToPosition(int index)
	{
		Vector3 position = Vector3.zero;

		if (grid.arrangement == UIGrid.Arrangement.Horizontal)
		{
			position = new Vector3(this.cellWidth * index, -this.cellHeight * 0, 0);			
		}
		else if (grid.arrangement == UIGrid.Arrangement.Vertical)
		{
			position = new Vector3(this.cellWidth * 0, -this.cellHeight * index, 0);
		}

		return position;
	}

	/// <summary>
	/// Inverse of ConvertIndexToPosition, with flooring: y -250 with 100-high cells gives
	/// floor(2.5) = 2. Positions before the origin give negative indices, which PushCellInTableView
	/// rejects for Front pushes.
	/// </summary>
	private int ConvertPositionToIndex(Vector3 pos)
	{
		int index = 0;

		if(grid.arrangement == UIGrid.Arrangement.Horizontal)
		{
			index = Mathf.FloorToInt(pos.x / this.cellWidth);
		}
		else if(grid.arrangement == UIGrid.Arrangement.Vertical)
		{
			index = Mathf.FloorToInt(pos.y / -this.cellHeight);
		}

		return index;
	}
}
