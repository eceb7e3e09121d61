using UnityEngine;

/// <summary>
/// Has no behaviour; the hinge itself must come from other components on the object.
/// </summary>
public class THinge_Object : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
