/*
 * Drives the finishing screen, which shows the player's final score once login and level data are
 * ready. Awake stores the singleton and wires the back and option buttons. Start picks the first
 * state of a small state machine and subscribes to global events. Next only records a pending
 * state, and Update applies at most one pending state per frame. Server replies arrive through
 * OnEventArgs and feed the same Next call, so requests and replies follow Req_Login, Ret_Login,
 * Req_Level_Data, Ret_Level_Data in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;

public class TFinish_Manger : MonoBehaviour {
  private static TFinish_Manger FInstance;
  public static TFinish_Manger Instance { get {return FInstance;} }

  //GameObjects
  private Button Back_Button;
  private Button Option_Button;
  private CurtainScript Curtain;
  private Text Congratulation_Text;

  void Awake() {
    FInstance = this;
    GameObject canvas = THelper.Get_GameObject("Canvas");
    Curtain = THelper.GetChild_Component<CurtainScript>(canvas, "Curtain");
    Back_Button = THelper.GetChild_Component<Button>(canvas, "Back_Button");
    // The button is disabled before the curtain transition starts, so a second tap cannot start
    // another transition to the title scene.
    Back_Button.onClick.AddListener(() => {
      Back_Button.interactable = false;
      Curtain.GoToScene("Title", Back_Button.transform.position);
    });
    Option_Button = THelper.GetChild_Component<Button>(canvas, "Option_Button");
    Option_Button.onClick.AddListener(() => {
      TOptions_Window.Instance.Show("OK");
    });
    Congratulation_Text = THelper.GetChild_Component<Text>(canvas, "Congratulation_Text");
    // This placeholder stays until the Ret_Level_Data state replaces it with the score text.
    Congratulation_Text.text = "...";
  }

  /// <summary>
  /// Turns the server replies into state changes. Any other event ID is ignored.
  /// </summary>
  private void OnEventArgs(TEventArgs e) {
    switch (e.ID) {
      case TEventArgs.IDs.Ret_Login: Next(TGameState.Ret_Login); break;
      case TEventArgs.IDs.Ret_Level_Data: Next(TGameState.Ret_Level_Data); break;
    }
  }

  // Game StateMachine
  private enum TGameState {
    None,
    Req_Login,
    Ret_Login,
    Req_Level_Data,
    Ret_Level_Data,
  }

  void Start () {
    THelper.Hide_AdMob_Banner();
    THelper.PlayMusic("bgm/finish");
    // A session that is already logged in skips the login request and goes straight to the
    // post-login step.
    if (TSend_Cmd.Is_Login()) {
      Next(TGameState.Ret_Login);
    } else {
      Next(TGameState.Req_Login);
    }
    TEventArgs.OnEventArgs += OnEventArgs;
  }

  void OnDestroy() {
    TEventArgs.OnEventArgs -= OnEventArgs;
    FInstance = null;
  }

  /// <summary>
  /// Waits the given number of seconds and then runs the callback. It is only useful when started
  /// with StartCoroutine.
  /// </summary>
  public IEnumerator DelayActoin(float dtime, System.Action callback) {
    yield return new WaitForSeconds(dtime);
    callback();
  }
  private TGameState FNext_GameState = TGameState.None;
  private TGameState FGameState = TGameState.None;
  /// <summary>
  /// With a zero delay the state is queued for the next Update. Otherwise a coroutine queues it
  /// later. Only one state is pending at a time, so a second call before Update runs replaces the
  /// first.
  /// </summary>
  private void Next(TGameState _state, float delay = 0.0f) {
    if (delay == 0.0f) {
      FNext_GameState = _state;
    } else {
      StartCoroutine(DelayActoin(delay, () => { FNext_GameState = _state; }));
    }
  }
  void Update() {
    if (Input.GetKey(KeyCode.Escape)) {
      Curtain.GoToPrvScene(Back_Button.transform.position);
    }
    // Clearing the pending state before the switch lets a case queue the next state, which then
    // runs on the following frame.
    if (FNext_GameState != TGameState.None) {
      FGameState = FNext_GameState;
      FNext_GameState = TGameState.None;
      switch (FGameState) {
        case TGameState.Req_Login:
          TBusy_Window.Instance.Show();
          TClient.Instance.Req_Login();
          break;
        case TGameState.Ret_Login:
          TBusy_Window.Instance.Show();
          Next(TGameState.Req_Level_Data);
          break;
        case TGameState.Req_Level_Data:
          // An empty level-data store triggers a request, and the reply arrives later as a
          // Ret_Level_Data event. Cached data moves on at once.
          if (TUser_Level_Datas.Instance.Count() == 0) {
            TLevel_Client.Instance.Req_Level_Data();
          } else {
            Next(TGameState.Ret_Level_Data);
          }
          break;
        case TGameState.Ret_Level_Data:
          TBusy_Window.Instance.Hiden();
          // The leaderboard score is divided by 1000 for display. For example, 65432 is shown as
          // 65.432 in the localized Finish_Game format.
          Congratulation_Text.text = string.Format(TLang.Get("Finish_Game"), TUser_Level_Datas.Instance.Get_LeaderBoard_Score() / 1000f);
          break;
      }
    }
  }

}
