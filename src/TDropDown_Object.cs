/*
 * Makes a platform that drops after the player lands on it: it stays kinematic until a collision
 * starts a countdown, blinks during the last three seconds, then falls under physics. Below a
 * height of -20 it is either destroyed or, with ResumTime_Flag, frozen as a trigger and faded and
 * shrunk back into its starting place over the last second of the resume time.
 */
using System;

using UnityEngine;

public class TDropDown_Object : MonoBehaviour
{

    [Tooltip("掉落後自動恢復")]
    public bool ResumTime_Flag;
    [Tooltip("恢復時間")]
    [EasyEditor.Visibility("ResumTime_Flag", true)]
    [Range(0, 10f)]
    public float ResumTime;
    [SeparatorAttribute("掉落物件")]
    [Tooltip("暫停時間")]
    public float StopTime = 5;

    private Vector3 FDefault_Position;
    private Vector3 FDefault_LocalScale;

    private Rigidbody2D FRigidbody2D;
    private SpriteRenderer FSpriteRenderer;
    private PolygonCollider2D FPolygonCollider2D;
    private float FDelayTime;

    private float FResumTime;

    private void Awake()
    {
        FRigidbody2D = GetComponent<Rigidbody2D>();
        if (!FRigidbody2D)
        {
            FRigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        }
        FSpriteRenderer = GetComponent<SpriteRenderer>();
        FPolygonCollider2D = GetComponent<PolygonCollider2D>();
        FRigidbody2D.isKinematic = true;

        FDefault_Position = transform.position;
        FDefault_LocalScale = transform.localScale;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
        if (FDelayTime > 0)
        {
            FDelayTime -= Time.fixedDeltaTime;
            if (FDelayTime <= 0)
            {
                FRigidbody2D.isKinematic = false;
                FDelayTime = 0;
                FSpriteRenderer.color = new Color(FSpriteRenderer.color.r, FSpriteRenderer.color.g, FSpriteRenderer.color.b, 1);
            }
            else
            {
                // The fraction part of the countdown in 1/50 steps, 0 to 49: at 2.1 s left it is
                // 105 % 50 = 5, giving alpha 0.5, so the sprite blinks once per second.
                float _t = Mathf.CeilToInt(FDelayTime * 50) % 50;
                if (FDelayTime < 3 && _t < 10)
                {
                    FSpriteRenderer.color = new Color(FSpriteRenderer.color.r, FSpriteRenderer.color.g, FSpriteRenderer.color.b, Mathf.Lerp(1, 0, _t / 10));
                }
                else
                {
                    FSpriteRenderer.color = new Color(FSpriteRenderer.color.r, FSpriteRenderer.color.g, FSpriteRenderer.color.b, 1);
                }
            }
        }

        if (FResumTime > 0)
        {
            FResumTime -= Time.fixedDeltaTime;
            // Nothing shows until one second remains; then alpha rises 0 to 1 and scale shrinks
            // 1.5 to 1 times default, e.g. 0.5 s left gives alpha 0.5 and scale 1.25.
            if (FResumTime <= 1)
            {
                transform.position = FDefault_Position;

                float _t = Mathf.CeilToInt(FResumTime * 50) % 50;
                FSpriteRenderer.color = new Color(FSpriteRenderer.color.r, FSpriteRenderer.color.g, FSpriteRenderer.color.b, Mathf.Lerp(1, 0, FResumTime));
                transform.localScale = Vector3.Lerp(FDefault_LocalScale, FDefault_LocalScale * 1.5f, FResumTime);

                if (FResumTime <= 0)
                {
                    FResumTime = 0;
                    // The end state uses plain white and a solid collider again, with the body
                    // left kinematic.
                    FSpriteRenderer.color = Color.white;

                    FPolygonCollider2D.isTrigger = false;
                    transform.localScale = FDefault_LocalScale;
                }
            }
        }
        

        if (!FRigidbody2D.isKinematic)
        {
            if (transform.position.y < -20)
            {
                if (ResumTime_Flag)
                {
                    FPolygonCollider2D.isTrigger = true;
                    FRigidbody2D.isKinematic = true;
                    FRigidbody2D.velocity = Vector2.zero;
                    // A zero setting is replaced by 0.2 s so the timer is positive and the restore
                    // runs.
                    FResumTime = ResumTime == 0 ? 0.2f : ResumTime;
                }
                else
                {
                    DestroyImmediate(gameObject);
                }
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Each player contact restarts the countdown, with a zero StopTime replaced by 0.2 s
            // so the drop still happens.
            FDelayTime = StopTime == 0 ? 0.2f : StopTime;
        }
    }
}
