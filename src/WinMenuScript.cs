/*
 * Runs the win menu. Start finds the shared curtain and wires three buttons: restart, quit to the
 * "Level" scene, and next level. The next-level button stays disabled until a Ret_Update_Level
 * event arrives through the static TEventArgs.OnEventArgs. Win fills the star icons from
 * TTimer_Group's star count and fires the "Win" animation. Anime_Finish asks THelper to show an
 * interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



using GameCollections;

using com.ootii.Messages;

public class WinMenuScript : MonoBehaviour {

    Animator Anim;
    GameObject Stars;
    GameObject Text;

    public Sprite StarSprite;
    public Sprite StarOutlineSprite;

    bool DidWin;

    CurtainScript Curtain;

    Button Restart_Button, Quit_Button, NextLevel_Button;

    void Awake () {

	}

    void Start()
    {
        GameObject Canvas = THelper.Get_GameObject("Canvas");
        Curtain = THelper.GetChild_Component<CurtainScript>(Canvas, "Curtain");


        Restart_Button = THelper.GetChild_Component<Button>(this.gameObject, "Restart_Button");
        Restart_Button.onClick.AddListener(delegate { Curtain.RestartLevel(Restart_Button.transform.position); });

        Quit_Button = THelper.GetChild_Component<Button>(this.gameObject, "Quit_Button");
        Quit_Button.onClick.AddListener(delegate { Curtain.GoToScene("Level", Quit_Button.transform.position); });

        NextLevel_Button = THelper.GetChild_Component<Button>(this.gameObject, "NextLevel_Button");
        // Enabled later by OnEventArgs once Ret_Update_Level arrives.
        NextLevel_Button.interactable = false;
        NextLevel_Button.onClick.AddListener(delegate {

            // Level 99 with a leaderboard score of at least 99000 goes to the "Finish" scene. Any
            // other case loads TMap_Client's next level.
            if (TMap_Manger.Instance.Level == 99 && TUser_Level_Datas.Instance.Get_LeaderBoard_Score() >= 99000)
            {
                Curtain.GoToScene("Finish", NextLevel_Button.transform.position);

            }
            else {
                Curtain.GoToLevel(TMap_Client.Instance.Next_Level, NextLevel_Button.transform.position);
            }


        });

        this.Anim = this.gameObject.GetComponent<Animator>();
        this.Stars = this.gameObject.transform.FindChild("Stars").gameObject;
        this.Text = this.gameObject.transform.FindChild("Text").gameObject;

        // OnDestroy removes this handler, so the static event does not keep referring to a
        // destroyed menu.
        TEventArgs.OnEventArgs += OnEventArgs;

    }
    void OnEventArgs(TEventArgs e)
    {
        switch (e.ID)
        {
            case TEventArgs.IDs.Ret_Update_Level:
                NextLevel_Button.interactable = true;
                break;
        }

    }
    void OnDestroy()
    {
        TEventArgs.OnEventArgs -= OnEventArgs;

    }

    public void Win()
    {
        // DidWin is set below and never cleared, so only the first call has any effect.
        if (DidWin)
            return;

        int Stars_Count = TTimer_Group.Instance.Star;
        DidWin = true;
        for (int i = 0; i < this.Stars.transform.childCount; i++)
        {
            // With a count of 2 and three children, indices 0 and 1 get StarSprite and index 2
            // gets the outline.
            if (i <= Stars_Count - 1)
            {
                this.Stars.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = StarSprite;
            }
            else
            {
                this.Stars.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = StarOutlineSprite;
            }
        }
        this.Text.GetComponent<Text>().text = "Happy!!";
        Anim.SetTrigger("Win");
    }

    public void Anime_Finish()
    {
        THelper.Show_Admob_InterstitialAd(false);
    }
}
