using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using GoogleMobileAds.Api;

/// <summary>
/// Static helpers shared by the scripts: finding objects by name, text formatting, the sound and
/// music settings kept in PlayerPrefs, the AdMob banner and interstitial, and quitting.
/// </summary>
public static class THelper
{
	private const string ADMOB_BANNER_ID = "ca-app-pub-3940256099942544/6300978111";
	private const string ADMOB_INTERSTITIAL_ID = "ca-app-pub-3940256099942544/1033173712";

	private static bool FRemove_AD_Flag = false;
	private static BannerView FBannerView = null;
	private static InterstitialAd FInterstitialAd = null;

	/// <summary>
	/// Finds a scene object by name. Without _include_inactive only active objects are found (as
	/// GameObject.Find); with it, every object of the active scene is searched in hierarchy order.
	/// </summary>
	public static GameObject Get_GameObject(string _name, bool _include_inactive = false)
	{
		if(_include_inactive == false)
		{
			return GameObject.Find(_name);
		}
		foreach(GameObject _root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			foreach(Transform _t in _root.GetComponentsInChildren<Transform>(true))
			{
				if(_t.name == _name)
				{
					return _t.gameObject;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Finds a descendant of _go by name, the first in hierarchy order; null when there is none.
	/// Inactive descendants are only searched with _include_inactive.
	/// </summary>
	public static GameObject GetChild_GameObject(GameObject _go, string _name, bool _include_inactive = false)
	{
		foreach(Transform _t in _go.GetComponentsInChildren<Transform>(_include_inactive))
		{
			if(_t != _go.transform && _t.name == _name)
			{
				return _t.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// The T component of the descendant named _name, or null when the descendant or the
	/// component is missing.
	/// </summary>
	public static T GetChild_Component<T>(GameObject _go, string _name, bool _include_inactive = false) where T : Component
	{
		GameObject _child = GetChild_GameObject(_go, _name, _include_inactive);
		if(_child == null)
		{
			return null;
		}
		return _child.GetComponent<T>();
	}

	/// <summary>
	/// The T component of the active object named _name, or null.
	/// </summary>
	public static T Get_Component<T>(string _name) where T : Component
	{
		GameObject _go = Get_GameObject(_name);
		if(_go == null)
		{
			return null;
		}
		return _go.GetComponent<T>();
	}

	public static string Get_Device_ID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>
	/// English ordinal of a rank: 1st, 2nd, 3rd, 4th, 11th, 12th, 13th, 21st, 101st, 111th.
	/// </summary>
	public static string Get_Rank_String(int _rank)
	{
		string _suffix = "th";
		if((_rank % 100) < 11 || (_rank % 100) > 13)
		{
			switch(_rank % 10)
			{
			case 1:
				_suffix = "st";
				break;
			case 2:
				_suffix = "nd";
				break;
			case 3:
				_suffix = "rd";
				break;
			}
		}
		return _rank.ToString() + _suffix;
	}

	/// <summary>
	/// Eight characters "MM:SS:CC": minutes, seconds and hundredths; characters 2 and 5 are the
	/// separators the timer blinks.
	/// </summary>
	public static string Print_Timer(float _sec)
	{
		int _cc = (int)(_sec * 100f);
		return string.Format("{0:00}:{1:00}:{2:00}", _cc / 6000, (_cc / 100) % 60, _cc % 100);
	}

	/// <summary>
	/// The server's date and time text shown as local "yyyy/MM/dd HH:mm"; text that is not a date
	/// is shown as it is.
	/// </summary>
	public static string Print_DateTime(string _datetime)
	{
		DateTime _dt;
		if(DateTime.TryParse(_datetime, CultureInfo.InvariantCulture, DateTimeStyles.None, out _dt))
		{
			return _dt.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
		}
		return _datetime;
	}

	/// <summary>
	/// True for an absolute http or https address.
	/// </summary>
	public static bool IsUrl(string _url)
	{
		Uri _uri;
		return Uri.TryCreate(_url, UriKind.Absolute, out _uri) && (_uri.Scheme == Uri.UriSchemeHttp || _uri.Scheme == Uri.UriSchemeHttps);
	}

	/// <summary>
	/// Lower-case hex MD5 of the UTF-8 text.
	/// </summary>
	public static string MD5Hash(string _text)
	{
		byte[] _hash = MD5.HashData(Encoding.UTF8.GetBytes(_text));
		StringBuilder _sb = new StringBuilder();
		foreach(byte _b in _hash)
		{
			_sb.Append(_b.ToString("x2"));
		}
		return _sb.ToString();
	}

	/// <summary>
	/// Music on or off, saved in PlayerPrefs; on until turned off.
	/// </summary>
	public static bool Music_Flag
	{
		get { return PlayerPrefs.GetInt("Music_Flag", 1) == 1; }
		set { PlayerPrefs.SetInt("Music_Flag", value ? 1 : 0); }
	}

	/// <summary>
	/// Sound effects on or off, saved in PlayerPrefs; on until turned off.
	/// </summary>
	public static bool Sound_Flag
	{
		get { return PlayerPrefs.GetInt("Sound_Flag", 1) == 1; }
		set { PlayerPrefs.SetInt("Sound_Flag", value ? 1 : 0); }
	}

	/// <summary>
	/// Music slider position 0..1, saved in PlayerPrefs; 1 until changed.
	/// </summary>
	public static float Music_Silder_Volume
	{
		get { return PlayerPrefs.GetFloat("Music_Silder_Volume", 1f); }
		set { PlayerPrefs.SetFloat("Music_Silder_Volume", value); }
	}

	/// <summary>
	/// Sound slider position 0..1, saved in PlayerPrefs; 1 until changed.
	/// </summary>
	public static float Sound_Silder_Volume
	{
		get { return PlayerPrefs.GetFloat("Sound_Silder_Volume", 1f); }
		set { PlayerPrefs.SetFloat("Sound_Silder_Volume", value); }
	}

	/// <summary>
	/// The volume music plays at: 0 while music is off, else the slider volume.
	/// </summary>
	public static float Music_Volume
	{
		get { return Music_Flag ? Music_Silder_Volume : 0f; }
	}

	/// <summary>
	/// Plays the music at a Resources path through MusicManager at Music_Volume; the two times are
	/// the fade out of the current music and the fade in of the new one.
	/// </summary>
	public static void PlayMusic(string _path, float _fade_out_time = 0f, float _fade_in_time = 0f, bool _loop = true)
	{
		MusicManager.setVolume(Music_Volume, 0);
		MusicManager.play(_path, _fade_out_time, _fade_in_time, _loop);
	}

	/// <summary>
	/// Plays a clip once at the sound slider volume, only while sound is on.
	/// </summary>
	public static void PlaySound(AudioClip _clip)
	{
		if(Sound_Flag && _clip != null)
		{
			AudioSource.PlayClipAtPoint(_clip, Vector3.zero, Sound_Silder_Volume);
		}
	}

	/// <summary>
	/// Set from the server's login reply or after the remove-ads purchase. The banner is only
	/// shown while this is false.
	/// </summary>
	public static bool Remove_AD_Flag
	{
		get { return FRemove_AD_Flag; }
		set { FRemove_AD_Flag = value; }
	}

	/// <summary>
	/// Height the top banner takes from the screen; 0 once ads are removed.
	/// </summary>
	public static int AD_Height
	{
		get { return Remove_AD_Flag ? 0 : AdSize.Banner.Height; }
	}

	/// <summary>
	/// Shows the top banner, loading it on the first call; nothing once ads are removed.
	/// </summary>
	public static void Show_AdMob_Banner()
	{
		if(Remove_AD_Flag)
		{
			return;
		}
		if(FBannerView == null)
		{
			FBannerView = new BannerView(ADMOB_BANNER_ID, AdSize.Banner, AdPosition.Top);
			FBannerView.LoadAd(new AdRequest.Builder().Build());
		}
		else
		{
			FBannerView.Show();
		}
	}

	public static void Hide_AdMob_Banner()
	{
		if(FBannerView != null)
		{
			FBannerView.Hide();
		}
	}

	/// <summary>
	/// Shows an interstitial once one is loaded, then drops it so the next call loads a new one.
	/// Skipped once ads are removed, unless _force (the free-life offer shows it anyway).
	/// </summary>
	public static void Show_Admob_InterstitialAd(bool _force)
	{
		if(Remove_AD_Flag && _force == false)
		{
			return;
		}
		if(FInterstitialAd == null)
		{
			FInterstitialAd = new InterstitialAd(ADMOB_INTERSTITIAL_ID);
			FInterstitialAd.LoadAd(new AdRequest.Builder().Build());
		}
		if(FInterstitialAd.IsLoaded())
		{
			FInterstitialAd.Show();
			FInterstitialAd = null;
		}
	}

	/// <summary>
	/// Window-show effect: the form pops from half size to full size.
	/// </summary>
	public static void Show_Form(RectTransform _form)
	{
		_form.localScale = Vector3.one * 0.5f;
		iTween.ScaleTo(_form.gameObject, iTween.Hash("scale", Vector3.one, "easeType", "easeOutBounce", "time", 0.25f));
	}

	public static void Exit()
	{
		Application.Quit();
	}
}
