using System;
using System.Collections.Generic;
using System.IO;
using CoreLib;
using ProGrids;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 13 and 14: the components a level is made of and the utility classes. Each test builds the
/// objects it needs, runs the engine stand-in and checks what the component computed.
/// </summary>
public class LevelObjectTests
{
	// ---- helpers --

	/// <summary>A fresh engine; nothing may be logged (a callback's exception is logged, not thrown).</summary>
	static void Game(Action _body)
	{
		TextWriter _err = Console.Error;
		StringWriter _log = new StringWriter();
		Console.SetError(_log);
		try { using (new TestGame(false)) _body(); }
		finally { Console.SetError(_err); }
		Assert.Equal("", _log.ToString());
	}

	/// <summary>Fixed steps (0.02 s) run since the engine started.</summary>
	static int Steps => (int)(Time.time / 0.02f + 0.001f);

	/// <summary>Runs frames until exactly N more fixed steps have run.</summary>
	static void Fixed(int _n)
	{
		int _to = Steps + _n;
		while (Steps < _to) Engine.Step();
	}

	static GameObject Go(string _name, float _x = 0, float _y = 0, GameObject _parent = null)
	{
		GameObject _go = new GameObject(_name);
		if (_parent != null) _go.transform.SetParent(_parent.transform, false);
		_go.transform.position = new Vector3(_x, _y, 0);
		return _go;
	}

	static GameObject Ui(string _name, GameObject _parent = null)
	{
		GameObject _go = Go(_name, 0, 0, _parent);
		_go.AddComponent<RectTransform>();
		return _go;
	}

	/// <summary>The player's ball: a falling circle tagged Player.</summary>
	static Rigidbody2D Ball(float _x, float _y)
	{
		GameObject _go = Go("Ball", _x, _y);
		_go.tag = "Player";
		_go.AddComponent<CircleCollider2D>();
		return _go.AddComponent<Rigidbody2D>();
	}

	static Sprite New_Sprite(int _w, int _h)
	{
		return Sprite.Create(new Texture2D(_w, _h), new Rect(0, 0, _w, _h), new Vector2(.5f, .5f));
	}

	static GameObject Prefab(string _path, Func<GameObject> _build)
	{
		Engine.AddPrefab(_path, _build);
		return Resources.Load<GameObject>(_path);
	}

	static void Near(float _e, float _a, float _tol = 0.001f)
	{
		Assert.InRange(_a, _e - _tol, _e + _tol);
	}

	static void Vec(float _x, float _y, float _z, Vector3 _a, float _tol = 0.001f)
	{
		Near(_x, _a.x, _tol); Near(_y, _a.y, _tol); Near(_z, _a.z, _tol);
	}

	static void Pos(GameObject _go, float _x, float _y, float _tol = 0.001f)
	{
		Vec(_x, _y, 0, _go.transform.position, _tol);
	}

	static void Col(Color _e, Color _a, float _tol = 0.001f)
	{
		Near(_e.r, _a.r, _tol); Near(_e.g, _a.g, _tol); Near(_e.b, _a.b, _tol); Near(_e.a, _a.a, _tol);
	}

	static void Angle(GameObject _go, float _e, float _tol = 0.01f)
	{
		float _d = ((_go.transform.rotation.eulerAngles.z - _e) % 360 + 540) % 360 - 180;
		Near(0, _d, _tol);
	}

	// ---- movers: move, rotate, scale --

	[Fact]
	public void Move_Object_Runs_Its_Cycle_After_The_Start_Delay_Carrying_The_Ball()
	{
		Game(() => {
			GameObject _go = Go("Platform", 1, 2);
			_go.AddComponent<BoxCollider2D>();
			TMove_Object _move = _go.AddComponent<TMove_Object>();   // with a body of its own (dynamic)
			_move.StartTime = 1;
			_move.Dest_Position = new Vector3(0, 10, 0);
			Rigidbody2D _ball = Ball(1, 3);
			// Ticks of 0.01 s, 2 a step: 200 out (distance 10, Speed 5), 500 held, 200 back, 500 held.
			Fixed(50); Pos(_go, 1, 2);            // still in the start delay
			Fixed(51); Pos(_go, 1, 7, 0.06f);     // tick 100: half way out
			Fixed(299); Pos(_go, 1, 12);          // tick 698: held at the far end
			Pos(_ball.gameObject, 1, 13, 0.01f);  // the ball rode up and rests on it
			Fixed(76); Pos(_go, 1, 4.5f, 0.06f);  // tick 850: three quarters of the way back
			Fixed(25); Pos(_go, 1, 2);            // tick 900: home, held
		});
	}

	[Fact]
	public void Rotation_Object_Turns_A_Step_After_Each_Pause()
	{
		Game(() => {
			GameObject _go = Go("Wheel");
			_go.transform.rotation = Quaternion.Euler(0, 0, 10);
			_go.AddComponent<TRotation_Object>().Invert = true;
			GameObject _seven = Go("Seven");
			_seven.AddComponent<TRotation_Object>().TurnStep = 7;   // 360/7° in 258 ticks after each pause
			// TurnStep 4, Speed 1, StopTime 5: 500 ticks still, then 90° in 450 ticks (backwards).
			Fixed(250); Angle(_go, 10);                  // tick 498: paused
			Fixed(113); Angle(_go, 10 - 44.8f, 0.3f);    // tick 724: half way through the turn
			Fixed(137); Angle(_go, -80);                 // tick 998: next pause, a quarter turned
			Angle(_seven, 360 / 7f);                     // tick 998: a seventh turned, no degree lost
			Assert.True(_go.GetComponent<Rigidbody2D>().isKinematic);
		});
	}

	[Fact]
	public void Scale_Object_Takes_Vertical_Size_On_Y_And_Horizontal_Size_On_X()
	{
		Game(() => {
			TScale_Object Make(string _name)
			{
				GameObject _go = Go(_name);
				_go.transform.localScale = new Vector3(1, 2, 1);
				TScale_Object _s = _go.AddComponent<TScale_Object>();
				_s.StopTime = 1;
				_s.Horizontal_Size = 2;
				_s.Vertical_Size = 3;
				return _s;
			}
			Transform _t = Make("Block").transform;
			TScale_Object _flat = Make("Flat");
			_flat.Vertical_Size_Flag = false;
			// (1,2) to (2,6): distance √17 at Speed 5 is 83 ticks; 100 held, 83 grow, 100 held, 83 back.
			Fixed(40); Vec(1, 2, 1, _t.localScale);                          // tick 78: held
			Fixed(32); Vec(1 + 42 / 83f, 2 + 4 * 42 / 83f, 1, _t.localScale, 0.05f); // tick 142: growing
			Vec(2, 2, 1, _flat.transform.localScale);                       // y flag off: only x grew
			Fixed(48); Vec(2, 6, 1, _t.localScale);                          // tick 238: held big
			Fixed(50); Vec(2 - 55 / 83f, 6 - 4 * 55 / 83f, 1, _t.localScale, 0.05f); // tick 338: shrinking
			Fixed(31); Vec(1, 2, 1, _t.localScale);                          // tick 400: next cycle, held
			Pos(_t.gameObject, 0, 0);                                        // its own body does not fall
		});
	}

	[Theory]
	[InlineData(typeof(TMove_Object))]
	[InlineData(typeof(TRotation_Object))]
	[InlineData(typeof(TScale_Object))]
	public void Movers_Without_AutoStart_Wait_For_The_Players_Touch(Type _type)
	{
		Game(() => {
			GameObject _go = Go("Platform");
			_go.AddComponent<BoxCollider2D>();
			_go.AddComponent<Rigidbody2D>().isKinematic = true;
			Component _c = _go.AddComponent(_type);
			_type.GetField("AutoStart").SetValue(_c, false);
			_type.GetField("StopTime").SetValue(_c, 0f);
			if (_c is TMove_Object _move) _move.Dest_Position = new Vector3(3, 0, 0);
			if (_c is TScale_Object _scale) _scale.Horizontal_Size = _scale.Vertical_Size = 2;
			Func<string> _state = () => _go.transform.position + " " + _go.transform.rotation + " " + _go.transform.localScale;
			string _before = _state();
			Fixed(50);
			Assert.Equal(_before, _state());
			Ball(0, 1.5f);
			Fixed(50);
			Assert.NotEqual(_before, _state());
		});
	}

	// ---- physics objects: drop-down, elastic, jelly, line, bridge, hinge/spring/rigidbody --

	[Fact]
	public void DropDown_Object_Falls_After_The_Touch_Then_Respawns_Or_Is_Destroyed()
	{
		Game(() => {
			TDropDown_Object Make(float _x, bool _respawn)
			{
				GameObject _go = Go("Drop", _x, 0);
				_go.AddComponent<SpriteRenderer>().color = Color.red;
				_go.AddComponent<PolygonCollider2D>();
				TDropDown_Object _d = _go.AddComponent<TDropDown_Object>();
				_d.StopTime = 1;
				_d.ResumTime_Flag = _respawn;
				_d.ResumTime = 2;
				return _d;
			}
			TDropDown_Object _drop = Make(0, true), _gone = Make(10, false);
			Rigidbody2D _ball = Ball(0, 1.2f), _ball2 = Ball(10, 1.2f);
			Rigidbody2D _body = _drop.GetComponent<Rigidbody2D>();
			SpriteRenderer _sr = _drop.GetComponent<SpriteRenderer>();
			PolygonCollider2D _col = _drop.GetComponent<PolygonCollider2D>();
			float _alpha = 1;
			// Held for StopTime after the touch, blinking at the end, then it falls.
			Assert.True(TestGame.Run_Until(() => { _alpha = Math.Min(_alpha, _sr.color.a); return !_body.isKinematic; }, 200));
			Assert.InRange(Steps, 55, 70);
			Assert.InRange(_alpha, 0f, 0.5f);
			Assert.Equal(1f, _sr.color.a);
			Pos(_drop.gameObject, 0, 0, 0.01f);   // one step of its fall
			UnityEngine.Object.DestroyImmediate(_ball.gameObject);    // the player rolls away
			UnityEngine.Object.DestroyImmediate(_ball2.gameObject);
			Assert.True(TestGame.Run_Until(() => _col.isTrigger, 300));
			Assert.True(_drop.transform.position.y < -20);
			Assert.True(_gone == null);
			// The last of the 2 s respawn: at home, growing back from 1.5 times and fading in.
			Fixed(75);
			Pos(_drop.gameObject, 0, 0);
			Vec(1.25f, 1.25f, 1.25f, _drop.transform.localScale, 0.01f);
			Near(0.5f, _sr.color.a, 0.01f);
			Fixed(30);
			Col(Color.white, _sr.color, 0);
			Vec(1, 1, 1, _drop.transform.localScale, 0);
			Assert.False(_col.isTrigger);
			Assert.True(_body.isKinematic);
		});
	}

	[Fact]
	public void Elasticity_Object_Gives_Way_On_A_Hit_Then_Springs_Back()
	{
		Game(() => {
			GameObject _go = Go("Spring");
			_go.AddComponent<BoxCollider2D>();
			Rigidbody2D _body = _go.AddComponent<Rigidbody2D>();
			_body.isKinematic = true;
			_go.AddComponent<TElasticity_Object>();
			Ball(0, 3);
			Assert.True(TestGame.Run_Until(() => !_body.isKinematic, 100));
			Assert.True(TestGame.Run_Until(() => _body.isKinematic, 20));   // gives way for 0.2 s
			float _y = _go.transform.position.y;
			Assert.True(_y < -0.15f);
			Fixed(1); Pos(_go, 0, _y / 2);     // half way back each step
			Fixed(3); Pos(_go, 0, 0, 0);       // under 0.1 it snaps home
		});
	}

	[Fact]
	public void Jelly_Object_Bounces_The_Ball_And_Squashes_Back()
	{
		Game(() => {
			GameObject _go = Go("Jelly");
			_go.AddComponent<TJelly_Object>();
			Rigidbody2D _ball = Ball(0, 3);
			Assert.True(TestGame.Run_Until(() => _go.transform.localScale.x > 1.1f, 100));
			Assert.InRange(_go.transform.localScale.x, 1.2f, 1.25f);   // Scale_Rate, easing back
			Assert.True(_ball.velocity.y > 5);                          // Bounciness 1 on its own collider
			Engine.Step(30);
			Vec(1, 1, 1, _go.transform.localScale, 1e-4f);
			Assert.True(_go.GetComponent<iTween>() == null);
		});
	}

	[Fact]
	public void Line_Object_Builds_Caps_And_Edge_Then_Conveys_The_Player()
	{
		Game(() => {
			Material _mat = new Material(Shader.Find("Sprites/Default"));
			TLine_Object Make(float _y, bool _traps)
			{
				TLine_Object _l = Go("Line", 1, _y).AddComponent<TLine_Object>();
				_l.Traps = _traps;
				_l.Connect_Sprite = New_Sprite(200, 100);
				_l.Connect_Size = 0.5f;
				_l.Line_Material = _mat;
				_l.Material_Offset_Speed = 0.5f;
				_l.Dest_Position = new Vector3(4, 0, 0);
				return _l;
			}
			TLine_Object _line = Make(2, false), _trap = Make(-5, true);
			Rigidbody2D _ball = Ball(2, 2.5f);
			_ball.gameObject.AddComponent<SpriteRenderer>();
			_ball.gameObject.AddComponent<TChangeColor>();
			_ball.gameObject.AddComponent<TPlayer>();
			Engine.Step();
			Transform _t = _line.transform;
			Assert.Equal(2, _t.childCount);
			Pos(_t.GetChild(0).gameObject, 1, 2);
			Pos(_t.GetChild(1).gameObject, 5, 2);
			Vec(.25f, .25f, .25f, _t.GetChild(1).localScale);   // 100 / 200 px * 0.5
			EdgeCollider2D _edge = _line.GetComponent<EdgeCollider2D>();
			Assert.Equal(new[] { new Vector2(0, 0), new Vector2(4, 0) }, _edge.points);
			Assert.False(_edge.isTrigger);
			Assert.Equal("Ground", _line.tag);
			Assert.True(_trap.GetComponent<EdgeCollider2D>().isTrigger);
			Assert.Equal("Death", _trap.tag);
			Fixed(15);
			Assert.True(_ball.transform.position.x > 2.5f && _ball.velocity.x > 0);   // pushed along the line
			Near(2.5f, _ball.transform.position.y, 0.01f);                             // on it
			Material _own = _line.GetComponent<LineRenderer>().material;
			Near(-5 * Time.time, _own.GetTextureOffset("_MainTex").x);
			Assert.Equal(0f, _mat.GetTextureOffset("_MainTex").x);
		});
	}

	[Fact]
	public void Suspension_Bridge_Joins_Links_From_Start_To_End_And_Hangs()
	{
		Game(() => {
			GameObject _link = Prefab("test/link", () => {
				GameObject _g = new GameObject("Link");
				_g.AddComponent<SpriteRenderer>().sprite = New_Sprite(100, 20);
				_g.AddComponent<Rigidbody2D>();
				_g.AddComponent<DistanceJoint2D>();
				return _g;
			});
			GameObject _bridge = Go("Bridge");
			Rigidbody2D _start = Go("Start_Link", 0, 0, _bridge).AddComponent<Rigidbody2D>();
			Rigidbody2D _end = Go("End_Link", 5, 0, _bridge).AddComponent<Rigidbody2D>();
			_start.isKinematic = _end.isKinematic = true;
			_bridge.AddComponent<TSuspension_Bridge>().Chain_Link_prefab = _link;
			Engine.Step();
			// 5 links of width 1 fit in 5: at 1/6 .. 5/6, each held by the one before.
			Assert.Equal(7, _bridge.transform.childCount);
			Rigidbody2D _prev = _start;
			for (int i = 0; i < 5; i++)
			{
				Transform _t = _bridge.transform.GetChild(2 + i);
				Pos(_t.gameObject, 5f * (i + 1) / 6, 0);
				Assert.Same(_prev, _t.GetComponent<DistanceJoint2D>().connectedBody);
				_prev = _t.GetComponent<Rigidbody2D>();
			}
			Assert.Same(_prev, _end.GetComponent<DistanceJoint2D>().connectedBody);
			Fixed(100);
			// Hangs between the anchors: each link held near its 5/6 from the one before.
			foreach (DistanceJoint2D _j in _bridge.GetComponentsInChildren<DistanceJoint2D>())
			{
				Assert.InRange(Vector3.Distance(_j.transform.position, _j.connectedBody.transform.position), 0f, 5f / 6 + 0.03f);
				Assert.InRange(_j.transform.position.y, -0.5f, 0f);
			}
		});
	}

	[Fact]
	public void Hinge_Spring_And_RigidBody_Objects_Leave_The_Body_To_Physics()
	{
		Game(() => {
			Rigidbody2D Body(float _x) { return Go("Body", _x, 0).AddComponent<Rigidbody2D>(); }
			Rigidbody2D _bare = Body(0);
			Rigidbody2D[] _bodies = { Body(1), Body(2), Body(3) };
			_bodies[0].gameObject.AddComponent<THinge_Object>();
			_bodies[1].gameObject.AddComponent<TSpringJoint_Object>();
			_bodies[2].gameObject.AddComponent<TRigidBody_Object>();
			Fixed(20);
			Assert.True(_bare.transform.position.y < -0.5f);
			foreach (Rigidbody2D _b in _bodies) Near(_bare.transform.position.y, _b.transform.position.y, 0);
		});
	}

	// ---- generators and sprites: item generate, repeat sprite, destroy-after --

	[Fact]
	public void Item_Generate_Spawns_After_The_Delay_And_Reuses_Fallen_Items()
	{
		Game(() => {
			GameObject _gen = Go("Generator");
			TItem_Generate _g = _gen.AddComponent<TItem_Generate>();
			_g.StartTime = 1;
			_g.FrequencyTime = 1;
			_g.Item_Prefab = Prefab("test/item", () => {
				GameObject _i = new GameObject("Item");
				_i.AddComponent<Rigidbody2D>();
				return _i;
			});
			Fixed(49); Assert.Equal(0, _gen.transform.childCount);
			Fixed(3);
			Assert.Equal(1, _gen.transform.childCount);
			GameObject _first = _gen.transform.GetChild(0).gameObject;
			Pos(_first, 0, -2, 0.05f);
			// At 2 s a second item; the first falls below -10 at about 2.3 s and is the one used at 3 s.
			Fixed(103);
			Assert.Equal(2, _gen.transform.childCount);
			Assert.Same(_first, _gen.transform.GetChild(0).gameObject);
			Assert.True(_first.activeSelf && _gen.transform.GetChild(1).gameObject.activeSelf);
			Assert.True(_first.transform.position.y > -4);
		});
	}

	[Fact]
	public void RepeatSpriteBoundary_Tiles_The_Sprite_Over_Its_Bounds()
	{
		Game(() => {
			GameObject _go = Go("Background", 10, 5);
			_go.transform.localScale = new Vector3(3, 2, 1);
			SpriteRenderer _sr = _go.AddComponent<SpriteRenderer>();
			_sr.sprite = New_Sprite(100, 100);
			_go.SetActive(false);
			_go.AddComponent<RepeatSpriteBoundary>().gridX = 6;
			_go.SetActive(true);
			Engine.Step();
			// Bounds 3 x 2: 6 columns 0.5 wide (gridX), 2 rows of the sprite's own height, running left and down.
			Assert.Equal(12, _go.transform.childCount);
			Assert.False(_sr.enabled);
			for (int i = 0; i < 12; i++)
			{
				Transform _t = _go.transform.GetChild(i);
				Pos(_t.gameObject, 10 - 0.5f * (i % 6), 5 - i / 6);
				Vec(0.5f, 1, 1, _t.lossyScale);
				Assert.Same(_sr.sprite, _t.GetComponent<SpriteRenderer>().sprite);
				Assert.Null(_t.GetComponent<RepeatSpriteBoundary>());
			}
			Assert.Equal(13, UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Length);   // the blank copy is gone
		});
	}

	[Fact]
	public void DestroyAfter_Removes_The_Object_After_Its_Time()
	{
		Game(() => {
			GameObject _go = Go("Particle");
			_go.AddComponent<DestroyAfter>().time = 0.5f;
			Engine.Step(27);
			Assert.False(_go == null);
			Engine.Step(5);
			Assert.True(_go == null);
		});
	}

	// ---- camera, colour, animator, images, content panels, snap scroll --

	[Fact]
	public void CameraFollow2D_Finds_The_Player_And_Closes_In()
	{
		Game(() => {
			GameObject _player = Go("Player", 3, 4);
			GameObject _cam = Go("Camera");
			_cam.transform.position = new Vector3(0, 0, -10);
			CameraFollow2D _follow = _cam.AddComponent<CameraFollow2D>();
			_follow.Z = -5;
			// A step moves distance * Speed * 0.02 of the way: 5 * 2.5 * 0.02 = 1/4.
			Fixed(1);
			Assert.Same(_player, _follow.Target);
			Vec(0.75f, 1, -8.75f, _cam.transform.position);
			Fixed(500);
			Vec(3, 4, -5, _cam.transform.position, 0.1f);
		});
	}

	[Fact]
	public void ChangeColor_Fades_To_A_Colour_And_Back_To_Default()
	{
		Game(() => {
			SpriteRenderer _sr = Go("Ball").AddComponent<SpriteRenderer>();
			TChangeColor _c = _sr.gameObject.AddComponent<TChangeColor>();
			_c.ToColor(Color.red, 1);
			Engine.Step(31);
			Col(new Color(1, .5f, .5f), _sr.color, 0.02f);
			_c.ToColor(Color.red, 1);   // the same target: the running fade goes on
			Engine.Step(30);
			Col(Color.red, _sr.color, 0.02f);
			_c.ToDefault(0);            // zero time: at once
			Col(Color.white, _sr.color, 0);
		});
	}

	[Fact]
	public void Animator_Delay_Turns_The_Animator_On_After_Its_Delay()
	{
		Game(() => {
			GameObject _go = Go("Sign");
			Animator _anim = _go.AddComponent<Animator>();
			_go.AddComponent<TAnimator_Delay>().DelayTime = 0.5f;
			Fixed(24); Assert.False(_anim.enabled);
			Fixed(3); Assert.True(_anim.enabled);
		});
	}

	[Fact]
	public void Flash_Image_Dims_To_Gray_At_Each_End_Of_Its_Cycle()
	{
		Game(() => {
			Image _img = Ui("Flash").AddComponent<Image>();
			_img.gameObject.AddComponent<TFlash_Image>();
			Engine.Step(1); Near(0.5f + 0.5f / 30, _img.color.r);   // wrapped at once: the cycle's end, near gray
			Engine.Step(59); Col(Color.white, _img.color);          // mid cycle
			Engine.Step(45); Near(0.75f, _img.color.r);             // 0.25 s before the end: half way to gray
		});
	}

	[Fact]
	public void Fader_Image_Starts_Black_And_Fades_Back_To_Its_Colours()
	{
		Game(() => {
			GameObject _panel = Ui("Panel");
			Image _own = _panel.AddComponent<Image>();
			_own.color = new Color(.2f, .4f, .6f, 1);
			Text _text = Ui("Label", _panel).AddComponent<Text>();
			_text.color = Color.red;
			Image _icon = Ui("Icon", _panel).AddComponent<Image>();
			_icon.color = new Color(0, 0, 1, 1);
			TFader_Image _fader = _panel.AddComponent<TFader_Image>();
			Engine.Step();
			_fader.Fader(1);
			Col(Color.black, _own.color); Col(Color.black, _text.color); Col(Color.black, _icon.color);
			Engine.Step(51);   // 0.15 s left: 60 % black
			Col(new Color(.08f, .16f, .24f, 1), _own.color, 0.01f);
			Col(new Color(.4f, 0, 0, 1), _text.color, 0.01f);
			Engine.Step(10);
			Col(new Color(.2f, .4f, .6f, 1), _own.color, 0); Col(Color.red, _text.color, 0); Col(new Color(0, 0, 1, 1), _icon.color, 0);
		});
	}

	[Fact]
	public void Coin_Image_Runs_Queued_Fades_In_Order()
	{
		Game(() => {
			Image _img = Ui("Coin").AddComponent<Image>();
			TCoin_Image _coin = _img.gameObject.AddComponent<TCoin_Image>();
			List<string> _done = new List<string>();
			_coin.Add_Cmd(0.1f, TCoin_Image.TCmd.FadeIn, () => _done.Add("in"));
			_coin.Add_Cmd(0, TCoin_Image.TCmd.FadeOut, () => _done.Add("out"));
			Engine.Step(4);
			Assert.Equal(0f, _img.color.a);   // transparent through the delay
			Assert.True(TestGame.Run_Until(() => _done.Count == 1, 60));
			Assert.InRange(Steps, 29, 32);    // 0.1 s delay + 0.5 s
			Assert.Equal(1f, _img.color.a);
			Assert.InRange(_img.transform.localScale.x, .96f, 1f);   // grown
			Engine.Step(15);
			Assert.True(_img.color.a < 1 && _img.transform.localScale.x > 1);   // fading out, growing
			Assert.True(TestGame.Run_Until(() => _done.Count == 2, 60));
			Assert.Equal(new[] { "in", "out" }, _done);
			Assert.Equal(0f, _img.color.a);
			Near(2.96f, _img.transform.localScale.x, 0.05f);
		});
	}

	[Fact]
	public void Busy_Image_Shades_Its_Segments_Behind_The_Moving_Head()
	{
		Game(() => {
			GameObject _busy = Ui("Busy");
			Image[] _seg = new Image[12];
			for (int i = 0; i < 12; i++) _seg[i] = Ui("Loading_Image" + i, _busy).AddComponent<Image>();
			_busy.AddComponent<TBusy_Image>();
			Engine.Step(35);   // 0.583 s at 12 slots a second: the head is at 7
			Col(Color.black, _seg[7].color, 0);
			Near(1 / 12f, _seg[8].color.r);
			Near(11 / 12f, _seg[6].color.r);
		});
	}

	[Fact]
	public void Display_And_Play_Content_Fill_The_Screen_Below_The_Banner()
	{
		Game(() => {
			bool _flag = THelper.Remove_AD_Flag;
			THelper.Remove_AD_Flag = false;
			try
			{
				RectTransform _display = (RectTransform)Ui("Display").transform;
				_display.gameObject.AddComponent<TDisplay_Content>();
				RectTransform _play = (RectTransform)Ui("Play").transform;
				_play.gameObject.AddComponent<TPlay_Content>();
				Engine.Step();
				foreach (RectTransform _r in new[] { _display, _play })
				{
					Assert.Equal(new Vector2(0, 0), _r.anchorMin);
					Assert.Equal(new Vector2(1, 1), _r.anchorMax);
					Assert.Equal(new Vector2(0, -50), _r.offsetMax);   // the banner's height
				}
				Assert.Equal(new Vector2(0, 128), _display.offsetMin);
				Assert.Equal(new Vector2(0, 0), _play.offsetMin);
			}
			finally { THelper.Remove_AD_Flag = _flag; }
		});
	}

	[Fact]
	public void SnapScrollRect_Snaps_To_The_Next_Item_In_The_Drag_Direction()
	{
		Game(() => {
			GameObject _go = Ui("List");
			ScrollRect _scroll = _go.AddComponent<ScrollRect>();
			GameObject _content = Ui("Content", _go);
			for (int i = 0; i < 5; i++) Ui("Item" + i, _content);
			_scroll.content = (RectTransform)_content.transform;
			SnapScrollRect _snap = _go.AddComponent<SnapScrollRect>();
			List<int> _items = new List<int>();
			_snap.OnItemCentered += _items.Add;
			Engine.Step();
			Assert.False(_scroll.inertia);
			// 5 items: a step of 0.25. Forward from 0 to 0.3 snaps on to 0.5.
			_scroll.horizontalNormalizedPosition = 0.3f;
			_snap.OnEndDrag(null);
			Engine.Step(30);
			Assert.InRange(_scroll.horizontalNormalizedPosition, 0.45f, 0.4999f);   // eased, most of the way
			_snap.OnBeginDrag(null);   // a new drag stops the snap
			_scroll.horizontalNormalizedPosition = 0.45f;
			Engine.Step(60);
			Assert.Equal(0.45f, _scroll.horizontalNormalizedPosition);
			_snap.OnEndDrag(null);     // back from 0.5: the item before
			Engine.Step(61);
			Assert.Equal(0.25f, _scroll.horizontalNormalizedPosition);
			Assert.Equal(new[] { 2, 1 }, _items);
			_snap.OnBeginDrag(null);   // a drag that ends where it began stays on its item
			_snap.OnEndDrag(null);
			Engine.Step(61);
			Assert.Equal(0.25f, _scroll.horizontalNormalizedPosition);
			Assert.Equal(new[] { 2, 1, 1 }, _items);
		});
	}

	// ---- utilities: GameObjectUtils, ProGrids, GizmosUtils --

	[Fact]
	public void GameObjectUtils_FindChild_Follows_Paths_And_Wildcards()
	{
		Game(() => {
			GameObject _root = Go("Root");
			GameObject _cell1 = Go("Cell_01", 0, 0, _root), _cell2 = Go("Cell_02", 0, 0, _root);
			GameObject _avatar = Go("Avatar", 0, 0, _cell1);
			Assert.Same(_avatar, _root.FindChild("Cell_01/Avatar"));
			Assert.Same(_cell2, _root.FindChild("Cell*", true));   // the last match wins
			Assert.Null(_root.FindChild("Cell*"));                 // without wildcards a plain name
			Assert.Null(_root.FindChild("Cell*/Avatar", true));    // Cell_02 has no Avatar
		});
	}

	[Fact]
	public void GameObjectUtils_Tags_Set_And_Destroy()
	{
		Game(() => {
			GameObject _root = Go("Root");
			GameObject _a = Go("A", 0, 0, _root), _b = Go("B", 0, 0, _a);
			_root.tag = _b.tag = "Ground";
			GameObject[] _found = _root.FindChildObjectsWithTag("Ground");
			Assert.Equal(2, _found.Length);
			Assert.Contains(_root, _found);
			Assert.Contains(_b, _found);
			Assert.Throws<ArgumentException>(() => _root.FindChildObjectsWithTag(""));

			GameObject _holder = Go("Holder", 5, 0);
			Transform _other = Go("Other", 0, 0, _holder).transform;
			_other.localPosition = new Vector3(1, 2, 0);
			_other.localScale = new Vector3(2, 1, 1);
			_a.transform.Set(_other);
			Vec(1, 2, 0, _a.transform.localPosition);
			Vec(2, 1, 1, _a.transform.localScale);
			_b.transform.Set(_other, true);   // moved from under A to Other's parent with Other's local pose
			Assert.Same(_holder.transform, _b.transform.parent);
			Vec(1, 2, 0, _b.transform.localPosition);
			Vec(2, 1, 1, _b.transform.localScale);
			Pos(_b, 6, 2);

			GameObjectUtils.DestroyObject(_a);
			Assert.False(_a == null);   // at the end of the frame
			Engine.Step();
			Assert.True(_a == null);
		});
	}

	[Fact]
	public void ProGrids_Extensions_And_Masks_And_Editor_Only_Gizmos()
	{
		Game(() => {
			Transform[] _arr = { Go("A").transform, Go("B").transform };
			Assert.True(_arr.Contains(_arr[1]));
			Assert.False(_arr.Contains(Go("C").transform));
			Assert.Equal(6f, new Vector3(1, 2, 3).Sum());
			GameObject _cam = Go("Camera");
			_cam.transform.position = new Vector3(0, 0, -10);
			Camera _c = _cam.AddComponent<Camera>();   // 10 high, 17.8 wide
			Assert.True(_c.InFrustum(new Vector3(8, 4, 0)));
			Assert.False(_c.InFrustum(new Vector3(9, 0, 0)));
			Assert.False(_c.InFrustum(new Vector3(0, 0, -11)));   // behind
			Vec(0, 2, 0, pg_Enum.AxisMask(new Vector3(1, 2, 3), Axis.NegY));
			Vec(1, 2, 0, pg_Enum.InverseAxisMask(new Vector3(1, 2, 3), Axis.Z));
			Assert.Equal(0.01f, pg_Enum.SnapUnitValue(SnapUnit.Centimeter));
			Assert.Equal(0.3048f, pg_Enum.SnapUnitValue(SnapUnit.Foot));
			Assert.Equal(0.9144f, pg_Enum.SnapUnitValue(SnapUnit.Yard));
			// Editor-only: nothing is drawn or printed in a player.
			TextWriter _out = Console.Out;
			StringWriter _printed = new StringWriter();
			Console.SetOut(_printed);
			try { GizmosUtils.DrawText(null, "label", Vector3.zero, Color.red, 12, 1); }
			finally { Console.SetOut(_out); }
			Assert.Equal("", _printed.ToString());
		});
	}
}
