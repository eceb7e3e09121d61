/*
 * Draws one level tile on the level-select screen. Awake caches the child images and wires up the
 * click handler. Start draws the tile greyed and locked. The tile redraws only when something sets
 * Update_Flag: Update then reads this Level's record from TUser_Level_Datas and shows the lock,
 * the "new" badge or the earned stars. A click opens the level through the canvas curtain, but
 * until the PlayerPrefs key Show_Helper_Window exists, the helper window is shown first.
 */
using UnityEngine;
using UnityEngine.UI;

public class TLevel_Button : MonoBehaviour
{
    #region -Private- Var
	int FLevel = 0;
    /// <summary>
    /// A one-shot redraw request. Update clears it before redrawing, so each time it is set the
    /// tile refreshes exactly once.
    /// </summary>
    bool FUpdate_Flag = false;

    Text LevelNumText;
    Image Star1_Bg;
    Image Star2_Bg;
    Image Star3_Bg;
    Image Star1_Fg;
    Image Star2_Fg;
    Image Star3_Fg;
    Image Lock;

    Button Self_Button;
    #endregion

    #region Public Var
	/// <summary>
	/// Instantiated at most once, as a highlight over the tile of the last played level.
	/// </summary>
	public Image Select_Image_Prefab;
    Image Select_Image;
    Image New_Level_Image;
    #endregion

    #region Public property
    public bool Update_Flag
    {
        set { FUpdate_Flag = value; }
        get { return FUpdate_Flag; }
    }
	/// <summary>
	/// Level must be set before Start runs, because Start writes it into the label. TLevel_Manger
	/// sets it in Awake.
	/// </summary>
	public int Level
	{
		get	{ return FLevel; }
		set { FLevel = value; }
	}
    #endregion

    #region -Private- Function
    //------------------------------------------------------------------------
    void Awake()
    {
        LevelNumText = THelper.GetChild_Component<Text>(gameObject, "LevelNumText", true);
        New_Level_Image = THelper.GetChild_Component<Image>(gameObject, "New_Level_Image", true);
        Star1_Bg = THelper.GetChild_Component<Image>(gameObject, "Star1_Bg", true);
        Star2_Bg = THelper.GetChild_Component<Image>(gameObject, "Star2_Bg", true);
        Star3_Bg = THelper.GetChild_Component<Image>(gameObject, "Star3_Bg", true);
        Star1_Fg = THelper.GetChild_Component<Image>(gameObject, "Star1_Fg", true);
        Star2_Fg = THelper.GetChild_Component<Image>(gameObject, "Star2_Fg", true);
        Star3_Fg = THelper.GetChild_Component<Image>(gameObject, "Star3_Fg", true);
        Lock = THelper.GetChild_Component<Image>(gameObject, "Lock", true);
        //======================================================
        Self_Button = gameObject.GetComponent<Button>();
        Self_Button.onClick.AddListener(() =>
        {
			// The helper window's callback is the only place here that writes the key. After the
			// first confirmed start, clicks go straight into the level.
			if(PlayerPrefs.HasKey("Show_Helper_Window") == true )
			{
				GameObject FCanvas = THelper.Get_GameObject("Canvas", true);
	            // The curtain is looked up again on every click instead of being cached.
	            CurtainScript Curtain = THelper.GetChild_Component<CurtainScript>(FCanvas, "Curtain", true);
	            Curtain.GoToLevel(FLevel, transform.position);
			}
			else
			{
				THelper_Window.Instance.Show(TLang.Get("StartGame"), delegate
				{
					PlayerPrefs.SetInt("Show_Helper_Window", 1);
					GameObject FCanvas = THelper.Get_GameObject("Canvas", true);
                	CurtainScript Curtain = THelper.GetChild_Component<CurtainScript>(FCanvas, "Curtain", true);
               	 	Curtain.GoToLevel(FLevel, transform.position);
				});
			}
            //==========================
            
        });
        //======================================================
    }
    //------------------------------------------------------------------------
    void Start()
    {
        // This is the locked default, shown until the first flagged Update redraws the tile from
        // saved data.
        Self_Button.interactable = false;
        LevelNumText.color = Color.gray;
        LevelNumText.text = string.Format("{0}", FLevel);
        //==========================
        New_Level_Image.gameObject.SetActive(false);
        //==========================
        Star1_Bg.gameObject.SetActive(false);
        Star2_Bg.gameObject.SetActive(false);
        Star3_Bg.gameObject.SetActive(false);
        //==========================
        Star1_Fg.gameObject.SetActive(false);
        Star2_Fg.gameObject.SetActive(false);
        Star3_Fg.gameObject.SetActive(false);
        //==========================
        Lock.gameObject.SetActive(true);
    }
    //------------------------------------------------------------------------
    // Update is called once per frame
    void Update()
    {
        if (FUpdate_Flag)
        {
            FUpdate_Flag = false;
			//==========================
			if(TUser_Level_Datas.Instance.Last_Play_Level == FLevel && Select_Image == null)
			{
				Select_Image = GameObject.Instantiate(Select_Image_Prefab) as Image;
				Select_Image.transform.SetParent(this.transform);
				Select_Image.transform.localScale = Vector3.one;
				// Anchors from 0 to 1 with zero offsets stretch the highlight over the whole tile.
				Select_Image.rectTransform.anchorMax = new Vector2(1, 1);
				Select_Image.rectTransform.anchorMin = new Vector2(0, 0);
				Select_Image.rectTransform.offsetMax = new Vector2(0, 0);
				Select_Image.rectTransform.offsetMin = new Vector2(0, 0);
			}
            //==========================
            TUser_Level_Data mUser_Level_Data = TUser_Level_Datas.Instance.Get(FLevel);
            // With no record for this level, the tile stays locked and cannot be clicked.
            if (mUser_Level_Data == null)
            {
                Star1_Bg.gameObject.SetActive(false);
                Star2_Bg.gameObject.SetActive(false);
                Star3_Bg.gameObject.SetActive(false);
                //==========================
                Star1_Fg.gameObject.SetActive(false);
                Star2_Fg.gameObject.SetActive(false);
                Star3_Fg.gameObject.SetActive(false);
                //==========================
                Lock.gameObject.SetActive(true);
                //==========================
                Self_Button.interactable = false;
            }
            else
            {
                // Any record at all turns the number white and unlocks the tile, whatever its
                // status.
                LevelNumText.color = Color.white;
                //==========================
                if (mUser_Level_Data.Status == (int)THexagon_Game.TGo_Play_Status.Finish)
                {
                    New_Level_Image.gameObject.SetActive(false);
                    // Each star slot shows its foreground once Star reaches that slot's number,
                    // and its background otherwise. For example, Star = 2 shows Fg1, Fg2 and Bg3;
                    // Star = 0 shows all three backgrounds; any value of 3 or more shows all three
                    // foregrounds.
                    Star1_Bg.gameObject.SetActive(mUser_Level_Data.Star < 1);
                    Star1_Fg.gameObject.SetActive(mUser_Level_Data.Star >= 1);
                    //==========================
                    Star2_Bg.gameObject.SetActive(mUser_Level_Data.Star < 2);
                    Star2_Fg.gameObject.SetActive(mUser_Level_Data.Star >= 2);
                    //==========================
                    Star3_Bg.gameObject.SetActive(mUser_Level_Data.Star < 3);
                    Star3_Fg.gameObject.SetActive(mUser_Level_Data.Star >= 3);
                    //==========================
                    Lock.gameObject.SetActive(false);
                }
                else
                {
                    // A level that has a record but is not finished shows the "new" badge and no
                    // stars.
                    New_Level_Image.gameObject.SetActive(true);

                    Star1_Bg.gameObject.SetActive(false);
                    Star2_Bg.gameObject.SetActive(false);
                    Star3_Bg.gameObject.SetActive(false);
                    //==========================
                    Star1_Fg.gameObject.SetActive(false);
                    Star2_Fg.gameObject.SetActive(false);
                    Star3_Fg.gameObject.SetActive(false);
                    //==========================
                    Lock.gameObject.SetActive(false);
                }
                Self_Button.interactable = true;
            }
        }       
    }
    #endregion
}
