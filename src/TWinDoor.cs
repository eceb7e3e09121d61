using UnityEngine;


public class TWinDoor : MonoBehaviour {
    Animator Self_Animator;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
    void Awake()
    {
        Self_Animator = this.GetComponent<Animator>();
    }
    /// <summary>
    /// Fires the Animator's "Play" trigger only when a collider tagged "Player" enters.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Self_Animator.SetTrigger("Play");
        }

    }
}
