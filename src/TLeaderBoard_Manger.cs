/*
 * Runs the leaderboard scene as a small state machine. Start and the event handler only queue a
 * state through Next, and Update picks up that queued state on the next frame and does the work.
 * If a session already exists, startup skips the login request and fetches leaderboard data at
 * once. Login and data replies arrive through the global TEventArgs.OnEventArgs event, which Start
 * subscribes to and OnDestroy unsubscribes from. The Back button and the Escape key both leave
 * through the curtain's previous-scene transition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;
using UnityEngine.UI;

public class TLeaderBoard_Manger : MonoBehaviour
{
	#region -Private- Var
	static TLeaderBoard_Manger FInstance = null;
	//================================================================
	enum TGameState{
		None						= 0,
		Req_Login,
		Ret_Login,
		Req_LeaderBoard_Datas,
		Ret_LeaderBoard_Datas
	}
	//================================================================
	Button Back_Button;
	Button Option_Button;
	TLeaderBoard_Page LeaderBoard_Page;
	CurtainScript Curtain;
	#endregion
	
	#region Internal Var
	/// <summary>
	/// A one-slot queue: if Next runs twice before Update, only the later state is kept.
	/// </summary>
	TGameState FNext_GameState = TGameState.None;
	TGameState FGameState = TGameState.None;
	#endregion
	
	#region Public property
	public static TLeaderBoard_Manger Instance 
	{ 
		get { return FInstance; }
	}
	#endregion

	#region -Private- Function
	// Use this for initialization
	void Awake () 
	{
		//==========================
		FInstance = this;
		//==========================
		GameObject FCanvas = THelper.Get_GameObject("Canvas", true);
		//==========================
		Curtain = THelper.GetChild_Component<CurtainScript>(FCanvas, "Curtain", true); 
		Back_Button = THelper.GetChild_Component<Button>(FCanvas, "Back_Button", true);
		Back_Button.onClick.AddListener(()=>{
			// The button is disabled before the transition starts, so a second click cannot start
			// it again.
			Back_Button.interactable = false;
			Curtain.GoToPrvScene(Back_Button.transform.position);
		});
		//==========================
		Option_Button = THelper.GetChild_Component<Button>(FCanvas, "Option_Button", true);
		Option_Button.onClick.AddListener(()=>{
			TOptions_Window.Instance.Show("OK", null);
		});
		//==========================
		LeaderBoard_Page = THelper.GetChild_Component<TLeaderBoard_Page>(FCanvas, "LeaderBoard_Page", true);
		//==========================
	}
	//------------------------------------------------------------------------
	void OnDestroy()
	{
		//==========================
		TEventArgs.OnEventArgs -= OnEventArgs;
		//==========================
		FInstance = null;
	}
	//------------------------------------------------------------------------
	// Use this for initialization
	void Start () 
	{
		// With an existing session, Ret_Login is queued directly, and Update then requests the
		// leaderboard data without a login round trip.
		if(TSend_Cmd.Is_Login())
			Next(TGameState.Ret_Login);
		else
			Next(TGameState.Req_Login);
		//==========================
		TEventArgs.OnEventArgs += OnEventArgs;
	}
	//------------------------------------------------------------------------
    public IEnumerator DelayActoin(float dtime, System.Action callback)
    {
        yield return new WaitForSeconds(dtime);
        callback();
    }
	//------------------------------------------------------------------------
	void Next(TGameState _state, float delay=0)
	{
		// A zero delay sets the state at once. Otherwise a coroutine on this object sets it after
		// the delay; for example, Next(state, 1.5f) takes effect on the first Update after 1.5
		// seconds.
		if(delay == 0)
			FNext_GameState = _state;
		else
		{
			StartCoroutine(DelayActoin(delay, delegate
			{
				FNext_GameState = _state;
			}));
		}

	}
	//------------------------------------------------------------------------
	void OnEventArgs(TEventArgs e)
	{
		// Event IDs other than these two are ignored.
		switch (e.ID) {
			case TEventArgs.IDs.Ret_Login:
				Next(TGameState.Ret_Login);
				break;
			case TEventArgs.IDs.Ret_LeaderBoard_Datas:
				Next(TGameState.Ret_LeaderBoard_Datas);
				break;
		}	
	}
	//------------------------------------------------------------------------
	// Update is called once per frame
	void Update () 
	{
		// GetKey is true on every frame the key is held, so this call repeats for as long as
		// Escape stays down.
		if(Input.GetKey(KeyCode.Escape))
		{
			Curtain.GoToPrvScene(Back_Button.transform.position);
		}
		//==========================
		if(FNext_GameState != TGameState.None)
		{
			//==========================
			FGameState = FNext_GameState;
			// The slot is cleared before the switch runs, so a state queued while it is handled is
			// not lost.
			FNext_GameState = TGameState.None;
			//==========================							
			switch (FGameState) {
				case TGameState.Req_Login:
					TBusy_Window.Instance.Show();
					TClient.Instance.Req_Login();
					break;
				case TGameState.Ret_Login:
					TBusy_Window.Instance.Show();
					// The shared leaderboard store is emptied before the request goes out.
					TLeaderBoard_Datas.Instance.Clear();
                    TLeaderBoard_Client.Instance.Req_LeaderBoard_Datas();
					break;
				case TGameState.Ret_LeaderBoard_Datas:
					// The busy window shown at Req_Login or Ret_Login is hidden only here, once
					// the data has arrived.
					TBusy_Window.Instance.Hiden();
                    THelper.Show_AdMob_Banner();
                    THelper.PlayMusic("bgm/leaderboard", 0, 0, true);
					LeaderBoard_Page.ReloadData(true);
					break;
			}	
		}
	}
	#endregion
}
