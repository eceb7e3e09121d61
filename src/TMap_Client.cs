/*
 * Client side of the map service: it sends map-data and level-update requests through TSend_Cmd
 * and turns the matching JSON replies into TEventArgs. The single lazily created instance
 * registers OnCmdEvent for Cmd_Id in its constructor, so replies are handled only after Instance
 * has been read once. Replies are decoded into TUser_Level_Datas, and the level-update reply also
 * sets Next_Level and the owner's rank in TUsers.
 */
using UnityEngine;

public class TMap_Client {
	static TMap_Client FInstance;
	
	public const string Cmd_Id = "TMap_Service";
	
	public class Job_Ids {
		public const string TReq_Map_Data = "TReq_Map_Data";
		public const string TRet_Map_Data = "TRet_Map_Data";
		
		public const string TReq_Update_Level = "TReq_Update_Level";
		public const string TRet_Update_Level = "TRet_Update_Level";
	}

	public int User_Rank;
	public TMap_Client() {
		TSend_Cmd.Add_OnCmdEvent(Cmd_Id, OnCmdEvent);
	}

	
	public static TMap_Client Instance {
		get {
			if (FInstance == null) {
				FInstance = new TMap_Client();
			}
			return FInstance;
		}
	}
	
	//--------------------------------------------------------------
	public TEventArgs OnCmdEvent(string _job_id, string _str) {
		TEventArgs e = null;
		switch (_job_id) {
		case Job_Ids.TRet_Map_Data: e = OnRet_Map_Data(_str); break;
		case Job_Ids.TRet_Update_Level: e = OnRet_Update_Level(_str); break;
		}
		return e;
	}

	//--------------------------------------------------------------
	public class TReq_Map_Data : TBase_Cmd {
		public int Level;
		public TReq_Map_Data() : base(TMap_Client.Cmd_Id, Job_Ids.TReq_Map_Data) {}
	}
	
	public class TRet_Map_Data : TBase_Cmd {
		public TLevel_Client.TCmd_User_Level_Data User_Level_Data;
		public TRet_Map_Data() : base(TMap_Client.Cmd_Id, Job_Ids.TRet_Map_Data) {}
	}
	
	public void Req_Map_Data(int _level) {
		var _cmd = new TReq_Map_Data();
		_cmd.Level = _level;
		TSend_Cmd.Send_Cmd(_cmd, null);
	}
	
	/// <summary>
	/// Level to play next as reported by the last level-update reply; stays 1 until such a reply
	/// arrives, and returns to 1 when a reply has no next level.
	/// </summary>
	public int Next_Level = 1;
	/// <summary>
	/// Returns null when deserialization yields null; otherwise the level data is decoded into
	/// TUser_Level_Datas before the event is built.
	/// </summary>
	public TEventArgs OnRet_Map_Data(string _str) {
		TRet_Map_Data _data = SimpleJson.SimpleJson.DeserializeObject<TRet_Map_Data>(_str);
		
		if (_data == null) return null;
		
		var _user_level_data = TUser_Level_Datas.Instance.Decode_Data(_data.User_Level_Data);
		var args = new TEventArgs(TEventArgs.IDs.Ret_Map_Data);
			
		return args;
	}
	
	
	//--------------------------------------------------------------
	public class TReq_Update_Level : TBase_Cmd {
		public int Level;
		public int Star;
		public float Record_Time;
		public TReq_Update_Level() : base(TMap_Client.Cmd_Id, Job_Ids.TReq_Update_Level) {}
	}
	
	public class TRet_Update_Level : TBase_Cmd {
		public TLevel_Client.TCmd_User_Level_Data User_Level_Data;
		public TLevel_Client.TCmd_User_Level_Data Next_User_Level_Data;
		
		public int User_Rank;
		
		public TRet_Update_Level() : base(TMap_Client.Cmd_Id, Job_Ids.TRet_Update_Level) {}
	}
	
	public void Req_Update_Level(int _level, int _star, float _record_time) {
		var _req = new TReq_Update_Level();
		_req.Level = _level;
		_req.Star = _star;
		_req.Record_Time = _record_time;
		TSend_Cmd.Send_Cmd(_req, null);
	}
	
	public TEventArgs OnRet_Update_Level(string _str) {
		TRet_Update_Level _data = SimpleJson.SimpleJson.DeserializeObject<TRet_Update_Level>(_str);
		
		if (_data == null) return null;
		
		var _user_level_data = TUser_Level_Datas.Instance.Decode_Data(_data.User_Level_Data);
		if (_data.Next_User_Level_Data != null) {
			var _user_next_level_data =TUser_Level_Datas.Instance.Decode_Data(_data.Next_User_Level_Data);
			Next_Level = _user_next_level_data.Level;
		} else {
			Next_Level = 1;
		}
		
		var _user = TUsers.Instance;
		// The rank is stored on TUsers, which TMap_Manger reads for its level banner.
		_user.Owner_Rank = _data.User_Rank;
		
		var args = new TEventArgs(TEventArgs.IDs.Ret_Update_Level);
		
		return args;
	}
}
