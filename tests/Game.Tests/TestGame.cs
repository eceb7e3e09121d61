using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

// The engine state and the project's singletons are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test's game: a fresh engine with the player's scenes and prefabs, its own data folder, and
/// (optionally) a fresh game server stand-in on the port the client uses.
/// </summary>
public sealed class TestGame : IDisposable
{
	WebApplication FServer;
	public readonly string Data_Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	public TestGame(bool _server = true)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Data_Dir);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1");
		Environment.SetEnvironmentVariable("DEVICE_ID", "test-device");
		Engine.Reset();
		TSend_Cmd.Session_Id = string.Empty;
		TEventArgs.EventQueue.Clear();
		TUser_Level_Datas.Instance.Clear();
		TClient.Instance.Binding_Account = TClient.GUESTPLAYER;
		TMap_Manger.CheckPoint_Flag = false;
		Player.MenuScenes.Register();
		Player.PlayScenes.Register();
		if (_server) Start_Server();
	}

	public void Start_Server()
	{
		FServer = GameServerApp.Create("http://127.0.0.1:13401");
		FServer.StartAsync().Wait();
	}

	/// <summary>Runs frames until the condition holds; false when it never did.</summary>
	public static bool Run_Until(Func<bool> _cond, int _max_frames = 600)
	{
		for (int i = 0; i < _max_frames; i++)
		{
			if (_cond()) return true;
			Engine.Step();
		}
		return _cond();
	}

	/// <summary>Runs typed player commands; returns what they printed.</summary>
	public static string Run(params string[] _lines)
	{
		TextWriter _old = Console.Out;
		StringWriter _out = new StringWriter();
		Console.SetOut(_out);
		try
		{
			foreach (string _line in _lines) Player.Program.Run(_line);
		}
		finally
		{
			Console.SetOut(_old);
		}
		return _out.ToString();
	}

	public static string Text_Of(string _name)
	{
		Text _text = THelper.Get_Component<Text>(_name);
		return _text == null ? null : _text.text;
	}

	public static string Scene()
	{
		return SceneManager.GetActiveScene().name;
	}

	public void Dispose()
	{
		if (FServer != null) FServer.StopAsync().Wait();
		Engine.Reset();
		try { Directory.Delete(Data_Dir, true); } catch (IOException) { }
	}
}
