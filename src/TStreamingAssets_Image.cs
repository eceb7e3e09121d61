/*
 * Loads an image from StreamingAssets into a UI Image and fades it in from black over half a
 * second of unscaled time. Start loads the inspector file name if one is set. Set_FileName loads a
 * new one and cancels any load or fade still running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TStreamingAssets_Image : MonoBehaviour
{
	public string FileName = null;
	private Image Self_Image;
	// Use this for initialization
	void Awake()
	{
		Self_Image = this.GetComponent<Image>();
	}
	void Start()
	{
		if(string.IsNullOrEmpty(FileName) == false)
		{
			Self_Image.color = Color.black;
			StartCoroutine(OnCoroutine_ReadFromCatch());
		}
	}
	// Update is called once per frame
	void Update()
	{

	}
	public void Set_FileName(string _filename)
	{
		if(FileName == _filename)
		{
			// The same name returns early, so the image does not flash black or reload.
			return;
		}
		FileName = _filename;
		Self_Image.color = Color.black;
		// Stops the previous load or fade so it cannot overwrite the new sprite.
		StopAllCoroutines();
		StartCoroutine(OnCoroutine_ReadFromCatch());
	}
	IEnumerator OnCoroutine_ReadFromCatch()
	{
		// Backslashes become slashes and $lang becomes TLang.Lang_Path, so one name can point into
		// per-language folders.
		string _filename = FileName.Replace('\\', '/');
		Debug.Log(_filename);
		string _url;
		if (Application.platform == RuntimePlatform.Android)
		{
			_url = Application.streamingAssetsPath + "/" + _filename;
		}
		else
		{
			_url = "file://" + Application.streamingAssetsPath + "/" + _filename;
		}
		_url = _url.Replace("$lang", TLang.Lang_Path);
		Debug.Log(_url);

		WWW www = new WWW(_url);
		yield return www;
		if (www.error == null)
		{
			Texture2D _texture = www.texture;
			Self_Image.sprite = Sprite.Create(_texture, new Rect(0f, 0f, _texture.width, _texture.height), new Vector2(0.5f, 0.5f) );
			float _t0 = Time.unscaledTime;
			// _t is clamped to 0.5 so _t*2 reaches 1 and the last frame is white. The break comes
			// after that frame's yield; e.g. 0.25 s in gives mid-grey.
			while(true)
			{
				float _t = Time.unscaledTime - _t0;
				if(_t > 0.5f)
				{
					_t = 0.5f;
				}
				Self_Image.color = Color.Lerp(Color.black, Color.white, _t*2f);
				yield return new WaitForEndOfFrame();
				if(_t >= 0.5f)
				{
					break;
				}
			}
		}
		else
		{
			// On failure the sprite is cleared and the color stays black.
			Self_Image.sprite = null;
		}
	}
}
