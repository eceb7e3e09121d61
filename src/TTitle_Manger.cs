/*
 * Drives the title screen. The Play button starts a curtain transition to the "Level" scene, and a
 * queued state machine logs in, fetches title data and manages the busy window. Depending on
 * TClient's binding, Start goes straight to Ret_Login, connects through GooglePlayConnection, or
 * requests a guest login. The GooglePlayConnection handlers rewrite TClient's binding fields,
 * clear the session id and request a new login. TEventArgs events feed the Ret_ states back
 * through Next, and Update applies one queued state per frame.
 */
using UnityEngine;

/// <summary>
/// TTitle_Manger
/// </summary>
public class TTitle_Manger : MonoBehaviour
{
    static private TTitle_Manger FInstance = null;          // Singleton
    static public TTitle_Manger Instance { get { return FInstance; } }

    UnityEngine.UI.Button Play_Button = null;
    CurtainScript Curtain = null;

    enum TGameState
    {
        None,
        Req_Login,
        Ret_Login,
        Req_Title_Data,
        Ret_Title_Data,
        Req_Update_ProFile,
        Ret_Update_ProFile,
    };

    private TGameState FNext_GameState = TGameState.None;
    private TGameState FGameState = TGameState.None;
    private float FNext_Delay;

    void Awake()                                            // Before Start()
    {
        TTitle_Manger.FInstance = this;                     // save Instance

        GameObject _canvas = THelper.Get_GameObject("Canvas");
        Play_Button = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "Play_Button");
        Curtain = THelper.GetChild_Component<CurtainScript>(_canvas, "Curtain");

        Play_Button.onClick.AddListener(() =>
        {
            // Disabled at once so repeated clicks don't start more transitions; the curtain circle
            // starts at the button's position.
            Play_Button.interactable = false;
            Curtain.GoToScene("Level", Play_Button.transform.position);
        }
        );
    }

    // Use this for initialization
    void Start()
    {
        TBusy_Window.Instance.Show();

        if (TSend_Cmd.Is_Login())
        {
            Next(TGameState.Ret_Login, 0);
        }
        else
        {
            switch (TClient.Instance.Binding_Account)
            {
                // An Apple binding queues no state here.
                case TClient.APPLEPLAYER:
                    break;
                case TClient.GOOGLEPLAYER:
                    // Removing before adding stops a repeated Start or OnBindingAccount from
                    // stacking a second copy of each handler.
                    GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
                    GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
                    GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;

                    GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
                    GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
                    GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

                    // The login request is queued later by OnPlayerConnected or
                    // ActionConnectionResultReceived.
                    GooglePlayConnection.Instance.Connect();
                    break;
                case TClient.GUESTPLAYER:
                    Next(TGameState.Req_Login, 0);
                    break;
            }
        }

        TEventArgs.OnEventArgs += OnEventArgs;
    }

    void OnDestroy()
    {
        GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;

        TEventArgs.OnEventArgs -= OnEventArgs;
        TTitle_Manger.FInstance = null;                    // unsave Instance
    }

    private void Next(TGameState _state, float delay = 0)
    {
        // The delay is stored and counted down in Update. Next(None) also resets the current
        // state.
        FNext_Delay = delay;
        FNext_GameState = _state;
        if (_state == TGameState.None) FGameState = _state;
    }

    // Update is called once per frame
    void Update()
    {
        // Counts the delay down by frame time and clamps it at zero. For example, 0.5 s at 0.02 s
        // per frame reaches zero after 25 frames.
        if (FNext_Delay > 0f)
        {
            FNext_Delay -= Time.deltaTime;
            if (FNext_Delay < 0f) FNext_Delay = 0f;
        }

        if (FNext_GameState != TGameState.None)
        {
            FGameState = FNext_GameState;
            // Cleared before the switch so that a Next call inside a case is kept for the
            // following frame.
            FNext_GameState = TGameState.None;
            switch (FGameState)
            {
                case TGameState.Req_Login:
                    TBusy_Window.Instance.Show();
                    TClient.Instance.Req_Login();
                    break;
                case TGameState.Ret_Login:
                    // The busy window stays up through the title data request: Ret_Login, then
                    // Req_Title_Data a frame later, then Ret_Title_Data when the reply event
                    // arrives, which hides it.
                    TBusy_Window.Instance.Show();

                    // Show AdMob
                    THelper.Show_AdMob_Banner();

                    TBottom_Button_Group.Instance.Update_Login();

                    Next(TGameState.Req_Title_Data, 0);
                    break;

                case TGameState.Req_Title_Data:
                    TBusy_Window.Instance.Show();
                    TTitle_Client.Instance.Req_Title_Data();
                    break;

                case TGameState.Ret_Title_Data:
                    TBusy_Window.Instance.Hiden();

                    THelper.PlayMusic("bgm/title", 0, 0, true);
                    break;

                // Only shows the busy window; no request is sent from here, and Ret_Update_ProFile
                // hides it again.
                case TGameState.Req_Update_ProFile:
                    TBusy_Window.Instance.Show();
                    break;

                case TGameState.Ret_Update_ProFile:
                    TBusy_Window.Instance.Hiden();
                    break;
            }
        }
    }

    private void OnEventArgs(TEventArgs e)
    {
        // Each reply ID maps to its matching Ret_ state; other IDs are ignored.
        switch (e.ID)
        {
            case TEventArgs.IDs.Ret_Login:
                Next(TGameState.Ret_Login, 0);
                break;
            case TEventArgs.IDs.Ret_Title_Data:
                Next(TGameState.Ret_Title_Data, 0);
                break;
            case TEventArgs.IDs.Ret_Update_ProFile:
                Next(TGameState.Ret_Update_ProFile, 0);
                break;
        }
    }

    public void OnUpdate_ProFile()
    {
        Next(TGameState.Req_Update_ProFile, 0);
    }

    public void OnBindingAccount()
    {
        // Acts as a toggle: a connected account is disconnected, otherwise a connection is
        // started. The subscribed handlers then rebind TClient and log in again.
        if (GooglePlayConnection.Instance.IsConnected)
        {
            TBusy_Window.Instance.Show();

            GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;

            GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

            GooglePlayConnection.Instance.Disconnect();
        }
        else
        {
            GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;

            GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

            GooglePlayConnection.Instance.Connect();
        }
    }

    void OnPlayerConnected()
    {

        TClient.Instance.Binding_Account = TClient.GOOGLEPLAYER;
        TClient.Instance.Binding_UID = GooglePlayManager.Instance.player.playerId;
        TClient.Instance.Binding_NickName = GooglePlayManager.Instance.player.name;
        TClient.Instance.Binding_Image_Url = GooglePlayManager.Instance.player.iconImageUrl;

        // Clears the stored session id and queues a fresh login under the new binding.
        TSend_Cmd.Session_Id = string.Empty;
        Next(TGameState.Req_Login, 0);
    }

    void OnPlayerDisconnected()
    {
        // Falls back to a guest binding with empty id, name and image address.
        TClient.Instance.Binding_Account = TClient.GUESTPLAYER;
        TClient.Instance.Binding_UID = string.Empty;
        TClient.Instance.Binding_NickName = string.Empty;
        TClient.Instance.Binding_Image_Url = string.Empty;

        TSend_Cmd.Session_Id = string.Empty;
        Next(TGameState.Req_Login, 0);
    }

    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        // Success is left to OnPlayerConnected. Only CANCELED and INVALID_ACCOUNT fall back to a
        // guest login; other failure codes change nothing.
        if (result.IsSuccess) return;

        switch (result.code)
        {
            case GP_ConnectionResultCode.CANCELED:
            case GP_ConnectionResultCode.INVALID_ACCOUNT:
                TClient.Instance.Binding_Account = TClient.GUESTPLAYER;
                TClient.Instance.Binding_UID = string.Empty;
                TClient.Instance.Binding_NickName = string.Empty;
                TClient.Instance.Binding_Image_Url = string.Empty;

                TSend_Cmd.Session_Id = string.Empty;
                Next(TGameState.Req_Login, 0);
                break;
        }
    }
}
