/*
 * Runs the level-select scene. Awake collects the 99 level buttons. A state machine works as in
 * the leaderboard scene: Next queues a state and Update runs it on the next frame. After login,
 * the bottom buttons refresh and a level data request goes out. The data reply, which arrives
 * through TEventArgs.OnEventArgs, flags every button for redraw, scrolls toward the last played
 * level, and enables the finish button once the leaderboard score reaches 99000. OnBindingAccount
 * switches between a Google Play identity and a guest identity; the connection callbacks rewrite
 * TClient's binding fields, clear the session id and queue a new login.
 */
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;
using UnityEngine.UI;

using SA.Common.Pattern;

public class TLevel_Manger : MonoBehaviour
{
    #region -Private- Var
    static TLevel_Manger FInstance = null;
    //================================================================
    enum TGameState
    {
        None                            = 0,
        Req_Login,
        Ret_Login,
        Req_Level_Data,
        Ret_Level_Data,
		PlayLevel
    }
    //================================================================
    List<TLevel_Button> FLevel_Button_List;
    Scrollbar Scrollbar_Horizontal;
	public Sprite GameFinish0_Image;
	public Sprite GameFinish1_Image;
	Button Helper_Button;
	Button GameFinish_Button;
    #endregion

    #region Internal Var        
    TGameState FNext_GameState = TGameState.None;
    TGameState FGameState = TGameState.None;        	
    float FNext_Delay = 0;
	//==========================
    bool FError = false;
    string FMessage = "";
	//==========================
    #endregion

    #region Public property
    public static TLevel_Manger Instance { get { return FInstance; } }
    #endregion

    #region -Private- Function
    //------------------------------------------------------------------------
    void OnDestroy()
    {
        //销毁事件
        GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        //==============================================================
        TEventArgs.OnEventArgs -= OnEventArgs;
        FInstance = null;
    }

    //------------------------------------------------------------------------		
    // Use this for initialization
    void Awake()
    {
        //==========================
        FInstance = this;
        //==========================    
		FLevel_Button_List = new List<TLevel_Button>();
        //==========================         
        GameObject FCanvas = THelper.Get_GameObject("Canvas", true);
        Scrollbar_Horizontal = THelper.GetChild_Component<Scrollbar>(FCanvas, "Scrollbar Horizontal", true);
        // Buttons are found by two-digit names; for example, i = 7 looks up "Level07" and i = 99
        // looks up "Level99".
        for (int i = 1; i <= 99; i++ )
        {
            TLevel_Button FLevel_Button;
            FLevel_Button = THelper.GetChild_Component<TLevel_Button>(FCanvas, string.Format("Level{0:00}", i), true);
			FLevel_Button.Level = i;
			FLevel_Button_List.Add(FLevel_Button);                
        }
		//==========================
        Helper_Button = THelper.GetChild_Component<Button>(FCanvas, "Helper_Button", true);
        Helper_Button.onClick.AddListener(()=>{
            THelper_Window.Instance.Show(TLang.Get("CLOSE"), delegate
            {
            });
        });
		//==========================				
		GameFinish_Button = THelper.GetChild_Component<Button>(FCanvas, "GameFinish_Button", true);
        // The button stays disabled until a data reply shows that the score threshold has been
        // reached.
        GameFinish_Button.interactable = false;
        GameFinish_Button.onClick.AddListener(()=>{
            GameObject mCanvas = THelper.Get_GameObject("Canvas", true);
            CurtainScript Curtain = THelper.GetChild_Component<CurtainScript>(mCanvas, "Curtain", true);
           	Curtain.GoToScene("Finish", GameFinish_Button.transform.position);
		});   
	}        
    //------------------------------------------------------------------------		
    // Use this for initialization
    void Start()
    {
        THelper.PlayMusic("bgm/level", 0, 0, true);
        //==========================
        if (TSend_Cmd.Is_Login()) Next(TGameState.Ret_Login); 
        else Next(TGameState.Req_Login);
        //==========================
        TEventArgs.OnEventArgs += OnEventArgs;
    }

    //------------------------------------------------------------------------
    void Next(TGameState _state, float delay = 0)
    {
        // Queuing None also resets the current state, which cancels any pending transition.
        FNext_Delay = delay;
        FNext_GameState = _state;
        if (_state == TGameState.None)
            FGameState = TGameState.None;
    }

    //------------------------------------------------------------------------
    void OnEventArgs(TEventArgs e)
    {
        switch (e.ID)
        {
	        case TEventArgs.IDs.Ret_Login:
	            Next(TGameState.Ret_Login);
	            break;
	        case TEventArgs.IDs.Ret_Level_Data:
	            Next(TGameState.Ret_Level_Data);
	            break;
        }
    }
    //------------------------------------------------------------------------		
    // Update is called once per frame
    void Update()
    {
        //==========================
        if (FNext_GameState != TGameState.None)
        {
            //==========================
            FGameState = FNext_GameState;
            FNext_GameState = TGameState.None;
            //==========================			
            switch (FGameState)
            {
	            case TGameState.Req_Login:
	                TBusy_Window.Instance.Show();
	                TClient.Instance.Req_Login();
	                break;
	            case TGameState.Ret_Login:
	                TBusy_Window.Instance.Show();
	                TBottom_Button_Group.Instance.Update_Login();
	                // Ret_Login queues Req_Level_Data, so the request goes out one frame later.
	                Next(TGameState.Req_Level_Data);
	                break;
	            case TGameState.Req_Level_Data:
	                // The busy window shown at Ret_Login stays up until the data reply hides it.
	                TLevel_Client.Instance.Req_Level_Data();
	                break;
	            case TGameState.Ret_Level_Data:
	                TBusy_Window.Instance.Hiden();
					//==========================
					for (int i = 0; i < FLevel_Button_List.Count; i++)
			        {
			            // Each button redraws itself in its own next Update.
			            FLevel_Button_List[i].Update_Flag = true;
			        }
	                //==========================
		            float FScroll_Val = 0;
		            int FLast_Play_Level = TUser_Level_Datas.Instance.Last_Play_Level;
		            // The scroll position comes from the last played level in bands of about 21
		            // levels. For example, level 40 gives 0.50, level 81 gives 0.75, and 82 or
		            // higher gives 1.0.
		            if (FLast_Play_Level <= 18) FScroll_Val = 0;
		            else if (FLast_Play_Level <= 39) FScroll_Val = 0.25f;
		            else if (FLast_Play_Level <= 60) FScroll_Val = 0.50f;
		            else if (FLast_Play_Level <= 81) FScroll_Val = 0.75f;
		            else FScroll_Val = 1.0f;
		            Scrollbar_Horizontal.value = FScroll_Val;
					//==========================
					GameFinish_Button.interactable = TUser_Level_Datas.Instance.Get_LeaderBoard_Score() >= 99000;
					if(GameFinish_Button.interactable)
					{
						GameFinish_Button.GetComponent<Image>().sprite = GameFinish1_Image;
					}
	                break;
            }
        }
    }
	
	/// <summary>
	/// Works as a toggle: when connected it disconnects, and when not connected it connects. Either
	/// way the result comes back through the callbacks below.
	/// </summary>
	public void OnBindingAccount()
    {
        if (Singleton<GooglePlayConnection>.Instance.IsConnected)
        {
            TBusy_Window.Instance.Show();
            //==========================
            GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
            //==========================
            GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
            //==========================
			Singleton<GooglePlayConnection>.Instance.Disconnect();
        }
        else
        {
            GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
            //==========================
            GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
            //==========================
            Singleton<GooglePlayConnection>.Instance.Connect();
        }
    }
    //------------------------------------------------------------------------		
    void OnPlayerConnected()
    {
        // The binding fields are filled from the Google Play player, and the session id is
        // cleared, before a login is queued.
        TClient.Instance.Binding_Account = "GooglePlayer";
        TClient.Instance.Binding_UID = Singleton<GooglePlayManager>.Instance.player.playerId;
        TClient.Instance.Binding_NickName = Singleton<GooglePlayManager>.Instance.player.name;
        TClient.Instance.Binding_Image_Url = Singleton<GooglePlayManager>.Instance.player.iconImageUrl;
        TSend_Cmd.Session_Id = string.Empty;            
        //向服务器请求login操作
        Next(TGameState.Req_Login);
    }
    void OnPlayerDisconnected()
    {            
        // Falls back to the guest identity with empty binding fields before logging in again.
        TClient.Instance.Binding_Account = "GuestPlayer";
        TClient.Instance.Binding_UID = string.Empty;
        TClient.Instance.Binding_NickName = string.Empty;
        TClient.Instance.Binding_Image_Url = string.Empty;
        TSend_Cmd.Session_Id = string.Empty;
        //向服务器请求login操作
        Next(TGameState.Req_Login);
    }

    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {            
        if (result.IsSuccess)
        {
            // On success nothing happens here; the new identity is applied in OnPlayerConnected.
            return;
        }
        switch (result.code)
        {
	        // Only a cancelled attempt or an invalid account falls back to the guest identity. Any
	        // other failure code is ignored.
	        case GP_ConnectionResultCode.CANCELED:
	        case GP_ConnectionResultCode.INVALID_ACCOUNT:
	            TClient.Instance.Binding_Account = "GuestPlayer";
	            TClient.Instance.Binding_UID = string.Empty;
	            TClient.Instance.Binding_NickName = string.Empty;
	            TClient.Instance.Binding_Image_Url = string.Empty;
	            TSend_Cmd.Session_Id = string.Empty;
	            //向服务器请求login操作
	            Next(TGameState.Req_Login);
	            break;
        }
    }
    #endregion
}
