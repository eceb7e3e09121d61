/*
 * Plays level1 through scripted key, button and slider input, then checks the ball, timer, stars,
 * coins, checkpoint, lives and pause state that result. Start_Level loads level1 directly and
 * waits for play to begin. Lose_All_Lives logs in on Title and sends five death updates through
 * the client, so the next level starts with no lives. Ball reads the current player's position.
 * Respawn checks use Run_Until to wait for a new, released player before reading that position.
 * Each test wraps its steps in a TestGame using block.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

/// <summary>Jobs 4 and 5 (play a level, lives) typed into the player on level1 against the server stand-in.</summary>
public class PlayJobTests
{
	static Vector3 Ball()
	{
		// Reads TPlayer.Instance at call time, so after a respawn it reports the new ball and not
		// the old one.
		return TPlayer.Instance.transform.position;
	}

	// A new guest's level1 once play started.
	static string Start_Level()
	{
		Engine.LoadScene("level1");
		return Run("wait 120");
	}

	// Logs in on Title, then spends the five lives through the game's own client.
	static void Lose_All_Lives()
	{
		Engine.LoadScene("Title");
		Run("wait 120");
		// Five death updates take a guest from 5 lives to 0, and the assertion below confirms this
		// before any level loads.
		for (int i = 0; i < 5; i++) TClient.Instance.Req_Update_Life("death");
		Run("wait 10");
		Assert.Equal(0, TUsers.Instance.Owner_Life);
	}

	[Fact]
	public void Rolling_Right_Takes_Star_Coin_Checkpoint_And_Wins_The_Level()
	{
		using (new TestGame())
		{
			string _out = Start_Level();
			Assert.Contains("music bgm/1 1", _out);
			Assert.Matches(@"^Your Rank \d+\w\w\nLevel  1$", Text_Of("Level_Text"));
			// The ball starts at height 5.5, checked to one decimal place; 10 frames of UpArrow
			// lift it above 6, and the level timer has already advanced.
			Assert.Equal(5.5f, Ball().y, 1);
			float _t = TTimer_Group.Instance.Time_Sec;
			Run("key UpArrow 10");
			Assert.True(Ball().y > 6f);
			Assert.True(TTimer_Group.Instance.Time_Sec > _t);

			// Holding Right_Button for 120 waits rolls the ball through the first star, the first
			// coin and the checkpoint.
			Run("wait 60", "press Right_Button", "wait 120", "release Right_Button");
			// After that run the star count is 1 with its filled and empty sprites, Coin0 is
			// opaque and Coin1 is transparent, and the checkpoint x is saved.
			Assert.Equal(1, TTimer_Group.Instance.Star);
			Assert.Same(TTimer_Group.Instance.Start_Fg, THelper.Get_Component<Image>("Star_Image0").sprite);
			Assert.Same(TTimer_Group.Instance.Start_Bg, THelper.Get_Component<Image>("Star_Image1").sprite);
			Assert.Equal(1, TUsers.Instance.Owner_Coin);
			Assert.Equal(1f, THelper.Get_Component<Image>("Coin0").color.a);
			Assert.Equal(0f, THelper.Get_Component<Image>("Coin1").color.a);
			Assert.True(TMap_Manger.CheckPoint_Flag);
			Assert.Equal(Player.PlayScenes.CheckPoint_X, TMap_Manger.CheckPoint_Pos.x);

			// A further 150 frames of RightArrow reach the goal; the win menu shows one filled
			// star and one outline star for the single star, and it enables the next level.
			Run("key RightArrow 150", "wait 10");
			Assert.Equal("Happy!!", Text_Of("WinMenu/Text"));
			WinMenuScript _win = THelper.Get_Component<WinMenuScript>("WinMenu");
			Assert.Same(_win.StarSprite, THelper.Get_Component<Image>("Star0").sprite);
			Assert.Same(_win.StarOutlineSprite, THelper.Get_Component<Image>("Star1").sprite);
			Assert.True(THelper.Get_Component<Button>("NextLevel_Button").interactable);
			Run("click NextLevel_Button", "wait 120");
			Assert.Equal("level2", Scene());

			// Quitting from level2's pause menu returns to the map, where Level01 now shows its
			// first star but not its second and Level02 is open.
			Run("click Pause_Button", "wait 40", "click PauseMenu/Quit_Button", "wait 240");
			Assert.Equal("Level", Scene());
			GameObject _level01 = GameObject.Find("Level01");
			Assert.NotNull(THelper.GetChild_GameObject(_level01, "Star1_Fg"));
			Assert.Null(THelper.GetChild_GameObject(_level01, "Star2_Fg"));
			Assert.True(THelper.Get_Component<Button>("Level02").interactable);
		}
	}

	[Fact]
	public void Rolling_Off_The_Ground_Costs_A_Life_And_Restarts_At_The_Checkpoint()
	{
		using (new TestGame())
		{
			Start_Level();
			Run("key RightArrow 150");
			TPlayer _old = TPlayer.Instance;

			// Back over the checkpoint (saved again) and left off x 0; the ball rolls on after the key is let go.
			Run("key LeftArrow 120");
			Assert.True(TMap_Manger.CheckPoint_Flag);
			// The time saved with the checkpoint is the base for the respawn check: the restored
			// timer must fall within half a second after it.
			float _cp_time = TMap_Manger.CheckPoint_Time_Sec;
			// Waits for a TPlayer other than the old one whose body is no longer kinematic, so the
			// respawned ball has been released before anything is asserted.
			Assert.True(TestGame.Run_Until(() => TPlayer.Instance != null && TPlayer.Instance != _old && !TPlayer.Instance.Rigidbody2D.isKinematic));
			Assert.Equal("level1", Scene());
			// The fall cost one of the five lives, shown as x4, and the ball reappears at the
			// checkpoint's x.
			Assert.Equal(4, TUsers.Instance.Owner_Life);
			Assert.Equal("x4", Text_Of("Life_Count_Text"));
			Assert.Equal(Player.PlayScenes.CheckPoint_X, Ball().x, 1);
			Assert.InRange(TTimer_Group.Instance.Time_Sec, _cp_time, _cp_time + 0.5f);
			// The star taken before the checkpoint stays counted, and no Star object comes back
			// into the scene.
			Assert.Equal(1, TTimer_Group.Instance.Star);
			Assert.Same(TTimer_Group.Instance.Start_Fg, THelper.Get_Component<Image>("Star_Image0").sprite);
			Assert.Null(GameObject.Find("Star"));
		}
	}

	[Fact]
	public void Pause_Menu_Stops_Time_Sets_Sound_And_Restarts_Or_Quits()
	{
		using (new TestGame())
		{
			Start_Level();
			Run("click Pause_Button", "wait 40");
			// Pausing sets timeScale to 0, so 30 frames of RightArrow leave both the timer and the
			// ball's x unchanged.
			Assert.Equal(0f, Time.timeScale);
			float _t = TTimer_Group.Instance.Time_Sec;
			float _x = Ball().x;
			Run("key RightArrow 30");
			Assert.Equal(_t, TTimer_Group.Instance.Time_Sec);
			Assert.Equal(_x, Ball().x);

			// Music_Button turns music off and writes a "music bgm/1 0" line. Sound_Button turns
			// sound off, and moving the slider to 0.3 turns sound back on and stores that volume.
			Assert.Contains("music bgm/1 0", Run("click Music_Button"));
			Assert.False(THelper.Music_Flag);
			Run("click Sound_Button");
			Assert.False(THelper.Sound_Flag);
			Run("slide Sound_Slider 0.3");
			Assert.True(THelper.Sound_Flag);
			Assert.Equal(0.3f, THelper.Sound_Silder_Volume);

			Run("click Resume_Button", "wait 30");
			Assert.Equal(1f, Time.timeScale);
			Assert.True(TTimer_Group.Instance.Time_Sec > _t);
			// Escape toggles pause: one press stops time and a second press resumes it.
			Run("key Escape 1", "wait 40");
			Assert.Equal(0f, Time.timeScale);
			Run("key Escape 1");
			Assert.Equal(1f, Time.timeScale);

			TPlayer _old = TPlayer.Instance;
			// Restart builds a new player but keeps the settings, so music is still off and the
			// slider still reads 0.3.
			string _out = Run("click Pause_Button", "wait 40", "click PauseMenu/Restart_Button", "wait 200");
			Assert.NotSame(_old, TPlayer.Instance);
			Assert.Contains("music bgm/1 0", _out);
			Assert.Equal(0.3f, THelper.Get_Component<Slider>("Sound_Slider").value);

			Run("click Pause_Button", "wait 40", "click PauseMenu/Quit_Button", "wait 240");
			Assert.Equal("Level", Scene());
		}
	}

	[Fact]
	public void Free_Gives_Lives_In_The_Level_And_On_Title()
	{
		using (new TestGame())
		{
			Lose_All_Lives();
			Start_Level();
			// With no lives, level1 opens the free-life window and keeps the ball kinematic; Free
			// grants 3 lives and releases the ball.
			Assert.True(TFreeLife_Window.Instance.gameObject.activeSelf);
			Assert.True(TPlayer.Instance.Rigidbody2D.isKinematic);
			Run("click Free_Button", "wait 30");
			Assert.Equal(3, TUsers.Instance.Owner_Life);
			Assert.False(TPlayer.Instance.Rigidbody2D.isKinematic);
			Assert.Equal("x3", Text_Of("Life_Count_Text"));

			Engine.LoadScene("Title");
			// On Title, Free shows a thanks window while the button still reads x3; after OK and
			// 150 waits the button reads x6.
			Run("wait 120", "click FreeBall_Button", "click Free_Button", "wait 10");
			Assert.Equal("Thank you!!!", Text_Of("FreeLife_Thank_Window/Message_Text"));
			Assert.Equal("x3", Text_Of("FreeBall_Button_Text"));
			Run("click OK_Button", "wait 150");
			Assert.Equal("x6", Text_Of("FreeBall_Button_Text"));
		}
	}

	[Fact]
	public void Cancel_At_No_Lives_Goes_To_Title_Where_A_Purchase_Fails_Unpaid()
	{
		using (new TestGame())
		{
			Lose_All_Lives();
			Start_Level();
			// Cancel on the no-lives window leaves the level and returns to Title.
			Run("click Cancel_Button", "wait 200");
			Assert.Equal("Title", Scene());

			// Buying coin1 reports a failure that names the item, and lives stay at 0.
			Run("click FreeBall_Button", "click Coin1_Button", "wait 10");
			Assert.Equal("Purchase Failed!!!:coin1", Text_Of("FreeLife_Thank_Window/Message_Text"));
			Assert.Equal(0, TUsers.Instance.Owner_Life);
		}
	}
}
