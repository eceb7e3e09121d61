/*
 * Shows a two-button message dialog with a message text and OK and Cancel buttons. It is built on
 * first use from a Resources prefab under the object found as "Canvas" and is reached through the
 * static Instance property. Show stores the message, the labels and both callbacks, turns the
 * window on and writes the texts. Each button hides the window and then runs its own callback if
 * one was given. Start stretches the window over its whole parent, and OnDestroy clears the cached
 * instance so the next access creates a fresh copy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class TMessage_Window : MonoBehaviour
{
	/// <summary>
	/// Set on first use by Instance and cleared in OnDestroy, so a destroyed window is never
	/// returned.
	/// </summary>
	static private TMessage_Window FInstance;

	// UI
	private Text Message_Text;

	private Button OK_Button;
	private Text OK_Button_Text;

	private Button Cancel_Button;
	private Text Cancel_Button_Text;

	private string FMessage;
	private string FOK;
	private string FCancel;
	/// <summary>
	/// Each Show overwrites both callbacks. Either may be null, and then its button only hides the
	/// window.
	/// </summary>
	private System.Action FOK_callback;
	private System.Action FCancel_callback;




	// -----------------------------------------------------------------
	// -----------------------------------------------------------------
	// -----------------------------------------------------------------
	// SINGLETON
	static public TMessage_Window Instance
	{
		get
		{
			if (FInstance == null)
			{
				GameObject _cur = THelper.Get_GameObject("Canvas", true);

				TMessage_Window _src = Resources.Load<TMessage_Window>("window/Message_Window");
				FInstance = Instantiate<TMessage_Window>(_src);
				// SetParent keeps the world position by default, which can change the scale, so
				// localScale is reset to one on the next line.
				FInstance.gameObject.transform.SetParent(_cur.transform);
				FInstance.gameObject.transform.localScale = Vector3.one;
				FInstance.name = "Exit_Window";
			}

			return FInstance;
		}
	}






	// -----------------------------------------------------------------
	// -----------------------------------------------------------------
	// -----------------------------------------------------------------
	void Awake()
	{
		// UI
		{
			Message_Text = THelper.GetChild_Component<Text>( gameObject, "Message_Text", true );

			OK_Button	= THelper.GetChild_Component<Button>(gameObject, "OK_Button", true);
			OK_Button.onClick.AddListener( 
				()=>
				{
					// The window hides before the callback runs, so a callback that calls Show again
					// keeps the window open.
					Hiden();
					if (FOK_callback != null)
						FOK_callback();
				}
			);

			OK_Button_Text = THelper.GetChild_Component<Text>(gameObject, "OK_Button_Text", true);
		
			Cancel_Button	= THelper.GetChild_Component<Button>(gameObject, "Cancel_Button", true);
			// Cancel uses the same order as OK: the window hides first, then the callback runs, so
			// the callback can reopen the dialog.
			Cancel_Button.onClick.AddListener(
				()=>
				{
					Hiden();
					if (FCancel_callback != null)
						FCancel_callback();
				}
			);

			Cancel_Button_Text = THelper.GetChild_Component<Text>(gameObject, "Cancel_Button_Text", true);
		}
	}




	// -----------------------------------------------------------------
	void Start()
	{
		RectTransform _rect = gameObject.GetComponent<RectTransform>();

		// With an offset of zero the window fills its parent exactly, because the anchors span 0
		// to 1 and both offsets are zero.
		float _ofs = 0.0f;
		_rect.anchorMax = new Vector2(1.0f, 1.0f);
		_rect.anchorMin = new Vector2(0.0f, 0.0f);
		_rect.offsetMax = new Vector2(0.0f, -_ofs);
		_rect.offsetMin = new Vector2(0.0f, 0.0f);

	}

	// -----------------------------------------------------------------
	void OnDestroy()
	{
		FInstance = null;
	}



	// -----------------------------------------------------------------
	// -----------------------------------------------------------------
	// -----------------------------------------------------------------
	void Update()
	{

	}




	// -----------------------------------------------------------------
	// -----------------------------------------------------------------
	// -----------------------------------------------------------------
	public void Show(
		string _msg,		string _ok,		System.Action _ok_callback,
		string _cancel,		System.Action _cancel_callback		)
	{
		FMessage			= _msg;

		FOK					= _ok;
		FOK_callback		= _ok_callback;
		FCancel				= _cancel;
		FCancel_callback	= _cancel_callback;

		// The window is turned on before any text is written, because Awake caches the Text
		// references and runs at this point if the prefab was stored inactive.
		gameObject.SetActive(true);

		Message_Text.text			= FMessage;

		OK_Button_Text.text			= FOK;
		// Every label is replaced on each call, so a caller must pass both button texts every time
		// or the earlier ones are lost.
		Cancel_Button_Text.text		= FCancel;
	}

	public void Hiden()
	{
		gameObject.SetActive(false);
	}

}
