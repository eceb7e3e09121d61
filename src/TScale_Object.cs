/*
 * Repeats a four-phase scale cycle on the object's transform: hold the starting scale, move toward
 * the target, hold the target, then move back. The target multiplies the Awake-time local scale by
 * Vertical_Size on y and Horizontal_Size on x, each only when its flag is set. FixedUpdate derives
 * the phase from a tick count in hundredths of a second, so the scale is recomputed every step
 * rather than accumulated. The clock starts through AutoStart or on the first collision with a
 * Player-tagged object.
 */
using UnityEngine;
using EasyEditor;

public class TScale_Object : MonoBehaviour
{
    [Separator("縮放物件")]
    [Tooltip("自動啟動")]
    public bool          AutoStart = true;
    [Tooltip("啟動遲延時間"), Visibility("AutoStart", true)]
    public float         StartTime;
    [Tooltip("暫停的時間")]
    public float         StopTime;
    [Tooltip("縮放的速度")]
    [Range(1f, 10f)]
    public float         Speed  = 5;
    [Tooltip("垂直縮放")]
    public bool          Vertical_Size_Flag  = true;
    [Tooltip("垂直縮放的大小"), Visibility("Vertical_Size_Flag", true)]
    [Range(0.0f, 5.0f)]
    public float         Vertical_Size;
    [Tooltip("水平縮放")]
    public bool          Horizontal_Size_Flag = true;
    [Tooltip("水平縮放的大小"), Visibility("Horizontal_Size_Flag", true)]
    [Range(0.0f, 5.0f)]
    public float         Horizontal_Size;

    Vector3              FDefault_Scale;
    Rigidbody2D          FRigidbody2D;
    bool                 FStart;
    float                FTime_Sec;

    void Awake()
    {
        FRigidbody2D = GetComponent <Rigidbody2D>();
        if (!FRigidbody2D)
        {
            FRigidbody2D = gameObject.AddComponent <Rigidbody2D>();
            // Only a body added here is made kinematic; an existing Rigidbody2D keeps its own
            // settings.
            FRigidbody2D.isKinematic = true;
        }
        // Baseline scale that every phase is computed from.
        FDefault_Scale = transform.localScale;
    }

    void Start()
    {
        FStart = AutoStart;
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
        int _sec = 0;
        if (FStart)
        {
            _sec   = Mathf.CeilToInt((FTime_Sec - StartTime) * 100f);
            if (_sec < 0) _sec  = 0;
        }
        int    _stoptime = Mathf.CeilToInt(StopTime * 100f);
        //-------------------------
        float  _bx       = FDefault_Scale.y;
        float  _by       = FDefault_Scale.x;
        float  _ex       = FDefault_Scale.y * (Vertical_Size_Flag   ? Vertical_Size   : 1.0f);
        float  _ey       = FDefault_Scale.x * (Horizontal_Size_Flag ? Horizontal_Size : 1.0f);
        float  _dltx     = Mathf.Abs(_bx - _ex);
        float  _dlty     = Mathf.Abs(_by - _ey);
        float  _z        = FDefault_Scale.z;
        // Scale time grows with the straight-line distance between the start and target sizes:
        // from (1,1) to (1,2) at Speed 5 the distance is 1, giving 1/5*100 = 20 ticks.
        int    _scaletime = Mathf.CeilToInt(Mathf.Sqrt(_dlty*_dlty+_dltx*_dltx) / Speed *100f);
        int    _singletime= _stoptime + _scaletime;
        int    _time      = _singletime + _singletime;
        // With no pause and no size change the cycle length is 0; returning here avoids a modulo
        // by zero and also leaves the clock stopped.
        if (_time == 0) return;
        // Phases in ticks: [0, stop) holds the start, [stop, stop+scale) moves out, the next stop
        // ticks hold the target, and the last scale ticks move back, for a total of _time.
        int    _t         = _sec % _time;
        if (_t < _stoptime)
        {
            transform.localScale = new Vector3(_by, _bx, _z);
        }
        else
        if (_t < _stoptime + _scaletime)
        {
            _t  -= _stoptime;
            transform.localScale = new Vector3(Mathfx.Lerp(_by, _ey, (float)_t / (float)_scaletime), Mathfx.Lerp(_bx, _ex, (float)_t / (float)_scaletime), FDefault_Scale.z);
        }
        else
        if (_t < _stoptime + _scaletime + _stoptime)
        {
            transform.localScale = new Vector3(_ey, _ex, _z);
        }
        else
        if (_t < _stoptime + _scaletime + _stoptime + _scaletime)
        {
            _t  -= _stoptime + _scaletime + _stoptime;
            // The return trip measures its offset from the start of its own phase, so it runs from
            // the target back to the start.
            transform.localScale = new Vector3(Mathfx.Lerp(_ey, _by, (float)_t / (float)_scaletime), Mathfx.Lerp(_ex, _bx, (float)_t / (float)_scaletime), _z);
        }
        if (FStart)
        {
            FTime_Sec  += Time.fixedDeltaTime;
        }
    }
    
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (FStart == false) FStart = true;
        }
    }
}
