/*
 * Client side of the "TTitle_Service" command. The singleton registers OnCmdEvent with TSend_Cmd
 * when first created, and Req_Title_Data sends a request. A TRet_Title_Data reply is parsed as
 * JSON into User_Achievement_CC and turned into a Ret_Title_Data event.
 */
using UnityEngine;
using SimpleJson;

public class TTitle_Client
{
    static private TTitle_Client FInstance = null;                        // Singleton

    public const string Cmd_Id = "TTitle_Service";

    public int User_Achievement_CC = 0;

    public class Job_Ids
    {
        public const string TReq_Title_Data = "TReq_Title_Data";
        public const string TRet_Title_Data = "TRet_Title_Data";
    }

    static public TTitle_Client Instance
    {
        get
        {
            // Created on first access, which also registers the command callback.
            if (FInstance == null) FInstance = new TTitle_Client();
            return FInstance;
        }
    }

    public TTitle_Client()
    {
        TSend_Cmd.Add_OnCmdEvent(Cmd_Id, OnCmdEvent);       // Set Call Back
    }

    public TEventArgs OnCmdEvent(string _job_id, string _str)
    {
        TEventArgs result = null;

        // Job ids other than TRet_Title_Data return null.
        switch (_job_id)
        {
            case Job_Ids.TRet_Title_Data:
                result = OnRet_Title_Data(_str);
                break;
        }

        return result;
    }

    public class TReq_Title_Data : TBase_Cmd
    {
        //Send to Server
        public TReq_Title_Data()
            : base(TTitle_Client.Cmd_Id, Job_Ids.TReq_Title_Data)
        {
        }
    }

    public void Req_Title_Data()
    {
        TReq_Title_Data _cmd = new TReq_Title_Data();
        // The request carries no fields beyond the Cmd_Id and job id passed to TBase_Cmd.
        TSend_Cmd.Send_Cmd(_cmd, null);
    }

    public class TRet_Title_Data : TBase_Cmd
    {
        // Receive from server
        public int User_Achievement_CC = 0;

        public TRet_Title_Data()
            : base(TTitle_Client.Cmd_Id, Job_Ids.TRet_Title_Data)
        {
        }
    }

    public TEventArgs OnRet_Title_Data(string _str)
    {
        TRet_Title_Data _ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Title_Data>(_str);
        // A null parse result yields no event and leaves User_Achievement_CC unchanged.
        if (_ret == null)
        {
            return null;
        }

        User_Achievement_CC = _ret.User_Achievement_CC;

        TEventArgs _e = new TEventArgs(TEventArgs.IDs.Ret_Title_Data);
        return _e;
    }


}
