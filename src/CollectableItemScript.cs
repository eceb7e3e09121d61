/*
 * Hides a collectable only once: RemoveItem sets a guard flag, fires the Remove animator trigger
 * and disables the collider, returning false on later calls; DestoryItem destroys the object.
 */
using UnityEngine;

public class CollectableItemScript : MonoBehaviour
{

    Animator Anim;
    private bool FAction;

    // Use this for initialization
    void Start()
    {
        Anim = GetComponent<Animator>();
    }

    public bool RemoveItem()
    {
        if (FAction)
            return false;

        FAction = true;

        Anim.SetTrigger("Remove");
        gameObject.GetComponent<Collider2D>().enabled = false;
        return true;
    }

    public void DestoryItem()
    {
        Destroy(gameObject);
    }
}
