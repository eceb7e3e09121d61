/*
 * Drives the whole game through TestGame's script runner, where Run takes commands such as wait,
 * key, click, type and show and returns the text they produce. The tests then check that text and
 * the shared singletons TUsers, TClient, TSend_Cmd and TOptions_Window. Each test runs inside its
 * own using block around a new TestGame. The two helpers reach a leaderboard with one owner row
 * and find that row's picture.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

/// <summary>Jobs 2, 6 and 7 typed into the player: account binding, leaderboard, options (nickname, picture).</summary>
public class AccountJobTests
{
	// A new guest wins level1, goes back to the map, then to the leaderboard.
	static void Win_Level1_Then_LeaderBoard()
	{
		Engine.LoadScene("level1");
		// The returned text must contain "sound Win", so the level is won before the menu clicks
		// that follow.
		Assert.Contains("sound Win", Run("wait 200", "key RightArrow 600"));
		Run("wait 100", "click WinMenu/Quit_Button", "wait 150", "click LeaderBoard_Button", "wait 150");
	}

	// The ProFile_Image under the leaderboard's title cell (the owner's row).
	static Image Owner_Row_Picture()
	{
		GameObject _cell = THelper.Get_GameObject("Title_CellView");
		return THelper.GetChild_Component<Image>(_cell, "ProFile_Image");
	}

	[Fact]
	public void LeaderBoard_Shows_None_Data_Then_The_Owners_Rows()
	{
		using (new TestGame())
		{
			Engine.LoadScene("LeaderBoard");
			// Before any win the board is empty: total rank 0, the None Data cell, and no row
			// content under Index_Group0.
			string _empty = Run("wait 120", "show");
			Assert.Contains("Title_CellView/Total_Rank_Text \"Total Rank:\\t0\"", _empty);
			Assert.Contains("TNoneData_CellView/None_Data_Image_Text \"None Data!\"", _empty);
			Assert.DoesNotContain("Index_Group0/Contect_Object", _empty);

			Win_Level1_Then_LeaderBoard();
			string _show = Run("show");
			Assert.Contains("scene LeaderBoard", _show);
			Assert.Contains("Title_CellView/Label_Owner_Rank_Text \"Your Rank:\"", _show);
			Assert.Contains("Title_CellView/Total_Rank_Text \"Total Rank:\\t1\"", _show);
			Assert.DoesNotContain("None_Data_Image_Text", _show);
			int _id = TUsers.Instance.Owner.Id;
			// The owner's row is shown twice, inside the title cell and as the first index cell,
			// so both paths must carry the same texts.
			foreach (string _row in new[] { "Title_CellView/Index_Group0", "Index0_CellView/Index_Group0" })
			{
				string _c = "  text   Canvas/LeaderBoard_Page/Scroller/" + _row + "/Contect_Object/";
				Assert.Contains(_c + "Index_Text \"1st\"", _show);
				Assert.Contains(_c + "NickName_Text \"Guest" + _id + "\"", _show);
				Assert.Contains(_c + "Level_Text \"Lv:1\"", _show);
				Assert.Contains(_c + "Star_Text \"★:1\"", _show);
				Assert.Contains(_c + "RecordTime_Text \"☉:", _show);
				// The prefix is escaped so that it matches literally, and the date must have the
				// form dddd/dd/dd dd:dd.
				Assert.Matches(System.Text.RegularExpressions.Regex.Escape(_c) + "Update_DateTime_Text \"\\d{4}/\\d\\d/\\d\\d \\d\\d:\\d\\d\"", _show);
			}
			GameObject _owner_row = THelper.Get_GameObject("Title_CellView");
			// A guest owner's row uses the AccountType0 sprite and shows its flag.
			Assert.Equal("AccountType0", THelper.GetChild_Component<Image>(_owner_row, "AccountType_Image").sprite.name);
			Assert.True(THelper.GetChild_GameObject(_owner_row, "Flag_Image").activeSelf);
		}
	}

	[Fact]
	public void Binding_Signs_In_The_Google_Player_On_Title_And_Back_To_Guest_On_The_Level_Map()
	{
		using (new TestGame())
		{
			Engine.LoadScene("Title");
			Run("wait 125");
			// The guest's id is kept so the test can check later that unbinding brings back the
			// same account.
			int _guest = TUsers.Instance.Owner.Id;

			// Binding from the title switches the account to the Google player, so the owner gets
			// a different id.
			string _google = Run("click BindingAccount_Button", "wait 60", "click Option_Button", "wait 30", "show");
			Assert.Equal(TClient.GOOGLEPLAYER, TClient.Instance.Binding_Account);
			Assert.NotEqual(_guest, TUsers.Instance.Owner.Id);
			Assert.Contains("BindingAccount_Button [Checked_Image]", _google);
			Assert.Contains("Options_Window/ID_Text \"ID:" + TUsers.Instance.Owner.Id + "\"", _google);
			Assert.Contains("Options_Window/Account_Type_Text \"GooglePlay\"", _google);

			// Again, on the level map: disconnected, the same guest as before.
			string _back = Run("click OK_Button", "click Play_Button", "wait 150", "click BindingAccount_Button", "wait 60", "click Option_Button", "wait 30", "show");
			Assert.Contains("scene Level", _back);
			Assert.Equal(TClient.GUESTPLAYER, TClient.Instance.Binding_Account);
			Assert.Equal(_guest, TUsers.Instance.Owner.Id);
			// With no [Checked_Image] marker the button name ends the line; carriage returns are
			// removed first so that the check does not depend on line endings.
			Assert.Contains("Bottom_Button_Group/BindingAccount_Button\n", _back.Replace("\r", ""));
			Assert.Contains("Options_Window/Account_Type_Text \"GuestPlay\"", _back);
		}
	}

	[Fact]
	public void Options_Nickname_Goes_To_The_Server_And_An_Empty_One_Is_Ignored()
	{
		using (new TestGame())
		{
			Engine.LoadScene("Title");
			// Ann is typed first and then an empty name; the later check for Ann shows that the
			// empty one changed nothing.
			Run("wait 125", "click Option_Button", "wait 30", "type NickName_InputField Ann", "wait 30", "type NickName_InputField ", "wait 30", "click OK_Button");

			// A new session: the nickname comes back from the server.
			TSend_Cmd.Session_Id = string.Empty;
			// Clearing the session id and the local nickname leaves the server as the only place
			// "Ann" can come back from.
			TUsers.Instance.Owner.NickName = string.Empty;
			Engine.LoadScene("Title");
			string _show = Run("wait 125", "click Option_Button", "wait 30", "show");
			Assert.Contains("Options_Window/NickName_InputField \"Ann\"", _show);
		}
	}

	[Fact]
	public void Options_Gallery_Picture_Is_Uploaded_And_The_LeaderBoard_Downloads_It()
	{
		using (TestGame _game = new TestGame())
		{
			// A plain red picture in the gallery.
			Texture2D _pic = new Texture2D(64, 32);
			for (int y = 0; y < 32; y++) for (int x = 0; x < 64; x++) _pic.SetPixel(x, y, Color.red);
			string _path = Path.Combine(_game.Data_Dir, "gallery.png");
			Directory.CreateDirectory(_game.Data_Dir);
			File.WriteAllBytes(_path, _pic.EncodeToPNG());
			// The gallery pick reads this path; the finally block clears it so that later tests do
			// not pick the file.
			Environment.SetEnvironmentVariable("GALLERY_IMAGE", _path);
			try
			{
				Win_Level1_Then_LeaderBoard();
				// Before the upload, the row picture is not the 100-pixel one that is downloaded
				// later.
				Assert.NotEqual(100, Owner_Row_Picture().sprite.texture.width);

				// Clicking the profile picture loads the 64x32 gallery file; it arrives 128 pixels
				// wide and gets an upload URL on the local server.
				Run("click Option_Button", "wait 30", "click ProFile_Image", "wait 30");
				Image _options_pic = THelper.GetChild_Component<Image>(TOptions_Window.Instance.gameObject, "ProFile_Image");
				Assert.Equal(128, _options_pic.sprite.texture.width);
				string _url = TUsers.Instance.Owner.Image_Url;
				Assert.StartsWith("http://127.0.0.1:13401/", _url);

				// The owner's row takes the new URL, downloads the picture (scaled to 100x100) and caches it.
				Run("click OK_Button", "wait 60");
				Texture2D _row = Owner_Row_Picture().sprite.texture;
				Assert.Equal(100, _row.width);
				Color _c = _row.GetPixelBilinear(0.5f, 0.5f);
				// The texture is scaled, so the centre is tested against a tolerance and not for
				// exact red.
				Assert.True(_c.r > 0.8f && _c.g < 0.2f && _c.b < 0.2f);
				// The download is cached under the user folder, in a file named by the MD5 hash of
				// its URL.
				Assert.True(File.Exists(Application.temporaryCachePath + "/user/" + THelper.MD5Hash(_url)));
			}
			finally
			{
				// The variable is cleared here so the gallery path does not stay set after this
				// test.
				Environment.SetEnvironmentVariable("GALLERY_IMAGE", null);
			}
		}
	}
}
