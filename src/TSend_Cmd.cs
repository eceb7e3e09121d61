/*
 * Sends game commands to the server and routes the replies to registered handlers. Send_Cmd
 * creates one persistent hidden object to host coroutines on its first call. Each command is
 * posted as a form with the session id, the command as JSON and optional image bytes. The reply is
 * decompressed, deserialized into TWWW_Data and passed to the handler registered for its Cmd_Id.
 * That handler's event args go onto TEventArgs.EventQueue. A network error or an unhandled reply
 * opens TDiscount_Window.
 */
using UnityEngine;
using System.Collections;
using Ionic.Zlib;
using SimpleJson;
using SimpleJSON;
using UnityEngine.UI;
using System.Collections.Generic;


public class TSend_Cmd : MonoBehaviour {

	private static GameObject Send_Cmd_GameObject = null;
	private static TSend_Cmd Send_Cmd_Componen = null;

	public static string Session_Id = string.Empty;

	private const bool FDebug_Server = false;

	private const string FApp747_Dns = "game-server.example";

	/// <summary>
	/// Uses the GAME_SERVER_URL environment variable when it is set, otherwise the default host,
	/// and appends a fixed port.
	/// </summary>
	public string JSON_Server_Url { 
		get { 
			string _url = System.Environment.GetEnvironmentVariable ("GAME_SERVER_URL") ?? "https://game-server.example";
			return _url + ":13401/";
		} 
	}

	/// <summary>
	/// The host object survives scene loads, so later calls reuse the same component.
	/// </summary>
	public static void Send_Cmd(TBase_Cmd _cmd, byte[] image_bytes = null) {

		if (Send_Cmd_GameObject == null) {
			Send_Cmd_GameObject = new GameObject ();
			Send_Cmd_GameObject.name = "Send_Cmd";
			Send_Cmd_GameObject.AddComponent<TSend_Cmd>();
			Send_Cmd_Componen = Send_Cmd_GameObject.GetComponent<TSend_Cmd> ();
			DontDestroyOnLoad(Send_Cmd_GameObject);
		}
		Send_Cmd_Componen.Send_Cmd_Func (_cmd, image_bytes);
	}

	/// <summary>
	/// Logged in just means Session_Id holds a non-empty value.
	/// </summary>
	public static bool Is_Login() {
		return string.IsNullOrEmpty (Session_Id) == false;
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

		// Gives TEventArgs a per-frame call from this persistent object.
		TEventArgs.Update ();

	}
	void FixedUpdate() {
	}
	void LateUpdate() {
	}
		
	public void Send_Cmd_Func(TBase_Cmd _cmd, byte[] image_bytes) {
		StartCoroutine (OnCoroutine_Send_Cmd (_cmd, image_bytes));
	}

	private IEnumerator OnCoroutine_Send_Cmd(TBase_Cmd _req, byte[] image_bytes) {

		WWWForm postForm = new WWWForm ();
		postForm.AddField ("AppId", "com.mivotec.rollerball");
		postForm.AddField ("Session_Id", Session_Id);
		postForm.AddField ("Cmd", SimpleJson.SimpleJson.SerializeObject (_req));
		if (image_bytes != null) {
			postForm.AddBinaryData ("ImageData", image_bytes, "ImageData", "application/octet-stream");
		}

		WWW WWW = new WWW (JSON_Server_Url, postForm);
		yield return WWW;

		if (WWW.error == null) {
			if (OnRcv_Cmd (WWW.bytes) == false) {
				TDiscount_Window.Instance.Show ();
			}
		} else {
			TDiscount_Window.Instance.Show ();
		}
	}

	public class TWWW_Data {
		public bool Error;
		public string Error_Message;
		public string Cmd_Id;
		public string Job_Id;
		public System.Object Cmd;
	}

	public delegate TEventArgs TOnCmdEvent_Func(string _job_id, string _str);
	private static Dictionary<string, TOnCmdEvent_Func> FOnCmdEvent_Dict = new Dictionary<string, TOnCmdEvent_Func> ();
	/// <summary>
	/// Dictionary.Add throws when cmd_id is already registered, so each id can be added only once.
	/// </summary>
	public static void Add_OnCmdEvent(string cmd_id, TOnCmdEvent_Func func) {
		FOnCmdEvent_Dict.Add (cmd_id, func);
	}

	/// <summary>
	/// Returns true only when a handler exists for Cmd_Id and that handler returns non-null args. A
	/// false result makes the caller show TDiscount_Window.
	/// </summary>
	public bool OnRcv_Cmd(byte[] bytes) {

		string _text = ZlibStream.UncompressString (bytes);
		TWWW_Data _data = SimpleJson.SimpleJson.DeserializeObject<TWWW_Data> (_text);

		if (_data != null && _data.Cmd != null) {

			TOnCmdEvent_Func _func = null;
			if (FOnCmdEvent_Dict.TryGetValue (_data.Cmd_Id, out _func)) {

				// The handler receives the command payload as the text from ToString, not as a
				// typed object.
				TEventArgs _event_args = _func (_data.Job_Id, _data.Cmd.ToString());
				if (_event_args != null) {
					TEventArgs.EventQueue.Enqueue (_event_args);
					return true;
				}
			}
		}
		return false;
	}
}
