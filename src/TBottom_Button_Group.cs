/*
 * Drives the shared bottom button bar. Awake finds each button and image by name under the Canvas
 * and wires each click to a window, a scene change or an external page, and Instance returns the
 * last awakened bar. Start subscribes to the static TEventArgs event and fills the life counter,
 * and OnDestroy clears the instance and unsubscribes. A life-update reply shows a thank-you
 * window, and its OK starts a coroutine that counts the life number up, blinking once per step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class TBottom_Button_Group : MonoBehaviour {
	private Button Back_Button;

	private Button FreeBall_Button;
	public AudioClip Add_Life_AudioClip;
	private Text FreeBall_Button_Text;
	private Image Ball_Image;

	private Button BindingAccount_Button;
	private Button LeaderBoard_Button;
	private Button Rate_Button;
	private Button Fans_Button;
	private Button Thanks_Button;
	private Button Option_Button;

	private CurtainScript Curtain;

	private Image FreeBall_Button_Image;

	private Image Checked_Image;

	private static TBottom_Button_Group FInstance;

	void Awake() {
		FInstance = this;

		GameObject _canvas = THelper.Get_GameObject ("Canvas", true);

		Back_Button = THelper.GetChild_Component<Button> (_canvas, "Back_Button", true);
		Curtain = THelper.GetChild_Component<CurtainScript> (_canvas, "Curtain", true);
		// The two scene checks are independent. With a title manager it asks to confirm the exit,
		// and with a level manager it closes the curtain toward Title from this button's position.
		Back_Button.onClick.AddListener (() => {
			if(TTitle_Manger.Instance != null) {
				TMessage_Window.Instance.Show(TLang.Get("ExitGame"), TLang.Get("Exit"), () => {
					SceneManager.LoadScene ("ExitGame");
				}, TLang.Get("Cancel"), null);
			}
			if(TLevel_Manger.Instance != null) {
				Curtain.GoToScene("Title", Back_Button.transform.position);
			}
		});

		BindingAccount_Button = THelper.GetChild_Component<Button> (_canvas, "BindingAccount_Button", true);
		// Passes the request to whichever scene manager exists.
		BindingAccount_Button.onClick.AddListener (() => {
			if(TTitle_Manger.Instance != null) {
				TTitle_Manger.Instance.OnBindingAccount();
			}
			if(TLevel_Manger.Instance != null) {
				TLevel_Manger.Instance.OnBindingAccount();
			}
		});

		Ball_Image = THelper.GetChild_Component<Image> (_canvas, "Ball_Image", true);
		FreeBall_Button = THelper.GetChild_Component<Button> (_canvas, "FreeBall_Button", true);
		FreeBall_Button.onClick.AddListener (() => {
			TFreeLife_Window.Instance.Show();
		});
		FreeBall_Button_Image = THelper.GetChild_Component<Image> (_canvas, "FreeBall_Button_Image", true);
		FreeBall_Button_Text = THelper.GetChild_Component<Text> (_canvas, "FreeBall_Button_Text", true);

		LeaderBoard_Button = THelper.GetChild_Component<Button> (_canvas, "LeaderBoard_Button", true);
		LeaderBoard_Button.onClick.AddListener (() => {
			Curtain.GoToScene("LeaderBoard", LeaderBoard_Button.transform.position);
		});

		Rate_Button = THelper.GetChild_Component<Button> (_canvas, "Rate_Button", true);
		Rate_Button.onClick.AddListener (() => {
			Application.OpenURL("market://details?id="+Application.bundleIdentifier);
		});

		Fans_Button = THelper.GetChild_Component<Button> (_canvas, "Fans_Button", true);
		Fans_Button.onClick.AddListener (() => {
			Application.OpenURL("https://www.facebook.com/exampledev");
		});

		Thanks_Button = THelper.GetChild_Component<Button> (_canvas, "Thanks_Button", true);
		Thanks_Button.onClick.AddListener (() => {
			Curtain.GoToScene("Thanks", Thanks_Button.transform.position);
		});

		Option_Button = THelper.GetChild_Component<Button> (_canvas, "Option_Button", true);
		Option_Button.onClick.AddListener (() => {
			TOptions_Window.Instance.Show("OK", null);
		});

		Checked_Image = THelper.GetChild_Component<Image> (_canvas, "Checked_Image", true);
	}

	public static TBottom_Button_Group Instance {
		get {
			return FInstance;
		}
	}

	void Start () {
		// The event is static, so OnDestroy must remove this handler, or the event would keep
		// holding it after the object is gone.
		TEventArgs.OnEventArgs += OnEventArgs;

		// With no owner yet the counter shows "...", and Update_Login later writes the real count.
		if (TUsers.Instance.Owner != null) {
			FreeBall_Button_Text.text = string.Format ("x{0}", TUsers.Instance.Owner_Life);
		} else {
			FreeBall_Button_Text.text = "...";
		}

		Checked_Image.gameObject.SetActive (false);
	}

	void OnDestroy() {
		FInstance = null;

		TEventArgs.OnEventArgs -= OnEventArgs;
	}

	void OnEventArgs(TEventArgs e) {
		switch (e.ID) {
		// The busy window is hidden first, and the count-up only starts once OK is pressed on the
		// thank-you window.
		case TEventArgs.IDs.Ret_Update_Life:
			TBusy_Window.Instance.Hiden ();
			TFreeLife_Thank_Window.Instance.Show (TLang.Get ("Thank_You"), TLang.Get ("OK"), () => {
				StartCoroutine(OnCoroutine_Update_Life());
			});
			break;
		case TEventArgs.IDs.Ret_Remove_AD_Flag:
			TFreeLife_Thank_Window.Instance.Show (TLang.Get ("Remove_Ads_OK"), TLang.Get ("OK"), () => {
			});
			break;
		}
	}

	/// <summary>
	/// Five steps lerp from the old life to the new one at fractions 0, 0.25, 0.5, 0.75 and 1, each
	/// rounded up: old 3 and new 7 show x3, x4, x5, x6, x7. Each step plays the sound and then
	/// blinks for half a second.
	/// </summary>
	IEnumerator OnCoroutine_Update_Life() {
		float _life = TClient.Instance.Old_Owner_Life;
		for (int i = 0; i < 5; i++) {
			_life = Mathf.Lerp (TClient.Instance.Old_Owner_Life, TUsers.Instance.Owner_Life, i / 4.0f);
			FreeBall_Button_Text.text = string.Format ("x{0}", Mathf.CeilToInt (_life));
			THelper.PlaySound (Add_Life_AudioClip);

			float _t = 0.5f;
			while (true) {
				// The remaining time in hundredths, modulo 50. At _t 0.5 this is 0, so the step
				// starts invisible. From 0.48 (with a 0.02 fixed step) it is 48, which is fully
				// white. Below 0.2 it drops under 20 and fades toward transparent.
				int _i = (Mathf.RoundToInt (_t * 100.0f)) % 50;
				if(_i < 20) {
					Ball_Image.color = new Color (1, 1, 1, _i / 20.0f);
					FreeBall_Button_Text.color = new Color (1, 1, 1, _i / 20.0f);
					FreeBall_Button_Image.color = new Color (1, 1, 1, _i / 20.0f);
				} else {
					Ball_Image.color = Color.white;
					FreeBall_Button_Text.color = Color.white;
					FreeBall_Button_Image.color = Color.white;
				}

				yield return new WaitForFixedUpdate ();
				_t -= Time.fixedDeltaTime;
				if (_t <= 0) break;
			}
		}
		// Restores full white, since the last step ends nearly transparent.
		Ball_Image.color = Color.white;
		FreeBall_Button_Text.color = Color.white;
		FreeBall_Button_Image.color = Color.white;
	}

	void Update () {
		// GetKeyDown is true only on the frame the key goes down, so a held key shows it once.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Unlike the Back button, this asks to confirm the exit in any scene.
			TMessage_Window.Instance.Show(TLang.Get("ExitGame"), TLang.Get("Exit"), () => {
				SceneManager.LoadScene("ExitGame");
			}, TLang.Get("Cancel"), null);
		}
	}

	public void Update_Login() {
		FreeBall_Button_Text.text = string.Format ("x{0}", TUsers.Instance.Owner_Life);
		// The check mark shows for any bound account except "GuestPlayer".
		Checked_Image.gameObject.SetActive (TClient.Instance.Binding_Account != "GuestPlayer");
	}
}
