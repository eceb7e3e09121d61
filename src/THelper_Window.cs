/*
 * Shows a one-button prompt that is built on first use from a Resources prefab, placed under the
 * object found as "Canvas", and reached through the static Instance property. Show stores the
 * button label and callback, turns the window on, writes the label and plays a sound. Pressing the
 * button hides the window and then runs the stored callback. OnDestroy clears the cached instance,
 * so the next access to Instance builds a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class THelper_Window : MonoBehaviour
{
	/// <summary>
	/// Cached window. It is null until Instance is first read, and null again after OnDestroy.
	/// </summary>
	static private THelper_Window FInstance;

	// UI
	private Button OK_Button;
	private Text OK_Button_Text;

	private string FOK;
	/// <summary>
	/// Each Show call replaces this, so only the callback from the latest Show runs.
	/// </summary>
	private System.Action FOK_callback;

	public AudioClip ShowForm_AudioClip;





	// -----------------------------------------------------------------
	// -----------------------------------------------------------------
	// -----------------------------------------------------------------
	// SINGLETON
	static public THelper_Window Instance
	{
		get
		{
			if (FInstance == null)
			{
				GameObject _cur = THelper.Get_GameObject("Canvas", true);

				THelper_Window _src = Resources.Load<THelper_Window>("window/Helper_Window");
				FInstance = Instantiate<THelper_Window>(_src);
				// SetParent keeps the world position by default, which can change the local scale,
				// so the scale is set back to one right after.
				FInstance.gameObject.transform.SetParent(_cur.transform);
				FInstance.gameObject.transform.localScale = Vector3.one;
				FInstance.name = "Helper_Window ";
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
			OK_Button	= THelper.GetChild_Component<Button>(gameObject, "OK_Button", true);
			OK_Button.onClick.AddListener(
				()=>
				{
					// A null callback is allowed; the button then only hides the window. It hides first,
					// so a callback that calls Show again keeps the window open.
					Hiden();
					if (FOK_callback != null)
						FOK_callback();
				}
			);

			OK_Button_Text = THelper.GetChild_Component<Text>(gameObject, "OK_Button_Text", true);
		}
	}




	// -----------------------------------------------------------------
	void Start()
	{
		RectTransform _rect = gameObject.GetComponent<RectTransform>();

		float _ofs = 96.0f;
		_rect.anchorMax = new Vector2(1.0f, 1.0f);
		_rect.anchorMin = new Vector2(0.0f, 0.0f);
		// Stretches the window over its parent but stops 96 units short of the top edge. The
		// anchors span 0 to 1, and offsetMax.y = -96 moves the top border down.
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
		string	_ok,		System.Action _ok_callback		)
	{
		FOK					= _ok;
		FOK_callback		= _ok_callback;

		// The window is turned on before OK_Button_Text is used. If the prefab is stored inactive,
		// Awake, which looks up that reference, first runs at this activation.
		gameObject.SetActive(true);

		OK_Button_Text.text			= FOK;

		THelper.PlaySound(ShowForm_AudioClip);
	}

	public void Hiden()
	{
		gameObject.SetActive(false);
	}

}
