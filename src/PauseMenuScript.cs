/*
 * Drives the pause menu: Start looks up the canvas, curtain and child widgets by name, then wires
 * buttons and sliders to the shared audio settings held in THelper. Pause and UnPause only set
 * Pause_Flag and fire animator triggers; the time scale is changed through StartTime and StopTime,
 * and UnPause restores it itself. The newest instance is reachable through Instance from Awake
 * until it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuScript : MonoBehaviour
{

    Animator Anim;
    CurtainScript Curtain;
    Button Quit_Button;
    Button Resume_Button;
    Button Restart_Button;
    Button Pause_Button;

    Button Music_Button;
    Image Music_Disabled_Image;
    Slider Music_Slider;

    Button Sound_Button;
    Image Sound_Disabled_Image;
    Slider Sound_Slider;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before any menu wakes and after
    /// the current one is gone.
    /// </summary>
    static PauseMenuScript FInstance;
    public static PauseMenuScript Instance { get { return FInstance; } }
    private void Awake()
    {
        FInstance = this;
    }

    private void OnDestroy()
    {
        FInstance = null;
    }

    // Use this for initialization
    void Start()
    {
        GameObject _canvas = THelper.Get_GameObject("Canvas", true);

        Curtain = THelper.GetChild_Component<CurtainScript>(_canvas, "Curtain");

        Pause_Button = THelper.GetChild_Component<Button>(_canvas, "Pause_Button");
        Pause_Button.onClick.AddListener(() =>
        {
            Pause();
        } );

        Quit_Button = THelper.GetChild_Component<Button>(gameObject, "Quit_Button");
        Quit_Button.onClick.AddListener(() => { Curtain.GoToScene("Level", Quit_Button.transform.position); } );

        Resume_Button = THelper.GetChild_Component<Button>(gameObject, "Resume_Button");
        Resume_Button.onClick.AddListener(() => { UnPause(); });

        Restart_Button = THelper.GetChild_Component<Button> (gameObject, "Restart_Button");
        Restart_Button.onClick.AddListener(() => { Curtain.RestartLevel(Restart_Button.transform.position); });

        Anim = GetComponent<Animator>();

        Music_Button = THelper.GetChild_Component<Button>(gameObject, "Music_Button");
        Music_Disabled_Image = THelper.GetChild_Component<Image>(gameObject, "Music_Disabled_Image");
        Music_Slider = THelper.GetChild_Component<Slider>(gameObject, "Music_Slider");

        Sound_Button = THelper.GetChild_Component<Button>(gameObject, "Sound_Button");
        Sound_Disabled_Image = THelper.GetChild_Component<Image>(gameObject, "Sound_Disabled_Image");
        Sound_Slider = THelper.GetChild_Component<Slider>(gameObject, "Sound_Slider");

        // Slider values are loaded before the change listeners are added, so these assignments do
        // not run the handlers below.
        Music_Slider.value = THelper.Music_Silder_Volume;
        Sound_Slider.value = THelper.Sound_Silder_Volume;

        Music_Button.onClick.AddListener(() =>
        {
            // Each click flips mute on or off; the disabled image is shown while the flag is
            // false.
            THelper.Music_Flag = !THelper.Music_Flag;
            Music_Disabled_Image.gameObject.SetActive(!THelper.Music_Flag);
            MusicManager.setVolume(THelper.Music_Volume);
        });

        Sound_Button.onClick.AddListener(() =>
        {
            THelper.Sound_Flag = !THelper.Sound_Flag;
            Sound_Disabled_Image.gameObject.SetActive(!THelper.Sound_Flag);
        });

        Music_Slider.onValueChanged.AddListener((float _v) =>
        {
            // The stored value is compared before it is overwritten, so moving the slider to a new
            // value turns the music back on.
            if (Music_Slider.value != THelper.Music_Silder_Volume)
            {
                THelper.Music_Flag = true;
            }
            THelper.Music_Silder_Volume = Music_Slider.value;
            Music_Disabled_Image.gameObject.SetActive(!THelper.Music_Flag);
            MusicManager.setVolume(THelper.Music_Volume);
        });

        Sound_Slider.onValueChanged.AddListener((float _v) =>
        {
            if (Sound_Slider.value != THelper.Sound_Silder_Volume)
            {
                THelper.Sound_Flag = true;
            }
            THelper.Sound_Silder_Volume = Sound_Slider.value;
            Sound_Disabled_Image.gameObject.SetActive(!THelper.Sound_Flag);
        });

        // Brings both disabled images in line with the flags as loaded, since no handler has run
        // yet.
        Music_Disabled_Image.gameObject.SetActive(!THelper.Music_Flag);
        Sound_Disabled_Image.gameObject.SetActive(!THelper.Sound_Flag);
    }

    public bool Pause_Flag;

    /// <summary>
    /// Pausing leaves Time.timeScale as it is; freezing time is left to StopTime.
    /// </summary>
    public void Pause()
    {
        Pause_Flag = true;
        Anim.SetTrigger("Pause");
    }

    public void UnPause()
    {
        // Time is restarted before the UnPause trigger fires, undoing any earlier StopTime.
        Pause_Flag = false;
        StartTime();
        Anim.SetTrigger("UnPause");
    }

    public void StartTime()
    {
        Time.timeScale = 1;
    }

    public void StopTime()
    {
        Time.timeScale = 0;
    }
}
