/*
 * Drives the options panel, a lazily created singleton under the scene's Canvas. It shows the
 * owner's profile, lets the player toggle or set music and sound volume, rename, and pick a
 * gallery photo as an avatar. Awake finds child widgets by name and wires the buttons once. Show
 * refills them from the owner user and THelper's audio settings each time the panel opens, and OK
 * or Escape runs the stored callback and then hides it. Audio state lives in THelper's static
 * flags and volumes, so changes outlast this window.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using SA.Common.Animation;
using SA.Common.Pattern;

public class TOptions_Window : MonoBehaviour
{
	/// <summary>
	/// Cached singleton; OnDestroy resets it to null so the next Instance access builds a fresh
	/// window.
	/// </summary>
	private static TOptions_Window FInstance = null;
	private Button OK_Button;
	private Text OK_Button_Text;
	private Button Music_Button;
	private Image Music_Disabled_Image;
	private Slider Music_Slider;
	private Button Sound_Button;
	private Image Sound_Disabled_Image;
	private Slider Sound_Slider;
	
	private Text ID_Text;
	private TProFile_Image ProFile_Image;
	private Button  ProFile_Image_Button;
	private Text    NickName_Label_Text;
	private InputField NickName_InputField;
	private Text    Account_Type_Label_Text;
	private Text    Account_Type_Text;
	private TFlag_Image Flag_Image;
	private Button  Image_Button;
	public AudioClip Show_AudioClip;
	
	public static TOptions_Window Instance
	{
		get
		{
			// Built on first access from the Resources prefab and parented under the object
			// THelper finds as Canvas.
			if(FInstance == null)
			{
				GameObject _parent = THelper.Get_GameObject("Canvas");
                TOptions_Window _prefab = Resources.Load<TOptions_Window>("window/Options_Window");
                FInstance = Instantiate(_prefab);
				FInstance.gameObject.transform.SetParent(_parent.transform);
				// SetParent keeps the world scale by default, so the local scale is reset to one
				// afterwards.
				FInstance.gameObject.transform.localScale = Vector3.one;
				FInstance.name = "Options_Window";
			}
			return FInstance;
		}
	}
	
	private void Awake()
	{
		// Widgets are looked up by child object name through THelper, so these names must match
		// the prefab's children.
		OK_Button = THelper.GetChild_Component<Button>(this.gameObject, "OK_Button");
		OK_Button_Text = THelper.GetChild_Component<Text>(this.gameObject, "OK_Button_Text");
		Music_Button = THelper.GetChild_Component<Button>(this.gameObject, "Music_Button");
		Music_Disabled_Image = THelper.GetChild_Component<Image>(this.gameObject, "Music_Disabled_Image");
		Music_Slider = THelper.GetChild_Component<Slider>(this.gameObject, "Music_Slider");
		Sound_Button = THelper.GetChild_Component<Button>(this.gameObject, "Sound_Button");
		Sound_Disabled_Image = THelper.GetChild_Component<Image>(this.gameObject, "Sound_Disabled_Image");
		Sound_Slider = THelper.GetChild_Component<Slider>(this.gameObject, "Sound_Slider");

		ID_Text = THelper.GetChild_Component<Text>(this.gameObject, "ID_Text");

		ProFile_Image = THelper.GetChild_Component<TProFile_Image>(this.gameObject, "ProFile_Image");
		NickName_Label_Text = THelper.GetChild_Component<Text>(this.gameObject, "NickName_Label_Text");
		Account_Type_Label_Text = THelper.GetChild_Component<Text>(this.gameObject, "Account_Type_Label_Text");
		Account_Type_Text = THelper.GetChild_Component<Text>(this.gameObject, "Account_Type_Text");
		Flag_Image = THelper.GetChild_Component<TFlag_Image>(this.gameObject, "Flag_Image");

		OK_Button.onClick.AddListener (()=>{
			ButtonOnClick(OK_Button);
		});
		Music_Button.onClick.AddListener (()=>{
			ButtonOnClick(Music_Button);
		});
		Sound_Button.onClick.AddListener (()=>{
			ButtonOnClick(Sound_Button);
		});
		ProFile_Image_Button = ProFile_Image.GetComponent<Button>();
		ProFile_Image_Button.onClick.AddListener (()=>{
			// Subscribes before opening the gallery; OnImagePicked removes itself when the result
			// arrives.
			AndroidCamera.Instance.OnImagePicked += OnImagePicked;
			AndroidCamera.Instance.GetImageFromGallery();
		});

		NickName_InputField = THelper.GetChild_Component<InputField>(this.gameObject, "NickName_InputField");
		// Empty text is ignored and the old name stays. A non-empty name is stored on the owner
		// and sent to the server with null image bytes.
		NickName_InputField.onEndEdit.AddListener((string _value)=>{
			if(string.IsNullOrEmpty(_value) == false)
			{
				TUsers.Instance.Owner.NickName = _value;
				TClient.Instance.Req_Update_ProFile(TUsers.Instance.Owner.NickName, 0, null);
			}
		});
	}
	private void OnDestroy()
	{
		FInstance = null;
	}
	
	// Use this for initialization
	void Start ()
	{
		NickName_Label_Text.text = TLang.Get("NickName");
		Account_Type_Label_Text.text = TLang.Get("Account_Type");
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Escape, which is also the Android back key, behaves like the OK button.
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
			ButtonOnClick(OK_Button);
        }
    }

	private string FOK_Label;
	private Action FOK_callback;
	/// <summary>
	/// Every call repopulates all fields, so changes made since the last showing are picked up.
	/// </summary>
	public void Show(string _ok_label="OK", Action _ok_callback=null)
	{
		FOK_Label = _ok_label;
		FOK_callback = _ok_callback;

		THelper.PlaySound(Show_AudioClip);

		ProFile_Image.Show(TUsers.Instance.Owner);

		THelper.Show_Form(this.gameObject.GetComponent<RectTransform>());

		TUser _owner = TUsers.Instance.Owner;
		ID_Text.text = string.Format("ID:{0}", _owner.Id);
		NickName_InputField.text = _owner.NickName;
		NickName_InputField.interactable = true;
		Flag_Image.Country_Code = _owner.Country;
		// Any binding string other than the two checked, including null, is shown as a guest
		// account.
		if(TClient.Instance.Binding_Account == "GooglePlayer")
		{
			Account_Type_Text.text = TLang.Get("GooglePlay");
		}
		else if(TClient.Instance.Binding_Account == "ApplePlayer")
		{
			Account_Type_Text.text = TLang.Get("ApplePlay");
		}
		else
		{
			Account_Type_Text.text = TLang.Get("GuestPlay");
		}

		// Listeners are removed before the stored volumes are loaded and added again afterwards.
		// Otherwise setting the slider values would fire SliderOnValueChanged and unmute muted
		// audio.
		Music_Slider.onValueChanged.RemoveAllListeners();
		Sound_Slider.onValueChanged.RemoveAllListeners();
		Music_Disabled_Image.gameObject.SetActive(THelper.Music_Flag == false);
		Sound_Disabled_Image.gameObject.SetActive(THelper.Sound_Flag == false);
		Music_Slider.value = THelper.Music_Silder_Volume;
		Sound_Slider.value = THelper.Sound_Silder_Volume;

		Music_Slider.onValueChanged.AddListener((float a)=>{
			SliderOnValueChanged(Music_Slider);
		});
		Sound_Slider.onValueChanged.AddListener((float a)=>{
			SliderOnValueChanged(Sound_Slider);
		});

		OK_Button_Text.text = FOK_Label;

		// Stretches the panel over its parent, leaving a strip THelper.AD_Height tall at the top.
		RectTransform _transform = this.gameObject.GetComponent<RectTransform>();
		_transform.anchorMax = new Vector2(1f, 1f);
		_transform.anchorMin = new Vector2(0f, 0f);
		_transform.offsetMax = new Vector2(0f, (float)-THelper.AD_Height);
		_transform.offsetMin = new Vector2(0f, 0f);

		this.gameObject.SetActive(true);
	}
	public void Hiden()
	{
        this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Dispatches by comparing the clicked object with each button in turn, using independent ifs.
	/// </summary>
	private void ButtonOnClick(UnityEngine.Object obj)
	{
		if(obj == OK_Button)
		{
			if(FOK_callback != null)
			{
				FOK_callback();
			}
			// The callback runs before the window is hidden.
			Hiden();
		}

		if(obj == Music_Button)
		{
			// Music toggling flips the flag, then reapplies the volume through MusicManager at
			// once. The sound toggle changes only its flag and overlay.
			THelper.Music_Flag = !THelper.Music_Flag;
			Music_Disabled_Image.gameObject.SetActive(THelper.Music_Flag == false);
			MusicManager.setVolume( THelper.Music_Volume, 0);
		}

		if(obj == Sound_Button)
		{
			THelper.Sound_Flag = !THelper.Sound_Flag;
			Sound_Disabled_Image.gameObject.SetActive(THelper.Sound_Flag == false);
		}
	}
	private void SliderOnValueChanged(UnityEngine.Object obj)
	{
		if(obj == Music_Slider)
		{
			// Moving the slider to a new value unmutes music. The stored volume is written after
			// this comparison, so the check sees the previous value.
			if(Music_Slider.value != THelper.Music_Silder_Volume)
			{
				THelper.Music_Flag = true;
			}
			THelper.Music_Silder_Volume = Music_Slider.value;
			Music_Disabled_Image.gameObject.SetActive(THelper.Music_Flag == false);
			MusicManager.setVolume( THelper.Music_Volume, 0);
		}
		if(obj == Sound_Slider)
		{
			// Same rule for sound: a changed value turns sound back on before the new volume is
			// stored.
			if(Sound_Slider.value != THelper.Sound_Silder_Volume)
			{
				THelper.Sound_Flag = true;
			}
			THelper.Sound_Silder_Volume = Sound_Slider.value;
			Sound_Disabled_Image.gameObject.SetActive(THelper.Sound_Flag == false);
		}
	}

	/// <summary>
	/// Scales the source by the larger of the two ratios so it covers the canvas, then crops the
	/// centre. E.g. a 256×512 source into 128×128 gives rx=0.5, ry=0.25, r=0.5, a scaled size of
	/// 128×256 and start_y=64, so scaled rows 64 to 191 are sampled bilinearly.
	/// </summary>
	Texture2D ClipTexture( Texture2D source, float canv_w, float canv_h)
	{
		float s_w = source.width;
		float s_h = source.height;
		float rx = canv_w/s_w;
		float ry = canv_h/s_h;
		float r = rx > ry ?rx:ry;
		float x = s_w * r;
		float y = s_h * r;

		float start_x = (x-canv_w)/2;
		float start_y = (y-canv_h)/2;
		Texture2D targetTexture = new Texture2D((int)canv_w, (int)canv_h, TextureFormat.RGBA32, false);
		for (int i = 0; i < targetTexture.height; ++i)
		{
			for (int j = 0; j < targetTexture.width; ++j)
			{
				Color newColor = source.GetPixelBilinear( (start_x+j) / x, (start_y+i) / y);
				targetTexture.SetPixel(j, i , newColor);
			}
		}
		targetTexture.Apply();
		return targetTexture;
	}
	/// <summary>
	/// On success the photo is cropped to 128×128 and shown on the profile image. Image_Bytes then
	/// reads that new sprite back as JPG and uploads it with the current name. A failed pick
	/// changes nothing.
	/// </summary>
	private void OnImagePicked( AndroidImagePickResult result ) {
		if( result.IsSucceeded )
		{
			Image profile_image = ProFile_Image.GetComponent<Image>();
			Texture2D _tex = ClipTexture(result.Image, 128 , 128);
			Vector2 st = new Vector2( _tex.width, _tex.height );
			// Sprite.Create takes a normalized pivot: 0.5 is the centre.
			profile_image.sprite = Sprite.Create(_tex, new Rect(0f, 0f, st.x, st.y), new Vector2( 0.5f , 0.5f) , 100);
			TClient.Instance.Req_Update_ProFile(TUsers.Instance.Owner.NickName, 0, ProFile_Image.Image_Bytes);
		} else {
			
		}
		
		// Unsubscribes after either outcome, so the next tap's subscription does not stack.
		AndroidCamera.Instance.OnImagePicked -= OnImagePicked;
	}
}
