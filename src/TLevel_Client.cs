/*
 * Client side of the level service. It holds the request command classes, the JSON shapes of their
 * replies, and handlers that write those replies into TUser_Level_Datas. Building the singleton
 * registers OnCmdEvent with TSend_Cmd under Cmd_Id. OnCmdEvent sends each reply, by job id, to its
 * parser, which returns a TEventArgs, or null for an unknown id or a failed parse. Requests are
 * sent with a null callback, so results arrive only through this dispatcher.
 */
using SimpleJson;
using UnityEngine;

public class TLevel_Client
{		
	#region Inner class
    /// <summary>
    /// Each request id has a matching reply id. Both are passed to TBase_Cmd together with Cmd_Id.
    /// </summary>
    public class Job_Ids
    {
        public const string TReq_Level_Data = "TReq_Level_Data";
        public const string TRet_Level_Data = "TRet_Level_Data"; 

        public const string TReq_Update_Last_Play_Level = "TReq_Update_Last_Play_Level";
        public const string TRet_Update_Last_Play_Level = "TRet_Update_Last_Play_Level";           
    }
    //------------------------------------------------------------------------
    public class TReq_Level_Data : TBase_Cmd
    {
		public TReq_Level_Data() : base(TLevel_Client.Cmd_Id, Job_Ids.TReq_Level_Data) {}
    }
    //------------------------------------------------------------------------
    public class TCmd_User_Level_Data
    {
        public int Level;
        public int Star;
        public int Status;
        public float Record_Time;
    }
    //------------------------------------------------------------------------
    public class TRet_Level_Data : TBase_Cmd
    {
		public TRet_Level_Data() : base(TLevel_Client.Cmd_Id, Job_Ids.TRet_Level_Data) {}
		//==========================
        public TCmd_User_Level_Data[] User_Level_Data_ary;
        /// <summary>
        /// Copied into TUser_Level_Datas; TLevel_Button reads it to decide where to place the
        /// selection highlight.
        /// </summary>
        public int Last_Play_Level;
    }
    //------------------------------------------------------------------------
    public class TReq_Update_Last_Play_Level : TBase_Cmd
    {
        public TReq_Update_Last_Play_Level() : base(TLevel_Client.Cmd_Id, Job_Ids.TReq_Update_Last_Play_Level) {}
		//==========================
        public int Last_Play_Level;
    }
    //------------------------------------------------------------------------
    public class TRet_Update_Last_Play_Level : TBase_Cmd
    {
        public TRet_Update_Last_Play_Level() : base(TLevel_Client.Cmd_Id, Job_Ids.TRet_Update_Last_Play_Level) {}
		//==========================
        public int Last_Play_Level;
    }      
    #endregion

    #region Internal var
    public const string Cmd_Id = "TLevel_Service";
    #endregion

    #region Private Function
    /// <summary>
    /// The handler is registered in the constructor, so replies are not dispatched until Instance
    /// has been read at least once.
    /// </summary>
    public TLevel_Client()
    {
        TSend_Cmd.Add_OnCmdEvent(Cmd_Id, this.OnCmdEvent);
    }
    #endregion 
    #region Public property
    static TLevel_Client FInstance = null;        
    public static TLevel_Client Instance
    {
        get
        {
            // The instance is created on first access and reused after that.
            if (FInstance == null) FInstance = new TLevel_Client();
            return FInstance;
        }
    }
    #endregion

    #region Public function        
    public TEventArgs OnCmdEvent(string _job_id, string _str)
    {
        TEventArgs mEventArgs = null;
                
        // Any job id other than the two reply ids leaves the result null.
        switch (_job_id)
        {
			case Job_Ids.TRet_Level_Data:
                mEventArgs = OnRet_Level_Data(_str);
                break;
			case Job_Ids.TRet_Update_Last_Play_Level:
                mEventArgs = OnRet_Update_Last_Play_Level(_str);
                break;
        }
        return mEventArgs;
    }
    //------------------------------------------------------------------------
    public void Req_Level_Data()
    {
        TReq_Level_Data mReq_Level_Data = new TReq_Level_Data();
        TSend_Cmd.Send_Cmd(mReq_Level_Data, null);
    }
    //------------------------------------------------------------------------
    public TEventArgs OnRet_Level_Data(string _str)
    {
        TRet_Level_Data mRet_Level_Data = SimpleJson.SimpleJson.DeserializeObject<TRet_Level_Data>(_str);
        // When parsing fails, null is returned and no event is produced.
        if (mRet_Level_Data == null) return null;
        //==========================
        TUser_Level_Datas.Instance.Decode_Data(mRet_Level_Data.User_Level_Data_ary);
        //==========================      
		TUser_Level_Datas.Instance.Last_Play_Level = mRet_Level_Data.Last_Play_Level;
        //========================== 
        TEventArgs mEventArgs = new TEventArgs(TEventArgs.IDs.Ret_Level_Data);
        return mEventArgs;
    }
    //------------------------------------------------------------------------
    public void Req_Update_Last_Play_Level(int _level)
    {
        TReq_Update_Last_Play_Level mReq_Update_Last_Play_Level = new TReq_Update_Last_Play_Level();
        mReq_Update_Last_Play_Level.Last_Play_Level = _level;
        TSend_Cmd.Send_Cmd(mReq_Update_Last_Play_Level, null);
    }
	//------------------------------------------------------------------------
	public TEventArgs OnRet_Update_Last_Play_Level(string _str)
    {
        // Only the last played level is updated here; the per-level records are left unchanged.
        TRet_Update_Last_Play_Level mRet_Update_Last_Play_Level = SimpleJson.SimpleJson.DeserializeObject<TRet_Update_Last_Play_Level>(_str);
        if (mRet_Update_Last_Play_Level == null) return null;
        //========================== 
		TUser_Level_Datas.Instance.Last_Play_Level = mRet_Update_Last_Play_Level.Last_Play_Level;
        //==========================
        TEventArgs mEventArgs = new TEventArgs(TEventArgs.IDs.Ret_Level_Data);
        return mEventArgs;
    }      
	//------------------------------------------------------------------------		
    #endregion
}
