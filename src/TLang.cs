/*
 * Translates UI text keys into English or Traditional Chinese display strings. The chosen language
 * is stored in PlayerPrefs, and the device language is used when nothing is stored. Callers pass
 * one of the LABEL_ or MSG_ constants to Get. Get picks a column of Msg_ary by language and
 * returns the matching text. Lang_Path and Get_Lang_Name use the same rule: any Chinese variant
 * counts as Chinese and every other language counts as English.
 */
using System;
using UnityEngine;

public class TLang
{
	private static SystemLanguage FSystemLanguage = SystemLanguage.Unknown;
	/// <summary>
	/// Only these two languages have their own column in Msg_ary.
	/// </summary>
	public static SystemLanguage[] SystemLanguage_ary = new SystemLanguage[]{
		SystemLanguage.English,
		SystemLanguage.ChineseTraditional
	};
	public static SystemLanguage systemLanguage {
		// Saves the enum as an int so the choice survives restarts and overrides the device
		// language on later reads.
		set {
			FSystemLanguage = value;
			PlayerPrefs.SetInt ("SystemLanguage", (int)value);
		}
		// Re-reads PlayerPrefs on every access, so the cached field only holds the last value
		// read.
		get { 
			if (PlayerPrefs.HasKey ("SystemLanguage")) {
				FSystemLanguage = (SystemLanguage)PlayerPrefs.GetInt ("SystemLanguage");
			} else {
				FSystemLanguage = Application.systemLanguage;
			}
			return FSystemLanguage;
		}
	}

	/// <summary>
	/// Returns the language's own name for display. Chinese variants give the Chinese label, and
	/// any other language, including Unknown, gives "English".
	/// </summary>
	public static string Get_Lang_Name(SystemLanguage _lang) {
		string _result = string.Empty;
		switch(_lang)
		{
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.ChineseTraditional:
			_result = "中文";
			break;

		default:
			_result = "English";
			break;
		}
		return _result;
	}

	/// <summary>
	/// These values are lookup keys, not display text; Msg_ary maps each one to its English and
	/// Chinese strings.
	/// </summary>
	public const string LABEL_GooglePlay = "GooglePlay";
	public const string LABEL_GusetPlay = "GuestPlay";
	public const string LABEL_ApplePlay = "ApplePlay";
	public const string LABEL_Exit = "Exit";
	public const string LABEL_OK = "OK";
	public const string LABEL_Cancel = "Cancel";

	public const string LABEL_CLOSE = "CLOSE";

	public const string LABEL_NICKNAME = "NickName";
	public const string LABEL_Account_Type = "Account_Type";

	public const string LABEL_START_GAME = "StartGame";
	public const string LABEL_TITLE_NAME = "TitleName";
	public const string MSG_TITLE_MEMO = "TitleMemo";
	public const string LABEL_RATE_APP = "RateApp";

	public const string LABEL_LATER = "Later";
	public const string LABEL_NOTHANK = "NoThank";

	public const string LABEL_Reading = "Reading";
	public const string LABEL_Total_Rank = "Total_Rank";

	public const string LABEL_Retry = "Retry";

	public const string LABEL_Buy = "Buy";
	public const string LABEL_Next = "Next";
	public const string LABEL_Back = "Back";
	public const string LABEL_Update = "Update";
	public const string LABEL_Free = "Free";

	public const string LABEL_RemoveADS = "RemoveADS";
	public const string LABEL_Restore = "Restore";
	public const string LABEL_Owner_Rank = "Owner_Rank";

	public const string MSG_UnityAds_Skipped = "UnityAds_Skipped";
	public const string MSG_UnityAds_Failed = "UnityAds_Failed";
	public const string MSG_Restore_OK = "Restore_OK";
	public const string MSG_Restore_Failed = "Restore_Failed";

	public const string LABEL_Day = "Day";
	public const string LABEL_Week = "Week";
	public const string LABEL_AllTime = "AllTime";

	public const string LABEL_Congratulation = "Congratulation";
	public const string LABEL_BestTime = "BestTime";
	public const string LABEL_ChallengeTime = "ChallengeTime";

	public const string MSG_Thank_You = "Thank_You";
	public const string MSG_ExitGame = "ExitGame";
	public const string MSG_Discount = "Discount";
	public const string MSG_Watch_Video = "Watch_Video";
	public const string MSG_Like_US = "Like_US";
	public const string MSG_Free = "Free";
	public const string MSG_None_Data = "None_Data";
	public const string MSG_Day_LeaderBoard = "Day_LeaderBoard";
	public const string MSG_Week_LeaderBoard = "Week_LeaderBoard";
	public const string MSG_AllTime_LeaderBoard = "AllTime_LeaderBoard";

	public const string MSG_Get_Free_Candy = "Get_Free_Candy";
	public const string MSG_Finish_Game = "Finish_Game";

	public const string MSG_Purchase_Failed = "Purchase_Failed";
	public const string MSG_Remove_Ads_OK = "Remove_Ads_OK";


	/// <summary>
	/// Each row holds the key, the English text and the Traditional Chinese text, in that order.
	/// Rows with {0} are format templates that the caller fills in. MSG_Free and LABEL_Free hold
	/// the same key, so a lookup stops at the MSG_Free row first.
	/// </summary>
	private static string[,] Msg_ary = new string[,] {
		{ LABEL_GooglePlay, "GooglePlay","谷歌玩家" },
		{ LABEL_GusetPlay, "GuestPlay","遊客試玩" },
		{ LABEL_ApplePlay, "ApplePlay","蘋果玩家" },
		{ LABEL_Exit, "Exit","離開" },
		{ LABEL_OK, "OK","是的" },
		{ LABEL_CLOSE, "Close","關閉" },
		{ LABEL_Cancel, "Cancel","取消" },
		{ LABEL_Retry, "Retry","重試" },
		{ LABEL_Buy, "Buy","購買" },

		{ LABEL_Back, "Back","返回" },

		{ LABEL_Day, "Day","本日" },
		{ LABEL_Week, "Week","本周" },
		{ LABEL_AllTime, "All Time","所有時間" },
		{ LABEL_Next, "Next", "下一關" },
		{ LABEL_Congratulation, "Congratulation","恭喜" },

		{ LABEL_BestTime, "BestTime","最佳成績" },
		{ LABEL_ChallengeTime, "ChallengeTime","挑戰成績" },
		{ LABEL_Update, "Update","更新" },

		{ MSG_Discount, "Disconnection, retry?","連線中斷，重新連線？" },
		{ MSG_ExitGame, "Exit Game?","離開遊戲？" },

		{ MSG_Watch_Video, "WATCH VIDEO","觀看影片" },

		{ MSG_Like_US, "LIKE US","臉書按讚" },

		{ MSG_Free, "FREE!","免費" },
		{ MSG_None_Data, "None Data!","沒有資料!" },

		{ MSG_Day_LeaderBoard, "Day LeaderBoard","今日排行" },
		{ MSG_Week_LeaderBoard, "Week LeaderBoard","本周排行" },
		{ MSG_AllTime_LeaderBoard, "AllTime LeaderBoard","全部時間排行" },

		{ LABEL_Free, "Free","免費" },

		{ LABEL_RemoveADS, "Remove ads","移除廣告" }
		,{ LABEL_Restore, "Restore","回復購買" }
		,{ LABEL_NICKNAME, "NickName:","暱稱:" }
		,{ LABEL_Account_Type, "Account Type:","帳號:" }
		,{ LABEL_TITLE_NAME, "【Candy Roller Ball】","【糖果幻想曲】" }
		,{ MSG_TITLE_MEMO, "If you enjoy using 【Candy Roller Ball】, please take a moment to rate it. Thanks for your support!","假如您喜歡【糖果幻想曲】遊戲，請給我們評價，謝謝您的鼓勵。" }
		,{ LABEL_RATE_APP, "Rate App","評價遊戲" }
		,{ LABEL_LATER, "Later","稍後" }
		,{ LABEL_NOTHANK, "No,Thank","不，謝了" }
		,{ LABEL_START_GAME, "Start Game","開始遊戲" }
		,{ MSG_Get_Free_Candy, "Buy or get free candy?", "購買或領取免費糖果？" }
		,{ MSG_Thank_You, "Thank you!!!","謝謝您！！！" }
		,{ MSG_Finish_Game, "Congratulation!!! your score :  <color='#ffff00'>{0}</color>", "恭喜您，獲得分數 : <color='#ffff00'>{0}</color>" }
		,{ MSG_UnityAds_Skipped, "UnityAds Skipped", "影片未撥完" }
		,{ MSG_UnityAds_Failed, "UnityAds Failed", "影片播放失敗" }
		,{ MSG_Restore_OK, "Restore OK", "恢復購買成功" }
		,{ MSG_Restore_Failed, "Restore Failed", "恢復購買失敗" }
		,{ LABEL_Reading, "Reading..", "讀取中.." }
		,{ MSG_Purchase_Failed, "Purchase Failed!!!", "購買失敗!!!" }
		,{ MSG_Remove_Ads_OK, "Remove_Ads_OK", "移除廣告!!!" }
		,{ LABEL_Owner_Rank, "Your Rank:", "你的排名:" }
		,{ LABEL_Total_Rank, "Total Rank:\t{0}", "總排行人數:\t{0}" }
	};


	/// <summary>
	/// Returns the key itself when no row matches, so an unknown key shows up unchanged in the UI.
	/// </summary>
	public static string Get(string _msg)
	{
		int _idx = 0;
			
		// Column 2 holds Chinese and column 1 holds English. A French device with no saved choice,
		// for example, falls to the default case and gets column 1.
		switch (systemLanguage) {

		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.ChineseTraditional:
			_idx = 2;
			break;

		default:
			_idx = 1;
			break;
		}
			
		// Linear scan over the rows; the first row whose key matches wins.
		for (int i = 0; i < Msg_ary.GetLength (0); i++) {
			if (Msg_ary [i, 0] == _msg) {
				_msg = Msg_ary [i, _idx];
				break;
			}
		}			
		return _msg;
	}

	/// <summary>
	/// Gives a lowercase language name built from the same Chinese-or-English choice as Get.
	/// </summary>
	public static string Lang_Path
	{
		get {
			string _path = string.Empty;
			switch (systemLanguage) {

			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional:
				_path = "chinese";
				break;

			default:
				_path = "english";
				break;
			}
			return _path;
		}
	}
}
