/*
 * Keeps an in-memory cache of user records, keyed by numeric id, behind one shared TUsers
 * instance, which also holds the owner's life, coin and rank. Get_From_WWW reserves an empty
 * record and asks TClient for the user's data. Decode_Data later fills that record from the reply.
 */
using System.Collections.Generic;


public class TUser {
	public int Id;
	public bool Error;
	public string NickName;
	public int Image_No = -1;
	public string Image_Url = string.Empty;
	public string Country = string.Empty;
	public TUser() {
	}
}

public class TUsers {

	public bool VIP;

	public TUser Owner = null;
	public int Owner_Life;
	public int Owner_Coin;

	public int Owner_Rank;

	private static TUsers FInstance = null;
	public static TUsers Instance {
		get {
			if (FInstance == null) {
				FInstance = new TUsers ();
			}
			return FInstance;
		}
	}

	private readonly List<TUser> FItems = null;

	public TUsers () {
		FItems = new List<TUser> ();
	}

	public void Clear () {
		FItems.Clear ();
	}

	/// <summary>
	/// Linear scan that returns the first record with a matching id, or null when none matches.
	/// </summary>
	public TUser Get (int _id) {
		TUser _user = null;
		for(int i=0; i<FItems.Count; i++) {
			_user = FItems [i];
			if (_user.Id == _id) {
				break;
			}
			_user = null;
		}
		return _user;
	}

	/// <summary>
	/// Id 0 gives null. An unknown id gets an empty placeholder and a request, and still returns
	/// null. Later calls return that placeholder, even before Decode_Data has filled it.
	/// </summary>
	public TUser Get_From_WWW(int _id) {

		if (_id == 0) {
			return null;
		}

		TUser _user = Get (_id);
		if (_user == null) {
			_user = new TUser ();
			_user.Id = _id;
			FItems.Add (_user);

			TClient.Instance.Req_User_Data (_id);
			return null;
		}
		return _user;
	}

	public TUser Add(int _id) {

		TUser _user = Get (_id);
		if (_user != null) {
			return _user;
		}

		_user = new TUser ();
		_user.Id = _id;
		FItems.Add (_user);

		return _user;
	}

	public TUser Decode_Data(TClient.TCmd_User_Data _data) {
		TUser _user = Add (_data.Id);
		_user.NickName = _data.NickName;
		_user.Country = _data.Country;
		_user.Image_No = _data.Image_No;
		_user.Image_Url = _data.Image_Url;
		return _user;
	}

	/// <summary>
	/// Owner id 7 and key "Score" give "User_7_Score". With no owner the id part becomes 0.
	/// </summary>
	public string Get_User_Key(string _key) {
		int _id = Owner == null ? 0 : Owner.Id;
		return string.Format("User_{0}_{1}", _id, _key);
	}
}
