/*
 * Caches leaderboard entries by rank index in a singleton dictionary, along with the total entry
 * count and the owner's entry. In TLeaderBoard_Data, Flag is 0 for a new entry, -1 once a request
 * has been sent, and 1 once filled.
 */
using System;
using System.Collections.Generic;
public class TLeaderBoard_Data {
  public int Index;
  // Rank Datas
  public int Id;
  public int Star;
  public int Level;
  public float Record_Time;
  public string NickName;
  public string Image_Url;
  public string Country;
  public int AccountType;
  public string Update_DateTime;
  public int Flag;
}
public class TLeaderBoard_Datas {
  static TLeaderBoard_Datas FInstance;
  public static TLeaderBoard_Datas Instance {
    get {
      if(FInstance == null) FInstance = new TLeaderBoard_Datas();
      return FInstance;
    }
  }
  private readonly Dictionary<int, TLeaderBoard_Data> FDict;
  public Dictionary<int, TLeaderBoard_Data> Dict { get { return FDict; } }
  public TLeaderBoard_Data Owner_Rank_Data;
  public int Total_CC;
  public TLeaderBoard_Datas() {
    FDict = new Dictionary<int, TLeaderBoard_Data>();
  }
  public void Clear() {
    FDict.Clear();
  }
  /// <summary>
  /// Fills the cached entry at the command's Rank and marks it 1. It returns null for a null
  /// command, an Id of 0, or a rank outside 1..Total_CC.
  /// </summary>
  public TLeaderBoard_Data Decode_Data(TLeaderBoard_Client.TCmd_Rank_Data _cmd) {
    if ((_cmd == null) || (_cmd.Id == 0)) {
      return null;
    }
    TLeaderBoard_Data result = Get_By_Index(_cmd.Rank);
    if(result != null) {
      result.Flag = 1;
      result.Id = _cmd.Id;
      result.NickName = _cmd.NickName;
      result.Level = _cmd.Level;
      result.Star = _cmd.Star;
      result.Record_Time = _cmd.Record_Time;
      result.Image_Url = _cmd.Image_Url;
      result.Country = _cmd.Country;
      result.AccountType = _cmd.AccountType;
      result.Update_DateTime = _cmd.Update_DateTime;
    }
    return result;
  }
  /// <summary>
  /// Valid indices run from 1 to Total_CC. For example, with Total_CC 50, index 51 or 0 gives null.
  /// The first call for index 3 creates an entry, sends one request and sets Flag to -1. Later
  /// calls return the same object without sending another request.
  /// </summary>
  public TLeaderBoard_Data Get_By_Index(int _index) {
    if ((_index <= 0) || (_index > Total_CC)) {
      return null;
    }
    TLeaderBoard_Data result = null;
    if(!(FDict.TryGetValue(_index, out result))) {
      result = new TLeaderBoard_Data();
      result.Index = _index;
      result.Flag = 0;
      FDict.Add(_index, result);
    }
    if (result.Flag == 0) {
      result.Flag = -1;
      TLeaderBoard_Client.Instance.Req_LeaderBoard_Data(result.Index);
    }
    return result;
  }
}
