using UnityEngine;

/// <summary>
/// Moves the camera toward the target every physics step, keeping a fixed Z.
/// </summary>
public class CameraFollow2D : MonoBehaviour
{

    //the GameObject for the camera to follow
    public GameObject Target;

    //the velocity or speed of movement for the camera
    public float Speed = 2.5f;

    //Z axis of the camera, depending what is 2D in your game you will want to set this
    public float Z = -10.0f;

    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void FixedUpdate()
    {
        if (Target == null)
        {
            //set the target to the player if you forget to put a target on the camera! (recomended to set it manually)
            Target = GameObject.Find("Player");
        }

        // Still null if no object named "Player" exists; skip the frame instead of throwing.
        if (Target == null)
            return;

        //caculate the distance from the camera and target
        float distance = Mathf.Abs(Vector2.Distance(gameObject.transform.position, Target.transform.position));
        //move camera from its poisiton to the target with movement calculations
        gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(Target.transform.position.x, Target.transform.position.y, Z), distance * Speed * Time.deltaTime);
    }
}
