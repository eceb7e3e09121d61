/*
 * Drives a 2D player body in each physics step from the arrow keys or the public KeyPad_ flags.
 * FixedUpdate first probes for Ground-tagged colliders with short rays around the body's edge. It
 * uses that result to choose air or ground handling for left and right, for braking and for
 * pressing down. It also allows up to three jumps, each weaker than the one before. Awake
 * publishes the instance through Instance and fetches the Rigidbody2D and TChangeColor components,
 * so both must sit on the same object.
 */
using UnityEngine;

public class TPlayer : MonoBehaviour
{
    static TPlayer FInstance;

    /// <summary>
    /// Returns whichever TPlayer ran Awake last; it is null before any has.
    /// </summary>
    public static TPlayer Instance
    {
        get
        {
            return FInstance;
        }
    }
    [HideInInspector]
    public bool    KeyPad_Up;
    [HideInInspector]
    public bool    KeyPad_Down;
    [HideInInspector]
    public bool    KeyPad_Left;
    [HideInInspector]
    public bool    KeyPad_Right;
    //---------------------------
    Rigidbody2D    FRigidbody2D;
    public float   Max_Velocity  =  7.5f;
    public float   Speed;
    public float   JumpForce;
    public GameObject       Jump_Particle;
    //---------------------------
    TChangeColor            FChangeColor;
    /// <summary>
    /// Stays true from a jump until the up input is released, so holding the key gives one jump
    /// rather than one per step.
    /// </summary>
    bool                    FJumpKey       = false;
    /// <summary>
    /// Counts the jumps left; a ground hit below the body resets it to 3, and each jump spends one.
    /// </summary>
    int                     CanJump;

    public Rigidbody2D Rigidbody2D
    {
      get
      {
        return FRigidbody2D;
      }
    }

    void Awake()
    {
        FInstance      = this;
        FRigidbody2D   = GetComponent<Rigidbody2D>();
        FChangeColor   = GetComponent<TChangeColor>();
    }

    void Start()
    {
    }

    void FixedUpdate()
    {
	  RaycastHit2D hit;
	  // Angles are in multiples of pi: 1.25 to 1.75 sweep the lower arc from 225 to 315 degrees
	  // and are tried first, then 1.00 and 2.00 point straight left and right.
	  float[]      at   = new float[] { 1.25f, 1.30f, 1.35f, 1.40f, 1.45f, 1.50f, 1.55f, 1.60f, 1.65f, 1.70f, 1.75f, 1.00f, 2.00f };
	  bool         flag = true;

	  foreach (float mt in at)
	  {
	    float    z   = mt  * Mathf.PI;
        // Rays start on a circle of radius 0.4801 around the position and reach 0.05 further, so
        // only colliders within about 0.05 of that edge are found.
        Vector3  pos = new Vector3(transform.position.x + 0.4801f * Mathf.Cos(z), transform.position.y + 0.4801f * Mathf.Sin(z), transform.position.z);
        Vector2  dt  = new Vector2(1f * Mathf.Cos(z), 1f * Mathf.Sin(z));
        hit = Physics2D.Raycast(pos, dt , 0.05f);
        Debug.DrawRay(pos, dt * 0.05f, Color.green);
        if (hit.collider != null && hit.collider.gameObject.tag == "Ground")
        {
          flag = false;
          // A side contact still marks the body as touching ground but does not refill jumps; the
          // loop stops at the first hit, so a hit below wins over a side hit.
          if ((mt != 1.00f) && (mt != 2.00f))
          {
            CanJump    = 3;
          }
          break;
        }
      }
        if (KeyPad_Left || Input.GetKey(KeyCode.LeftArrow))
        {
            // While flag is still true no ray touched ground, and airborne steering uses a fixed
            // force of 10 instead of Speed.
            if (flag)
            {
                if (FRigidbody2D.velocity.x > -Max_Velocity)
                    FRigidbody2D.AddForce(Vector2.left * 10f);
            }
            else
            {
                // On the ground, pressing against the current motion first halves the speed while
                // it exceeds 0.5, so a reversal starts with a brake.
                if (FRigidbody2D.velocity.x > 0.5f)
                {
                    FRigidbody2D.velocity = new Vector2(FRigidbody2D.velocity.x / 2f, FRigidbody2D.velocity.y);
                }
                else if (FRigidbody2D.velocity.x > -Max_Velocity)
                    FRigidbody2D.AddForce(Vector2.left * Speed);
            }
        }
        if (KeyPad_Right || Input.GetKey(KeyCode.RightArrow))
        {
            if (flag)
            {
                if (FRigidbody2D.velocity.x < Max_Velocity)
                    FRigidbody2D.AddForce(Vector2.right * 10f);
            }
            else
            {
                if (FRigidbody2D.velocity.x < -0.5f)
                {
                    FRigidbody2D.velocity = new Vector2(FRigidbody2D.velocity.x / 2f, FRigidbody2D.velocity.y);
                }
                else if (FRigidbody2D.velocity.x < Max_Velocity)
                    FRigidbody2D.AddForce(Vector2.right * Speed);
            }
        }
        if (KeyPad_Down || Input.GetKey(KeyCode.DownArrow))
        {
            // Holding down stops spin and horizontal motion every step, pushes down while airborne
            // and tints the body grey; releasing it returns to the default colour over half a
            // second.
            FRigidbody2D.angularVelocity = 0f;
            FRigidbody2D.velocity        = new Vector2(0f, FRigidbody2D.velocity.y);
            if (flag)
                FRigidbody2D.AddForce(Vector2.down * 10f);
            FChangeColor.ToColor(Color.grey, 0.1f);
        }
        else
        {
            FChangeColor.ToDefault(0.5f);
        }
        if (KeyPad_Up || Input.GetKey(KeyCode.UpArrow))
        {
            if ((CanJump > 0)&&(FJumpKey == false))
            {
                FJumpKey = true;
				// Force scales with the jumps left: CanJump 3 gives JumpForce, 2 gives 5/6 of it,
				// and 1 gives 2/3.
				FRigidbody2D.AddForce(Vector3.up * Mathf.Lerp(JumpForce/2, JumpForce, (((float)CanJump)/3.0f)));
				CanJump -= 1;

				GameObject effect = (GameObject) Instantiate(Jump_Particle);
				effect.transform.position = transform.position;
				Destroy(effect, 1f);
            }
        }
        if (FJumpKey)
        {
            // Clears the latch once up is released, which re-arms the next jump.
            FJumpKey = (KeyPad_Up || Input.GetKey(KeyCode.UpArrow));
        }
    }
}
