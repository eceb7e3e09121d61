/*
 * Sets up and runs a level scene. Awake finds or creates the canvas, player, parallax background,
 * camera settings and weather effect, and wires the on-screen arrow buttons to the player's keypad
 * flags. Start restores checkpoint progress kept in static fields, then a small state machine in
 * Update moves through login, map data, a life check and game start, applying at most one queued
 * state per frame. Network replies arrive as TEventArgs and only queue the next state; the player
 * stays kinematic with the radar off until Start_Game runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using EasyEditor;
using UnityEngine.UI;

public class TMap_Manger : MonoBehaviour {
	static TMap_Manger FInstance;
	
	Button Left_Button;
	Button Right_Button;
	Button Up_Button;
	Button Down_Button;
	Button Pause_Button;
	
	private EZParallax EZParallax_Object;

	[Separator("背景特效")]
	[Popup("None", "Snow0", "Snow1", "Snow2", "Rain0", "Rain1", "Dust0", "Dust1", "Leaves", "Confetti - Circles", "Confetti - Diamonds", "Confetti - Star")]
	public string EffectName;

	public Vector2 MapSize = new Vector2(50, 50);
	
	GameObject FMain_Camera;
	
	CurtainScript Curtain;
	GameObject Level_Group;
	Text Level_Text;
	Animator Level_Animator;
	
	GameObject[] Star_ary;

	/// <summary>
	/// Checkpoint data is static, so it survives reloading the level scene; clearing the flag also
	/// clears the saved star count.
	/// </summary>
	private static bool FCheckPoint_Flag = false;
	public static bool CheckPoint_Flag {
		get {
			return FCheckPoint_Flag;
		}
		set {
			FCheckPoint_Flag = value;
			if (!value) {
				CheckPoint_Star = 0;
			}
		}
	}
	public static Vector3 CheckPoint_Pos = Vector3.zero;
	public static float CheckPoint_Time_Sec = 0.0f;
	public static int CheckPoint_Star = 0;
	public static Vector3[] CheckPoint_Star_Position_ary = new Vector3[3];

	/// <summary>
	/// Lazily computed caches; -1 means not yet known.
	/// </summary>
	int FLevel = -1;
	int FStage = -1;
	enum TGameState {
		None,		
		
		Req_Login,
		Ret_Login,
		
		Req_Map_Data,
		Ret_Map_Data,
		
		Start_Game,
		
		Req_Free_Life
	}
	
	/// <summary>
	/// Pending state, applied and cleared by the next Update; None means nothing to do, and a
	/// second Next before that Update replaces the first.
	/// </summary>
	TGameState FNext_GameState;
	TGameState FGameState;
	/// <summary>
	/// Set when a free life was granted, so the following Start_Game skips reporting the last
	/// played level once.
	/// </summary>
	bool FAdd_Free_Life;
	public TMap_Manger() {
		
	}
	
	public static TMap_Manger Instance {
		get {
			return FInstance;
		}
	}

	public int Level {
		get {
			// Parses the number after "level" in the scene name, e.g. "level23" gives 23; with no
			// match FLevel stays -1 and the parse is retried on every read.
			if (FLevel == -1) {
				var _ary = Regex.Matches(Application.loadedLevelName, @"level(\d+)");
				if (_ary.Count > 0) {
					FLevel = int.Parse(_ary[0].Groups[1].Value);
				}
			}
			return FLevel;
		}
	}

	public int Stage {
		get {
			// Levels 19-39, 40-60, 61-81 and 82-99 map to stages 1-4; anything else, including -1,
			// is stage 0.
			if (FStage == -1) {
				if (Level >= 19 && Level <= 39) {
					FStage = 1;
				} else if (Level >= 40 && Level <= 60) {
					FStage = 2;
				} else if (Level >= 61 && Level <= 81) {
					FStage = 3;
				} else if (Level >= 82 && Level <= 99) {
					FStage = 4;
				} else {
					FStage = 0;
				}
			}
			return FStage;
		}
	}

	void Awake() {
		FInstance = this;
		
		GameObject _canvas = THelper.Get_GameObject("Canvas");
		// A scene without its own Canvas gets one from the map/Canvas resource, renamed so later
		// lookups by name find it.
		if (_canvas == null) {
			var prefab = Resources.Load<GameObject>("map/Canvas");
			_canvas = Instantiate(prefab);
			_canvas.name = "Canvas";
		}
		
		Level_Group = THelper.GetChild_GameObject(_canvas, "Level_Group", true);
		Level_Animator = Level_Group.GetComponent<Animator>();
		// The level banner animation stays off until Start_Game fills Level_Text and enables it.
		Level_Animator.enabled = false;
		Level_Text = THelper.GetChild_Component<Text>(_canvas, "Level_Text", true);
		Level_Text.text = string.Empty;
		
		Curtain = THelper.GetChild_Component<CurtainScript>(_canvas, "Curtain", true);
		
		Left_Button = THelper.GetChild_Component<Button>(_canvas, "Left_Button", true);
		var Left_EventTrigger = Left_Button.GetComponent<UnityEngine.EventSystems.EventTrigger>();
		AddEventTrigger(Left_EventTrigger, UnityEngine.EventSystems.EventTriggerType.PointerUp, OnPointUp_Left_Button);
		AddEventTrigger(Left_EventTrigger, UnityEngine.EventSystems.EventTriggerType.PointerDown, OnPointDown_Left_Button);
		
		Right_Button = THelper.GetChild_Component<Button>(_canvas, "Right_Button", true);
		var Right_EventTrigger = Right_Button.GetComponent<UnityEngine.EventSystems.EventTrigger>();
		AddEventTrigger(Right_EventTrigger, UnityEngine.EventSystems.EventTriggerType.PointerUp, OnPointUp_Right_Button);
		AddEventTrigger(Right_EventTrigger, UnityEngine.EventSystems.EventTriggerType.PointerDown, OnPointDown_Right_Button);
		
		Up_Button = THelper.GetChild_Component<Button>(_canvas, "Up_Button", true);
		var Up_EventTrigger = Up_Button.GetComponent<UnityEngine.EventSystems.EventTrigger>();
		AddEventTrigger(Up_EventTrigger, UnityEngine.EventSystems.EventTriggerType.PointerUp, OnPointUp_Up_Button);
		AddEventTrigger(Up_EventTrigger, UnityEngine.EventSystems.EventTriggerType.PointerDown, OnPointDown_Up_Button);
		
		Down_Button = THelper.GetChild_Component<Button>(_canvas, "Down_Button", true);
		var Down_EventTrigger = Down_Button.GetComponent<UnityEngine.EventSystems.EventTrigger>();
		AddEventTrigger(Down_EventTrigger, UnityEngine.EventSystems.EventTriggerType.PointerUp, OnPointUp_Down_Button);
		AddEventTrigger(Down_EventTrigger, UnityEngine.EventSystems.EventTriggerType.PointerDown, OnPointDown_Down_Button);
		
		Pause_Button = THelper.GetChild_Component<Button>(_canvas, "Pause_Button", true);
		
		TPlayer _player = THelper.Get_Component<TPlayer>("Player");
		// Same pattern for the player: a missing Player is created from resources at (10, 10).
		if (_player == null) {
			var prefab = Resources.Load<TPlayer>("map/Player");
			_player = Instantiate(prefab);
			_player.transform.position = new Vector3(10, 10);
			_player.name = "Player";
			Debug.Log(_player);
		}


		
		EZParallax_Object = GameObject.FindObjectOfType<EZParallax>();
		// A background is built only when the scene has no EZParallax; the picture index cycles
		// 0-2 every 7 levels within a stage, or every 6 in stages 4 and 0.
		if (EZParallax_Object == null) {
		int _bg_pic = 0;
		if (this.Level > 0) {
			switch (this.Stage) {
			case 1:
				// Integer division runs before RoundToInt, so level 33 gives (33 - 19) / 7 = 2,
				// then 2 % 3 = 2, loading Stage1_Bg2.
				_bg_pic = Mathf.RoundToInt((this.Level - 19) / 7) % 3;
			break;
			case 2:
				_bg_pic = Mathf.RoundToInt((this.Level - 40) / 7) % 3;
			break;
			case 3:
				_bg_pic = Mathf.RoundToInt((this.Level - 61) / 7) % 3;
			break;
			case 4:
				_bg_pic = Mathf.RoundToInt((this.Level - 82) / 6) % 3;
			break;
			default:
				// Stage 0 counts from level 1: level 13 gives 12 / 6 = 2.
				_bg_pic = Mathf.RoundToInt((this.Level - 1) / 6) % 3;
			break;
			}
		}
		// A missing prefab leaves EZParallax_Object null, and the parallax setup below is skipped.
		var prefab = Resources.Load<EZParallax>("Stage" + this.Stage + "_Bg" + _bg_pic + "");
		if (prefab != null) {
			EZParallax_Object = Instantiate(prefab);
			EZParallax_Object.m_autoInitialize = false;
			EZParallax_Object.name = "EZParallax_Object";
		}
		}
		
		FMain_Camera = THelper.Get_GameObject("Main Camera", true);
		FMain_Camera.transform.position = Vector3.zero;
		
		FMain_Camera.GetComponent<Camera>().orthographicSize = 7.5f;
		var _radar = FMain_Camera.GetComponent<TRadarArrows>();
		_radar.enabled = false;
		
		if (EZParallax_Object != null) {
			EZParallax_Object.mainCamera = FMain_Camera;
			EZParallax_Object.Player = _player.gameObject;
			EZParallax_Object.transform.position = Vector3.zero;
			// InitializeParallax runs after the camera and player are assigned; instances created
			// above have auto initialization turned off.
			EZParallax_Object.InitializeParallax();
		}
		
		// Kinematic keeps the player from falling while login and map data load; Start_Game makes
		// it dynamic again.
		_player.GetComponent<Rigidbody2D>().isKinematic = true;

		GameObject _effect = null;
		// "None" and any name without a case load no effect.
		switch(this.EffectName) {
		case "Snow0":_effect = Resources.Load<GameObject>("map/effect/Snow Flakes 01"); break;
		case "Snow1": _effect = Resources.Load<GameObject>("map/effect/Snow Flakes 02"); break;
		case "Snow2": _effect = Resources.Load<GameObject>("map/effect/Snow Flakes 03"); break;
		case "Rain0": _effect = Resources.Load<GameObject>("map/effect/Rain 03"); break;
		case "Rain1": _effect = Resources.Load<GameObject>("map/effect/Rain 04"); break;
		case "Dust0": _effect = Resources.Load<GameObject>("map/effect/Dust 01"); break;
		case "Dust1": _effect = Resources.Load<GameObject>("map/effect/Dust 02"); break;
		case "Leaves": _effect = Resources.Load<GameObject>("map/effect/Leaves PS"); break;
		case "Confetti - Circles": _effect = Resources.Load<GameObject>("map/effect/Confetti - Circles PS"); break;
		case "Confetti - Diamonds": _effect = Resources.Load<GameObject>("map/effect/Confetti - Diamonds PS"); break;
		case "Confetti - Star": _effect = Resources.Load<GameObject>("map/effect/Confetti - Star PS"); break;
		}
		if (_effect != null) {
		var _inst_eff = Instantiate(_effect) as GameObject;
		// Parented to the camera at local z 10, so the effect moves with the view.
		_inst_eff.transform.SetParent(FMain_Camera.transform);
		_inst_eff.transform.localPosition = new Vector3(0, 0, 10);
		}
	}
	
	/// <summary>
	/// Appends an entry that calls the parameterless action for the given pointer event, ignoring
	/// the event data; triggers already on the component are kept.
	/// </summary>
	void AddEventTrigger(UnityEngine.EventSystems.EventTrigger eventTrigger, UnityEngine.EventSystems.EventTriggerType triggerType, UnityEngine.Events.UnityAction action)
	{
	    UnityEngine.EventSystems.EventTrigger.TriggerEvent triggerEvent = new UnityEngine.EventSystems.EventTrigger.TriggerEvent();
	    triggerEvent.AddListener((eventData) => { action(); });
	 
	    UnityEngine.EventSystems.EventTrigger.Entry entry = new UnityEngine.EventSystems.EventTrigger.Entry
	    {
	        callback = triggerEvent,
	        eventID = triggerType
	    };
	    eventTrigger.triggers.Add(entry);
	}
	
	/// <summary>
	/// Press and release set and clear one keypad flag, so a direction stays active only while its
	/// button is held.
	/// </summary>
	public void OnPointUp_Left_Button() {
		TPlayer.Instance.KeyPad_Left = false;
	}
	
	public void OnPointDown_Left_Button() {
		TPlayer.Instance.KeyPad_Left = true;
	}
	
	public void OnPointUp_Right_Button() {
		TPlayer.Instance.KeyPad_Right = false;
	}
	
	public void OnPointDown_Right_Button() {
		TPlayer.Instance.KeyPad_Right = true;
	}
	
	public void OnPointUp_Up_Button() {
		TPlayer.Instance.KeyPad_Up = false;
	}
	
	public void OnPointDown_Up_Button() {
		TPlayer.Instance.KeyPad_Up = true;
	}
	
	public void OnPointUp_Down_Button() {
		TPlayer.Instance.KeyPad_Down = false;
	}
	
	public void OnPointDown_Down_Button() {
		TPlayer.Instance.KeyPad_Down = true;
	}

	void Start() {
		// Collected before any star is hidden, so Start_Game can match checkpoint stars against
		// all of them.
		Star_ary = GameObject.FindGameObjectsWithTag("Star");

		// Resuming from a checkpoint restores the collected star count, star positions and elapsed
		// time, and places the player 1 unit above the checkpoint.
		if (CheckPoint_Flag) {
			TTimer_Group.Instance.Star = CheckPoint_Star;
			for (int i = 0; i < CheckPoint_Star; i++) {
				TTimer_Group.Instance.Star_Position_ary[i] = CheckPoint_Star_Position_ary[i];
			}
			TTimer_Group.Instance.Show(CheckPoint_Time_Sec, true, false, 0.0f, TLang.Get("ChallengeTime"));
			TPlayer.Instance.transform.position = CheckPoint_Pos + new Vector3(0, 1);
		} else {
			CheckPoint_Time_Sec = 0.0f;
			TTimer_Group.Instance.Show(0.0f, true, false, 0.0f, TLang.Get("ChallengeTime"));
			// In the editor, a stored Test_X key sets a test spawn point, with 25 as the fallback
			// for each coordinate.
			if (Application.isEditor && PlayerPrefs.HasKey("Test_X")) {
				TPlayer.Instance.transform.position = new Vector3(PlayerPrefs.GetFloat("Test_X", 25.0f), PlayerPrefs.GetFloat("Test_Y", 25.0f));
			}
		}

		// Music tracks cycle every 18 levels: level 20 plays bgm/2.
		THelper.PlayMusic("bgm/" + (this.Level % 18), 0, 0, true);
		
		//監聽登入、取得關卡資料
		if (TSend_Cmd.Is_Login()) {
			Next(TGameState.Ret_Login);
		} else {
			Next(TGameState.Req_Login);
		}
		// Subscribes last; the first state is already queued and runs in the next Update.
		TEventArgs.OnEventArgs += this.OnEventArgs;
	}
	
	void OnDestroy() {
		// Unsubscribing from the static event keeps a destroyed manager from receiving later
		// replies.
		TEventArgs.OnEventArgs -= this.OnEventArgs;
		FInstance = null;
	}
	
	/// <summary>
	/// Replies only queue the next state; the work happens in Update.
	/// </summary>
	void OnEventArgs(TEventArgs e) {
		switch (e.ID) {
		case TEventArgs.IDs.Ret_Login: 
			Next(TGameState.Ret_Login); 
		break;
		case TEventArgs.IDs.Ret_Map_Data: 
			Next(TGameState.Ret_Map_Data); 
		break;
		case TEventArgs.IDs.Ret_Update_Life: 
			Next(TGameState.Start_Game);
		break;
		}
	}

	//延遲function
    public IEnumerator DelayActoin(float dtime, Action callback) {
        yield return new WaitForSeconds(dtime);
        callback();
    }

	/// <summary>
	/// With a delay, the state is queued from a coroutine after that many seconds; it still takes
	/// effect only at the following Update.
	/// </summary>
	void Next(TGameState _state, float delay = 0f) {
        if (delay == 0f)
        {
            FNext_GameState = _state;
        } 
        else
        {
            StartCoroutine(DelayActoin(delay, () =>
            {
                FNext_GameState = _state;
            }));
        }        
	}


	void Update() {
		// Escape toggles pause and ends this frame's work, so a pending state waits for a frame
		// without Escape.
		if (UnityEngine.Input.GetKeyDown(KeyCode.Escape)) {
			if (!PauseMenuScript.Instance.Pause_Flag) {
				PauseMenuScript.Instance.Pause();
			} else {
				PauseMenuScript.Instance.UnPause();
			}
			return;
		}
		if (FNext_GameState != TGameState.None) {
			FGameState = FNext_GameState;
			FNext_GameState = TGameState.None;
			switch (FGameState) {
			// Each case runs once when its state is applied; some queue the next state directly,
			// while the others wait for a reply event or a window callback.
			case TGameState.Req_Login: {
				TBusy_Window.Instance.Show();
				TClient.Instance.Req_Login();
			}break;
			case TGameState.Ret_Login: {
				TBusy_Window.Instance.Show();
				Next(TGameState.Req_Map_Data);
			}break;
			case TGameState.Req_Map_Data: {
				TBusy_Window.Instance.Show();
				// Level data already held by TUser_Level_Datas skips the server request.
				var _user_level_data = TUser_Level_Datas.Instance.Get(Level);
				if (_user_level_data == null) {
					TMap_Client.Instance.Req_Map_Data(Level);
				} else {
					Next(TGameState.Ret_Map_Data);
				}
			}break;
			
			case TGameState.Ret_Map_Data: { 
				var _user = TUsers.Instance;
				// With no lives left, the game waits in Req_Free_Life until OnHide_FreeLife_Window
				// runs or a Ret_Update_Life event arrives.
				if (_user.Owner_Life <= 0) {
					Next(TGameState.Req_Free_Life);
				} else {
					Next(TGameState.Start_Game);
				}
			}break;
			
			case TGameState.Req_Free_Life: {
				TBusy_Window.Instance.Hiden();
				TFreeLife_Window.Instance.Show();
			} break;
			
			case TGameState.Start_Game: {
				TBusy_Window.Instance.Hiden();
				THelper.Show_AdMob_Banner();
				
				if (FAdd_Free_Life) {
					FAdd_Free_Life = false;
				} else {
					TLevel_Client.Instance.Req_Update_Last_Play_Level(Level);
				}
				
				var _radar = FMain_Camera.GetComponent<TRadarArrows>();
				_radar.enabled = true;
				
				//檢查點殘星
				var _user_level_data = TUser_Level_Datas.Instance.Get(Level);
				// The star count is reset and rebuilt through Add_Star, and each star object
				// standing at a saved position is hidden.
				if (CheckPoint_Flag) {
					TTimer_Group.Instance.Star = 0;
					for (int i = 0; i < CheckPoint_Star; i++) {
						TTimer_Group.Instance.Add_Star(CheckPoint_Star_Position_ary[i]);
						for (int j = 0; j < Star_ary.Length; j++) {
							if (Star_ary[j] != null && Star_ary[j].transform.position == CheckPoint_Star_Position_ary[i]) {
								Star_ary[j].gameObject.SetActive(false);
							}
						}
					}
				}

				Debug.Log(_user_level_data.Record_Time);
				// The timer restarts from the checkpoint time, or 0 on a fresh start, and also
				// gets the level's stored record time.
				TTimer_Group.Instance.Show(CheckPoint_Time_Sec, true, true, _user_level_data.Record_Time, TLang.Get("ChallengeTime"));
				TTimer_Group.Instance.Continue();
				TPlayer.Instance.GetComponent<Rigidbody2D>().isKinematic = false;
				Level_Text.text = "Your Rank " + THelper.Get_Rank_String(TUsers.Instance.Owner_Rank) + "\nLevel  " + Level;
				Level_Animator.enabled = true;
			}break;
			}
		}
		
	}

	/// <summary>
	/// Turns off all five on-screen buttons; nothing here turns them back on.
	/// </summary>
	public void Disabled_Button() {
		Left_Button.interactable = false;
		Right_Button.interactable = false;
		Up_Button.interactable = false;
		Down_Button.interactable = false;
		Pause_Button.interactable = false;
	}
	
	
	/// <summary>
	/// Called when the free-life window closes: with still no lives, the curtain sends the player
	/// back to the Title scene; otherwise play starts without reporting the last played level.
	/// </summary>
	public void OnHide_FreeLife_Window() {
		
		var _user = TUsers.Instance;
		if (_user.Owner_Life <= 0) {
			Curtain.GoToScene("Title", Curtain.transform.position);
		} else {
			FAdd_Free_Life = true;
			Next(TGameState.Start_Game);
		}
	}
}
