/*
 * Runs a leaderboard page whose rows come from an EnhancedScroller that calls back into this
 * component as its delegate. Awake finds the scroller and scrollbar children, hooks the callbacks
 * and hides both until ReloadData first shows them. Row count, sizes and cell prefabs all follow
 * TLeaderBoard_Datas.Instance.Total_CC: a title row, then either a no-data row or one row for
 * entry 1 followed by rows covering two entries each.
 */
using UnityEngine;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

public class TLeaderBoard_Page : MonoBehaviour, IEnhancedScrollerDelegate
{
	#region Variable

	EnhancedScroller Scroller;
	Scrollbar Scrollbar;

	public TLeaderBoard.TTitle_CellView Title_CellView_Prefab;
	public TLeaderBoard.TNoneData_CellView NoneData_CellView_Prefab;
	public TLeaderBoard.TIndex0_CellView Index0_CellView_Prefab;
	public TLeaderBoard.TIndex1_CellView Index1_CellView_Prefab;

	#endregion

	#region Unity Event

	void Awake()
	{
		Scroller = THelper.GetChild_Component<EnhancedScroller> (gameObject, "Scroller");
		Scroller.Delegate = this;
		Scroller.cellViewVisibilityChanged = CellViewVisibilityChanged;
		Scroller.scrollerScrolled = ScrollerScrolled;
		Scrollbar = THelper.GetChild_Component<Scrollbar> (gameObject, "Scrollbar");

		// Both stay hidden until ReloadData turns them on.
		Scroller.gameObject.SetActive (false);
		Scrollbar.gameObject.SetActive (false);
	}

	void Start()
	{
		RectTransform _rt = gameObject.GetComponent<RectTransform> ();
		_rt.anchoredPosition = Vector2.zero;
	}

	void Update()
	{

	}

	#endregion

	#region Function

	public void Show()
	{
		gameObject.SetActive (true);
	}

	public void Hiden()
	{
		gameObject.SetActive (false);
	}

	public void ReloadData( bool _init)
	{
		// The position is read before reloading so a plain refresh can restore it afterwards.
		float _sp = Scroller.ScrollPosition;

		Scroller.gameObject.SetActive (true);
		Scrollbar.gameObject.SetActive (true);

		Scroller.ReloadData ();

		if( _init)
		{
			Scroller.JumpToDataIndex (0);
		}
		else
		{
			Scroller.ScrollPosition = _sp;
		}
	}

	#endregion

	#region EnhancedUI.EnhancedScroller.IEnhancedScrollerDelegate

	/// <param name="scroller"> : The EnhancedScroller that is requesting the data size.</param>
	/// <returns>The number of cells that the EnhancedScroller will display.</returns>
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		// Total_CC of 0 or 1 gives 2 cells; Total_CC of 6 gives ceil(5/2) + 2 = 5 cells: title,
		// entry 1 and three paired rows.
		int _total_cc = TLeaderBoard_Datas.Instance.Total_CC;

		if (_total_cc <= 1)
			return 2;
		else
			return Mathf.CeilToInt((_total_cc - 1) / 2.0f) + 2;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		// This check runs before the index check, so with no entries the title row is also sized
		// 580.
		if (TLeaderBoard_Datas.Instance.Total_CC == 0) {
			return 580.0f;
		}

		if (dataIndex == 0)
		{
			return 280.0f;
		}
		else 
		{
			return 256.0f;
		}
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// The title test comes first, so row 0 is the title even when there is no data.
		if (dataIndex == 0)
		{
			TLeaderBoard.TTitle_CellView _cell = scroller.GetCellView (Title_CellView_Prefab) as TLeaderBoard.TTitle_CellView;
			_cell.name = "Title_CellView";
			_cell.SetData ();

			return _cell;
		}
		else if (TLeaderBoard_Datas.Instance.Total_CC == 0) 
		{
			TLeaderBoard.TNoneData_CellView _cell = scroller.GetCellView (NoneData_CellView_Prefab) as TLeaderBoard.TNoneData_CellView;
			_cell.name = "TNoneData_CellView";
			return _cell;
		}
		else 
		{
			if (dataIndex == 1) {
				TLeaderBoard.TIndex0_CellView _cell = scroller.GetCellView (Index0_CellView_Prefab) as TLeaderBoard.TIndex0_CellView;
				_cell.SetData (1);
				_cell.name = "Index0_CellView";
				return _cell;
			} else {
				TLeaderBoard.TIndex1_CellView _cell = scroller.GetCellView (Index1_CellView_Prefab) as TLeaderBoard.TIndex1_CellView;
				// Paired rows start at (dataIndex - 2) * 2 + 2, so dataIndex 2 gives 2 and
				// dataIndex 3 gives 4.
				_cell.SetData ((dataIndex - 2) * 2 + 2);
				_cell.name = "Index1_CellView" + ((dataIndex - 2) * 2 + 1);
				return _cell;
			}
		}
	}

	private void CellViewVisibilityChanged(EnhancedScrollerCellView cellView)
	{
		// by default it is empty
	}

	private void ScrollerScrolled(EnhancedScroller scroller, Vector2 val, float scrollPosition)
	{
	}

	#endregion
}
