/*
 * Shows one leaderboard entry: rank, profile picture, nickname, level, stars, record time, update
 * time, flag and account type. SetData binds the row to a rank index and looks it up in the shared
 * TLeaderBoard_Datas cache. That lookup may send a request for the entry, and until it is filled
 * the row shows a busy indicator. OnEventArgs watches for replies and profile updates and raises
 * FUpdate_Flag. Update then redraws all the widgets at once. The row holds the same
 * TLeaderBoard_Data object that the cache fills in, so a reply changes FData directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;

public class TIndex_Group : MonoBehaviour {

  /// <summary>
  /// When set, the next Update redraws the row from FData.
  /// </summary>
  private bool FUpdate_Flag;
  private int FUId;
  private int FIndex;
  private TLeaderBoard_Data FData;
  // GameObjects
  private Text Index_Text;
  private TProFile_Image ProFile_Image;
  private Text NickName_Text;
  private Text Level_Text;
  private Text Star_Text;
  private Text RecordTime_Text;
  private Text Update_DateTime_Text;
  private GameObject Contect_Object;
  private TBusy_Image Busy_Image;
  private TFlag_Image Flag_Image;
  private TFader_Image Fader_Image;
  private Image AccountType_Image;
  public Sprite AccountType_Sprite0, AccountType_Sprite1, AccountType_Sprite2;
  // Initial
  void Awake () {
    Index_Text = THelper.GetChild_Component<Text>(gameObject, "Index_Text");
    ProFile_Image = THelper.GetChild_Component<TProFile_Image>(gameObject, "ProFile_Image");
    NickName_Text = THelper.GetChild_Component<Text>(gameObject, "NickName_Text");
    Level_Text = THelper.GetChild_Component<Text>(gameObject, "Level_Text");
    Star_Text = THelper.GetChild_Component<Text>(gameObject, "Star_Text");
    RecordTime_Text = THelper.GetChild_Component<Text>(gameObject, "RecordTime_Text");
    Update_DateTime_Text = THelper.GetChild_Component<Text>(gameObject, "Update_DateTime_Text");
    Contect_Object = THelper.GetChild_GameObject(gameObject, "Contect_Object");
    Busy_Image = THelper.GetChild_Component<TBusy_Image>(gameObject, "Busy_Image");
    // The fader sits on this GameObject itself, not on a child.
    Fader_Image = GetComponent<TFader_Image>();
    Flag_Image = THelper.GetChild_Component<TFlag_Image>(gameObject, "Flag_Image");
    AccountType_Image = THelper.GetChild_Component<Image>(gameObject, "AccountType_Image");
}
  void Start () {
    TEventArgs.OnEventArgs += OnEventArgs;
  }
  void OnDestroy() {
    TEventArgs.OnEventArgs -= OnEventArgs;
  }
  void OnEventArgs(TEventArgs e) {
    // Redraws when the reply is for the user id held in FUId.
    if ((e.ID == TEventArgs.IDs.Ret_User_Data) && (!FUpdate_Flag)) {
      FUpdate_Flag = (FUId == e.Get<int>("UId"));
    }
    if ((e.ID == TEventArgs.IDs.Ret_LeaderBoard_Data) && (!FUpdate_Flag)) {
      // Redraws only when the reply has this row's index and the shared entry has been filled,
      // which means Flag is 1.
      FUpdate_Flag = (FIndex == e.Get<int>("Index")) && (FData != null) && (FData.Flag == 1);
    }
    // When the owner edits their profile, the owner's own row copies the new nickname and image
    // right away instead of waiting for a leaderboard reply.
    if ((e.ID == TEventArgs.IDs.Ret_Update_ProFile) &&
        (FData != null) && (FData.Flag == 1) && (FData.Id == TUsers.Instance.Owner.Id)) {
      FData.NickName = TUsers.Instance.Owner.NickName;
      FData.Image_Url = TUsers.Instance.Owner.Image_Url;
      FUpdate_Flag = true;
    }
  }
  /// <summary>
  /// Index 0 means an empty slot: the content and busy image are hidden and nothing is fetched. Any
  /// other index fetches or creates the cache entry. The row draws at once only if that entry
  /// already holds data (Flag &gt; 0). An out-of-range index gives null and leaves the busy image
  /// showing.
  /// </summary>
  public void SetData(int _index) {
    FIndex = _index;
    if (FIndex == 0) {
      FData = null;
      Contect_Object.gameObject.SetActive(false);
      Busy_Image.Hiden();
    } else {
      FData = TLeaderBoard_Datas.Instance.Get_By_Index(FIndex);
      Contect_Object.gameObject.SetActive(false);
      Busy_Image.Show();
      FUpdate_Flag = ((FData != null) && (FData.Flag > 0));
    }
    Fader_Image.Fader(0.25f);
  }
  void Update () {
    if (FUpdate_Flag) {
      FUpdate_Flag = false;
      // FData cannot be null here, because every path that sets the flag checks for a non-null
      // FData.
      Index_Text.text = THelper.Get_Rank_String(FData.Index);
      ProFile_Image.Show(FData.Image_Url);
      NickName_Text.text = FData.NickName;
      Level_Text.text = string.Format("Lv:{0}", FData.Level);
      Star_Text.text = string.Format("★:{0}", FData.Star);
      // One decimal place is shown, so a record time of 12.34 is displayed as "☉:12.3s".
      RecordTime_Text.text = string.Format("☉:{0:0.0}s", FData.Record_Time);
      Update_DateTime_Text.text = THelper.Print_DateTime(FData.Update_DateTime);
      Flag_Image.Country_Code = FData.Country;
      // Account types 1 and 2 have their own sprites. Every other value uses sprite 0.
      switch(FData.AccountType) {
        case 1: AccountType_Image.sprite = AccountType_Sprite1; break;
        case 2: AccountType_Image.sprite = AccountType_Sprite2; break;
        default: AccountType_Image.sprite = AccountType_Sprite0; break;
      }
      AccountType_Image.gameObject.SetActive(true);
      Contect_Object.gameObject.SetActive(true);
      Busy_Image.Hiden();
      Fader_Image.Fader(0.25f);
    }
  }
}
