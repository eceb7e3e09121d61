/*
 * Carries leaderboard messages between the game and a server service named by Cmd_Id. A lazily
 * created singleton registers OnCmdEvent with TSend_Cmd when it is built. Incoming job ids are
 * routed to handlers that deserialize JSON into command classes, write results into
 * TLeaderBoard_Datas, and return a TEventArgs. Requests are command objects passed to
 * TSend_Cmd.Send_Cmd. A summary request returns the total count and the owner's entry. Each
 * single-entry request returns one ranked entry by index.
 */
using System;
using UnityEngine;
using SimpleJson;
// TLeaderBoard_Client
public class TLeaderBoard_Client  {
  public const string Cmd_Id = "TLeaderBoard_Service";
  static TLeaderBoard_Client FInstance;
  public static TLeaderBoard_Client Instance {
    get {
      if(FInstance == null) FInstance = new TLeaderBoard_Client();
      return FInstance;
    }
  }
  // TLeaderBoard_Client this
  public TLeaderBoard_Client() {
    // Registration happens in the constructor, so replies can only be routed after Instance has
    // been read at least once.
    TSend_Cmd.Add_OnCmdEvent(Cmd_Id, OnCmdEvent);
  }
  // Service OnCmdEvent
  public TEventArgs OnCmdEvent(string _job_id, string _str) {
    TEventArgs result = null;
    switch (_job_id) {
      case Job_Ids.TRet_LeaderBoard_Datas: result = OnRet_LeaderBoard_Datas(_str); break;
      case Job_Ids.TRet_LeaderBoard_Data: result = OnRet_LeaderBoard_Data(_str); break;
    }
   return result;
  }
  // Job_Ids
  public class Job_Ids {
    public const string TReq_LeaderBoard_Datas = "TReq_LeaderBoard_Datas";
    public const string TRet_LeaderBoard_Datas = "TRet_LeaderBoard_Datas";
    public const string TReq_LeaderBoard_Data = "TReq_LeaderBoard_Data";
    public const string TRet_LeaderBoard_Data = "TRet_LeaderBoard_Data";
  }
  // TReq_LeaderBoard_Datas
  public class TReq_LeaderBoard_Datas : TBase_Cmd {
    public TReq_LeaderBoard_Datas() : base(TLeaderBoard_Client.Cmd_Id,Job_Ids.TReq_LeaderBoard_Datas) { }
  }
  // TCmd_Rank_Data
  public class TCmd_Rank_Data {
    public int Id;
    public string NickName;
    public int Rank;
    public int Star;
    public int Level;
    public float Record_Time;
    public string Update_DateTime;
    public string Image_Url;
    public string Country;
    public int AccountType;
  }
  // TRet_LeaderBoard_Datas
  public class TRet_LeaderBoard_Datas : TBase_Cmd {
    public TCmd_Rank_Data Owner_Rank_Data;
    public int Total_Rank_CC;
    public TRet_LeaderBoard_Datas() : base(TLeaderBoard_Client.Cmd_Id,Job_Ids.TRet_LeaderBoard_Datas) { }
  }
  // TReq_LeaderBoard_Datas
  public void Req_LeaderBoard_Datas() {
    // Clearing the cache first means rows bound after this call create fresh entries and request
    // them again.
    TLeaderBoard_Datas.Instance.Clear();
    TReq_LeaderBoard_Datas a_Cmd = new TReq_LeaderBoard_Datas();
    TSend_Cmd.Send_Cmd(a_Cmd);
  }
  // OnRet_LeaderBoard_Datas
  public TEventArgs OnRet_LeaderBoard_Datas(string _str) {
    TRet_LeaderBoard_Datas a_Cmd = SimpleJson.SimpleJson.DeserializeObject<TRet_LeaderBoard_Datas>(_str);
    if (a_Cmd == null) {
      return null;
    } 
    // Total_CC has to be set before decoding, because Get_By_Index rejects any rank above
    // Total_CC. A stale total could drop the owner's entry.
    TLeaderBoard_Datas.Instance.Total_CC = a_Cmd.Total_Rank_CC;
    // Decode_Data returns null when the owner has no entry, which is Id 0 or a null object. The
    // title cell then hides the owner row.
    TLeaderBoard_Datas.Instance.Owner_Rank_Data = TLeaderBoard_Datas.Instance.Decode_Data(a_Cmd.Owner_Rank_Data);
    TEventArgs result = new TEventArgs(TEventArgs.IDs.Ret_LeaderBoard_Datas);
    return result; 
  }
  // TReq_LeaderBoard_Data
  public class TReq_LeaderBoard_Data : TBase_Cmd {
    public int Index;
    public TReq_LeaderBoard_Data() : base(TLeaderBoard_Client.Cmd_Id,Job_Ids.TReq_LeaderBoard_Data) { }
  }
  // TRet_LeaderBoard_Data
  public class TRet_LeaderBoard_Data : TBase_Cmd {
    public int Index;
    public TCmd_Rank_Data Rank_Data;
    public TRet_LeaderBoard_Data() : base(TLeaderBoard_Client.Cmd_Id,Job_Ids.TRet_LeaderBoard_Data) { }
  }
  // TReq_LeaderBoard_Data
  public void Req_LeaderBoard_Data(int _idx) {
    TReq_LeaderBoard_Data a_Cmd = new TReq_LeaderBoard_Data();
    a_Cmd.Index = _idx;
    TSend_Cmd.Send_Cmd(a_Cmd);
  }
  // OnRet_LeaderBoard_Data
  public TEventArgs OnRet_LeaderBoard_Data(string _str) {
    TRet_LeaderBoard_Data a_Cmd = SimpleJson.SimpleJson.DeserializeObject<TRet_LeaderBoard_Data>(_str);
    if (a_Cmd == null) {
      return null;
    } 
    // Decoding writes the entry into the shared cache object that TIndex_Group rows already hold.
    TLeaderBoard_Data a_Data = TLeaderBoard_Datas.Instance.Decode_Data(a_Cmd.Rank_Data);
    TEventArgs result = new TEventArgs(TEventArgs.IDs.Ret_LeaderBoard_Data);
    // The reply's Index lets each TIndex_Group redraw only if it shows that rank.
    result.Add("Index", a_Cmd.Index);
    return result;
  }
}
