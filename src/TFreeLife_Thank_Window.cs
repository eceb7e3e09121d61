/*
 * A one-button message window created on first use. Instance loads the prefab from Resources,
 * places it under the Canvas and reuses it until it is destroyed. Show fills in the message and
 * button text, stores a callback and plays a sound. Pressing OK runs the callback, then hides the
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

public class TFreeLife_Thank_Window : MonoBehaviour {
	private static TFreeLife_Thank_Window FInstance;

	private Text Message_Text;
	private Button OK_Button;
	private Text OK_Button_Text;

	public static TFreeLife_Thank_Window Instance {
		get {
			// OnDestroy clears FInstance, so once the window is destroyed the next access builds a
			// new one.
			if (FInstance == null) {
				GameObject _canvas = THelper.Get_GameObject ("Canvas", true);
				TFreeLife_Thank_Window _window = Resources.Load<TFreeLife_Thank_Window>("window/FreeLife_Thank_Window");

				FInstance = Instantiate<TFreeLife_Thank_Window> (_window);
				FInstance.gameObject.transform.SetParent (_canvas.transform);
				// Scale is reset to one after reparenting, so the window keeps its prefab size
				// under the Canvas.
				FInstance.gameObject.transform.localScale = Vector3.one;
				FInstance.name = "FreeLife_Thank_Window";
			}
			return FInstance;
		}
	}

	void Awake () {
		Message_Text = THelper.GetChild_Component<Text> (gameObject, "Message_Text", true);

		OK_Button = THelper.GetChild_Component<Button> (gameObject, "OK_Button", true);
		// A null callback is skipped, and the window hides either way.
		OK_Button.onClick.AddListener (() => {
			if(FOK_callback != null) {
				FOK_callback();
			}
			Hiden();
		});

		OK_Button_Text = THelper.GetChild_Component<Text> (gameObject, "OK_Button_Text", true);
	}

	void Start () {
		// Resize to screen coordinates.
		RectTransform _myrect = gameObject.GetComponent<RectTransform> ();
		_myrect.anchorMax = new Vector2 (1.0f, 1.0f);
		_myrect.anchorMin = new Vector2 (0.0f, 0.0f);
		// Fills the parent except for a strip of THelper.AD_Height at the top.
		_myrect.offsetMax = new Vector2(0.0f, -THelper.AD_Height);
		_myrect.offsetMin = new Vector2 (0.0f, 0.0f);
	}

	void OnDestroy() {
		FInstance = null;
	}

	void Update () {
	}

	private string FMessage;
	private string FOK;
	private System.Action FOK_callback;
	public AudioClip ShowForm_AudioClip;
	public void Show(string _msg, string _ok, System.Action _ok_callback) {
		FMessage = _msg;
		FOK = _ok;
		FOK_callback = _ok_callback;

		gameObject.SetActive (true);
		Message_Text.text = FMessage;
		OK_Button_Text.text = FOK;

		THelper.PlaySound (ShowForm_AudioClip);

	}

	public void Hiden() {
		gameObject.SetActive (false);
	}
}
