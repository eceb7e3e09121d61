/*
 * Turns a kinematic body in TurnStep equal steps around its starting angle, pausing StopTime
 * seconds before each turn and looping forever. FixedUpdate converts elapsed time into ticks of a
 * hundredth of a second and derives the current step and the position within it from that count.
 * The angle is therefore recomputed from scratch every step rather than accumulated. The clock
 * runs only after starting, either at once when AutoStart is set or on the first collision with a
 * Player-tagged object.
 */
using UnityEngine;
using EasyEditor;

public class TRotation_Object : MonoBehaviour
{
    [Tooltip("自動啟動")]
    public bool   AutoStart = true;
    [Tooltip("啟動遲延時間"), Visibility("AutoStart", true)]
    public float  StartTime;
    [Tooltip("暫停時間")]
    [Range(0.0f, 10.0f)]
    public float  StopTime = 5.0f;
    [Tooltip("轉動速度")]
    [Range(0.1f, 10f)]
    public float  Speed    = 1.0f;
    [Tooltip("轉動角度")]
    [Range(2, 16)]
    public int    TurnStep = 4;
    [Separator("旋轉物件")]
    [Tooltip("反向旋轉")]
    public bool   Invert;
        
    bool        FStart;
    //---------------------------
    Quaternion  FDefault_Rotation;
    Rigidbody2D FRigidbody2D;
    //---------------------------
    float       FTime_Sec;

    void Awake()
    {
        FRigidbody2D = GetComponent <Rigidbody2D>();
        if (!FRigidbody2D)
        {
            FRigidbody2D = gameObject.AddComponent <Rigidbody2D>();
        }
        // Making the body kinematic lets MoveRotation set the angle without forces acting on it;
        // interpolation smooths the motion between physics steps.
        FRigidbody2D.isKinematic = true;
        FRigidbody2D.interpolation = RigidbodyInterpolation2D.Interpolate;
        FDefault_Rotation = gameObject.transform.rotation;
    }

    void Start()
    {
        FStart = AutoStart;
    }

    void FixedUpdate()
    {
        int  _sec  = 0;
        //-------------------------------------------------------------
        if (FStart)
        {
            // Ticks count hundredths of a second after the StartTime delay; before that, and
            // before starting, the count stays 0, which holds the default angle.
            _sec   = Mathf.CeilToInt((FTime_Sec - StartTime) * 100f);
            if (_sec < 0) _sec  = 0;
        }
        int _stoptime   = Mathf.CeilToInt(StopTime * 100f);
        // Turn duration in ticks: with TurnStep 4 and Speed 1, 90 times 5 gives 450 ticks (4.5 s),
        // and with StopTime 5 a step lasts 950 ticks and a full cycle 3800. Within the Inspector
        // ranges this value is at least 12, so the modulo below never divides by zero.
        int _turntime   = Mathf.CeilToInt((360f / TurnStep * 5) / Speed);
        int _singleTime = _stoptime + _turntime;
        int _loop       = _singleTime * TurnStep;
        //-------------------------------------------------------------
        int _time       = _sec % _loop;
        //-------------------------------------------------------------
        int _step       = _time / _singleTime;
        int _sec2       = _time % _singleTime;
        float _count    = 360f / TurnStep;
        float _z        = _count * _step;
        // The first _stoptime ticks of a step hold that step's angle; the remaining ticks sweep
        // toward the next multiple of 360/TurnStep, where the following step begins exactly.
        if (_sec2 > _stoptime)
        {
            _z  += Mathf.Lerp(0, _count, (float)(_sec2 - _stoptime) / (float)_turntime);
        }
        //-------------------------------------------------------------
        if (Invert)
        {
            _z   = -_z;
        }
        // The angle is absolute, offset from the rotation captured in Awake.
        FRigidbody2D.MoveRotation(_z + FDefault_Rotation.eulerAngles.z);
        if (FStart)
        {
            FTime_Sec  += Time.fixedDeltaTime;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Lets a collision start an object that did not auto-start; a clock that is already
            // running is left alone.
            if (FStart == false) FStart = true;
        }
    }
}
