/*
 * Provides the scroller cell views for leaderboard rows with one or two entries side by side.
 * SetData only stores the index and sets a flag. The real binding happens in the next Update,
 * which passes indices to the child TIndex_Group rows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;

namespace TLeaderBoard {
  using EnhancedUI.EnhancedScroller;

  // TIndex0_CellView
  public class TIndex0_CellView : EnhancedScrollerCellView {
    private bool FUpdate_Flag;
    // GameObjects
    private TIndex_Group Index_Group0;
    private int FIndex;
    // Initial
    void Awake () {
      Index_Group0 = THelper.GetChild_Component<TIndex_Group>(gameObject, "Index_Group0");
    }
    void Start () {
    }
    /// <summary>
    /// The index is applied in the next Update, not right away.
    /// </summary>
    public void SetData(int _idx) {
      FUpdate_Flag = true;
      FIndex = _idx;
    }
    void Update () {
      if (FUpdate_Flag) {
        FUpdate_Flag = false;
        Index_Group0.SetData(FIndex);
        Index_Group0.gameObject.SetActive(true);
      }
    }
  }

  // TIndex1_CellView
  public class TIndex1_CellView : EnhancedScrollerCellView {
    private bool FUpdate_Flag;
    // GameObjects
    private TIndex_Group Index_Group0;
    private TIndex_Group Index_Group1;
    private int FIndex;
    // Initial
    void Awake () {
      Index_Group0 = THelper.GetChild_Component<TIndex_Group>(gameObject, "Index_Group0");
      Index_Group1 = THelper.GetChild_Component<TIndex_Group>(gameObject, "Index_Group1");
    }
    /// <summary>
    /// _idx is the rank in the left group. The right group shows _idx + 1.
    /// </summary>
    public void SetData(int _idx) {
      FUpdate_Flag = true;
      FIndex = _idx;
    }
    void Update () {
      if (FUpdate_Flag) {
        FUpdate_Flag = false;
        // Both indices are checked against Total_CC. For example, with Total_CC 7 and _idx 7, the
        // left group shows rank 7 and the right group gets 0, which hides it as an empty slot.
        if (FIndex <= TLeaderBoard_Datas.Instance.Total_CC) {
          Index_Group0.SetData(FIndex); Index_Group0.gameObject.SetActive(true);
        }
        if (FIndex + 1 <= TLeaderBoard_Datas.Instance.Total_CC) {
          Index_Group1.SetData(FIndex + 1);
        } else {
          Index_Group1.SetData(0);
        }
        // Resets the cell's z position to 0 while keeping its x and y.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
      }
    }
  }

}
