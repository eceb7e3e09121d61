/*
 * Holds two more leaderboard scroller cells. One is a placeholder that shows localized "no data"
 * text. The other is a title cell with the owner's rank label, the total number of ranked entries,
 * and the owner's own entry row. The title cell hides its row in SetData and fills it in the next
 * Update, drawing from TLeaderBoard_Datas.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

namespace TLeaderBoard {
  // TNoneData_CellView
  public class TNoneData_CellView : EnhancedScrollerCellView {

    // GameObjects
    private Text None_Data_Image_Text;
    // Initial
    void Awake () {
      None_Data_Image_Text = THelper.GetChild_Component<Text>(gameObject, "None_Data_Image_Text");
    }
    void Start () {
      None_Data_Image_Text.text = TLang.Get("None_Data");
    }
    void Update () {
    }
  }
  // TTitle_CellView
  public class TTitle_CellView : EnhancedScrollerCellView {
    private bool FUpdate_Flag;
    // GameObjects
    private TIndex_Group Index_Group0;
    private Text Label_Owner_Rank_Text;
    private Text Total_Rank_Text;
    // Initial
    void Awake () {
      Label_Owner_Rank_Text = THelper.GetChild_Component<Text>(gameObject, "Label_Owner_Rank_Text");
      Total_Rank_Text = THelper.GetChild_Component<Text>(gameObject, "Total_Rank_Text");
      Index_Group0 = THelper.GetChild_Component<TIndex_Group>(gameObject, "Index_Group0");
    }
    void Update () {
      if (FUpdate_Flag) {
        FUpdate_Flag = false;
        Label_Owner_Rank_Text.text = TLang.Get("Owner_Rank");
        // The Total_Rank format receives Total_CC, the entry count from the last
        // TRet_LeaderBoard_Datas reply.
        Total_Rank_Text.text = string.Format(TLang.Get("Total_Rank"), TLeaderBoard_Datas.Instance.Total_CC);
        // A null owner entry hides the row. Otherwise the row is bound to the owner's rank index.
        if (TLeaderBoard_Datas.Instance.Owner_Rank_Data == null) {
          Index_Group0.gameObject.SetActive(false);
        } else {
          Index_Group0.SetData(TLeaderBoard_Datas.Instance.Owner_Rank_Data.Index);
          Index_Group0.gameObject.SetActive(true);
        }
      }
    }
    /// <summary>
    /// The row stays hidden until Update has read the current owner data.
    /// </summary>
    public void SetData() {
      FUpdate_Flag = true;
      Index_Group0.gameObject.SetActive(false);
    }
  }
}
