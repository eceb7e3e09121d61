// Stand-in for the EnhancedScroller plugin (EnhancedUI.EnhancedScroller): a list that asks its delegate
// for one cell view per data index, recycling cell views by prefab. No virtualisation: every cell is built.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
	public interface IEnhancedScrollerDelegate
	{
		int GetNumberOfCells(EnhancedScroller scroller);
		float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
		EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
	}

	public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);
	public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);

	public class EnhancedScrollerCellView : MonoBehaviour
	{
		public int dataIndex;
		internal EnhancedScrollerCellView FPrefab;
	}

	public class EnhancedScroller : MonoBehaviour
	{
		public CellViewVisibilityChangedDelegate cellViewVisibilityChanged;
		public ScrollerScrolledDelegate scrollerScrolled;

		public IEnhancedScrollerDelegate Delegate { get; set; }

		private readonly List<EnhancedScrollerCellView> FActive = new List<EnhancedScrollerCellView>();
		private readonly List<EnhancedScrollerCellView> FRecycled = new List<EnhancedScrollerCellView>();
		private readonly List<float> FOffsets = new List<float>();
		private float FScrollPosition;

		// Cells go under the ScrollRect's content when there is one, else under the scroller.
		private Transform Container
		{
			get
			{
				ScrollRect _rect = GetComponent<ScrollRect>();
				return (_rect != null && _rect.content != null) ? (Transform)_rect.content : transform;
			}
		}

		// In pixels from the top, between 0 and the start of the last cell.
		public float ScrollPosition
		{
			get { return FScrollPosition; }
			set
			{
				float _max = FOffsets.Count == 0 ? 0f : FOffsets[FOffsets.Count - 1];
				FScrollPosition = Mathf.Clamp(value, 0f, _max);
				if (scrollerScrolled != null)
					scrollerScrolled(this, new Vector2(0f, _max <= 0f ? 1f : 1f - FScrollPosition / _max), FScrollPosition);
			}
		}

		public void ReloadData()
		{
			foreach (EnhancedScrollerCellView _cell in FActive)
			{
				_cell.gameObject.SetActive(false);
				FRecycled.Add(_cell);
				if (cellViewVisibilityChanged != null) cellViewVisibilityChanged(_cell);
			}
			FActive.Clear();
			FOffsets.Clear();

			int _count = Delegate.GetNumberOfCells(this);
			float _offset = 0f;
			for (int i = 0; i < _count; i++)
			{
				FOffsets.Add(_offset);
				float _size = Delegate.GetCellViewSize(this, i);
				// The cell index and the data index are passed as the same number because this
				// stub has no loop mode; EnhancedScroller's looping would give cell indexes that
				// differ from data indexes.
				EnhancedScrollerCellView _cell = Delegate.GetCellView(this, i, i);
				_cell.dataIndex = i;
				_cell.transform.SetParent(Container, false);
				_cell.transform.localPosition = new Vector3(0f, -_offset, 0f);
				_cell.gameObject.SetActive(true);
				FActive.Add(_cell);
				if (cellViewVisibilityChanged != null) cellViewVisibilityChanged(_cell);
				_offset += _size;
			}
			ScrollPosition = 0f;
		}

		public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
		{
			for (int i = 0; i < FRecycled.Count; i++)
			{
				if (FRecycled[i] != null && FRecycled[i].FPrefab == cellPrefab)
				{
					EnhancedScrollerCellView _recycled = FRecycled[i];
					FRecycled.RemoveAt(i);
					return _recycled;
				}
			}
			EnhancedScrollerCellView _cell = Instantiate(cellPrefab);
			_cell.FPrefab = cellPrefab;
			_cell.transform.SetParent(Container, false);
			_cell.transform.localPosition = Vector3.zero;
			return _cell;
		}

		public void JumpToDataIndex(int dataIndex)
		{
			ScrollPosition = (dataIndex >= 0 && dataIndex < FOffsets.Count) ? FOffsets[dataIndex] : 0f;
		}
	}
}
