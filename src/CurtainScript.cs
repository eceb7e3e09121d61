/*
 * Switches scenes behind a curtain animation. A request stores the target in NextScene, sets time
 * scale to 1, triggers "CurtainDown" with the Circle child placed at a given point, disables any
 * TRadarArrows on the main camera and plays the fade-out clip. GoToScene2 then loads NextScene.
 * FAction_Flag lets only the first request on each instance proceed.
 */
using UnityEngine;
using System.Collections;

public class CurtainScript : MonoBehaviour
{
    private Animator Anim;
    private GameObject Circle;

    /// <summary>
    /// Static, so the clips are loaded from Resources once and shared by the curtain in every later
    /// scene.
    /// </summary>
    private static AudioClip FaderIn_Audio;
    private static AudioClip FaderOut_Audio;

    /// <summary>
    /// Static, so it survives scene loads; only GoToScene writes it, and GoToPrvScene reads it
    /// back.
    /// </summary>
    private static string FPrvScene = "Title";

    // Action flag
    private bool FAction_Flag = false;

    void Awake()
    {
        if (CurtainScript.FaderIn_Audio == null) CurtainScript.FaderIn_Audio = Resources.Load<AudioClip>("FaderIn");
        if (CurtainScript.FaderOut_Audio == null) CurtainScript.FaderOut_Audio = Resources.Load<AudioClip>("FaderOut");
    }

    // Use this for initialization
    void Start()
    {
        Anim = GetComponent<Animator>();
        Circle = gameObject.transform.FindChild("Circle").gameObject;
        THelper.PlaySound(CurtainScript.FaderIn_Audio);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GoToScene(string _scene, Vector2 _vec)
    {
        // The flag is never cleared here, so later requests on this instance are ignored until a
        // new scene brings a new curtain.
        if (FAction_Flag) return;
        FAction_Flag = true;

        FPrvScene = Application.loadedLevelName;
        Time.timeScale = 1f;
        NextScene = _scene;
        Anim.SetTrigger("CurtainDown");
        // The Vector2 is widened to a Vector3 with z = 0.
        Circle.transform.position = _vec;

        if (Camera.main != null)
        {
            TRadarArrows _CacheRadarArrows = Camera.main.GetComponent<TRadarArrows>();
            if (_CacheRadarArrows) _CacheRadarArrows.enabled = false;
        }

        THelper.PlaySound(CurtainScript.FaderOut_Audio);
    }

    public void GoToPrvScene(Vector2 _vec)
    {
        if (FAction_Flag) return;
        FAction_Flag = true;

        THelper.PlaySound(CurtainScript.FaderOut_Audio);
        Time.timeScale = 1f;
        NextScene = FPrvScene;
        Anim.SetTrigger("CurtainDown");
        Circle.transform.position = _vec;
        TRadarArrows _CacheRadarArrows = Camera.main.GetComponent<TRadarArrows>();
        if (_CacheRadarArrows) _CacheRadarArrows.enabled = false;
    }

    public void GoToSceneDefaultPos(string _scene)
    {
        if (FAction_Flag) return;
        FAction_Flag = true;

        Time.timeScale = 1f;
        NextScene = _scene;
        Anim.SetTrigger("CurtainDown");
        // Centres the circle on its parent instead of on a point supplied by the caller.
        Circle.transform.localPosition = new Vector2(0, 0);
        TRadarArrows _CacheRadarArrows = Camera.main.GetComponent<TRadarArrows>();
        if (_CacheRadarArrows) _CacheRadarArrows.enabled = false;
        THelper.PlaySound(CurtainScript.FaderOut_Audio);
    }

    public void GoToLevel(int _level, Vector3 _vec)
    {
        TMap_Manger.CheckPoint_Flag = false;
        TMap_Manger.CheckPoint_Time_Sec = 0f;

        // For example, _level 3 gives the scene name "level3". The Vector3 is narrowed to a
        // Vector2, dropping z.
        GoToScene(string.Format("level{0}", _level), _vec);
    }

    public void RestartLevel(Vector3 _vec)
    {
        TMap_Manger.CheckPoint_Flag = false;
        TMap_Manger.CheckPoint_Time_Sec = 0f;

        // Reloads the current scene, which GoToScene also records as the previous scene.
        GoToScene(Application.loadedLevelName, _vec);
    }

    void GoToScene2()
    {
        Application.LoadLevel(NextScene);
    }

    public void DeathRestart()
    {
        DeathTime = Time.time;
        StartCoroutine(DeathWait());
    }

    IEnumerator DeathWait()
    {
        // Polls each frame until 0.75 s of Time.time have passed since DeathRestart, then reloads
        // the current scene with the circle centred.
        while (Time.time - DeathTime < DeathWaitTime)
        {
            yield return null;
        }

        GoToSceneDefaultPos(Application.loadedLevelName);
    }

    string NextScene = "Level0";
    float DeathTime;
    float DeathWaitTime = 0.75f;
}
