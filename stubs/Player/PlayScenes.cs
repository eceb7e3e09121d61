// Stand-in player: the play scenes level1 … level99 (one blank level) and the prefabs they load,
// map/Canvas (the level UI) and map/Player (the ball). Only the objects the scripts look up by name,
// as blank placeholders (no art).
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Player
{
	public static class PlayScenes
	{
		// The blank level: ground from x 0 to 40 with its top at y 5. The ball (map/Player) is put at
		// (10, 10) by TMap_Manger and falls onto the ground; along it to the right lie the star, the
		// coin, the checkpoint and the win door. Rolling off either end (y below 4) is a death.
		public const float Ground_Left = 0f;
		public const float Ground_Right = 40f;
		public const float Ground_Top = 5f;
		public const float Star_X = 14f;
		public const float Coin_X = 18f;
		public const float CheckPoint_X = 24f;
		public const float WinDoor_X = 34f;

		public static void Register()
		{
			for (int i = 1; i <= 99; i++)
			{
				Engine.AddScene("level" + i, Build);
			}
			Engine.AddPrefab("map/Canvas", Build_Canvas);
			Engine.AddPrefab("map/Player", Build_Player);
		}

		// ---------------------------------------------------------------- level scene
		static void Build()
		{
			// The level controller: loads map/Canvas and map/Player (no Canvas or Player in the scene).
			GameObject _manger = Make.Go("Map_Manger");
			TMap_Manger _map = _manger.AddComponent<TMap_Manger>();
			_map.EffectName = "None";

			// Main Camera tagged MainCamera: Camera, CameraFollow2D (finds "Player"), TRadarArrows.
			Camera _camera = Make.Camera();
			_camera.transform.position = new Vector3(0, 0, -10);
			_camera.gameObject.AddComponent<CameraFollow2D>();
			_camera.gameObject.AddComponent<TRadarArrows>();

			// Ground: tag "Ground" (TPlayer's probes), a solid box x 0…40, y 0…5.
			GameObject _ground = Make.Go("Ground");
			_ground.tag = "Ground";
			_ground.transform.position = new Vector3((Ground_Left + Ground_Right) / 2f, Ground_Top / 2f, 0);
			BoxCollider2D _ground_box = _ground.AddComponent<BoxCollider2D>();
			_ground_box.size = new Vector2(Ground_Right - Ground_Left, Ground_Top);

			// A star and a coin at ball height: trigger circles, tags as PlayerCollision's lists.
			Collectable("Star", "Star", Star_X);
			Collectable("Coin", "Coin", Coin_X);

			// The checkpoint: trigger box, Animator ("Checked" bool), TCheckPoint.
			GameObject _check = Make.Go("CheckPoint");
			_check.transform.position = new Vector3(CheckPoint_X, Ground_Top + 1f, 0);
			BoxCollider2D _check_box = _check.AddComponent<BoxCollider2D>();
			_check_box.size = new Vector2(1f, 2f);
			_check_box.isTrigger = true;
			_check.AddComponent<Animator>();
			TCheckPoint _cp = _check.AddComponent<TCheckPoint>();
			_cp.CheckPoint_AudioClip = Resources.Load<AudioClip>("CheckPoint");

			// The win door: tag "Finish" (PlayerCollision.WinTags), trigger box, Animator ("Play"), TWinDoor.
			GameObject _door = Make.Go("WinDoor");
			_door.tag = "Finish";
			_door.transform.position = new Vector3(WinDoor_X, Ground_Top + 1f, 0);
			BoxCollider2D _door_box = _door.AddComponent<BoxCollider2D>();
			_door_box.size = new Vector2(1f, 2f);
			_door_box.isTrigger = true;
			_door.AddComponent<Animator>();
			_door.AddComponent<TWinDoor>();
		}

		// Star or coin: CollectableItemScript, whose "Remove" trigger ends with the DestoryItem event.
		static void Collectable(string name, string tag, float x)
		{
			GameObject _go = Make.Go(name);
			_go.tag = tag;
			_go.transform.position = new Vector3(x, Ground_Top + 0.5f, 0);
			CircleCollider2D _circle = _go.AddComponent<CircleCollider2D>();
			_circle.radius = 0.5f;
			_circle.isTrigger = true;
			Make.Anim(_go, "Remove", "DestoryItem");
			_go.AddComponent<CollectableItemScript>();
		}

		// ---------------------------------------------------------------- map/Canvas
		static GameObject Build_Canvas()
		{
			GameObject _canvas = Make.Canvas();

			// Direction pad: Button + EventTrigger (TMap_Manger adds pointer down/up entries).
			Pad_Button("Left_Button", _canvas);
			Pad_Button("Right_Button", _canvas);
			Pad_Button("Up_Button", _canvas);
			Pad_Button("Down_Button", _canvas);
			Make.Button("Pause_Button", _canvas);

			// Level banner: Animator (enabled at game start) with Level_Text.
			GameObject _level_group = Make.Ui("Level_Group", _canvas);
			_level_group.AddComponent<Animator>();
			Make.Text("Level_Text", _level_group);

			// Timer group: eight timer characters, best time, life count.
			GameObject _timer = Make.Ui("Timer_Group", _canvas);
			for (int i = 0; i <= 7; i++)
			{
				Make.Text("Timer_Text" + i, _timer);
			}
			Make.Text("BestTime_Text", _timer);
			Make.Image("Life_Count_Image", _timer);
			Make.Text("Life_Count_Text", _timer);
			TTimer_Group _timer_group = _timer.AddComponent<TTimer_Group>();
			_timer_group.Start_Fg = Resources.Load<Sprite>("Star_Fg");
			_timer_group.Start_Bg = Resources.Load<Sprite>("Star_Bg");
			_timer_group.Woring_Beep_AudioClip = Resources.Load<AudioClip>("Woring_Beep");
			_timer_group.Add_Life_AudioClip = Resources.Load<AudioClip>("Add_Life");

			// Stars taken and the coin row (TTimer_Group finds them under the Canvas).
			GameObject _stars = Make.Ui("Star_Group", _canvas);
			for (int i = 0; i <= 2; i++)
			{
				Make.Image("Star_Image" + i, _stars);
			}
			GameObject _coins = Make.Ui("Coin_Group", _canvas);
			for (int i = 0; i <= 9; i++)
			{
				Make.Image("Coin" + i, _coins).gameObject.AddComponent<TCoin_Image>();
			}

			// Pause menu: its "Pause" trigger ends with the StopTime event.
			GameObject _pause = Make.Ui("PauseMenu", _canvas);
			Make.Button("Resume_Button", _pause);
			Make.Button("Restart_Button", _pause);
			Make.Button("Quit_Button", _pause);
			Make.Button("Music_Button", _pause);
			Make.Image("Music_Disabled_Image", _pause);
			Make.Slider("Music_Slider", _pause);
			Make.Button("Sound_Button", _pause);
			Make.Image("Sound_Disabled_Image", _pause);
			Make.Slider("Sound_Slider", _pause);
			Make.Anim(_pause, "Pause", "StopTime");
			_pause.AddComponent<PauseMenuScript>();

			// Win menu: three star images under "Stars", a "Text", three buttons; its "Win" trigger
			// ends with the Anime_Finish event.
			GameObject _win = Make.Ui("WinMenu", _canvas);
			GameObject _win_stars = Make.Ui("Stars", _win);
			for (int i = 0; i <= 2; i++)
			{
				Make.Image("Star" + i, _win_stars);
			}
			Make.Text("Text", _win);
			Make.Button("Restart_Button", _win);
			Make.Button("Quit_Button", _win);
			Make.Button("NextLevel_Button", _win);
			Make.Anim(_win, "Win", "Anime_Finish");
			WinMenuScript _win_script = _win.AddComponent<WinMenuScript>();
			_win_script.StarSprite = Resources.Load<Sprite>("Star");
			_win_script.StarOutlineSprite = Resources.Load<Sprite>("Star_Outline");

			// The curtain last, over everything.
			Make.Curtain(_canvas);
			return _canvas;
		}

		static void Pad_Button(string name, GameObject parent)
		{
			Button _button = Make.Button(name, parent);
			_button.gameObject.AddComponent<EventTrigger>();
		}

		// ---------------------------------------------------------------- map/Player
		static GameObject Build_Player()
		{
			// Blank particle prefabs (asset objects, instantiated on jump, death and win).
			GameObject _jump = Make.Go("Jump_Particle");
			GameObject _death = Make.Go("Death_Particle");
			GameObject _win = Make.Go("Win_Particle");

			// The ball: radius 0.5 (TPlayer probes at 0.4801 from the centre).
			GameObject _ball = Make.Go("Player");
			_ball.tag = "Player";
			_ball.AddComponent<SpriteRenderer>();
			CircleCollider2D _circle = _ball.AddComponent<CircleCollider2D>();
			_circle.radius = 0.5f;
			_ball.AddComponent<Rigidbody2D>();
			_ball.AddComponent<TChangeColor>();

			TPlayer _player = _ball.AddComponent<TPlayer>();
			_player.Speed = 20f;
			_player.JumpForce = 300f;
			_player.Jump_Particle = _jump;

			PlayerCollision _collision = _ball.AddComponent<PlayerCollision>();
			_collision.WinTags.Add("Finish");
			_collision.DeathTags.Add("Death");
			_collision.CollectablesTags.Add("Star");
			_collision.CollectablesTags.Add("Coin");
			_collision.WinParticles = _win;
			_collision.DeathParticles = _death;
			_collision.WinSound = Resources.Load<AudioClip>("Win");
			_collision.DeathSound = Resources.Load<AudioClip>("Death");
			_collision.CollectStarSound = Resources.Load<AudioClip>("Collect_Star");
			_collision.CollectCoinSound = Resources.Load<AudioClip>("Collect_Coin");
			return _ball;
		}
	}
}
