/*
 * Moves a physics body from its starting position by Dest_Position and back, pausing StopTime
 * seconds at each end, in a loop driven by FixedUpdate. Elapsed time is counted in hundredths of a
 * second and only runs after AutoStart or the first touch by the player.
 */
using UnityEngine;

public class TMove_Object : MonoBehaviour {
	
	[Tooltip("啟動遲延時間")]
	public float StartTime;
	
	[Separator("移動物件")]
	[Tooltip("自動啟動")]
	public bool AutoStart = true;
	[Tooltip("暫停的時間")]
	public float StopTime = 5f;
	[Tooltip("移動的速度")]
	[Range(1, 10)]
	public float Speed = 5;
	[HideInInspector]
	public Vector3 Dest_Position = Vector3.zero;
	
	Vector3 FDefault_Position;
	Rigidbody2D FRigidbody2D;
	bool FStart;
	float FTime_Sec;
	
	void Awake() {
		FRigidbody2D = GetComponent<Rigidbody2D>();
		if (!FRigidbody2D) {
			FRigidbody2D = gameObject.AddComponent<Rigidbody2D>();
		}
		FDefault_Position = transform.position;
	}
	
	void Start() {
		FStart = AutoStart;
	}
	
	void Update() {
	}

	void FixedUpdate() {
		int _t = 0;
		if (FStart) {
			// Before StartTime has passed, _t is clamped to 0 and the body stays at its start.
			_t = Mathf.CeilToInt((FTime_Sec - StartTime) * 100);
			if (_t < 0) _t = 0;
		}
		int _stop_frames = Mathf.CeilToInt(StopTime * 100);
		int _go_frames = Mathf.CeilToInt(Vector3.Distance(FDefault_Position, (FDefault_Position + Dest_Position)) / Speed * 100);
		// One cycle is out, wait, back, wait: with Dest (10, 0), Speed 5 and StopTime 5, go =
		// ceil(10 / 5 * 100) = 200 and stop = 500, so a cycle is 1400 hundredths, or 14 seconds.
		int _max_frames = _stop_frames + _go_frames + _stop_frames + _go_frames;
		// Zero distance and zero stop time give an empty cycle, so nothing moves.
		if (_max_frames == 0) return;

		int _i = _t % _max_frames;
		if (_i < _go_frames) {
			FRigidbody2D.MovePosition(new Vector3(FDefault_Position.x + Mathfx.Lerp(0, Dest_Position.x, (float)_i / _go_frames), FDefault_Position.y + Mathfx.Lerp(0, Dest_Position.y, (float)_i / _go_frames), FDefault_Position.z));
		} else if (_i < _go_frames + _stop_frames) {
			FRigidbody2D.MovePosition((FDefault_Position + new Vector3(Dest_Position.x, Dest_Position.y, FDefault_Position.z)));
		} else if (_i < _go_frames + _stop_frames + _go_frames) {
			_i -= _go_frames + _stop_frames;
			FRigidbody2D.MovePosition(new Vector3(FDefault_Position.x + Mathfx.Lerp(Dest_Position.x, 0, (float)_i / _go_frames), FDefault_Position.y + Mathfx.Lerp(Dest_Position.y, 0, (float)_i / _go_frames), FDefault_Position.z));
		} else if (_i < _stop_frames + _go_frames + _stop_frames + _go_frames) {
			FRigidbody2D.MovePosition(FDefault_Position);
		}
		
		if (FStart) {
			FTime_Sec += Time.fixedDeltaTime;
		}
	}

	void OnCollisionEnter2D(Collision2D collision){
		if (collision.gameObject.tag == "Player") {
			if (!FStart) FStart = true;
		}
	}
	void OnCollisionExit2D(Collision2D collision){
		if (collision.gameObject.tag == "Player") {
		}
	}
	void OnCollisionStay2D(Collision2D collision){
		if (collision.gameObject.tag == "Player") {
		}
	}
}
