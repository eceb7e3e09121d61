/*
 * Runs the credits screen. Awake finds the Canvas children, wires a back button and an options
 * button, and hooks each credit button to open one fixed web address. A small state machine
 * handles login: Start queues Req_Login, or Ret_Login when already logged in, and Update applies
 * at most one queued state per frame. Req_Login shows the busy window and asks TClient to log in,
 * and the Ret_Login event from TEventArgs queues Ret_Login. That state hides the busy window and
 * queues Start_Game, which starts the background music. The static instance is set in Awake and
 * cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// TThanks_Manger
/// </summary>
public class TThanks_Manger : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach this manager from their own Start; it is null
    /// before Awake and after OnDestroy.
    /// </summary>
    static private TThanks_Manger FInstance = null;         // Singleton
    static public TThanks_Manger Instance { get { return FInstance; } }

    private UnityEngine.UI.Button Back_Button = null;
    private UnityEngine.UI.Button Option_Button = null;
    private CurtainScript Curtain = null;

    /// <summary>
    /// Each button below only opens a web page; FreePik_Button1 and FreePik_Button6 open the same
    /// address.
    /// </summary>
    private UnityEngine.UI.Button FromClassicTo8Bit_Button = null;
    private UnityEngine.UI.Button Bgm7Fun_Button = null;
    private UnityEngine.UI.Button FreePik_Button = null;
    private UnityEngine.UI.Button FreePik_Button1 = null;
    private UnityEngine.UI.Button FreePik_Button2 = null;
    private UnityEngine.UI.Button FreePik_Button3 = null;
    private UnityEngine.UI.Button FreePik_Button4 = null;
    private UnityEngine.UI.Button FreePik_Button5 = null;
    private UnityEngine.UI.Button FreePik_Button6 = null;
    private UnityEngine.UI.Button FreePik_Button7 = null;
    private UnityEngine.UI.Button FreePik_Button8 = null;
    private UnityEngine.UI.Button FreePik_Button9 = null;
    private UnityEngine.UI.Button FreePik_Button10 = null;
    private UnityEngine.UI.Button FreePik_Button11 = null;
    private UnityEngine.UI.Button FreePik_Button12 = null;
    private UnityEngine.UI.Button pzUH_Button = null;
    private UnityEngine.UI.Button globeweb_Button = null;

    /// <summary>
    /// None marks "nothing pending" in FNext_GameState and is never handled as a state of its own.
    /// </summary>
    enum TGameState
    {
        None,
        Req_Login,
        Ret_Login,
        Start_Game,
    };

    /// <summary>
    /// FNext_GameState holds the state queued by Next; Update consumes it and resets it to None.
    /// FGameState is the state last applied.
    /// </summary>
    private TGameState FNext_GameState = TGameState.None;
    private TGameState FGameState = TGameState.None;

    void Awake()                                            // Before Start()
    {
        TThanks_Manger.FInstance = this;                    // save Instance

        // Every lookup below expects a child of the Canvas object with exactly that name.
        GameObject _canvas = THelper.Get_GameObject("Canvas");
        Curtain = THelper.GetChild_Component<CurtainScript>(_canvas, "Curtain");

        Back_Button = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "Back_Button");
        Back_Button.onClick.AddListener(() =>
        {
            // Disabling the button stops repeated clicks, and the curtain also ignores any request
            // after its first.
            Back_Button.interactable = false;
            Curtain.GoToPrvScene(Back_Button.transform.position);
        }
        );

        Option_Button = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "Option_Button");
        Option_Button.onClick.AddListener(() =>
        {
            // Assumes TOptions_Window.Instance is already set in this scene when the button is
            // clicked.
            TOptions_Window.Instance.Show("OK", null);
        }
        );

        // This and each following credit button follow one pattern: look up the child by name,
        // then on click open a fixed address with Application.OpenURL while this scene keeps
        // running.
        FromClassicTo8Bit_Button = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FromClassicTo8Bit_Button");
        FromClassicTo8Bit_Button.onClick.AddListener(() =>
        {
            Application.OpenURL("https://www.assetstore.unity3d.com/en/#!/content/18349");
        }
        );

        Bgm7Fun_Button = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "Bgm7Fun_Button");
        Bgm7Fun_Button.onClick.AddListener(() =>
        {
            Application.OpenURL("https://greenbearmusic.bandcamp.com/album/bgm-fun-vol-7");
        }
        );

        FreePik_Button = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FreePik_Button");
        FreePik_Button.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.freepik.com/");
        }
        );

        FreePik_Button1 = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FreePik_Button1");
        FreePik_Button1.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.freepik.com/free-vector/rocky-mountain-landscape_791808.htm");
        }
        );

        FreePik_Button2 = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FreePik_Button2");
        FreePik_Button2.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.freepik.com/free-vector/farm-landscape_793705.htm");
        }
        );

        FreePik_Button3 = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FreePik_Button3");
        FreePik_Button3.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.freepik.com/free-vector/mountain-landscape-in-pink-tones_823993.htm");
        }
        );

        FreePik_Button4 = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FreePik_Button4");
        FreePik_Button4.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.vecteezy.com/birds-animals/26104-free-vector-cat");
        }
        );

        FreePik_Button5 = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FreePik_Button5");
        FreePik_Button5.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.freepik.com/free-vector/japanese-landscape-with-mount-fuji_765915.htm");
        }
        );

        FreePik_Button6 = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FreePik_Button6");
        FreePik_Button6.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.freepik.com/free-vector/rocky-mountain-landscape_791808.htm");
        }
        );

        FreePik_Button7 = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FreePik_Button7");
        FreePik_Button7.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.freepik.com/free-vector/retro-ice-cream-shop-graphics_721098.htm");
        }
        );

        FreePik_Button8 = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FreePik_Button8");
        FreePik_Button8.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.freepik.com/free-vector/colorful-chewing-gums_778429.htm");
        }
        );

        FreePik_Button9 = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FreePik_Button9");
        FreePik_Button9.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.freepik.com/free-vector/candy-background_792955.htm");
        }
        );

        FreePik_Button10 = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FreePik_Button10");
        FreePik_Button10.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.freepik.com/free-vector/sweets-and-ice-cream-pack_835301.htm");
        }
        );

        FreePik_Button11 = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FreePik_Button11");
        FreePik_Button11.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.freepik.com/free-vector/sweet-dessert-background_777208.htm");
        }
        );

        FreePik_Button12 = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "FreePik_Button12");
        FreePik_Button12.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.freepik.com/free-vector/variety-of-sweets-illustration_790048.htm");
        }
        );

        pzUH_Button = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "pzUH_Button");
        pzUH_Button.onClick.AddListener(() =>
        {
            Application.OpenURL("http://graphicriver.net/user/pzuh");
        }
        );

        globeweb_Button = THelper.GetChild_Component<UnityEngine.UI.Button>(_canvas, "globeweb_Button");
        globeweb_Button.onClick.AddListener(() =>
        {
            Application.OpenURL("http://graphicriver.net/user/globeweb");
        }
        );
    }

    void OnDestroy()
    {
        // The event is static, so without this it would keep a delegate to this destroyed manager
        // after a scene change.
        TEventArgs.OnEventArgs -= OnEventArgs;
        TThanks_Manger.FInstance = null;                    // unsave Instance
    }

    // Use this for initialization
    void Start()
    {
        // An existing login skips the request and goes straight to the Ret_Login handling on the
        // next Update.
        if (TSend_Cmd.Is_Login())
        {
            Next(TGameState.Ret_Login, 0);
        }
        else
        {
            Next(TGameState.Req_Login, 0);
        }

        // Subscribed after the first state is queued; a Ret_Login event arriving later queues
        // Ret_Login again.
        TEventArgs.OnEventArgs += OnEventArgs;
    }

    private void OnEventArgs(TEventArgs e)
    {
        // Only Ret_Login is handled; every other event ID is ignored here.
        switch (e.ID)
        {
            case TEventArgs.IDs.Ret_Login:
                Next(TGameState.Ret_Login, 0);
                break;
        }
    }

    public IEnumerator DelayActoin(float dtime, Action callback)
    {
        // Must be run through StartCoroutine; the callback runs after dtime seconds of scaled game
        // time.
        yield return new WaitForSeconds(dtime);
        callback();
    }

    private void Next(TGameState _state, float delay = 0)
    {
        // With delay 0 the state is queued at once. Otherwise a coroutine queues it after the
        // delay and overwrites any state queued in between. Every call in this class passes 0.
        if (delay == 0)
        {
            FNext_GameState = _state;
        }
        else
        {
            StartCoroutine(DelayActoin(delay, () =>
            {
                FNext_GameState = _state;
            }
            ));
        }
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame the key is held, so this call repeats, and the curtain
        // accepts only the first one. Unlike a back-button click, this path does not disable the
        // button.
        if (Input.GetKey(KeyCode.Escape))
        {
            Curtain.GoToPrvScene(Back_Button.transform.position);
        }

        // The pending state is cleared before the switch so that a Next call inside a case
        // survives to the next frame. For example, Ret_Login on frame n queues Start_Game, which
        // plays the music on frame n+1.
        if (FNext_GameState != TGameState.None)
        {
            FGameState = FNext_GameState;
            FNext_GameState = TGameState.None;
            switch (FGameState)
            {
                case TGameState.Req_Login:
                    TBusy_Window.Instance.Show();
                    // The busy window stays up until the Ret_Login event arrives.
                    TClient.Instance.Req_Login();
                    break;
                case TGameState.Ret_Login:
                    TBusy_Window.Instance.Hiden();

                    // Show AdMob
                    THelper.Show_AdMob_Banner();

                    Next(TGameState.Start_Game, 0);
                    break;
                case TGameState.Start_Game:
                    THelper.PlayMusic("bgm/thanks", 0, 0, true);
                    break;

                default:
                    break;
            }
        }
    }

}
