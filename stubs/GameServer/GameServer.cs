// Stand-in for the game's server: answers the client's posted commands (see src/TSend_Cmd.cs) from
// state kept in memory by one GameServerApp instance, and serves uploaded profile pictures back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class Program
{
	public static void Main(string[] args)
	{
		string _url = "http://127.0.0.1:13401";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--urls" && i + 1 < args.Length) _url = args[i + 1];
			else if (args[i].StartsWith("--urls=")) _url = args[i].Substring("--urls=".Length);
		}
		Console.WriteLine("game server on " + _url);
		GameServerApp.Create(_url).Run();
	}
}

public class GameServerApp
{
	const int FREE_LIFE = 3;
	const int LAST_LEVEL = 99;

	public class TLevel
	{
		public int Level { get; set; }
		public int Star { get; set; }
		public int Status { get; set; }
		public float Record_Time { get; set; }
	}

	class TUser
	{
		public int Id;
		public int AccountType;          // 0 guest (by device id), 1 Google, 2 Apple (by binding UID)
		public string UID;
		public string Session_Id;
		public string NickName;
		public int Image_No;
		public string Image_Url;         // the sign-in picture, used until a picture is uploaded
		public byte[] Picture;
		public int Picture_Ver;
		public string Country = string.Empty;
		public int Life = 5;
		public int Coin;
		public int Remove_AD_Flag;
		public int Last_Play_Level;
		public DateTime Update_DateTime = DateTime.UtcNow;
		public SortedDictionary<int, TLevel> Levels = new SortedDictionary<int, TLevel>();

		public IEnumerable<TLevel> Finished { get { return Levels.Values.Where(l => l.Status == 1); } }
		public int Score { get { return Finished.Count() * 1000 + Finished.Sum(l => l.Star); } }
	}

	readonly object FLock = new object();
	readonly List<TUser> FUsers = new List<TUser>();
	readonly Dictionary<string, TUser> FSessions = new Dictionary<string, TUser>();

	/// <summary>The app with a fresh server state, not started.</summary>
	public static WebApplication Create(string url)
	{
		WebApplicationBuilder _builder = WebApplication.CreateBuilder();
		_builder.WebHost.UseUrls(url);
		_builder.Logging.SetMinimumLevel(LogLevel.Warning);
		WebApplication _app = _builder.Build();
		GameServerApp _server = new GameServerApp();
		_app.MapPost("/", (RequestDelegate)_server.OnPost);
		_app.MapGet("/image/{id:int}/{ver:int}", (int id, int ver) => _server.OnGet_Image(id));
		return _app;
	}

	async Task OnPost(HttpContext _ctx)
	{
		IFormCollection _form = await _ctx.Request.ReadFormAsync();
		byte[] _image = null;
		IFormFile _file = _form.Files.GetFile("ImageData");
		if (_file != null)
		{
			MemoryStream _ms = new MemoryStream();
			await _file.CopyToAsync(_ms);
			_image = _ms.ToArray();
		}
		string _base_url = _ctx.Request.Scheme + "://" + _ctx.Request.Host + "/";
		string _json;
		lock (FLock)
		{
			_json = Answer(_form["Session_Id"].ToString(), _form["Cmd"].ToString(), _image, _base_url);
		}
		byte[] _body = Compress(_json);
		_ctx.Response.ContentType = "application/octet-stream";
		await _ctx.Response.Body.WriteAsync(_body, 0, _body.Length);
	}

	IResult OnGet_Image(int _id)
	{
		lock (FLock)
		{
			TUser _user = FUsers.Find(u => u.Id == _id);
			if (_user == null || _user.Picture == null) return Results.NotFound();
			return Results.Bytes(_user.Picture, "application/octet-stream");
		}
	}

	string Answer(string _session, string _cmd_text, byte[] _image, string _base_url)
	{
		JsonElement _cmd;
		try
		{
			_cmd = JsonDocument.Parse(_cmd_text).RootElement;
		}
		catch (JsonException)
		{
			return Unreadable("unreadable command");
		}
		string _cmd_id = Str(_cmd, "Cmd_Id");
		string _job_id = Str(_cmd, "Job_Id");
		string _ret_id = _job_id.StartsWith("TReq_") ? "TRet_" + _job_id.Substring(5) : string.Empty;

		if (_cmd_id == "TClient_Service" && (_job_id == "TReq_Login" || _job_id == "TReq_Update_Login"))
		{
			TUser _owner = Login(_cmd);
			object _ret = _job_id == "TReq_Login"
				? new { _owner.Session_Id, User_Data = User_Data(_owner, _base_url), Owner_Life = _owner.Life, Owner_Coin = _owner.Coin, Free_Life = FREE_LIFE, _owner.Remove_AD_Flag, User_Rank = Rank(_owner) }
				: (object)new { _owner.Session_Id, User_Data = User_Data(_owner, _base_url), Owner_Life = _owner.Life, Owner_Coin = _owner.Coin, Free_Life = FREE_LIFE };
			return Reply(_cmd_id, _ret_id, _ret);
		}

		TUser _user;
		if (!FSessions.TryGetValue(_session, out _user))
		{
			return Unreadable("unknown session");
		}

		switch (_cmd_id + "/" + _job_id)
		{
			case "TClient_Service/TReq_User_Data":
			{
				TUser _other = FUsers.Find(u => u.Id == Int(_cmd, "UId"));
				if (_other == null) return Unreadable("unknown user");
				return Reply(_cmd_id, _ret_id, new { User_Data = User_Data(_other, _base_url) });
			}
			case "TClient_Service/TReq_Update_ProFile":
				_user.NickName = Str(_cmd, "NickName");
				_user.Image_No = Int(_cmd, "Image_No");
				if (_image != null)
				{
					_user.Picture = _image;
					_user.Picture_Ver++;
				}
				return Reply(_cmd_id, _ret_id, new { User_Data = User_Data(_user, _base_url) });
			case "TClient_Service/TReq_Set_RemoveAD":
				_user.Remove_AD_Flag = 1;
				return Reply(_cmd_id, _ret_id, new { _user.Remove_AD_Flag });
			case "TClient_Service/TReq_Update_Life":
			{
				string _type = Str(_cmd, "Type");
				int _n;
				if (_type == "death") _user.Life = Math.Max(0, _user.Life - 1);
				else if (_type == "free") _user.Life += FREE_LIFE;
				else if (_type.StartsWith("coin") && int.TryParse(_type.Substring(4), out _n)) _user.Life += _n;
				else return Unreadable("unknown life type");
				return Reply(_cmd_id, _ret_id, new { _user.Life });
			}
			case "TClient_Service/TReq_Update_Coin":
				_user.Coin += Int(_cmd, "Coin");
				_user.Life += _user.Coin / 10;
				_user.Coin %= 10;
				return Reply(_cmd_id, _ret_id, new { _user.Coin, _user.Life });
			case "TTitle_Service/TReq_Title_Data":
				return Reply(_cmd_id, _ret_id, new { User_Achievement_CC = _user.Finished.Count() });
			case "TLevel_Service/TReq_Level_Data":
				return Reply(_cmd_id, _ret_id, new { User_Level_Data_ary = _user.Levels.Values.ToArray(), _user.Last_Play_Level });
			case "TLevel_Service/TReq_Update_Last_Play_Level":
				_user.Last_Play_Level = Int(_cmd, "Last_Play_Level");
				return Reply(_cmd_id, _ret_id, new { _user.Last_Play_Level });
			case "TMap_Service/TReq_Map_Data":
				return Reply(_cmd_id, _ret_id, new { User_Level_Data = Level(_user, Int(_cmd, "Level")) });
			case "TMap_Service/TReq_Update_Level":
			{
				TLevel _level = Level(_user, Int(_cmd, "Level"));
				float _time = Float(_cmd, "Record_Time");
				if (_level.Status != 1 || _time < _level.Record_Time) _level.Record_Time = _time;
				_level.Star = Math.Max(_level.Star, Int(_cmd, "Star"));
				_level.Status = 1;
				_user.Update_DateTime = DateTime.UtcNow;
				TLevel _next = _level.Level < LAST_LEVEL ? Level(_user, _level.Level + 1) : null;
				return Reply(_cmd_id, _ret_id, new { User_Level_Data = _level, Next_User_Level_Data = _next, User_Rank = Rank(_user) });
			}
			case "TLeaderBoard_Service/TReq_LeaderBoard_Datas":
			{
				int _rank = Rank(_user);
				return Reply(_cmd_id, _ret_id, new { Owner_Rank_Data = Rank_Data(_rank == 0 ? null : _user, _rank, _base_url), Total_Rank_CC = Ranking().Count });
			}
			case "TLeaderBoard_Service/TReq_LeaderBoard_Data":
			{
				int _index = Int(_cmd, "Index");
				List<TUser> _ranking = Ranking();
				TUser _row = _index >= 1 && _index <= _ranking.Count ? _ranking[_index - 1] : null;
				return Reply(_cmd_id, _ret_id, new { Index = _index, Rank_Data = Rank_Data(_row, _index, _base_url) });
			}
		}
		return Unreadable("unknown command");
	}

	/// <summary>Finds or makes the user (guest by device id, Google/Apple by binding UID) and gives it a new session.</summary>
	TUser Login(JsonElement _cmd)
	{
		string _account = Str(_cmd, "Binding_Account");
		int _type = _account == "GooglePlayer" ? 1 : (_account == "ApplePlayer" ? 2 : 0);
		string _uid = _type == 0 ? Str(_cmd, "Device_Id") : Str(_cmd, "Binding_UID");
		TUser _user = FUsers.Find(u => u.AccountType == _type && u.UID == _uid);
		if (_user == null)
		{
			_user = new TUser { Id = FUsers.Count + 1, AccountType = _type, UID = _uid, Image_Url = Str(_cmd, "Binding_Image_Url") };
			_user.NickName = Str(_cmd, "Binding_NickName");
			if (_user.NickName == string.Empty) _user.NickName = "Guest" + _user.Id;
			Level(_user, 1);
			FUsers.Add(_user);
		}
		if (_user.Session_Id != null) FSessions.Remove(_user.Session_Id);
		_user.Session_Id = Guid.NewGuid().ToString("N");
		FSessions.Add(_user.Session_Id, _user);
		return _user;
	}

	/// <summary>The user's record of that level, a new one with Status 0 when there is none.</summary>
	static TLevel Level(TUser _user, int _level)
	{
		TLevel _rec;
		if (!_user.Levels.TryGetValue(_level, out _rec))
		{
			_rec = new TLevel { Level = _level };
			_user.Levels.Add(_level, _rec);
		}
		return _rec;
	}

	/// <summary>Players with a finished level, best score first (then the older player).</summary>
	List<TUser> Ranking()
	{
		return FUsers.Where(u => u.Finished.Any()).OrderByDescending(u => u.Score).ThenBy(u => u.Id).ToList();
	}

	/// <summary>1-based place in the ranking; 0 for a player without a finished level.</summary>
	int Rank(TUser _user)
	{
		return Ranking().IndexOf(_user) + 1;
	}

	static string Image_Url(TUser _user, string _base_url)
	{
		if (_user.Picture != null) return _base_url + "image/" + _user.Id + "/" + _user.Picture_Ver;
		return _user.Image_Url;
	}

	static object User_Data(TUser _user, string _base_url)
	{
		return new { _user.Id, _user.NickName, _user.Image_No, Image_Url = Image_Url(_user, _base_url), _user.Country };
	}

	/// <summary>A leaderboard row; no user gives the empty row (Id 0).</summary>
	static object Rank_Data(TUser _user, int _rank, string _base_url)
	{
		if (_user == null)
		{
			return new { Id = 0, NickName = string.Empty, Rank = 0, Star = 0, Level = 0, Record_Time = 0f, Update_DateTime = string.Empty, Image_Url = string.Empty, Country = string.Empty, AccountType = 0 };
		}
		return new
		{
			_user.Id,
			_user.NickName,
			Rank = _rank,
			Star = _user.Finished.Sum(l => l.Star),
			Level = _user.Finished.Max(l => l.Level),
			Record_Time = _user.Finished.Sum(l => l.Record_Time),
			Update_DateTime = _user.Update_DateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
			Image_Url = Image_Url(_user, _base_url),
			_user.Country,
			_user.AccountType
		};
	}

	/// <summary>{"Cmd_Id":…, "Job_Id":"TRet_…", "Cmd":{Cmd_Id, Job_Id, the reply's fields}}.</summary>
	static string Reply(string _cmd_id, string _ret_id, object _fields)
	{
		Dictionary<string, object> _cmd = new Dictionary<string, object> { { "Cmd_Id", _cmd_id }, { "Job_Id", _ret_id } };
		foreach (JsonProperty _p in JsonSerializer.SerializeToElement(_fields).EnumerateObject())
		{
			_cmd[_p.Name] = _p.Value;
		}
		return JsonSerializer.Serialize(new Dictionary<string, object> { { "Cmd_Id", _cmd_id }, { "Job_Id", _ret_id }, { "Cmd", _cmd } });
	}

	/// <summary>A reply without Cmd: TSend_Cmd.OnRcv_Cmd returns false and the client shows its disconnection window.</summary>
	static string Unreadable(string _message)
	{
		return JsonSerializer.Serialize(new { Error = true, Error_Message = _message, Cmd_Id = string.Empty, Job_Id = string.Empty, Cmd = (object)null });
	}

	static byte[] Compress(string _text)
	{
		byte[] _bytes = Encoding.UTF8.GetBytes(_text);
		MemoryStream _ms = new MemoryStream();
		using (ZLibStream _z = new ZLibStream(_ms, CompressionLevel.Optimal))
		{
			_z.Write(_bytes, 0, _bytes.Length);
		}
		return _ms.ToArray();
	}

	static string Str(JsonElement _cmd, string _name)
	{
		JsonElement _v;
		return _cmd.ValueKind == JsonValueKind.Object && _cmd.TryGetProperty(_name, out _v) && _v.ValueKind == JsonValueKind.String ? _v.GetString() : string.Empty;
	}

	static int Int(JsonElement _cmd, string _name)
	{
		JsonElement _v;
		return _cmd.ValueKind == JsonValueKind.Object && _cmd.TryGetProperty(_name, out _v) && _v.ValueKind == JsonValueKind.Number ? _v.GetInt32() : 0;
	}

	static float Float(JsonElement _cmd, string _name)
	{
		JsonElement _v;
		return _cmd.ValueKind == JsonValueKind.Object && _cmd.TryGetProperty(_name, out _v) && _v.ValueKind == JsonValueKind.Number ? _v.GetSingle() : 0f;
	}
}
