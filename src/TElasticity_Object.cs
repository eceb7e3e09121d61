/*
 * Lets a kinematic object give way when hit and then spring back: a collision makes the body
 * dynamic for 0.2 s, after which it turns kinematic and is pulled halfway home each fixed step.
 */
using UnityEngine;

public class TElasticity_Object : MonoBehaviour
{

    [SeparatorAttribute("彈性物件")]

    private Vector3 FDefault_Position;
    private Rigidbody2D FRigidbody2D;
    private float FFallDown_Time; //落下時間

    void Awake()
    {
        FRigidbody2D = GetComponent<Rigidbody2D>();
        if (!FRigidbody2D)
        {
            FRigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        }

        FRigidbody2D.mass = 0.1f;
        FDefault_Position = transform.position;
    }

    private void Start()
    {
        
    }

    void Update()
    {

    }

    void FixedUpdate()
    {
        if (FFallDown_Time > 0)
        {
            FFallDown_Time -= Time.fixedDeltaTime;
            if (FFallDown_Time <= 0)
            {
                FRigidbody2D.isKinematic = true;
                FFallDown_Time = 0;
            }

            return;
        }

        // Halving the distance each step, 0.4 goes to 0.2, 0.1, 0.05, then snaps home because 0.05
        // is under 0.1.
        var _d = Vector3.Distance(transform.position, FDefault_Position);
        if (_d != 0)
        {
            if (_d < 0.1f)
            {
                transform.position = FDefault_Position;
            }
            else
            {
                FRigidbody2D.MovePosition(Vector3.Lerp(FDefault_Position, transform.position, 0.5f));
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Only a kinematic body is released, so hits during the 0.2 s window do not extend it.
        if (!FRigidbody2D.isKinematic)
            return;

        FRigidbody2D.isKinematic = false;
        FFallDown_Time = 0.2f;
    }
}
