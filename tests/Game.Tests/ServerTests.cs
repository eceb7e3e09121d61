using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The clients' requests as the game makes them, answered by the game server stand-in started in
/// this process: request -> TSend_Cmd -> WWW -> server -> OnRcv_Cmd -> event -> TEventArgs.Update.
/// </summary>
public class ServerTests
{
	/// <summary>Sends a request and runs frames until the game handles its reply event.</summary>
	static TEventArgs Send(TEventArgs.IDs _id, Action _req, Func<TEventArgs, bool> _match = null)
	{
		TEventArgs _got = null;
		// The handler keeps the last event with the wanted ID. The optional _match lets a caller
		// wait for one specific reply when several events share that ID.
		TEventArgs.OnEventArgsHandler _handler = e => { if (e.ID == _id && (_match == null || _match(e))) _got = e; };
		TEventArgs.OnEventArgs += _handler;
		try
		{
			_req();
			// Waiting at most 120 frames makes a lost reply fail the test instead of hanging it.
			// The message names the missing ID.
			Assert.True(TestGame.Run_Until(() => _got != null, 120), "no " + _id);
		}
		finally
		{
			// OnEventArgs is static, so removing the handler in finally stops a stale handler,
			// even one from a failed send, from catching later events.
			TEventArgs.OnEventArgs -= _handler;
		}
		return _got;
	}

	/// <summary>Guest login from the given device; returns the owner's id.</summary>
	static int Login(string _device)
	{
		// The per-device asserts below depend on the login picking up this variable, so changing
		// it switches which guest account logs in.
		Environment.SetEnvironmentVariable("DEVICE_ID", _device);
		Send(TEventArgs.IDs.Ret_Login, () => TClient.Instance.Req_Login());
		return TUsers.Instance.Owner.Id;
	}

	static void Finish_Level(int _level, int _star, float _time)
	{
		Send(TEventArgs.IDs.Ret_Update_Level, () => TMap_Client.Instance.Req_Update_Level(_level, _star, _time));
	}

	[Fact]
	public void Login_Gives_Owner_Session_And_Lives_Per_Device()
	{
		using (new TestGame())
		{
			int _first = Login("test-device");
			string _session = TSend_Cmd.Session_Id;
			Assert.True(TSend_Cmd.Is_Login());
			Assert.Equal(5, TUsers.Instance.Owner_Life);
			Assert.Equal(0, TUsers.Instance.Owner_Coin);

			int _other = Login("other-device");
			Assert.NotEqual(_first, _other);
			Assert.NotEqual(_session, TSend_Cmd.Session_Id);

			// Logging the first device in again returns its original owner id.
			Assert.Equal(_first, Login("test-device"));
		}
	}

	[Fact]
	public void Level_Finish_Keeps_Best_Result_And_Opens_Next_Level()
	{
		using (new TestGame())
		{
			Login("test-device");
			TUser_Level_Datas _levels = TUser_Level_Datas.Instance;
			Finish_Level(1, 2, 30.5f);
			Assert.Equal(1, _levels.Get(1).Status);
			Assert.Equal(2, _levels.Get(1).Star);
			Assert.Equal(30.5f, _levels.Get(1).Record_Time);
			Assert.Equal(2, TMap_Client.Instance.Next_Level);
			Assert.Equal(0, _levels.Get(2).Status);
			Assert.Equal(1, TUsers.Instance.Owner_Rank);

			// Fewer stars in less time: the stars stay, the time improves.
			Finish_Level(1, 1, 20f);
			Assert.Equal(2, _levels.Get(1).Star);
			Assert.Equal(20f, _levels.Get(1).Record_Time);

			// No level after the last one: the client falls back to level 1.
			Finish_Level(99, 3, 10f);
			Assert.Equal(1, TMap_Client.Instance.Next_Level);

			Send(TEventArgs.IDs.Ret_Map_Data, () => TMap_Client.Instance.Req_Map_Data(5));
			Assert.Equal(0, _levels.Get(5).Status);
			Assert.Equal(0, _levels.Get(5).Star);
		}
	}

	[Fact]
	public void Coins_And_Lives_Follow_The_Server_Rules()
	{
		using (new TestGame())
		{
			Login("test-device");
			// Nine single coins simply add up. The tenth at the next request brings coins back to
			// 0 and lives from 5 to 6, and Old_Owner_Life keeps the 5.
			for (int i = 0; i < 9; i++) Send(TEventArgs.IDs.Ret_Update_Coin, () => TClient.Instance.Req_Update_Coin(1));
			Assert.Equal(9, TUsers.Instance.Owner_Coin);
			Assert.Equal(5, TUsers.Instance.Owner_Life);
			Send(TEventArgs.IDs.Ret_Update_Coin, () => TClient.Instance.Req_Update_Coin(1));
			Assert.Equal(0, TUsers.Instance.Owner_Coin);
			Assert.Equal(6, TUsers.Instance.Owner_Life);
			Assert.Equal(5, TClient.Instance.Old_Owner_Life);

			// Seven deaths starting from 6 lives are expected to stop at 0, not go negative.
			for (int i = 0; i < 7; i++) Send(TEventArgs.IDs.Ret_Update_Life, () => TClient.Instance.Req_Update_Life("death"));
			Assert.Equal(0, TUsers.Instance.Owner_Life);

			// A free life request sets the owner's lives to Free_Life, 3 here.
			Send(TEventArgs.IDs.Ret_Update_Life, () => TClient.Instance.Req_Update_Life("free"));
			Assert.Equal(3, TClient.Instance.Free_Life);
			Assert.Equal(TClient.Instance.Free_Life, TUsers.Instance.Owner_Life);
		}
	}

	[Fact]
	public void LeaderBoard_Ranks_Players_By_Score()
	{
		using (new TestGame())
		{
			TLeaderBoard_Datas _board = TLeaderBoard_Datas.Instance;
			// This device finishes no level, so only two players rank. best-device finishes two
			// levels with one star each, and test-device one level with three stars. The asserts
			// expect best-device first, so here more levels outrank more stars.
			Login("no-level-device");
			int _best = Login("best-device");
			Finish_Level(1, 1, 10f);
			Finish_Level(2, 1, 10f);
			int _second = Login("test-device");
			Finish_Level(1, 3, 10f);

			Send(TEventArgs.IDs.Ret_LeaderBoard_Datas, () => TLeaderBoard_Client.Instance.Req_LeaderBoard_Datas());
			Assert.Equal(2, _board.Total_CC);
			Assert.Equal(_second, _board.Owner_Rank_Data.Id);
			Assert.Equal(2, _board.Owner_Rank_Data.Index);
			Assert.Equal(3, _board.Owner_Rank_Data.Star);

			// The Index match waits for the reply for row 1 only.
			Send(TEventArgs.IDs.Ret_LeaderBoard_Data, () => _board.Get_By_Index(1), e => e.Get<int>("Index") == 1);
			Assert.Equal(1, _board.Dict[1].Flag);
			Assert.Equal(_best, _board.Dict[1].Id);
			Assert.Equal(2, _board.Dict[1].Level);

			// A player without a finished level has no rank row.
			Login("no-level-device");
			Send(TEventArgs.IDs.Ret_LeaderBoard_Datas, () => TLeaderBoard_Client.Instance.Req_LeaderBoard_Datas());
			Assert.Equal(2, _board.Total_CC);
			Assert.Null(_board.Owner_Rank_Data);
		}
	}

	[Fact]
	public void ProFile_Stores_NickName_And_Serves_The_Picture()
	{
		using (new TestGame())
		{
			Login("test-device");
			// The bytes include 0 and 250, so the round trip is checked byte for byte.
			byte[] _picture = { 1, 2, 3, 250, 0, 7 };
			Send(TEventArgs.IDs.Ret_Update_ProFile, () => TClient.Instance.Req_Update_ProFile("Ann", 2, _picture));
			TUser _owner = TUsers.Instance.Owner;
			Assert.Equal("Ann", _owner.NickName);
			Assert.Equal(2, _owner.Image_No);
			Assert.StartsWith("http://127.0.0.1:13401/", _owner.Image_Url);

			WWW _www = new WWW(_owner.Image_Url);
			Assert.Null(_www.error);
			Assert.Equal(_picture, _www.bytes);
		}
	}

	[Fact]
	public void Failed_Request_Shows_Disconnection_Window()
	{
		// With no server running, the login request cannot be answered.
		using (TestGame _game = new TestGame(false))
		{
			Engine.LoadScene("Title");
			TClient.Instance.Req_Login();
			Assert.True(TestGame.Run_Until(() => GameObject.Find("Discount_Window") != null, 120));
			Assert.False(TSend_Cmd.Is_Login());

			// A reply the client cannot read (no session) ends the same way.
			_game.Start_Server();
			// Hiding the window first means the wait below can only succeed when the second
			// failure shows it again.
			TDiscount_Window.Instance.Hiden();
			TTitle_Client.Instance.Req_Title_Data();
			Assert.True(TestGame.Run_Until(() => GameObject.Find("Discount_Window") != null, 120));
			Assert.False(TSend_Cmd.Is_Login());
		}
	}
}
