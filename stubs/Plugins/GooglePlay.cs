// Stand-in for the Google Play sign-in part of Stan's Assets Android Native (SA.Common.Pattern.Singleton,
// GooglePlayConnection, GooglePlayManager): Connect signs in one local player at once; Disconnect signs out.
using System;
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T FInstance;

		// Found in the scene or made on first use, kept across scene loads.
		public static T Instance
		{
			get
			{
				if (FInstance == null)
				{
					FInstance = FindObjectOfType<T>();
					if (FInstance == null)
					{
						GameObject _go = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(_go);
						FInstance = _go.AddComponent<T>();
					}
				}
				return FInstance;
			}
		}
	}
}

public enum GP_ConnectionResultCode
{
	SUCCESS = 0,
	INVALID_ACCOUNT = 5,
	CANCELED = 13
}

public class GooglePlayConnectionResult
{
	public GP_ConnectionResultCode code;

	public GooglePlayConnectionResult(GP_ConnectionResultCode code)
	{
		this.code = code;
	}

	public bool IsSuccess
	{
		get { return code == GP_ConnectionResultCode.SUCCESS; }
	}
}

public class GooglePlayerTemplate
{
	public string playerId { get; private set; }
	public string name { get; private set; }
	public string iconImageUrl { get; private set; }

	public GooglePlayerTemplate(string playerId, string name, string iconImageUrl)
	{
		this.playerId = playerId;
		this.name = name;
		this.iconImageUrl = iconImageUrl;
	}
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	// null until a player is connected.
	public GooglePlayerTemplate player { get; internal set; }
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };
	public static event Action ActionPlayerConnected = delegate { };
	public static event Action ActionPlayerDisconnected = delegate { };

	private bool FConnected;

	public bool IsConnected
	{
		get { return FConnected; }
	}

	// The local player: id and name from the machine's user name, no picture.
	public void Connect()
	{
		FConnected = true;
		GooglePlayManager.Instance.player = new GooglePlayerTemplate("local-" + Environment.UserName, Environment.UserName, string.Empty);
		ActionConnectionResultReceived(new GooglePlayConnectionResult(GP_ConnectionResultCode.SUCCESS));
		ActionPlayerConnected();
	}

	public void Disconnect()
	{
		FConnected = false;
		GooglePlayManager.Instance.player = null;
		ActionPlayerDisconnected();
	}
}
