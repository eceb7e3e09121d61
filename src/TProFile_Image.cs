/*
 * Shows a user's avatar on a UI Image, loaded from a URL through a disk cache, or from a given
 * sprite or the Image's starting sprite. Show and Empty only record the request, blacken the image
 * and raise a flag. Update then acts on the request once and fades from black to white.
 * DownloadImage resolves Graph API URLs to JSON-given image URLs and caches scaled downloads as
 * PNG, keyed by an MD5 of the URL. It records failed URLs in a static list that all instances
 * share, so later cache misses for them skip the download.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SimpleJson;
using System.IO;

public class TProFile_Image : MonoBehaviour 
{
	private string FImage_Url = "Default";
	private Image Self_Image;
	private Sprite FProFile_Sprite;
	private bool FUpdate_Flag = false;
	private float FFader_Time = 0f;
	private Sprite FEmpty_Sprite;
	
	public byte[] Image_Bytes
	{
		get
		{
			// Encodes whichever sprite is shown now as JPG, including the startup sprite.
			return Self_Image.sprite.texture.EncodeToJPG();
		}
	}
	
	private void Awake()
	{
		Self_Image = this.GetComponent<Image>();
		// The prefab's sprite is kept as the fallback for non-URL requests and failed loads.
		FProFile_Sprite = Self_Image.sprite;
	}
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if( FUpdate_Flag == true)
		{
			// The flag is cleared first, so a request starts at most one download.
			FUpdate_Flag = false;
			if(THelper.IsUrl(FImage_Url) == true)
			{
				StartCoroutine(DownloadImage(FImage_Url));
			}
			else
			{
				if( FEmpty_Sprite != null)
				{
					Self_Image.sprite = FEmpty_Sprite;
				}
				else
				{
					Self_Image.sprite = FProFile_Sprite;
				}
				// Starts a 0.125 s fade. Below, the color runs from black at the start to white at
				// zero; e.g. 0.0625 s left gives mid-grey.
				FFader_Time = 0.125f;
			}
		}
		if(FFader_Time > 0)
		{
			FFader_Time -= Time.deltaTime;
			if(FFader_Time < 0)
			{
				FFader_Time = 0;
			}
			Self_Image.color = Color.Lerp(Color.white, new Color(0,0,0,1), FFader_Time/0.125f);
		}
	}
	
	/// <summary>
	/// Plain bilinear resample to the target size, with no aspect correction.
	/// </summary>
	private Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
	{
		Texture2D targetTexture = new Texture2D(targetWidth, targetHeight, TextureFormat.RGBA32, false);
		for (int i = 0; i < targetTexture.height; ++i)
		{
			for (int j = 0; j < targetTexture.width; ++j)
			{
				Color newColor = source.GetPixelBilinear((float)j / (float)targetTexture.width, (float)i / (float)targetTexture.height);
				targetTexture.SetPixel(j, i , newColor);
			}
		}
		targetTexture.Apply();
		return targetTexture;
	}
	
	
	/// <summary>
	/// Created lazily and shared by every instance.
	/// </summary>
	private static List<string> Error_Url_List = null;
	private IEnumerator DownloadImage(string _url)
	{
		bool error = false;
		WWW www;
		// Graph URLs ask for JSON instead of a redirect, and data.url becomes the image URL. A
		// parse error sets error and skips the rest. A request error only lists the URL, so the
		// step below still runs and falls back on a cache miss.
		if(_url.IndexOf("https://graph.facebook.com") == 0)
		{
			_url += "&redirect=false";
			www = new WWW(_url);
			yield return www;
			if (www.error == null)
			{
				try
				{
					Debug.Log(www.text);
					JsonObject json = SimpleJson.SimpleJson.DeserializeObject(www.text) as JsonObject;
					JsonObject data = json["data"] as JsonObject;
					_url = data["url"] as string;
				}
				catch(System.Exception)
				{
					error = true;
					Self_Image.sprite = FProFile_Sprite;
					FFader_Time = 0.125f;
				}
			}
			else
			{
				if(Error_Url_List == null)
				{
					Error_Url_List = new List<string>();
				}
				if(Error_Url_List.Contains(_url)== false)
				{
					Error_Url_List.Add(_url);
				}
				Self_Image.sprite = FProFile_Sprite;
			}
		}
		if(error == false)
		{
			// The file name is the MD5 of the final URL, so a URL loaded before is read from disk.
			string _filename = Application.temporaryCachePath +"/"+ "user/"+ THelper.MD5Hash(_url);
			string _path = Path.GetDirectoryName(_filename);
			if(Directory.Exists(_path) == false)
			{
				Directory.CreateDirectory(_path);
			}
			Texture2D _tex = null;
			
			if(File.Exists( _filename) )
			{
				byte[] _bytes = File.ReadAllBytes(_filename);
				_tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
				// LoadImage resizes the 2×2 placeholder to the stored image's size.
				_tex.LoadImage(_bytes);
				
				Self_Image.sprite = Sprite.Create((Texture2D)_tex, new Rect(0f, 0f, _tex.width, _tex.height), new Vector2(0.5f, 0.5f) );
				FFader_Time = 0.125f;
			}
			else
			{
				if(Error_Url_List == null)
				{
					Error_Url_List = new List<string>();
				}
				if(Error_Url_List.Contains(_url))
				{
					Self_Image.sprite = FProFile_Sprite;
				}
				else
				{
					www = new WWW(_url);
					yield return www;
					if( www.error == null)
					{
						// Downloads are scaled to 100×100 before being written, so cached files
						// are already small.
						_tex = ScaleTexture(www.texture, 100, 100);
						
						File.WriteAllBytes(_filename, _tex.EncodeToPNG());
						Self_Image.sprite = Sprite.Create((Texture2D)_tex, new Rect(0f, 0f, _tex.width, _tex.height), new Vector2(0.5f, 0.5f) );
					}
					else
					{
						if(Error_Url_List.Contains(_url)== false)
						{
							Error_Url_List.Add(_url);
						}
						Self_Image.sprite = FProFile_Sprite;
					}
				}
				// The fade runs whether the download worked or not.
				FFader_Time = 0.125f;
			}
		}
	}
	
	public void Show(TUser _user)
	{
		Show(_user.Image_Url);
	}
	
	public void Show(string _image_url)
	{
		// Skips reloading when the same URL is shown and the object is active; a hidden object
		// always reloads.
		if(FImage_Url != _image_url || gameObject.activeSelf == false)
		{
			FImage_Url = _image_url;
			FUpdate_Flag = true;
			Self_Image.color = Color.black;
			gameObject.SetActive(true);
		}
	}
	public void Empty()
	{
		FUpdate_Flag = true;
		FEmpty_Sprite = null;
		// Clearing the fallback sprite and the URL makes Update show the startup sprite.
		FImage_Url = string.Empty;
		Self_Image.color = Color.black;
		gameObject.SetActive(true);
	}
	/// <summary>
	/// Shows the given sprite through Update's non-URL path; a null sprite falls back to the
	/// startup one.
	/// </summary>
	public void Show(Sprite _empty_sprite)
	{
		FUpdate_Flag = true;
		FEmpty_Sprite = _empty_sprite;
		FImage_Url = string.Empty;
		Self_Image.color = Color.black;
		gameObject.SetActive(true);
	}
	public void Hiden()
	{
		gameObject.SetActive(false);
	}
}
