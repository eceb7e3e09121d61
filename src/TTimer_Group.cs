/*
 * Runs the level HUD: a running clock drawn one character per Text, an optional best-time line,
 * three star slots, ten coin icons and a life counter. Awake and Start look up these UI objects by
 * name, and Start subscribes to TEventArgs so that Ret_Update_Life and Ret_Update_Coin events
 * animate the icons. Update advances the clock unless paused and drains penalty seconds added
 * through Add_Time_Sec. It also redraws and blinks the digits every 0.05 s, or at once when a flag
 * forces it. Show resets the clock and best-time state and activates the panel; Pause, Continue,
 * Add_Star and Add_Coin are the other entry points.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TTimer_Group : MonoBehaviour
{
    //---------------------------------
    static TTimer_Group  FInstance;
    //---------------------------------
    public static TTimer_Group Instance
    {
        get
        {
            return FInstance;
        }
    }
    //---------------------------------
    public void Pause()
    {
        // Setting FUpdate_Flag makes the next Update redraw immediately instead of waiting up to
        // 0.05 s for the refresh timer.
        FPause       = true;
        FUpdate_Flag = true;
    }

    public void Continue()
    {
        FPause       = false;
        FUpdate_Flag = true;
    }

    public bool Display_BestTime_Flag
    {
        get
        {
            return FDisplay_BestTime_Flag;
        }
    }

    public float Display_BestTime
    {
        get
        {
            return FDisplay_BestTime;
        }
    }

    public float Time_Sec
    {
        get
        {
            return FTime_Sec;
        }
    }
    //---------------------------------
    void Awake()
    {
        FInstance   = this;
        // Expects children named Timer_Text0 to Timer_Text7; Update writes one character of the
        // formatted time into each.
        for (int i=0; i<=7; i++)
        {
            Timer_Text_ary[i] = THelper.GetChild_Component<Text>(gameObject, string.Format("Timer_Text{0}", i));
        }
        BestTime_Text = THelper.GetChild_Component<Text>(gameObject, "BestTime_Text");
        // Cleared here so nothing shows until Show supplies a best time.
        BestTime_Text.text = "";
        Life_Count_Image = THelper.GetChild_Component<Image>(gameObject, "Life_Count_Image");
        Life_Count_Text  = THelper.GetChild_Component<Text> (gameObject, "Life_Count_Text");
    }

    public AudioClip Woring_Beep_AudioClip;
    public AudioClip Add_Life_AudioClip;

    Text[] Timer_Text_ary = new Text[8];

    void Start()
    {
        // Star and coin images are looked up under the object returned for "Canvas", not among
        // this group's children.
        GameObject _canvas = THelper.Get_GameObject("Canvas");
        Star_Image0       = THelper.GetChild_Component<Image>(_canvas, "Star_Image0");
        Star_Image1       = THelper.GetChild_Component<Image>(_canvas, "Star_Image1");
        Star_Image2       = THelper.GetChild_Component<Image>(_canvas, "Star_Image2");
        // All three star slots start with the background sprite; OnCoroutine_Add_Star swaps in
        // Start_Fg as stars are earned.
        Star_Image0.sprite = Start_Bg;
        Star_Image1.sprite = Start_Bg;
        Star_Image2.sprite = Start_Bg;
        for (int i=0; i<=9; i++)
        {
            Coins_ary[i] = THelper.GetChild_Component<TCoin_Image>(_canvas, string.Format("Coin{0}", i));
        }
        //----
        TEventArgs.OnEventArgs += OnEventArgs;
    }
    
    void OnDestroy()
    {
        // Unsubscribing stops the static event from calling into a destroyed HUD, and clearing
        // FInstance makes Instance return null afterwards.
        TEventArgs.OnEventArgs -= OnEventArgs;
        FInstance = null;
    }

    void OnEventArgs(TEventArgs e)
    {
        switch (e.ID)
        {
            case TEventArgs.IDs.Ret_Update_Life:
                // A life is animated only when the new life count exceeds the old one held by
                // TClient.
                if (TClient.Instance.Old_Owner_Life < TUsers.Instance.Owner_Life)
                {
                    StartCoroutine(OnCoroutine_Update_Life());
                }
                break;
            case TEventArgs.IDs.Ret_Update_Coin:
                // If life went up during a coin update, Coin0 to Coin8 each get a fade-out with
                // 0.5 as the first argument. Coin9 gets a fade-in whose callback starts the life
                // animation, followed by a fade-out.
                if (TClient.Instance.Old_Owner_Life < TUsers.Instance.Owner_Life)
                {
                    for (int i=0; i<=9; i++)
                    {
                        if (i == 9)
                        {
                            Coins_ary[i].Add_Cmd(0f, TCoin_Image.TCmd.FadeIn, () => 
                            {
                              StartCoroutine(OnCoroutine_Update_Life());
                            });
                            Coins_ary[i].Add_Cmd(0f, TCoin_Image.TCmd.FadeOut);
                        }
                        else
                        {
                            Coins_ary[i].Add_Cmd(0.5f, TCoin_Image.TCmd.FadeOut);
                        }
                    }
                }
                else
                if (TUsers.Instance.Owner_Coin >= 1)
                {
                    // Otherwise only the newest coin fades in, and the index wraps every ten, so
                    // an Owner_Coin of 3 or of 13 both light Coin2.
                    Coins_ary[(TUsers.Instance.Owner_Coin-1) % 10].Add_Cmd(0f, TCoin_Image.TCmd.FadeIn);
                }
              break;
        }
    }
    //---------------------------------
    public  Sprite Start_Fg;
    public  Sprite Start_Bg;
    
    bool  FPause         = false;
    bool  FUpdate_Flag   = false;
    float FTime_Sec      = 0;
    bool  FDisplay_BestTime_Flag = false;
    float FDisplay_BestTime= 0f;

    Text  BestTime_Text;
    void Update()
    {
        if (!FPause)
        {
            // While unpaused, the clock runs on frame time, and penalty seconds are added at most
            // 0.5 per frame: 1.2 s arrives as 0.5, 0.5, then 0.2.
            FTime_Sec   += Time.deltaTime;
            if (FAdd_Sec_Time > 0)
            {
                if (FAdd_Sec_Time < 0.5f)
                {
                    FTime_Sec += FAdd_Sec_Time;
                    FAdd_Sec_Time = 0;
                }
                else
                {
                    FTime_Sec += 0.5f;
                    FAdd_Sec_Time -= 0.5f;
                }
                if (FAdd_Sec_Time == 0)
                {
                    // Once drained, all eight characters fade from red back to white over one
                    // second.
                    FUpdate_Add_Sec_Time = 1f;
                }
            }
            // FUpdate_Add_Sec_Time counts down from 1 to 0 and is used directly as the red weight
            // of the lerp.
            if (FUpdate_Add_Sec_Time > 0f)
            {
                for (int i=0; i<8; i++)
                {
                    Timer_Text_ary[i].color = Color.Lerp(Color.white, Color.red, FUpdate_Add_Sec_Time);
                }
                FUpdate_Add_Sec_Time -= Time.deltaTime;
                if (FUpdate_Add_Sec_Time < 0f)
                {
                    FUpdate_Add_Sec_Time = 0f;
                }
            }
        }
        // The refresh runs every 0.05 s of frame time, even while paused, or at once after
        // FUpdate_Flag is set.
        FUpdate_Time -= Time.deltaTime;
        FEsc_Time    += Time.deltaTime;
        if (FUpdate_Time <= 0f || FUpdate_Flag)
        {
            FUpdate_Flag = false;
            FUpdate_Time  = 0.05f;
            // Reaching the best time starts the warning coroutine; nothing in this class clears
            // FWoring_Beep_Flag, so the warning fires at most once per instance.
            if (FDisplay_BestTime_Flag && FTime_Sec >= FDisplay_BestTime)
            {
                if (FWoring_Beep_Flag==false)
                {
                    FWoring_Beep_Flag = true;
                    StartCoroutine(OnCoroutine_Lost_BestTime());
                }
            }
            // Character i of the formatted time goes to Timer_Text i, so THelper.Print_Timer must
            // return at least 8 characters.
            string _str = THelper.Print_Timer(FTime_Sec);
            for (int i=0; i<=7; i++)
            {
                Timer_Text_ary[i].text = _str.Substring(i, 1);
            }
            int   _time;
            if (FPause)
            {
                // The paused blink follows Time.time: digits and the best-time line are hidden
                // while its tenths are 0 or 1, about 0.2 s of each second, sampled at the refresh
                // rate.
                _time   = (int)((Time.time * 10f)) % 10;
                for (int i=0; i<=7; i++)
                {
                    if (_time < 2)
                    {
                        if (Timer_Text_ary[i].gameObject.activeSelf) Timer_Text_ary[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        if (!Timer_Text_ary[i].gameObject.activeSelf) Timer_Text_ary[i].gameObject.SetActive(true);
                    }
                }
                if (FDisplay_BestTime_Flag)
                {
                    if (_time < 2)
                    {
                        if (BestTime_Text.gameObject.activeSelf) BestTime_Text.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (!BestTime_Text.gameObject.activeSelf) BestTime_Text.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                // While running, characters 2 and 5 are hidden only when the clock's tenths digit
                // is 9, the last tenth of each clock second; every other character stays shown.
                _time   = (int)((FTime_Sec * 10f)) % 10;
                for (int i=0; i<=7; i++)
                {
                    if (i == 2 || i == 5)
                    {
                        if (_time > 8)
                        {
                            if (Timer_Text_ary[i].gameObject.activeSelf) Timer_Text_ary[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            if (!Timer_Text_ary[i].gameObject.activeSelf) Timer_Text_ary[i].gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (!Timer_Text_ary[i].gameObject.activeSelf) Timer_Text_ary[i].gameObject.SetActive(true);
                    }
                }
                if (FDisplay_BestTime_Flag)
                {
                    if (!BestTime_Text.gameObject.activeSelf) BestTime_Text.gameObject.SetActive(true);
                }
            }
        }
        // Coin icons are redrawn once after Show, but only when TUsers has an Owner; until then
        // the flag stays set and the check repeats every frame.
        if (FUpdate_Coin_Flag)
        {
            if (TUsers.Instance.Owner != null)
            {
                FUpdate_Coin_Flag = false;
                for (int i=0; i<=9; i++)
                {
                    Coins_ary[i].transform.localScale = Vector3.one;
                    // The first Owner_Coin icons are drawn opaque and the rest fully transparent,
                    // each at unit scale.
                    if (i < TUsers.Instance.Owner_Coin)
                    {
                        Coins_ary[i].color = new Color(1, 1, 1, 1);
                    }
                    else
                    {
                        Coins_ary[i].color = new Color(1, 1, 1, 0);
                    }
                }
            }
        }
    }

    public void Show(float _display_time, bool _pause, bool _display_besttime_flag, float _display_besttime, string _display_besttime_str = "")
    {
        FTime_Sec       = _display_time;
        FPause          = _pause;
        // A best time of 0 counts as none, so the line stays hidden even when it is requested.
        FDisplay_BestTime_Flag= _display_besttime_flag && _display_besttime != 0;
        FDisplay_BestTime     = _display_besttime;
        if (FDisplay_BestTime_Flag)
        {
            BestTime_Text.text = string.Format("{0} : {1}", _display_besttime_str, THelper.Print_Timer(FDisplay_BestTime));
            BestTime_Text.gameObject.SetActive(true);
        }
        else
        {
            BestTime_Text.gameObject.SetActive(false);
        }
        // Forces the next Update to redraw with the new time and pause state.
        FUpdate_Flag    = true;
        if (TUsers.Instance.Owner != null || TUsers.Instance.Owner_Life <= 0)
        {
            Life_Count_Text.text     = string.Format("x{0}", TUsers.Instance.Owner_Life);
        }
        else
        {
            Life_Count_Text.text     = "x0";
        }
        FUpdate_Coin_Flag = true;
        gameObject.SetActive(true);
    }

    public void Hiden()
    {
      // Leaves an already inactive panel untouched.
      if (gameObject.activeSelf == false) return;
      gameObject.SetActive(false);
    }

    //--- Add Time
    float   FAdd_Sec_Time         =  0;
    float   FUpdate_Add_Sec_Time  =  0;
    float   FUpdate_Time          =  0f;
    float   FEsc_Time             =  0f;
    bool    FWoring_Beep_Flag     =  false;
    bool    FUpdate_Coin_Flag     =  false;
    /// <summary>
    /// Penalty seconds accumulate here and Update folds them into the clock at up to 0.5 s per
    /// frame. The digits turn red now and fade back once the total is drained. Clearing
    /// FUpdate_Flag drops any pending forced redraw, but the 0.05 s refresh still applies.
    /// </summary>
    public void  Add_Time_Sec(float _sec)
    {
        FUpdate_Flag = false;
        FAdd_Sec_Time += _sec;
        for (int i=0; i<8; i++)
        {
            Timer_Text_ary[i].color = Color.red;
        }
    }

    /// <summary>
    /// Plays the warning clip and drives the digit scale with Mathfx.Berp between 1.0 and 1.5 while
    /// _t runs from a quarter second down to 0. It then dims the best-time line to a
    /// half-transparent light red.
    /// </summary>
    public System.Collections.IEnumerator OnCoroutine_Lost_BestTime()
    {
        THelper.PlaySound(Woring_Beep_AudioClip);
        float _t = 0.25f;
        while (true)
        {
            float _s = Mathfx.Berp(1.0f, 1.5f, _t / 0.25f);
            for (int i=0; i<8; i++)
            {
                Timer_Text_ary[i].rectTransform.localScale = new Vector3(_s, _s, _s);
            }
            // Checked after the scale is applied, so the final pass uses the value for _t = 0.
            if (_t == 0f) break;
            yield return new WaitForEndOfFrame();
            _t  -= Time.deltaTime;
            if (_t < 0)
            {
                _t   = 0;
            }
        }
        BestTime_Text.color  = new Color(1f, 0.5f, 0.5f, 0.5f);
    }
    //----------------------------- Coin -------------------------------
    TCoin_Image[] Coins_ary = new TCoin_Image[10];
    //----------------------------- star -------------------------------
    public Vector3[] Star_Position_ary = new Vector3[3];
    Image  Star_Image0;
    Image  Star_Image1;
    Image  Star_Image2;
    //----------------------------- Life -------------------------------
    Image  Life_Count_Image;
    Text   Life_Count_Text;
    //---------------------------------
    int   FStar            =  0;
    bool  FUpdate_Star_Flag;
    public int Star
    {
      set
      {
        Debug.Log("TimeGroup Star:" + value);
        FStar  = value;
      }
      get
      {
        return FStar;
      }
    }

    /// <summary>
    /// Records up to three star positions; a fourth or later call changes nothing and returns 3.
    /// The count after incrementing, from 1 to 3, picks which slot animates.
    /// </summary>
    public int Add_Star(Vector3 _pos)
    {
      if (FStar < 3)
      {
        Star_Position_ary[FStar]  = _pos;
        FUpdate_Star_Flag = true;
        FStar++;
        StartCoroutine(OnCoroutine_Add_Star(FStar));
      }
      return FStar;
    }

    /// <summary>
    /// Only sends the request through TClient; the coin images change later, in OnEventArgs for
    /// Ret_Update_Coin or in the Update refresh after Show.
    /// </summary>
    public void Add_Coin()
    {
        TClient.Instance.Req_Update_Coin(1);
    }

    public System.Collections.IEnumerator OnCoroutine_Add_Star(int _idx)
    {
        Image _star    = null;
        // An index of 1, or any value other than 2 or 3, maps to Star_Image0.
        switch (_idx)
        {
            case 2:
                _star = Star_Image1;
                break;
            case 3:
                _star = Star_Image2;
                break;
            default:
                _star = Star_Image0;
                break;
        }
        _star.sprite   = Start_Fg;
        _star.transform.localScale = Vector3.zero;
        float _max = 1.0f;
        float _t   = 0;
        while (true)
        {
            // Grows the star from zero to full size over one second of fixed steps, then sets
            // exactly one to cover the step that overshoots.
            _star.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, _t / _max);
            _t  += Time.fixedDeltaTime;
            if (_t >= _max) break;
            yield return new WaitForFixedUpdate();
        }
        _star.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Plays the life clip, shows the new count at triple size, then shrinks it back over one
    /// second of fixed steps.
    /// </summary>
    public System.Collections.IEnumerator OnCoroutine_Update_Life()
    {
        THelper.PlaySound(Add_Life_AudioClip);
        Life_Count_Text.transform.localScale = Vector3.one * 3f;
        Life_Count_Text.text     = string.Format("x{0}", TUsers.Instance.Owner_Life);
        float _max = 1.0f;
        float _t   = 0;
        while (true)
        {
            Life_Count_Text.transform.localScale = Vector3.Lerp(Vector3.one * 3f, Vector3.one, _t / _max);
            _t  += Time.fixedDeltaTime;
            if (_t >= _max) break;
            yield return new WaitForFixedUpdate();
        }
        Life_Count_Text.transform.localScale = Vector3.one;
    }
}
