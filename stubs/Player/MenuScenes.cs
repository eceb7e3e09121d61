// Stand-in player: the menu scenes (Title, Level, LeaderBoard, Thanks, Finish, ExitGame) and the window
// and leaderboard cell prefabs, built from blank placeholders with only the objects, names and
// components the scripts look up.
using UnityEngine;
using UnityEngine.UI;
using TLeaderBoard;
using EnhancedUI.EnhancedScroller;

namespace Player
{
	public static class MenuScenes
	{
		public static void Register()
		{
			// Build order: Title 0, Level 1, LeaderBoard 2, Thanks 3, Finish 4, ExitGame 5 (then level1..level99).
			Engine.AddScene("Title", Title);
			Engine.AddScene("Level", Level);
			Engine.AddScene("LeaderBoard", LeaderBoard);
			Engine.AddScene("Thanks", Thanks);
			Engine.AddScene("Finish", Finish);
			Engine.AddScene("ExitGame", ExitGame);

			Engine.AddPrefab("window/Busy_Window", Busy_Window);
			Engine.AddPrefab("window/Discount_Window", Discount_Window);
			Engine.AddPrefab("window/Helper_Window", Helper_Window);
			Engine.AddPrefab("window/Message_Window", Message_Window);
			Engine.AddPrefab("window/FreeLife_Window", FreeLife_Window);
			Engine.AddPrefab("window/FreeLife_Thank_Window", FreeLife_Thank_Window);
			Engine.AddPrefab("window/Options_Window", Options_Window);

			// Prefabs the scenes hand to the scripts through public fields (no script loads these paths).
			Engine.AddPrefab("level/Select_Image", () => Make.Image("Select_Image", null).gameObject);
			Engine.AddPrefab("leaderboard/Title_CellView", Title_CellView);
			Engine.AddPrefab("leaderboard/NoneData_CellView", NoneData_CellView);
			Engine.AddPrefab("leaderboard/Index0_CellView", Index0_CellView);
			Engine.AddPrefab("leaderboard/Index1_CellView", Index1_CellView);
		}

		// ---------------------------------------------------------------- helpers

		// Main camera and the root "Canvas" every menu scene has.
		static GameObject Menu_Canvas()
		{
			Make.Camera();
			return Make.Canvas();
		}

		static void Buttons(GameObject parent, params string[] names)
		{
			foreach (string _n in names) Make.Button(_n, parent);
		}

		// A Button with a child Text named label.
		static Button Labeled_Button(string name, GameObject parent, string label)
		{
			Button _b = Make.Button(name, parent);
			Make.Text(label, _b.gameObject);
			return _b;
		}

		// Images Loading_Image0..11 (the spinner of TBusy_Window / TBusy_Image).
		static void Spinner(GameObject parent)
		{
			for (int i = 0; i < 12; i++) Make.Image("Loading_Image" + i, parent);
		}

		// Image + TProFile_Image (+ Button when clickable), with a blank default picture.
		static GameObject ProFile_Image(GameObject parent, bool button)
		{
			Image _image = Make.Image("ProFile_Image", parent);
			_image.sprite = Resources.Load<Sprite>("ProFile_Image");
			if (button) _image.gameObject.AddComponent<Button>();
			_image.gameObject.AddComponent<TProFile_Image>();
			return _image.gameObject;
		}

		static void Flag_Image(GameObject parent)
		{
			Make.Image("Flag_Image", parent).gameObject.AddComponent<TFlag_Image>();
		}

		// The bottom bar of Title and Level (TBottom_Button_Group looks its buttons up from the Canvas).
		static void Bottom_Bar(GameObject canvas)
		{
			GameObject _bar = Make.Ui("Bottom_Button_Group", canvas);
			Make.Button("Back_Button", _bar);
			Make.Image("Checked_Image", Make.Button("BindingAccount_Button", _bar).gameObject);
			GameObject _free = Make.Button("FreeBall_Button", _bar).gameObject;
			Make.Image("FreeBall_Button_Image", _free);
			Make.Image("Ball_Image", _free);
			Make.Text("FreeBall_Button_Text", _free);
			Buttons(_bar, "LeaderBoard_Button", "Rate_Button", "Fans_Button", "Thanks_Button", "Option_Button");
			_bar.AddComponent<TBottom_Button_Group>().Add_Life_AudioClip = Resources.Load<AudioClip>("Add_Life");
		}

		// ---------------------------------------------------------------- scenes

		static void Title()
		{
			GameObject _canvas = Menu_Canvas();
			GameObject _content = Make.Ui("Display_Content", _canvas);
			_content.AddComponent<TDisplay_Content>();
			Make.Button("Play_Button", _content);
			Bottom_Bar(_canvas);
			Make.Curtain(_canvas);
			Make.Go("Title_Manger").AddComponent<TTitle_Manger>();
		}

		static void Level()
		{
			GameObject _canvas = Menu_Canvas();
			GameObject _content = Make.Ui("Display_Content", _canvas);
			_content.AddComponent<TDisplay_Content>();

			// The horizontal level map: a snapping scroll view whose content holds the 99 tiles.
			GameObject _view = Make.Ui("Scroll View", _content);
			ScrollRect _scroll = _view.AddComponent<ScrollRect>();
			GameObject _tiles = Make.Ui("Content", _view);
			_scroll.content = _tiles.GetComponent<RectTransform>();
			_scroll.vertical = false;
			_view.AddComponent<SnapScrollRect>();
			Image _select = Resources.Load<Image>("level/Select_Image");
			for (int i = 1; i <= 99; i++)
			{
				Button _tile = Make.Button(string.Format("Level{0:00}", i), _tiles);
				GameObject _go = _tile.gameObject;
				Make.Text("LevelNumText", _go);
				Make.Image("New_Level_Image", _go);
				foreach (string _n in new[] { "Star1_Bg", "Star2_Bg", "Star3_Bg", "Star1_Fg", "Star2_Fg", "Star3_Fg", "Lock" }) Make.Image(_n, _go);
				_go.AddComponent<TLevel_Button>().Select_Image_Prefab = _select;
			}
			Make.Ui("Scrollbar Horizontal", _content).AddComponent<Scrollbar>();
			Buttons(_content, "Helper_Button", "GameFinish_Button");

			Bottom_Bar(_canvas);
			Make.Curtain(_canvas);
			TLevel_Manger _manger = Make.Go("Level_Manger").AddComponent<TLevel_Manger>();
			_manger.GameFinish0_Image = Resources.Load<Sprite>("GameFinish0");
			_manger.GameFinish1_Image = Resources.Load<Sprite>("GameFinish1");
		}

		static void LeaderBoard()
		{
			GameObject _canvas = Menu_Canvas();
			GameObject _page = Make.Ui("LeaderBoard_Page", _canvas);
			Make.Ui("Scroller", _page).AddComponent<EnhancedScroller>();
			Make.Ui("Scrollbar", _page).AddComponent<Scrollbar>();
			TLeaderBoard_Page _p = _page.AddComponent<TLeaderBoard_Page>();
			_p.Title_CellView_Prefab = Resources.Load<TTitle_CellView>("leaderboard/Title_CellView");
			_p.NoneData_CellView_Prefab = Resources.Load<TNoneData_CellView>("leaderboard/NoneData_CellView");
			_p.Index0_CellView_Prefab = Resources.Load<TIndex0_CellView>("leaderboard/Index0_CellView");
			_p.Index1_CellView_Prefab = Resources.Load<TIndex1_CellView>("leaderboard/Index1_CellView");
			Buttons(_canvas, "Back_Button", "Option_Button");
			Make.Curtain(_canvas);
			Make.Go("LeaderBoard_Manger").AddComponent<TLeaderBoard_Manger>();
		}

		static void Thanks()
		{
			GameObject _canvas = Menu_Canvas();
			GameObject _content = Make.Ui("Content", _canvas);
			Buttons(_content, "FromClassicTo8Bit_Button", "Bgm7Fun_Button", "FreePik_Button");
			for (int i = 1; i <= 12; i++) Make.Button("FreePik_Button" + i, _content);
			Buttons(_content, "pzUH_Button", "globeweb_Button");
			Buttons(_canvas, "Back_Button", "Option_Button");
			Make.Curtain(_canvas);
			Make.Go("Thanks_Manger").AddComponent<TThanks_Manger>();
		}

		static void Finish()
		{
			GameObject _canvas = Menu_Canvas();
			Make.Text("Congratulation_Text", _canvas);
			Buttons(_canvas, "Back_Button", "Option_Button");
			Make.Curtain(_canvas);
			Make.Go("Finish_Manger").AddComponent<TFinish_Manger>();
		}

		static void ExitGame()
		{
			Make.Go("ExitGame_Manger").AddComponent<TExitGame_Manger>();
		}

		// ---------------------------------------------------------------- window prefabs

		static GameObject Busy_Window()
		{
			GameObject _w = Make.Ui("Busy_Window", null);
			Spinner(_w);
			_w.AddComponent<TBusy_Window>();
			return _w;
		}

		static GameObject Discount_Window()
		{
			GameObject _w = Make.Ui("Discount_Window", null);
			Make.Text("Message_Text", _w);
			Labeled_Button("Retry_Button", _w, "Retry_Button_Text");
			Labeled_Button("Exit_Button", _w, "Exit_Button_Text");
			_w.AddComponent<TDiscount_Window>();
			return _w;
		}

		static GameObject Helper_Window()
		{
			GameObject _w = Make.Ui("Helper_Window", null);
			Labeled_Button("OK_Button", _w, "OK_Button_Text");
			_w.AddComponent<THelper_Window>().ShowForm_AudioClip = Resources.Load<AudioClip>("ShowForm");
			return _w;
		}

		static GameObject Message_Window()
		{
			GameObject _w = Make.Ui("Message_Window", null);
			Make.Text("Message_Text", _w);
			Labeled_Button("OK_Button", _w, "OK_Button_Text");
			Labeled_Button("Cancel_Button", _w, "Cancel_Button_Text");
			_w.AddComponent<TMessage_Window>();
			return _w;
		}

		static GameObject FreeLife_Window()
		{
			GameObject _w = Make.Ui("FreeLife_Window", null);
			Make.Image("Candy_Image", _w);
			Make.Text("Message_Text", _w);
			GameObject _remove = Make.Button("RemoveAD_Button", _w).gameObject;
			Make.Text("RemoveAD_Title_Text", _remove);
			Make.Text("RemoveAD_Price_Text", _remove);
			Labeled_Button("Restore_Button", _w, "Restore_Button_Text");
			GameObject _free = Make.Button("Free_Button", _w).gameObject;
			Make.Text("Free_Life_Text", _free);
			Make.Text("Free_Money_Text", _free);
			foreach (string _coin in new[] { "Coin1", "Coin5", "Coin10" })
			{
				GameObject _b = Make.Button(_coin + "_Button", _w).gameObject;
				Make.Text(_coin + "_Life_Text", _b);
				Make.Text(_coin + "_Money_Text", _b);
			}
			Labeled_Button("Cancel_Button", _w, "Cancel_Button_Text");
			_w.AddComponent<TFreeLife_Window>().ShowForm_AudioClip = Resources.Load<AudioClip>("ShowForm");
			return _w;
		}

		static GameObject FreeLife_Thank_Window()
		{
			GameObject _w = Make.Ui("FreeLife_Thank_Window", null);
			Make.Text("Message_Text", _w);
			Labeled_Button("OK_Button", _w, "OK_Button_Text");
			_w.AddComponent<TFreeLife_Thank_Window>().ShowForm_AudioClip = Resources.Load<AudioClip>("ShowForm");
			return _w;
		}

		static GameObject Options_Window()
		{
			GameObject _w = Make.Ui("Options_Window", null);
			Make.Text("ID_Text", _w);
			ProFile_Image(_w, true);
			Make.Text("NickName_Label_Text", _w);
			Make.InputField("NickName_InputField", _w);
			Make.Text("Account_Type_Label_Text", _w);
			Make.Text("Account_Type_Text", _w);
			Flag_Image(_w);
			Make.Image("Music_Disabled_Image", Make.Button("Music_Button", _w).gameObject);
			Make.Slider("Music_Slider", _w);
			Make.Image("Sound_Disabled_Image", Make.Button("Sound_Button", _w).gameObject);
			Make.Slider("Sound_Slider", _w);
			Labeled_Button("OK_Button", _w, "OK_Button_Text");
			_w.AddComponent<TOptions_Window>().Show_AudioClip = Resources.Load<AudioClip>("ShowForm");
			return _w;
		}

		// ---------------------------------------------------------------- leaderboard cell prefabs

		// One leaderboard row: TIndex_Group + TFader_Image; the row's content, and a spinner while it loads.
		static void Index_Group(string name, GameObject parent)
		{
			GameObject _g = Make.Ui(name, parent);
			GameObject _content = Make.Ui("Contect_Object", _g);
			Make.Text("Index_Text", _content);
			ProFile_Image(_content, false);
			Make.Text("NickName_Text", _content);
			Make.Text("Level_Text", _content);
			Make.Text("Star_Text", _content);
			Make.Text("RecordTime_Text", _content);
			Make.Text("Update_DateTime_Text", _content);
			Flag_Image(_content);
			Make.Image("AccountType_Image", _content);
			GameObject _busy = Make.Ui("Busy_Image", _g);
			Spinner(_busy);
			_busy.AddComponent<TBusy_Image>();
			_g.AddComponent<TFader_Image>();
			TIndex_Group _group = _g.AddComponent<TIndex_Group>();
			_group.AccountType_Sprite0 = Resources.Load<Sprite>("AccountType0");
			_group.AccountType_Sprite1 = Resources.Load<Sprite>("AccountType1");
			_group.AccountType_Sprite2 = Resources.Load<Sprite>("AccountType2");
		}

		static GameObject Title_CellView()
		{
			GameObject _c = Make.Ui("Title_CellView", null);
			Make.Text("Label_Owner_Rank_Text", _c);
			Make.Text("Total_Rank_Text", _c);
			Index_Group("Index_Group0", _c);
			_c.AddComponent<TTitle_CellView>();
			return _c;
		}

		static GameObject NoneData_CellView()
		{
			GameObject _c = Make.Ui("NoneData_CellView", null);
			Make.Text("None_Data_Image_Text", _c);
			_c.AddComponent<TNoneData_CellView>();
			return _c;
		}

		static GameObject Index0_CellView()
		{
			GameObject _c = Make.Ui("Index0_CellView", null);
			Index_Group("Index_Group0", _c);
			_c.AddComponent<TIndex0_CellView>();
			return _c;
		}

		static GameObject Index1_CellView()
		{
			GameObject _c = Make.Ui("Index1_CellView", null);
			Index_Group("Index_Group0", _c);
			Index_Group("Index_Group1", _c);
			_c.AddComponent<TIndex1_CellView>();
			return _c;
		}
	}
}
