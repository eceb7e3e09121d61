/*
 * Drives the menu scenes through scripted player input and checks the resulting scene, on-screen
 * texts and returned output. Each test opens a TestGame in a using block and starts on Title
 * through Start_Title. It then issues click, key and wait commands through Run and searches the
 * returned text for music and open-url lines. Scene() and Text_Of read the state back, and the
 * tests treat a null text as the window being closed. Some tests call a window's Show directly to
 * check that a callback which shows it again keeps it open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

/// <summary>The menu jobs (Title, Level map, Thanks, LeaderBoard, Finish, Exit, disconnection, language) typed into the player.</summary>
public class MenuJobTests
{
	// A new program's guest on the Title scene, after the login.
	static string Start_Title()
	{
		Engine.LoadScene("Title");
		// Title is given 125 waits so the login completes before callers inspect it; the returned
		// output holds what startup produced, such as the title music line.
		return Run("wait 125");
	}

	[Fact]
	public void Title_Logs_In_A_Guest()
	{
		using (new TestGame())
		{
			string _out = Start_Title();
			// A newly logged-in guest shows x5 on the free-ball button, and no busy window is left
			// up.
			Assert.Equal("x5", Text_Of("FreeBall_Button_Text"));
			Assert.False(TBusy_Window.Instance.gameObject.activeSelf);
			Assert.Contains("music bgm/title 1", _out);
		}
	}

	[Fact]
	public void Level_Map_Shows_Help_On_First_Click_Then_Goes_Straight_In()
	{
		using (new TestGame())
		{
			Start_Title();
			Run("click Play_Button", "wait 120");
			Assert.Equal("Level", Scene());
			// A guest with nothing cleared sees Level01 open and marked new, while Level02 is
			// locked and not interactable.
			Button _level01 = THelper.Get_Component<Button>("Level01");
			Assert.True(_level01.interactable);
			Assert.NotNull(THelper.GetChild_GameObject(_level01.gameObject, "New_Level_Image"));
			Button _level02 = THelper.Get_Component<Button>("Level02");
			Assert.False(_level02.interactable);
			Assert.NotNull(THelper.GetChild_GameObject(_level02.gameObject, "Lock"));

			Run("click Helper_Button", "wait 30");
			Assert.Equal("Close", Text_Of("OK_Button_Text"));
			Run("click OK_Button", "wait 30");
			Assert.Null(Text_Of("OK_Button_Text"));
			// An OK callback that shows the window again keeps it open with the new text.
			THelper_Window.Instance.Show("Next", () => THelper_Window.Instance.Show("Close", null));
			Run("click OK_Button", "wait 30");
			Assert.Equal("Close", Text_Of("OK_Button_Text"));
			Run("click OK_Button", "wait 30");
			Assert.Null(Text_Of("OK_Button_Text"));

			// The first click on an unplayed level shows a Start Game window, and only its OK
			// loads level1.
			Run("click Level01", "wait 30");
			Assert.Equal("Start Game", Text_Of("OK_Button_Text"));
			Run("click OK_Button", "wait 120");
			Assert.Equal("level1", Scene());

			// After the map is reloaded, a second click on Level01 goes straight into level1
			// without that window.
			Engine.LoadScene("Level");
			Run("wait 120", "click Level01", "wait 120");
			Assert.Equal("level1", Scene());
		}
	}

	[Fact]
	public void Thanks_Opens_Each_Credit_And_LeaderBoard_Comes_Back()
	{
		using (new TestGame())
		{
			Start_Title();
			Assert.Contains("music bgm/thanks 1", Run("click Thanks_Button", "wait 120"));
			Assert.Equal("Thanks", Scene());
			string[] _credits = { "FromClassicTo8Bit_Button", "Bgm7Fun_Button", "FreePik_Button", "FreePik_Button1", "FreePik_Button2",
				"FreePik_Button3", "FreePik_Button4", "FreePik_Button5", "FreePik_Button6", "FreePik_Button7", "FreePik_Button8",
				"FreePik_Button9", "FreePik_Button10", "FreePik_Button11", "FreePik_Button12", "pzUH_Button", "globeweb_Button" };
			// Each credit button only has to produce an open-url line; one button's exact output
			// is then compared, with carriage returns removed so the comparison ignores
			// line-ending style.
			foreach (string _credit in _credits) Assert.StartsWith("open url http", Run("click " + _credit));
			Assert.Equal("open url http://www.freepik.com/\n", Run("click FreePik_Button").Replace("\r", ""));
			Run("click Back_Button", "wait 120");
			Assert.Equal("Title", Scene());

			Run("click LeaderBoard_Button", "wait 120");
			Assert.Equal("LeaderBoard", Scene());
			Run("click Back_Button", "wait 120");
			Assert.Equal("Title", Scene());
		}
	}

	[Fact]
	public void Finish_Shows_The_Score_From_The_Servers_Records()
	{
		using (new TestGame())
		{
			// A guest who won level 1 with 3 stars, then a new program starting on Finish.
			Start_Title();
			// Records the values 1, 3 and 5f for level 1 through the game's client, with a short
			// wait so the update is sent.
			TMap_Client.Instance.Req_Update_Level(1, 3, 5f);
			Run("wait 5");
			// Clearing the local level data and the session id means Finish can only show the
			// score by fetching it again.
			TUser_Level_Datas.Instance.Clear();
			TSend_Cmd.Session_Id = string.Empty;

			Engine.LoadScene("Finish");
			Run("wait 120");
			Assert.Equal("Congratulation!!! your score :  <color='#ffff00'>1.003</color>", Text_Of("Congratulation_Text"));
		}
	}

	[Fact]
	public void Exit_Asks_Then_Quits()
	{
		using (new TestGame())
		{
			Start_Title();
			// Escape on Title raises the exit prompt, and Cancel closes it.
			Run("key Escape 5", "wait 30");
			Assert.Equal("Exit Game?", Text_Of("Message_Text"));
			Run("click Cancel_Button", "wait 30");
			Assert.Null(Text_Of("Message_Text"));
			// An OK callback that asks again keeps the window open with the new message.
			TMessage_Window.Instance.Show("Sure?", "Yes", () => TMessage_Window.Instance.Show("Exit Game?", "Exit", null, "Cancel", null), "No", null);
			Run("click OK_Button", "wait 30");
			Assert.Equal("Exit Game?", Text_Of("Message_Text"));
			Run("click Cancel_Button", "wait 30");
			Assert.Null(Text_Of("Message_Text"));

			// Back_Button raises the same prompt, and OK there moves to ExitGame and requests a
			// quit.
			Run("click Back_Button", "wait 30");
			Assert.Equal("Exit Game?", Text_Of("Message_Text"));
			Run("click OK_Button", "wait 30");
			Assert.Equal("ExitGame", Scene());
			Assert.True(Engine.QuitRequested);
		}
	}

	[Fact]
	public void No_Server_Asks_To_Retry_Or_Exit()
	{
		// Passing false starts the game without its server, so the Title login fails and shows the
		// disconnection prompt.
		using (TestGame _game = new TestGame(false))
		{
			Start_Title();
			Assert.Equal("Disconnection, retry?", Text_Of("Message_Text"));
			Run("click Retry_Button", "wait 60");
			// A retry while the server is still down brings the same prompt back; after
			// Start_Server, the next retry completes the login and clears the prompt.
			Assert.Equal("Disconnection, retry?", Text_Of("Message_Text"));
			_game.Start_Server();
			Run("click Retry_Button", "wait 120");
			Assert.Equal("Title", Scene());
			Assert.Equal("x5", Text_Of("FreeBall_Button_Text"));
			Assert.Null(Text_Of("Message_Text"));
		}
		// A second game without a server checks the prompt's other choice, Exit.
		using (new TestGame(false))
		{
			Start_Title();
			Run("click Exit_Button", "wait 30");
			Assert.Equal("ExitGame", Scene());
			Assert.True(Engine.QuitRequested);
		}
	}

	[Fact]
	public void Lang_zh_TW_Gives_The_Chinese_Texts()
	{
		// LANG is saved here and restored in finally, so zh_TW cannot leak into later tests even
		// when an assertion throws.
		string _lang = Environment.GetEnvironmentVariable("LANG");
		Environment.SetEnvironmentVariable("LANG", "zh_TW");
		try
		{
			using (new TestGame())
			{
				Start_Title();
				Run("click Back_Button", "wait 30");
				// Under zh_TW, the exit prompt's message, its OK text and its Cancel text all come
				// from the Chinese texts.
				Assert.Equal("離開遊戲？", Text_Of("Message_Text"));
				Assert.Equal("離開", Text_Of("OK_Button_Text"));
				Assert.Equal("取消", Text_Of("Cancel_Button_Text"));
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("LANG", _lang);
		}
	}
}
