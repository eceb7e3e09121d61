/*
 * Feeds TSend_Cmd.OnRcv_Cmd zlib-compressed JSON replies and checks the session, owner and event
 * queue it updates. An unknown service is rejected. A second test checks the leaderboard score
 * from level data.
 */
using System.IO;
using System.Text;
using Ionic.Zlib;
using Xunit;

/// <summary>The reply path of TSend_Cmd and the leaderboard score rule.</summary>
public class BuildTests
{
	/// <summary>
	/// The using block disposes the ZlibStream first, which flushes the compressed data into the
	/// MemoryStream before ToArray reads it.
	/// </summary>
	static byte[] Zip(string _json)
	{
		MemoryStream _ms = new MemoryStream();
		using (ZlibStream _z = new ZlibStream(_ms, CompressionMode.Compress))
		{
			byte[] _bytes = Encoding.UTF8.GetBytes(_json);
			_z.Write(_bytes, 0, _bytes.Length);
		}
		return _ms.ToArray();
	}

	[Fact]
	public void Login_Reply_Sets_Session_Owner_And_Queues_Event()
	{
		using (new TestGame(false))
		{
			TSend_Cmd _send = new UnityEngine.GameObject().AddComponent<TSend_Cmd>();
			TClient _client = TClient.Instance;
			string _json = "{\"Cmd_Id\":\"TClient_Service\",\"Job_Id\":\"TRet_Login\",\"Cmd\":{\"Session_Id\":\"s1\","
				+ "\"User_Data\":{\"Id\":7,\"NickName\":\"Ann\",\"Image_No\":0,\"Image_Url\":\"\",\"Country\":\"TW\"},"
				+ "\"Owner_Life\":4,\"Owner_Coin\":9,\"Free_Life\":3,\"Remove_AD_Flag\":0,\"User_Rank\":2}}";

			Assert.True(_send.OnRcv_Cmd(Zip(_json)));
			Assert.Equal("s1", TSend_Cmd.Session_Id);
			Assert.Equal(7, TUsers.Instance.Owner.Id);
			Assert.Equal(4, TUsers.Instance.Owner_Life);
			Assert.Equal(9, TUsers.Instance.Owner_Coin);
			Assert.Equal(TEventArgs.IDs.Ret_Login, TEventArgs.EventQueue.Dequeue().ID);

			// An unknown Cmd_Id makes OnRcv_Cmd return false and queues no event.
			Assert.False(_send.OnRcv_Cmd(Zip("{\"Cmd_Id\":\"No_Service\",\"Job_Id\":\"TRet_Login\",\"Cmd\":{}}")));
			Assert.Empty(TEventArgs.EventQueue);
		}
	}

	[Fact]
	public void LeaderBoard_Score_Counts_Finished_Levels_Only()
	{
		TUser_Level_Datas _datas = new TUser_Level_Datas();
		_datas.Add(1).Status = 1;
		_datas.Get(1).Star = 2;
		_datas.Add(2).Status = 1;
		_datas.Get(2).Star = 3;
		_datas.Add(3).Star = 1;
		// Levels 1 and 2 have Status 1 and 2 + 3 stars, while level 3 has only a star; 2005 is
		// asserted for this mix, with level 3 left out.
		Assert.Equal(2005, _datas.Get_LeaderBoard_Score());
	}
}
