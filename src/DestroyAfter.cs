using UnityEngine;

public class DestroyAfter : MonoBehaviour
{

    public float time = 5.0f; // delete particle after 5 seconds

    void Start()
    {
        // Destroys the whole object once the set delay has passed.
        Destroy(gameObject, time);// destroy everything that is within particle outcome after 5 second
    }
}
