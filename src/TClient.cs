/*
 * Client side of the "TClient_Service" command channel. Request methods fill a command object and
 * pass it to TSend_Cmd. Replies come back through OnCmdEvent, which the constructor registers and
 * which dispatches on job id. Most reply handlers parse JSON with SimpleJson and write the result
 * into TUsers.Instance, TSend_Cmd.Session_Id, THelper.Remove_AD_Flag or this class's own fields.
 * Each handler returns a TEventArgs, or null when parsing fails. Only the two login handlers set
 * the session id and replace the owner record, and Req_Update_Login clears the session id before
 * sending.
 */
using UnityEngine;
using System;

public class TClient
{
	private static TClient FInstance = null;
	public const string GUESTPLAYER = "GuestPlayer";
	public const string GOOGLEPLAYER = "GooglePlayer";
	public const string APPLEPLAYER = "ApplePlayer";

		
	/// <summary>
	/// Channel id under which the constructor registers OnCmdEvent and which every nested command
	/// class passes to its base; Job_Ids then picks the handler within this channel.
	/// </summary>
	public const string Cmd_Id = "TClient_Service";	
	/// <summary>
	/// Job ids come in pairs: TReq_ names are sent by the Req_ methods, and TRet_ names are the
	/// replies OnCmdEvent dispatches on.
	/// </summary>
	public class Job_Ids
	{						
		public const string TReq_Login = "TReq_Login";
		public const string TRet_Login = "TRet_Login";

		public const string TReq_Update_Login = "TReq_Update_Login";
		public const string TRet_Update_Login = "TRet_Update_Login";

		public const string TReq_User_Data = "TReq_User_Data";
		public const string TRet_User_Data = "TRet_User_Data";

		public const string TReq_Update_Life = "TReq_Update_Life";
		public const string TRet_Update_Life = "TRet_Update_Life";

		public const string TReq_Update_Coin = "TReq_Update_Coin";
		public const string TRet_Update_Coin = "TRet_Update_Coin";

		public const string TReq_Update_ProFile = "TReq_Update_ProFile";
		public const string TRet_Update_ProFile  = "TRet_Update_ProFile";	

		public const string TReq_Set_RemoveAD = "TReq_Set_RemoveAD";
		public const string TRet_Set_RemoveAD  = "TRet_Set_RemoveAD";	
	}		

	/// <summary>
	/// Set from the Free_Life field of both login replies; nothing else in this class changes it.
	/// </summary>
	public int Free_Life = 0;

	/// <summary>
	/// Each construction registers its own OnCmdEvent with TSend_Cmd for Cmd_Id; Instance creates
	/// one lazily on first access.
	/// </summary>
	public TClient()
	{
		TSend_Cmd.Add_OnCmdEvent (Cmd_Id, OnCmdEvent);
	}
	public static TClient Instance
	{
		get
		{
			if(FInstance == null)
			{
				FInstance = new TClient();
			}

			return FInstance;
		}
	}

	/// <summary>
	/// Returns null for a job id not listed, including any TReq_ id, and passes on a handler's null
	/// when its JSON fails to parse.
	/// </summary>
	public TEventArgs OnCmdEvent(string _job_id,string _str)
	{
		TEventArgs result = null;
		 switch(_job_id)
		 {
			case Job_Ids.TRet_Login:
				result = OnRet_Login(_str);
				break;	
			case Job_Ids.TRet_User_Data:
				result = OnRet_User_Data(_str);
				break;	

			case Job_Ids.TRet_Update_Life:
				result = OnRet_Update_Life(_str);
				break;	
			case Job_Ids.TRet_Update_Coin:
				result = OnRet_Update_Coin(_str);
				break;	
			case Job_Ids.TRet_Update_ProFile:
				result = OnRet_Update_ProFile(_str);
				break;	
			 case Job_Ids.TRet_Update_Login:
				 result = OnRet_Update_Login(_str);
				 break;	
			case Job_Ids.TRet_Set_RemoveAD:
				 result = OnRet_Set_RemoveAD(_str);
				 break;
		 }
		return result;
	}

	/// <summary>
	/// Empty means not yet loaded; the getter then reads the stored "Binding_Account" value and
	/// falls back to GUESTPLAYER when none is stored.
	/// </summary>
	string FBinding_Account = string.Empty; 
	public string Binding_Account
	{
		// Writes through to TPlayerPrefsPlus so the binding is kept in preferences as well as in
		// memory.
		set
		{
			FBinding_Account = value;
			TPlayerPrefsPlus.SetString("Binding_Account",FBinding_Account);
		}
		get
		{
			if(FBinding_Account == string.Empty)
			{
				FBinding_Account = TPlayerPrefsPlus.GetString ("Binding_Account", GUESTPLAYER);
			}
			return FBinding_Account;
		}
	}
	/// <summary>
	/// These three are not persisted; login requests send whatever was last assigned, empty by
	/// default.
	/// </summary>
	public string Binding_Image_Url = string.Empty;
	public string Binding_UID = string.Empty;
	public string Binding_NickName = string.Empty;
	/// <summary>
	/// Sends the device id plus the current binding; the reply arrives later through OnCmdEvent and
	/// OnRet_Login.
	/// </summary>
	public void Req_Login()
	{				
		TReq_Login l_param = new TReq_Login();
		l_param.Device_Id = THelper.Get_Device_ID ();
		l_param.Binding_Account = Binding_Account;
		l_param.Binding_UID = Binding_UID;
		l_param.Binding_NickName = Binding_NickName;
		l_param.Binding_Image_Url = Binding_Image_Url;

		TSend_Cmd.Send_Cmd (l_param,null);
	}

	public TEventArgs OnRet_Login(string _str)
	{
		TRet_Login l_ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Login>(_str);
		Debug.Log (l_ret);
		if(l_ret == null)
		{
			return null;
		}
		TSend_Cmd.Session_Id = l_ret.Session_Id;
		TUsers.Instance.Owner = TUsers.Instance.Decode_Data(l_ret.User_Data);
		// Old and current values are set equal, so after login there is no difference to show; for
		// example, Owner_Life 5 makes Old_Owner_Life 5 too.
		TUsers.Instance.Owner_Life = Old_Owner_Life = l_ret.Owner_Life;
		TUsers.Instance.Owner_Coin = Old_Owner_Coin = l_ret.Owner_Coin;
		Free_Life = l_ret.Free_Life; 
		TUsers.Instance.Owner_Rank = l_ret.User_Rank;
		// Any nonzero flag means ads are removed: 0 gives false, and 1 or 2 gives true.
		THelper.Remove_AD_Flag = (l_ret.Remove_AD_Flag == 0) ? false : true;

		TEventArgs d = new TEventArgs(TEventArgs.IDs.Ret_Login);
		return d;	
	}


	/// <summary>
	/// Previous values kept so listeners can compare before and after; the update handlers copy the
	/// current TUsers value here before overwriting it.
	/// </summary>
	public int Old_Owner_Life = 0;
	public int Old_Owner_Coin = 0;

	public void Req_Update_Login()
	{
		TReq_Update_Login param = new TReq_Update_Login();
		param.Device_Id = THelper.Get_Device_ID ();
		param.Binding_Account = Binding_Account;
		param.Binding_UID = Binding_UID;
		param.Binding_NickName = Binding_NickName;
		param.Binding_Image_Url = Binding_Image_Url;
		// TSend_Cmd no longer holds the old session when this request is sent; OnRet_Update_Login
		// stores the new one.
		TSend_Cmd.Session_Id = string.Empty;
		TSend_Cmd.Send_Cmd (param,null);
	}

	/// <summary>
	/// Same as OnRet_Login, except that Owner_Rank and the ad flag are left untouched.
	/// </summary>
	public TEventArgs OnRet_Update_Login(string _str)
	{
		TRet_Update_Login ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Update_Login>(_str);
		if(ret == null)
		{
			return null;
		}
		TSend_Cmd.Session_Id = ret.Session_Id;
		TUsers.Instance.Owner = TUsers.Instance.Decode_Data(ret.User_Data);
		TUsers.Instance.Owner_Life = Old_Owner_Life = ret.Owner_Life;
		TUsers.Instance.Owner_Coin = Old_Owner_Coin = ret.Owner_Coin;		
		Free_Life = ret.Free_Life;

		TEventArgs d = new TEventArgs(TEventArgs.IDs.Ret_Update_Login);
		return d;
	}

	/// <summary>
	/// Asks for any user's record by id; the reply does not replace the owner.
	/// </summary>
	public void Req_User_Data(int _uid)
	{
		TReq_User_Data param = new TReq_User_Data();
		param.UId = _uid;
		TSend_Cmd.Send_Cmd (param,null);
	}

	public TEventArgs OnRet_User_Data(string _str)
	{
		TRet_User_Data ret = SimpleJson.SimpleJson.DeserializeObject<TRet_User_Data>(_str);
		if (ret == null) {
			return null;
		}		
		// The event carries the decoded user under "Data" and its Id under "UId"; a null decode
		// yields no event.
		TUser data = TUsers.Instance.Decode_Data (ret.User_Data);
		if (data != null) {
			TEventArgs e = new TEventArgs (TEventArgs.IDs.Ret_User_Data);
			e.Add ("UId", data.Id);
			e.Add ("Data", data);
			return e;
		}
		return null;
	}

	/// <summary>
	/// The type string is forwarded as given; the reply's Life value becomes the new owner life.
	/// </summary>
	public void Req_Update_Life(string _type)
	{
		TReq_Update_Life param = new TReq_Update_Life();
		param.Type = _type;
		TSend_Cmd.Send_Cmd (param,null);
	}

	public TEventArgs OnRet_Update_Life(string _str)
	{
		TRet_Update_Life ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Update_Life>(_str);
		if (ret == null) {
			return null;
		}		
		// Previous life is captured before the overwrite: with Owner_Life 3 and a reply Life of 4,
		// Old_Owner_Life becomes 3 and Owner_Life becomes 4.
		Old_Owner_Life = TUsers.Instance.Owner_Life;
		TUsers.Instance.Owner_Life = ret.Life;
		
		TEventArgs d = new TEventArgs(TEventArgs.IDs.Ret_Update_Life);
		return d;	
	}


	/// <summary>
	/// The coin value is sent as given; the reply returns both coin and life, and OnRet_Update_Coin
	/// applies both.
	/// </summary>
	public void Req_Update_Coin(int _coin)
	{
		TReq_Update_Coin param = new TReq_Update_Coin();
		param.Coin = _coin;
		TSend_Cmd.Send_Cmd (param,null);
	}

	public TEventArgs OnRet_Update_Coin(string _str)
	{
		TRet_Update_Coin ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Update_Coin>(_str);
		if (ret == null) {
			return null;
		}		
		// Both old values are captured before either is overwritten, since a coin reply can change
		// life too.
		Old_Owner_Life = TUsers.Instance.Owner_Life;
		Old_Owner_Coin = TUsers.Instance.Owner_Coin;

		TUsers.Instance.Owner_Life = ret.Life;
		TUsers.Instance.Owner_Coin = ret.Coin;
		Debug.Log (Old_Owner_Life);
		Debug.Log (TUsers.Instance.Owner_Life);
		TEventArgs d = new TEventArgs(TEventArgs.IDs.Ret_Update_Coin);
		return d;	
	}

	/// <summary>
	/// Only this request passes extra bytes to Send_Cmd; the image travels beside the command
	/// rather than as one of its fields.
	/// </summary>
	public void Req_Update_ProFile(string _nickname,int _image_no,byte[] _image_bytes)
	{
		TReq_Update_ProFile param = new TReq_Update_ProFile();
		param.Image_No = _image_no;
		param.NickName = _nickname;
		TSend_Cmd.Send_Cmd (param,_image_bytes);
	}

	TEventArgs OnRet_Update_ProFile(string _str)
	{
		TRet_Update_ProFile ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Update_ProFile>(_str);
		if (ret == null) {
			return null;
		}
		// The decoded user is not kept here, and the returned event carries no parameters.
		TUsers.Instance.Decode_Data (ret.User_Data);
		TEventArgs d = new TEventArgs(TEventArgs.IDs.Ret_Update_ProFile);
		return d;
	}

	public void Req_Set_RemoveAD()
	{
		TReq_Set_RemoveAD param = new TReq_Set_RemoveAD();				
		TSend_Cmd.Send_Cmd (param,null);
	}

	public TEventArgs OnRet_Set_RemoveAD(string _str)
	{
		TRet_Set_RemoveAD ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Set_RemoveAD>(_str);
		if (ret == null) {
			return null;
		}
		// Same nonzero-means-true mapping as in OnRet_Login.
		THelper.Remove_AD_Flag = (ret.Remove_AD_Flag == 0) ? false : true;
		
		TEventArgs d = new TEventArgs (TEventArgs.IDs.Ret_Remove_AD_Flag);
		return d;
	}

	/// <summary>
	/// The nested classes are the message bodies: each passes Cmd_Id and its job id to TBase_Cmd,
	/// and public fields hold the payload, which SimpleJson fills for replies.
	/// </summary>
	public class TReq_Login:TBase_Cmd
	{
		public TReq_Login():base(TClient.Cmd_Id,TClient.Job_Ids.TReq_Login)
		{}
		public string Device_Id;
		public string Binding_Account;
		public string Binding_UID;
		public string Binding_NickName;
		public string Binding_Image_Url;
	}

	/// <summary>
	/// Raw user record inside replies; TUsers.Decode_Data turns it into a TUser.
	/// </summary>
	public class TCmd_User_Data
	{
		public int Id;
		public string NickName;
		public int Image_No;
		public string Image_Url;
		public string Country;
	}

	/// <summary>
	/// Remove_AD_Flag and User_Rank are what set this reply apart from TRet_Update_Login.
	/// </summary>
	public class TRet_Login:TBase_Cmd
	{
		public TRet_Login():base(TClient.Cmd_Id,TClient.Job_Ids.TRet_Login)
		{}
		public string Session_Id;
		public TCmd_User_Data User_Data;	
		public int Owner_Life;	
		public int Owner_Coin;	
		public int Free_Life;
		public int Remove_AD_Flag;
		public int User_Rank;
	}

	public class TReq_Update_Login:TBase_Cmd
	{
		public TReq_Update_Login():base(TClient.Cmd_Id,TClient.Job_Ids.TReq_Update_Login)
		{}
		public string Device_Id;
		public string Binding_Account;
		public string Binding_UID;
		public string Binding_NickName;
		public string Binding_Image_Url;
	}

	public class TRet_Update_Login:TBase_Cmd
	{
		public TRet_Update_Login():base(TClient.Cmd_Id,TClient.Job_Ids.TRet_Update_Login)
		{}
		public string Session_Id;
		public TCmd_User_Data User_Data;	
		public int Owner_Life;	
		public int Owner_Coin;
		public int Free_Life;
	}																													

	public class TReq_User_Data:TBase_Cmd
	{
		public TReq_User_Data():base(TClient.Cmd_Id,TClient.Job_Ids.TReq_User_Data)
		{}	
		public int UId;
	}
	
	public class TRet_User_Data:TBase_Cmd
	{
		public TRet_User_Data():base(TClient.Cmd_Id,TClient.Job_Ids.TRet_User_Data)
		{}		
		public TCmd_User_Data User_Data;				
	}

	public class TReq_Update_Life:TBase_Cmd
	{
		public TReq_Update_Life():base(TClient.Cmd_Id,TClient.Job_Ids.TReq_Update_Life)
		{}	
		public string Type;
	}
	
	public class TRet_Update_Life:TBase_Cmd
	{
		public TRet_Update_Life():base(TClient.Cmd_Id,TClient.Job_Ids.TRet_Update_Life)
		{}
		public int Life;		
	}					

	public class TReq_Update_Coin:TBase_Cmd
	{
		public TReq_Update_Coin():base(TClient.Cmd_Id,TClient.Job_Ids.TReq_Update_Coin)
		{}	
		public int Coin;
	}
	
	/// <summary>
	/// Carries Life as well as Coin; OnRet_Update_Coin overwrites both owner values.
	/// </summary>
	public class TRet_Update_Coin:TBase_Cmd
	{
		public TRet_Update_Coin():base(TClient.Cmd_Id,TClient.Job_Ids.TRet_Update_Coin)
		{}
		public int Coin;		
		public int Life;		
	}		


	public class TReq_Update_ProFile:TBase_Cmd
	{
		public TReq_Update_ProFile():base(TClient.Cmd_Id,TClient.Job_Ids.TReq_Update_ProFile)
		{}	
		public int Image_No;
		public string NickName;
	}
	
	public class TRet_Update_ProFile:TBase_Cmd
	{
		public TRet_Update_ProFile():base(TClient.Cmd_Id,TClient.Job_Ids.TRet_Update_ProFile)
		{}
		public TCmd_User_Data User_Data;				
	}

	/// <summary>
	/// Carries no payload beyond the ids set in the constructor.
	/// </summary>
	public class TReq_Set_RemoveAD:TBase_Cmd
	{
		public TReq_Set_RemoveAD():base(TClient.Cmd_Id,TClient.Job_Ids.TReq_Set_RemoveAD)
		{}			
	}

	public class TRet_Set_RemoveAD:TBase_Cmd
	{
		public TRet_Set_RemoveAD():base(TClient.Cmd_Id,TClient.Job_Ids.TRet_Set_RemoveAD)
		{}
		public int Remove_AD_Flag;				
	}
}
